// The old version's socket messages from LoginScene: the update check, auto-login, log in and register, the profile, its edits
// and log out, and the daily tasks and download flag that the film and game windows report, with their rewards.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.OldTests;

namespace Tests
{
    public class OldNetTests
    {
        /// <summary>
        /// Every test reaches the server's state through this one socket, and every edit of its
        /// tables is made under Socket.Sync.
        /// </summary>
        static Server.SocketServer Socket
        {
            get { return App.Server.Socket; }
        }

        // An account the server already knows.
        static Server.OldAccount Account(int exp = 0)
        {
            // A "u" plus nine hex digits makes a fresh ten-character account for each call, so
            // tests never share state and the name passes the client's six-character minimum.
            // "nobody1" has only seven characters, so it can never clash with one of these.
            string account = "u" + Guid.NewGuid().ToString("N").Substring(0, 9);
            // The nickname starts equal to the account, so another test can try to take it as a
            // nickname. Every account uses the password "secret1", which the login helpers rely
            // on.
            Server.OldAccount a = new Server.OldAccount { Account = account, Pwd = "secret1", Name = account, Exp = exp, TaskDay = DateTime.Today.ToString("yyyy-MM-dd") };
            lock (Socket.Sync)
                Socket.Accounts[account] = a;
            return a;
        }

        static void AutoLogin(Server.OldAccount a)
        {
            Start(() =>
            {
                PlayerPrefs.SetString("account", a.Account);
                PlayerPrefs.SetString("password", "secret1");
            });
            // Login alone is not enough to wait for: the three daily-task counts arrive after it.
            // Tests that read or change GameData.taskCnt depend on this wait.
            Assert.True(Until(() => GameData.isLoginOK && GameData.taskCnt.Count == 3));
        }

        static void Type(string path, string text)
        {
            // The command's reply must start with "typed", so a wrong path fails here rather than
            // at a later assertion.
            Assert.StartsWith("typed", Player.Commands.Run("type " + path + " " + text));
        }

        static string Value(string path)
        {
            return Obj(path).GetComponent<UIInput>().value;
        }

        static bool Tip(string text)
        {
            GameObject tips = GameObject.Find("UI Root/UIManager/Tip");
            // Only exact label text counts. With no Tip window this is false rather than an
            // exception, so it can be polled.
            return tips != null && tips.GetComponentsInChildren<UILabel>().Any(l => l.text == text);
        }

        static void Quiet(double seconds)
        {
            // This waits on real wall-clock time, not engine time. The 600 only caps the engine
            // run, so the wait gives any answer from the server time to arrive before a test
            // checks that nothing changed.
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            Engine.RunUntil(() => clock.Elapsed.TotalSeconds > seconds, 600f);
        }

        [Fact]
        public void TheSplashAsksForUpdatesAndLogsTheAnswer()
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            // The writer is synchronized because log lines may be written while the engine runs.
            // The console is restored in the finally block, so later tests log as before.
            Console.SetOut(TextWriter.Synchronized(log));
            try
            {
                Start();
                // Logging is switched on after Start, before waiting on the update check's log
                // line.
                Debug.unityLogger.logEnabled = true;
                Assert.True(Until(() => log.ToString().Contains("已是最新版本")));
                // A server version that differs from the client's 1.5.1 makes the splash log the
                // newer version instead of saying it is up to date.
                Socket.Version = "1.6.0";
                Start();
                Debug.unityLogger.logEnabled = true;
                Assert.True(Until(() => log.ToString().Contains("有新版本：1.6.0")));
            }
            finally
            {
                // Every other test expects the server to offer 1.5.1, the version the client saves
                // at start.
                Socket.Version = "1.5.1";
                Console.SetOut(console);
            }
        }

