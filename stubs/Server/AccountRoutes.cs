// Stand-in for the app's server: devices, accounts and sessions, profile and avatar, sign-ins.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
    public partial class AppServer
    {
        void AddAccountRoutes()
        {
            Add("/app/setup", Setup, false);
            Add("/user/get", GetUser, true);
            Add("/user/register", Register, false);
            Add("/user/completeReg", CompleteReg, true);
            Add("/user/switchAccount", SwitchAccount, false);
            Add("/user/loginByRegedQQ", LoginByRegedQQ, false);
            Add("/user/completeRegByQQ", CompleteRegByQQ, true);
            Add("/user/modifyPwd", ModifyPwd, true);
            Add("/user/getPwdTips", GetPwdTips, false);
            Add("/user/loginByUserId", LoginByUserId, false);
            Add("/user/getDefaultAvatars", GetDefaultAvatars, false);
            Add("/user/setAvatar", SetAvatar, true);
            Add("/user/bindRegId", BindRegId, true);
            Add("/sign/byMonth", SignByMonth, true);
            Add("/sign/getMonthRewardList", GetMonthRewardList, true);
        }

        User NewUser(string deviceId)
        {
            User user = new User();
            user.UserId = NextUserId++;
            user.NickName = "小天马" + user.UserId;
            user.GoldCoins = Catalog.Bootstrap.StartGoldCoins;
            user.DeviceId = deviceId ?? "";
            Users[user.UserId] = user;
            return user;
        }

        // UserInfo, read with LitJson: ints stay ints and nextLevelRatio keeps a fraction.
        JsonObject UserInfo(Call call, User user, string sessionId)
        {
            decimal ratio = Math.Round((user.Exp % 100) / 100m, 2) + 0.00m;
            return new JsonObject
            {
                ["sessionId"] = sessionId ?? "",
                ["userId"] = user.UserId,
                ["account"] = user.AccountName,
                ["nickName"] = user.NickName,
                ["icon"] = user.Icon,
                ["avatarUrl"] = AvatarOf(call, user),
                ["exp"] = user.Exp,
                ["level"] = user.Exp / 100 + 1,
                ["nextLevelRatio"] = ratio,
                ["goldCoins"] = user.GoldCoins,
                ["wsStone"] = user.WsStone,
                ["qkFire"] = user.QkFire,
                ["isOfficial"] = user.IsOfficial,
            };
        }

        string AvatarOf(Call call, User user)
        {
            if (user.AvatarUrl != "")
            {
                return user.AvatarUrl;
            }
            return call.Img(Catalog.Avatars[user.UserId % Catalog.Avatars.Count]);
        }

        User UserByName(string account)
        {
            return Users.Values.FirstOrDefault(u => u.AccountName != "" && string.Equals(u.AccountName, account, StringComparison.OrdinalIgnoreCase));
        }

        // /app/setup makes an anonymous account for the device, with a new session.
        JsonNode Setup(Call call)
        {
            string deviceId = call.Str("deviceId");
            Device device;
            if (!Devices.TryGetValue(deviceId, out device))
            {
                device = new Device { DeviceId = deviceId };
                Devices[deviceId] = device;
            }
            device.SystemType = call.Int("systemType", 1);
            device.SystemVersion = call.Str("systemVersion");
            device.PhoneModel = call.Str("phoneModel");
            User user = NewUser(deviceId);
            device.UserIds.Add(user.UserId);
            return new JsonObject { ["userId"] = user.UserId, ["sessionId"] = NewSession(user) };
        }

        JsonNode GetUser(Call call)
        {
            int userId = call.Int("userId", call.User.UserId);
            User user;
            if (!Users.TryGetValue(userId, out user))
            {
                throw new ApiError(5002003, "账号不存在");
            }
            return UserInfo(call, user, user == call.User ? call.SessionId : "");
        }

        void CheckNewAccount(string account, string password)
        {
            if (account == "" || password == "")
            {
                throw new ApiError(5002009, "账号或密码为空");
            }
            if (account.Length < 4 || account.Length > 12)
            {
                throw new ApiError(5002007, "账号为4-12个字符");
            }
            if (password.Length < 6 || password.Length > 16)
            {
                throw new ApiError(5002008, "密码为6-16个字符");
            }
            if (!password.All(c => char.IsAsciiLetterOrDigit(c) || c == '_'))
            {
                throw new ApiError(5002010, "密码中包含非法字符");
            }
        }

        JsonNode Register(Call call)
        {
            string account = call.Str("account").Trim();
            string password = call.Str("password").Trim();
            if (account == "" || password == "")
            {
                throw new ApiError(5002009, "账号或密码为空");
            }
            if (UserByName(account) != null)
            {
                throw new ApiError(5002004, "这个名字已经被注册了");
            }
            CheckNewAccount(account, password);
            User user = NewUser(call.User != null ? call.User.DeviceId : "");
            user.AccountName = account;
            user.Password = password;
            user.NickName = account;
            return new JsonObject { ["userId"] = user.UserId, ["sessionId"] = NewSession(user) };
        }

        // Gives the current (anonymous) account a name and password.
        JsonNode CompleteReg(Call call)
        {
            string account = call.Str("account").Trim();
            string password = call.Str("password").Trim();
            if (account == "" || password == "")
            {
                throw new ApiError(5002009, "账号或密码为空");
            }
            User owner = UserByName(account);
            if (owner != null && owner != call.User)
            {
                throw new ApiError(5002004, "这个名字已经被注册了");
            }
            CheckNewAccount(account, password);
            User user = call.User;
            user.AccountName = account;
            user.Password = password;
            if (user.QqOpenId == "")
            {
                user.NickName = account;
            }
            return UserInfo(call, user, call.SessionId);
        }

        JsonNode SwitchAccount(Call call)
        {
            string account = call.Str("account").Trim();
            string password = call.Str("password").Trim();
            if (account == "" || password == "")
            {
                throw new ApiError(5002009, "账号或密码为空");
            }
            User user = UserByName(account);
            if (user == null)
            {
                throw new ApiError(5002003, "账号不存在");
            }
            if (user.Password == "")
            {
                throw new ApiError(5002013, "该账号需用QQ登录");
            }
            if (user.Password != password)
            {
                throw new ApiError(5002005, "密码错误");
            }
            user.JiguangRegId = call.Str("jiguangRegId");
            return UserInfo(call, user, NewSession(user));
        }

        JsonNode LoginByRegedQQ(Call call)
        {
            string openId = call.Str("openId");
            User user = Users.Values.FirstOrDefault(u => openId != "" && u.QqOpenId == openId);
            if (user == null)
            {
                throw new ApiError(5002003, "该QQ还没有注册");
            }
            user.JiguangRegId = call.Str("jiguangRegId");
            return UserInfo(call, user, NewSession(user));
        }

        // Binds a QQ login to the current account.
        JsonNode CompleteRegByQQ(Call call)
        {
            string openId = call.Str("openId");
            if (openId == "")
            {
                throw new ApiError(5002009, "QQ授权信息为空");
            }
            User owner = Users.Values.FirstOrDefault(u => u.QqOpenId == openId);
            if (owner != null && owner != call.User)
            {
                throw new ApiError(5002004, "该QQ已经绑定了其他账号");
            }
            User user = call.User;
            user.QqOpenId = openId;
            if (call.Str("nickName") != "")
            {
                user.NickName = call.Str("nickName");
            }
            if (call.Str("avatarUrl") != "")
            {
                user.AvatarUrl = call.Str("avatarUrl");
            }
            user.JiguangRegId = call.Str("jiguangRegId");
            return UserInfo(call, user, call.SessionId);
        }

        JsonNode ModifyPwd(Call call)
        {
            User user = call.User;
            if (user.Password == "")
            {
                throw new ApiError(5002013, "该账号需用QQ登录");
            }
            if (user.Password != call.Str("oldPwd"))
            {
                throw new ApiError(5002005, "原密码错误");
            }
            string newPwd = call.Str("newPwd");
            if (newPwd.Length < 6 || newPwd.Length > 16)
            {
                throw new ApiError(5002008, "密码为6-16个字符");
            }
            user.Password = newPwd;
            return new JsonObject();
        }

        // The hint shows the first and last letter of the password.
        JsonNode GetPwdTips(Call call)
        {
            User user = UserByName(call.Str("account").Trim());
            if (user == null)
            {
                throw new ApiError(5002003, "用户不存在");
            }
            if (user.Password == "")
            {
                throw new ApiError(5002011, "提示密码不存在");
            }
            string tips = user.Password.Substring(0, 1) + new string('*', Math.Max(user.Password.Length - 2, 1)) + user.Password.Substring(user.Password.Length - 1);
            return new JsonObject { ["tips"] = "密码提示：" + tips };
        }

        JsonNode LoginByUserId(Call call)
        {
            User user;
            if (!Users.TryGetValue(call.Int("userId"), out user))
            {
                throw new ApiError(5002003, "账号不存在");
            }
            return new JsonObject { ["sessionId"] = NewSession(user) };
        }

        JsonNode GetDefaultAvatars(Call call)
        {
            return ListOf(Catalog.Avatars.Select(a => (JsonNode)new JsonObject { ["url"] = call.Img(a) }));
        }

        JsonNode SetAvatar(Call call)
        {
            call.User.AvatarUrl = call.Str("avatarUrl");
            return new JsonObject();
        }

        JsonNode BindRegId(Call call)
        {
            call.User.JiguangRegId = call.Str("jiguangRegId");
            return new JsonObject();
        }

        // Signing in gives the reward of the next day in the month's list and 10 exp.
        JsonNode SignByMonth(Call call)
        {
            User user = call.User;
            DateTime today = DateTime.Today;
            if (user.SignIns.Contains(today))
            {
                return new JsonObject { ["succ"] = false };
            }
            int days = SignedDays(user);
            user.SignIns.Add(today);
            RewardInfo reward = Catalog.MonthRewards[days % Catalog.MonthRewards.Count];
            if (reward.RewardType == 2)
            {
                user.GoldCoins += reward.Amount;
            }
            else if (reward.RewardType == 3)
            {
                user.WsStone += reward.Amount;
            }
            else if (reward.RewardType == 4)
            {
                user.QkFire += reward.Amount;
            }
            user.Exp += 10;
            return new JsonObject { ["succ"] = true };
        }

        static int SignedDays(User user)
        {
            DateTime today = DateTime.Today;
            return user.SignIns.Count(d => d.Year == today.Year && d.Month == today.Month);
        }

        // 31 days of rewards; the app trims the list to the month's length.
        JsonNode GetMonthRewardList(Call call)
        {
            JsonArray list = new JsonArray();
            for (int day = 0; day < 31; day++)
            {
                RewardInfo reward = Catalog.MonthRewards[day % Catalog.MonthRewards.Count];
                JsonObject item = new JsonObject
                {
                    ["name"] = reward.Name,
                    ["amount"] = reward.Amount,
                    ["rewardType"] = reward.RewardType,
                    ["dayName"] = "第" + (day + 1) + "天",
                };
                list.Add(new JsonObject { ["pic"] = call.Img(reward.Pic), ["items"] = new JsonArray(item) });
            }
            return new JsonObject
            {
                ["isSigned"] = call.User.SignIns.Contains(DateTime.Today),
                ["succ"] = true,
                ["days"] = SignedDays(call.User),
                ["rewardList"] = list,
            };
        }
    }
}