        [Fact]
        public void AutoLoginSignsInWithTheSavedAccountOrTellsWhatIsWrong()
        {
            // With Exp 150 the menu shows level 3, the same level LogIn's Exp of 150 gives in the
            // other test class.
            Server.OldAccount a = Account(150);
            a.Tasks[5] = 2;
            AutoLogin(a);
            Assert.Equal(a.Account, Text("landn/name/value"));
            Assert.Equal("3", Text("landn/level/value"));
            Assert.Equal(2, GameData.taskCnt[5]);

            // Two failing cases with a wrong password: an account the server knows gets the
            // wrong-password tip, and an unknown one gets the missing-account tip. Each case first
            // shows the auto-login tip.
            foreach ((string account, string tip) in new[] { (a.Account, "密码错误！"), ("nobody1", "账号不存在！") })
            {
                Start(() =>
                {
                    PlayerPrefs.SetString("account", account);
                    PlayerPrefs.SetString("password", "wrong12");
                });
                Assert.True(Until(() => Tip("自动登录中...")));
                Assert.True(Until(() => Tip(tip)));
                Assert.False(GameData.isLoginOK);
            }
        }

        [Fact]
        public void LogInChecksTheLengthsThenSignsInOrTellsWhatIsWrong()
        {
            Server.OldAccount a = Account();
            StartToMenu();
            Tap("UserInfo/landn");
            Type("login/account", "abc");
            // Length checks run on the client before anything is sent. A three-character account
            // shows both the tip and the field's wrong mark.
            Tap("login/btnLogin");
            Assert.True(Tip("输入账号长度不得少于6个字符"));
            Assert.True(Active("Access", "login/account/wrong"));
            Type("login/account", a.Account);
            Type("login/password", "abc");
            Tap("login/btnLogin");
            Assert.True(Tip("输入密码长度不得少于6个字符"));
            Assert.True(Active("Access", "login/password/wrong"));

            Type("login/password", "secret1");
            Type("login/account", a.Account + "x");
            Tap("login/btnLogin");
            Assert.True(Until(() => Tip("账号不存在！")));
            // An unknown account clears both fields. A wrong password, checked next, keeps the
            // account and clears only the password.
            Assert.Equal("", Value("login/account") + Value("login/password"));
            Type("login/account", a.Account);
            Type("login/password", "wrong12");
            Tap("login/btnLogin");
            Assert.True(Until(() => Tip("密码错误！")));
            Assert.Equal(a.Account, Value("login/account"));
            Assert.Equal("", Value("login/password"));

            Type("login/password", "secret1");
            Tap("login/btnLogin");
            Assert.True(Until(() => Shown("MainMenu") && Tip("登录成功！")));
            Assert.Equal(a.Account, Text("landn/name/value"));
            // A successful login stores the account and password in PlayerPrefs, which is what
            // lets the next start log in on its own.
            Assert.Equal(a.Account, PlayerPrefs.GetString("account"));
            Assert.Equal("secret1", PlayerPrefs.GetString("password"));
            Assert.True(Until(() => GameData.taskCnt.Count == 3));
        }

        [Fact]
        public void RegisterChecksThePasswordsThenSignsUpAndLogsIn()
        {
            Server.OldAccount taken = Account();
            StartToMenu();
            Tap("UserInfo/landn");
            Tap("login/btnReg");
            Type("register/account", taken.Account);
            Type("register/password", "secret1");
            Type("register/confirmPassword", "secret2");
            // The confirm field is marked wrong as soon as it differs, before any tap. Tapping
            // register then only shows the tip and sends nothing.
            Assert.True(Active("Access", "register/confirmPassword/wrong"));
            Tap("register/btnRegister");
            Assert.True(Tip("两次输入密码不一致，请重新输入"));
            Type("register/confirmPassword", "secret1");
            Assert.True(Active("Access", "register/confirmPassword/right"));
            Tap("register/btnRegister");
            Assert.True(Until(() => Tip("账号已存在！")));
            // A taken account name empties only the account field.
            Assert.Equal("", Value("register/account"));

            string account = "n" + Guid.NewGuid().ToString("N").Substring(0, 9);
            Type("register/account", account);
            Type("register/password", "secret2");
            Type("register/confirmPassword", "secret2");
            Tap("register/btnRegister");
            Assert.True(Until(() => Tip("注册成功！")));
            Assert.True(Until(() => Tip("正在登录...")));
            Assert.True(Until(() => GameData.isLoginOK && Shown("MainMenu")));
            // After registering, the client logs in by itself. The server keeps the password typed
            // at registration, and the device calls record a register event and level 1.
            Assert.Equal("secret2", Socket.Find(account).Pwd);
            Assert.True(Called("onEvent(register)"));
            Assert.True(Called("setPlayerLevel(1)"));
        }

        [Fact]
        public void ProfileShowsVipLevelExpAndAddressAndLogOutForgetsTheAccount()
        {
            // Exp 5000 shows the vip mark, level 11 and an exp bar at half. Icon 3 is drawn with
            // texture "D_touxiang4", one above the stored index.
            Server.OldAccount a = Account(5000);
            a.Icon = 3;
            a.Address = "北京市-北京市-朝阳区";
            AutoLogin(a);
            Tap("UserInfo/landn");
            Assert.True(Active("UserCenter", "content/vip"));
            Assert.Equal("11", Text("UserCenter/content/level/value"));
            Assert.Equal(0.5f, Obj("UserCenter/content/exp").GetComponent<UIProgressBar>().value);
            Assert.Equal("D_touxiang4", Obj("content/headIcon/bg/image").GetComponent<UITexture>().mainTexture.name);
            // The stored address has its parts joined by dashes. Here the province and city are
            // the same, so the shown text drops the repeat and reads province then district.
            Assert.Equal("北京市朝阳区", Text("address/inputField/text"));

            Tap("content/btnExit");
            Assert.True(Shown("Access"));
            Assert.True(Tip("已退出登录！"));
            // Logging out removes both saved credentials, so the next start will not auto-login.
            Assert.False(GameData.isLoginOK || PlayerPrefs.HasKey("account") || PlayerPrefs.HasKey("password"));
        }

        [Fact]
        public void ProfileEditsSaveTheAvatarNicknameBirthdayAndAddress()
        {
            Server.OldAccount a = Account();
            AutoLogin(a);
            Tap("UserInfo/landn");
            Tap("content/headIcon/btnChange");
            Tap("UI Wrap Content/icon4");
            Tap("iconChange/btnOK");
            Assert.True(Until(() => Tip("头像修改成功！")));
            // The icon4 button stores index 4 and shows "D_touxiang5", matching the offset seen
            // with icon 3.
            Assert.Equal(4, a.Icon);
            Assert.Equal("D_touxiang5", Obj("content/headIcon/bg/image").GetComponent<UITexture>().mainTexture.name);

            Tap("nickName/inputField/btnEdit");
            Type("nameEdit/content", "小明同学");
            Tap("nameEdit/btnOK");
            Assert.True(Until(() => Tip("昵称修改成功！")));
            Assert.Equal("小明同学", a.Name);

            Tap("birthday/inputField/btnEdit");
            // February picked before any year: its days run to the 29th.
            Tap("month/btnSelect");
            Tap("month/list/Scroll View/Grid/niTemplate2");
            Tap("day/btnSelect");
            // With no year picked, February's list ends at niTemplate29; niTemplate30 is inactive.
            Assert.True(Active("UserCenter", "editBox/birthdayEdit/day/list/Scroll View/Grid/niTemplate29"));
            Assert.False(Active("UserCenter", "editBox/birthdayEdit/day/list/Scroll View/Grid/niTemplate30"));
            Tap("year/btnSelect");
            // Year item 53, month item 6 and day item 1 give "2012-6-1". Month and day are stored
            // without zero padding.
            Tap("year/list/Scroll View/Grid/niTemplate53");
            Tap("month/btnSelect");
            Tap("month/list/Scroll View/Grid/niTemplate6");
            Tap("day/btnSelect");
            Tap("day/list/Scroll View/Grid/niTemplate1");
            Tap("birthdayEdit/btnOK");
            Assert.True(Until(() => Tip("生日修改成功！")));
            Assert.Equal("2012-6-1", a.Birth);
            Assert.Equal("2012-6-1", Text("birthday/inputField/text"));

            Tap("address/inputField/btnEdit");
            Tap("province/btnSelect");
            Tap("province/list/Scroll View/Grid/piTemplate2");
            Tap("city/btnSelect");
            // The city list fills in after a province is chosen, so the test waits for it before
            // tapping. Choosing the city also fills in the district shown.
            Assert.True(Until(() => Obj("city/list/Scroll View/Grid/piTemplate2") != null));
            Tap("city/list/Scroll View/Grid/piTemplate2");
            Assert.Equal("南山区", Text("addressEdit/area/value"));
            Tap("addressEdit/btnOK");
            Assert.True(Until(() => Tip("地址修改成功！")));
            // The server gets the parts joined by dashes, while the profile shows them run
            // together.
            Assert.Equal("广东省-深圳市-南山区", a.Address);
            Assert.Equal("广东省深圳市南山区", Text("address/inputField/text"));
            Assert.True(Until(() => !Active("UserCenter", "editBox")));
        }

        [Fact]
        public void ProfileEditsTellWhenTheServerSaysNo()
        {
            // This account is made first only so that its nickname is already taken.
            Server.OldAccount other = Account();
            Server.OldAccount a = Account();
            AutoLogin(a);
            Tap("UserInfo/landn");
            Tap("nickName/inputField/btnEdit");
            Type("nameEdit/content", "abc");
            Tap("nameEdit/btnOK");
            // A three-character nickname is refused on the client, before anything is sent.
            Assert.True(Tip("输入昵称长度不得少于6个字符"));
            Type("nameEdit/content", other.Name);
            Tap("nameEdit/btnOK");
            Assert.True(Until(() => Tip("该昵称已被使用！")));
            // A refused nickname leaves GameData.name at its old value, which is the account name.
            Assert.Equal(a.Account, GameData.name);

            // The server no longer knows the account: each other edit answers ok false and the edit box stays open.
            lock (Socket.Sync)
                Socket.Accounts.Remove(a.Account);
            foreach (string[] taps in new[]
            {
                new[] { "content/headIcon/btnChange", "UI Wrap Content/icon4", "iconChange/btnOK" },
                new[] { "birthday/inputField/btnEdit", "year/btnSelect", "year/list/Scroll View/Grid/niTemplate53", "birthdayEdit/btnOK" },
                new[] { "address/inputField/btnEdit", "province/btnSelect", "province/list/Scroll View/Grid/piTemplate1", "addressEdit/btnOK" },
            })
            {
                // The wait lets the previous edit's error tip fade first, so the tip checked below
                // belongs to this edit alone.
                Assert.True(Until(() => !Tip("操作异常！")));
                foreach (string path in taps)
                    Tap(path);
                Assert.True(Until(() => Tip("操作异常！")));
                Assert.True(Active("UserCenter", "editBox"));
            }
            // None of the three edits took effect locally: the icon is still 0, and birthday and
            // address are still empty.
            Assert.Equal(0, GameData.icon);
            Assert.Equal("", GameData.birthday + GameData.address);
        }

        [Fact]
        public void ALoginWhoseReplyTimesOutLeavesTheWindowAsItWas()
        {
            Server.OldAccount a = Account();
            StartToMenu();
            Tap("UserInfo/landn");
            List<TimeCode> codes = new List<TimeCode>();
            Message.PtAction listen = (code, response, request) => codes.Add(code);
            lock (Socket.Sync)
                Socket.Silent.Add(MsgType.CG_SIGN_IN);
            try
            {
                Type("login/account", a.Account);
                Type("login/password", "secret1");
                Tap("login/btnLogin");
                // The listener is added after the tap, but in time for both timer stages:
                // TimeDelay comes first, then TimeOut, and nothing else is reported.
                Message.AddProtocolCallback(MsgType.CG_SIGN_IN, listen);
                Assert.True(Engine.RunUntil(() => codes.Contains(TimeCode.TimeOut), 600f));
                Assert.Equal(new[] { TimeCode.TimeDelay, TimeCode.TimeOut }, codes);
                Assert.True(Shown("Access"));
                Assert.False(GameData.isLoginOK);
                Assert.Equal(a.Account, Value("login/account"));
            }
            finally
            {
                // Removing the listener and clearing Silent in the finally block keeps later tests
                // from seeing a muted server or a stale callback.
                Message.RemoveProtocolCallback(MsgType.CG_SIGN_IN, listen);
                lock (Socket.Sync)
                    Socket.Silent.Clear();
            }
        }

        [Fact]
        public void AWatchedFilmAndLaunchedGamesCountAsDailyTasksUpToTheMaximum()
        {
            Server.OldAccount a = Account();
            a.Tasks[5] = 1;
            // Listing the package makes the game show as installed, so its button launches the
            // game instead of downloading it.
            AndroidJavaObject.InstalledPackages.Add("com.example.topbattle");
            try
            {
                AutoLogin(a);
                Open("top", 2);
                Assert.True(Until(() => Obj("grid/itemTemplate7") != null));
                Tap("webview/bg/btnPlay");
                // Six engine frames of 60 each let the film play long enough to count. Task 2 then
                // goes from 0 to 1 on both client and server.
                for (int i = 0; i < 6; i++)
                    Engine.Frame(60f);
                Assert.True(Until(() => GameData.taskCnt[2] == 1));
                Assert.Equal(1, a.Tasks[2]);

                Tap("Anim/btnReturn");
                Open("top", 3);
                Assert.True(Until(() => Text("gitemTemplate1/btn/Label") == "启动游戏"));
                Tap("gitemTemplate1/btn");
                // The server had task 5 at 1, so one launch makes it 2.
                Assert.True(Until(() => GameData.taskCnt[5] == 2));
                string run = PlayerPrefs.GetString(a.Account + "lastRunTime1");
                Tap("gitemTemplate1/btn");
                // A second launch leaves lastRunTime1 unchanged.
                Assert.Equal(run, PlayerPrefs.GetString(a.Account + "lastRunTime1"));

                // A launch once the day's count is at its maximum sends nothing.
                a.Tasks[5] = 3;
                // Both sides are set to 3, and the run key is deleted, so this launch is a new
                // one.
                GameData.taskCnt[5] = 3;
                PlayerPrefs.DeleteKey(a.Account + "lastRunTime1");
                Tap("gitemTemplate1/btn");
                // The launch is still recorded locally. After half a second the server count has
                // not moved, so nothing was sent.
                Assert.True(PlayerPrefs.HasKey(a.Account + "lastRunTime1"));
                Quiet(0.5);
                Assert.Equal(3, a.Tasks[5]);
            }
            finally
            {
                AndroidJavaObject.InstalledPackages.Remove("com.example.topbattle");
            }
        }

        [Fact]
        public void ALaunchedGamesTaskShowsItsRewardOnTheMenuAndCountsItIntoTheCredit()
        {
            Server.OldAccount a = Account();
            AndroidJavaObject.InstalledPackages.Add("com.example.topbattle");
            try
            {
                AutoLogin(a);
                Open("top", 3);
                Assert.True(Until(() => Text("gitemTemplate1/btn/Label") == "启动游戏"));
                Tap("gitemTemplate1/btn");
                Assert.True(Until(() => GameData.taskCnt[5] == 1));
                Tap("Game/btnReturn");
                Assert.True(Until(() => Shown("GainBox") && Text("GainBox/src") == "启动游戏"));
                // One launch from a count of 0 gives a reward of 15. The box is shown when the
                // player returns to the menu, and confirming it adds 15 to both score and exp on
                // the server.
                Assert.Equal("15", Text("GainBox/reward/number/value"));
                Tap("GainBox/btnOK");
                Assert.True(Until(() => Text("credit/bg/value") == "15"));
                Assert.Equal(new[] { 15, 15 }, new[] { a.Score, a.Exp });
            }
            finally
            {
                AndroidJavaObject.InstalledPackages.Remove("com.example.topbattle");
            }
        }

        [Fact]
        public void DownloadingAGameSetsItsFlagOnceAndAVipGetsTheVipReward()
        {
            // Exp 4000 makes this account a vip. Downloading sets flag 8 and adds 100 to score and
            // to exp, so exp goes from 4000 to 4100 on both sides.
            Server.OldAccount a = Account(4000);
            AutoLogin(a);
            Open("ar", 1);
            Assert.True(Until(() => Text("AR/content/btnStart/btn/Label") == "游戏下载"));
            Tap("AR/content/btnStart/btn");
            Assert.True(Until(() => GameData.downFlag == 8));
            Assert.Equal(8, a.DownFlag);
            Assert.Equal(new[] { 100, 4100, 100, 4100 }, new[] { GameData.score, GameData.exp, a.Score, a.Exp });
            // The client still holds flag 8. Clearing only the server's copy shows that a second
            // tap sends nothing.
            a.DownFlag = 0;
            Tap("AR/content/btnStart/btn");
            Quiet(0.5);
            Assert.Equal(0, a.DownFlag);
        }
    }
}
