// Accounts, played as a user plays them from Main and User Home: logging in, registering and completing
// accounts (by name or by QQ), passwords, the account panels, User Home's tabs, avatars and toys, the monthly sign-in,
// the soul-power exchange, the power tiers and the newcomer guide; with the input checks and server answers they branch on.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests drive the app through Player.Commands text commands (send, type, tap) and the Engine
    /// clock, then check screens, PlayerPrefs and the records of the in-process App.Server. All
    /// tests share that server and the static nextProperty counter.
    /// </summary>
    public class AccountTests
    {
        /// <summary>
        /// PropertyIds for toys the tests add to App.Server.Properties. It starts at 90000 and is
        /// incremented for each toy, so toys added during one test run get distinct ids.
        /// </summary>
        static int nextProperty = 90000;

        /// <summary>
        /// Fails the test when the reply reports "no active object", so a command that reaches no
        /// target stops the test at that step rather than at some later check.
        /// </summary>
        static string Cmd(string line)
        {
            string result = Player.Commands.Run(line);
            Assert.DoesNotContain("no active object", result);
            return result;
        }

        /// <summary>
        /// Fails the test if Engine.RunUntil reports that the condition did not hold within its
        /// 30-second limit.
        /// </summary>
        static void Until(Func<bool> condition)
        {
            Assert.True(Engine.RunUntil(condition, 30f));
        }

        static GameObject Find(string path)
        {
            // The error text is discarded; callers treat a null result as "not shown", and several
            // tests assert null to prove that a panel or dialog is gone.
            return Player.Commands.Find(path, out string error);
        }

        /// <summary>
        /// Reads what a control shows: the text of its InputField if it has one, otherwise the text
        /// of its Text component. The path must resolve, and the assert carries the path as its
        /// message.
        /// </summary>
        static string Shown(string path)
        {
            GameObject go = Find(path);
            Assert.True(go != null, path);
            InputField input = go.GetComponents<InputField>().FirstOrDefault();
            return input != null ? input.text : go.GetComponent<Text>().text;
        }

        // The message of the dialog that shows next, which is then closed.
        static string Hint(string dialog = "DialogAlert(Clone)")
        {
            Until(() => Find(dialog) != null);
            string text = Shown(dialog + "/texContent");
            // Pressing Sure and running 0.1 s lets the dialog go before a later Hint looks for a
            // dialog of the same name.
            Cmd("send " + dialog + " Sure");
            Engine.Run(0.1f);
            return text;
        }

        // The app's log from the action on, until the condition holds on it.
        static string Logged(Action action, Func<string, bool> until)
        {
            // Console output goes to a synchronized StringWriter, so lines written from any thread
            // during the action are captured. The finally block puts the old writer back even when
            // the wait fails.
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(log));
            try
            {
                // Logging is enabled before the action runs, because the wait reads only the
                // captured text.
                Debug.unityLogger.logEnabled = true;
                action();
                Until(() => until(log.ToString()));
                // The returned text is everything captured up to this read, which can be more than
                // what made the condition true.
                return log.ToString();
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        /// <summary>
        /// Fields come as name/value pairs. For example, ("mAccount", "abc", "mPasswrod", "123456")
        /// types "abc" into panel/mAccount and "123456" into panel/mPasswrod. An odd count throws
        /// IndexOutOfRangeException when it reaches the last name.
        /// </summary>
        static void Type(string panel, params string[] fields)
        {
            for (int i = 0; i < fields.Length; i += 2)
                Cmd("type " + panel + "/" + fields[i] + " " + fields[i + 1]);
        }

        /// <summary>
        /// Waits for the named scene, then gives it 0.2 s more before the next command is sent.
        /// </summary>
        static void Scene(string name)
        {
            Until(() => Engine.ActiveScene == name);
            Engine.Run(0.2f);
        }

        static int UserId
        {
            // The id of the signed-in user as stored in PlayerPrefs, or -1 when no id is stored.
            get { return PlayerPrefs.GetInt("userId", -1); }
        }

        static User Me
        {
            // Looked up again on each read, so it follows account switches made during a test.
            get { return App.Server.FindUser(UserId); }
        }

        /// <summary>
        /// Adds a user straight to the server under its lock and takes the next id. Both the
        /// account name and the nick name are "kid" plus the id, so id 42 gives "kid42". An empty
        /// password with a QQ open id makes the account that the tests expect to be QQ-only.
        /// </summary>
        static User NewAccount(string password = "abc123", string qq = "")
        {
            lock (App.Server.Sync)
            {
                var user = new User { UserId = App.Server.NextUserId++, Password = password, QqOpenId = qq };
                user.AccountName = user.NickName = "kid" + user.UserId;
                App.Server.Users[user.UserId] = user;
                return user;
            }
        }

        // Main, once the app's settings (game tab, exchange rate) have come.
        static void OnMain()
        {
            App.StartSignedIn("Main");
            Until(() => Engine.ActiveScene == "Main");
            Until(() => AppBootstrapManager.Instance.bootstrapData != null);
        }

        // User Home from Main's user button, then a tab.
        static void Home(string tab = null)
        {
            OnMain();
            Cmd("send MainPageCtr LoadUserHomePage");
            Scene("UserHome");
            // Without a tab, the page stays on the panel it opens with; the tab test expects
            // mMovieHisPn there.
            if (tab != null)
            {
                Cmd("tap " + tab);
                Engine.Run(0.2f);
            }
        }

        // An account screen opened from the account tab of User Home.
        static void Account(string panel, string method)
        {
            Home("mUserInfo");
            // The method on the account tab's panel opens the account screen, so the wait is for
            // the AccountManager scene rather than for a panel.
            Cmd("send " + panel + " " + method);
            Scene("AccountManager");
        }

        /// <summary>
        /// Signs in as the user with its stored password. Only the User Home scene is awaited, so
        /// an empty or rejected password makes the test fail in that scene wait.
        /// </summary>
        static void LogIn(User user)
        {
            Account("mUserInfoPn", "LoginOtherAccount");
            Type("mLoginOtherAccount", "mAccount", user.AccountName, "mPasswrod", user.Password);
            Cmd("send mLoginOtherAccount LoginBtn");
            Scene("UserHome");
        }

        /// <summary>
        /// Delivers a QQ user-info callback to JavaConn as JSON: the given open id, the nickname
        /// "QQ宝宝" (which the QQ tests later find on the user) and fixed token fields.
        /// </summary>
        static void QQAnswers(string openId)
        {
            Cmd("send JavaConn GetUserInfoFromQQCallback {\"openId\":\"" + openId + "\",\"token\":\"t\",\"nickname\":\"QQ宝宝\",\"expireIn\":\"7776000\",\"headImgUrl\":\"\",\"type\":\"QQ\"}");
        }

        /// <summary>
        /// Each input trips one check in turn. "abc" has 3 characters, below the 4-12 account
        /// range. "abcd" passes, but "12345" has 5 characters, below the 6-16 password range.
        /// "12*456" has a valid length, but its '*' is refused.
        /// </summary>
        [Fact]
        public void LoggingInChecksNameAndPasswordFirst()
        {
            Account("mUserInfoPn", "LoginOtherAccount");
            Assert.Equal("登录其他账号", Shown("mLoginOtherAccount/mTitle"));
            Type("mLoginOtherAccount", "mAccount", "abc", "mPasswrod", "123456");
            Cmd("send mLoginOtherAccount LoginBtn");
            // The alert pops in: its dialog starts at scale zero and reaches full size within 0.3
            // s.
            Transform dialog = Find("DialogAlert(Clone)/dialog").transform;
            Assert.Equal(Vector3.zero, dialog.localScale);
            Engine.Run(0.3f);
            Assert.Equal(Vector3.one, dialog.localScale);
            Assert.Equal("账号4-12个字符", Hint());
            Type("mLoginOtherAccount", "mAccount", "abcd", "mPasswrod", "12345");
            Cmd("send mLoginOtherAccount LoginBtn");
            Assert.Equal("密码6-16个字符", Hint());
            // Only the password is retyped; the account field keeps "abcd".
            Type("mLoginOtherAccount", "mPasswrod", "12*456");
            Cmd("send mLoginOtherAccount LoginBtn");
            Assert.Equal("密码中包含非法字符，请重新输入", Hint());
        }

        /// <summary>
        /// After login the account tab (index 5) is stored, and the profile fills in later. That is
        /// why the nick name is awaited before the coins are read. A name-and-password account
        /// shows mMutilLoginOther, while the QQ binding test expects mSingleLoginOther.
        /// </summary>
        [Fact]
        public void LoggingInSwitchesAccountAndShowsItsProfile()
        {
            User user = NewAccount();
            LogIn(user);
            Assert.Equal(user.UserId, UserId);
            Assert.Equal(5, PlayerPrefs.GetInt("UserHomeTab"));
            Until(() => Find("mAccountInfo/mNickName") != null && Shown("mAccountInfo/mNickName") == user.NickName);
            Assert.Equal(user.GoldCoins.ToString(), Shown("mAccountInfo/mCoins"));
            Assert.NotNull(Find("mAccountInfo/mMutilLoginOther"));
        }

        /// <summary>
        /// The password field still holds "wrong123" when qqOnly (empty password, QQ id) is named,
        /// yet the answer is the QQ-only message, not a password error. An unknown name raises a
        /// SingleDialog instead of the alert. Closing it opens registration with the name carried
        /// over and RegistOrComplete set to 1.
        /// </summary>
        [Fact]
        public void LoggingInAnswersWrongPasswordQQOnlyAndUnknownName()
        {
            User user = NewAccount();
            User qqOnly = NewAccount("", "qq-only-" + Guid.NewGuid());
            Account("mUserInfoPn", "LoginOtherAccount");
            Type("mLoginOtherAccount", "mAccount", user.AccountName, "mPasswrod", "wrong123");
            Cmd("send mLoginOtherAccount LoginBtn");
            Assert.Equal("密码错误", Hint());
            Type("mLoginOtherAccount", "mAccount", qqOnly.AccountName);
            Cmd("send mLoginOtherAccount LoginBtn");
            Assert.Equal("该账号需用QQ登录", Hint());
            Type("mLoginOtherAccount", "mAccount", "nobody" + user.UserId);
            Cmd("send mLoginOtherAccount LoginBtn");
            Assert.StartsWith("这个名字还没有注册喔", Hint("SingleDialog(Clone)"));
            Assert.Null(Find("mLoginOtherAccount"));
            Assert.Equal("nobody" + user.UserId, Shown("mCompleteAccountInfo/mAccount"));
            Assert.Equal("注册新账号", Shown("mCompleteAccountInfo/mTitle"));
            Assert.Equal(1, PlayerPrefs.GetInt("RegistOrComplete"));
        }

        /// <summary>
        /// Each failed submit changes one field. "abc124" does not match "abc123". The upper-cased
        /// name of an existing account counts as taken, so the name check ignores case. '!' is
        /// refused in a password. The last submit signs in the new account, so Me becomes that
        /// account.
        /// </summary>
        [Fact]
        public void RegisteringChecksPasswordsAndNameThenSignsInTheNewAccount()
        {
            User taken = NewAccount();
            string name = "new" + taken.UserId;
            Account("mUserInfoPn", "LoginOtherAccount");
            Type("mLoginOtherAccount", "mAccount", name, "mPasswrod", "abc123");
            Cmd("send mLoginOtherAccount LoginBtn");
            Hint("SingleDialog(Clone)");
            Type("mCompleteAccountInfo", "mPassword", "abc123", "mAgainPwd", "abc124");
            Cmd("send mCompleteAccountInfo CompleteConfirm");
            Assert.Equal("两次输入密码不一致哦", Hint());
            Type("mCompleteAccountInfo", "mAccount", taken.AccountName.ToUpper(), "mAgainPwd", "abc123");
            Cmd("send mCompleteAccountInfo CompleteConfirm");
            Assert.Equal("这名字太受欢迎，换一个呗", Hint());
            Type("mCompleteAccountInfo", "mAccount", name, "mPassword", "abc!23", "mAgainPwd", "abc!23");
            Cmd("send mCompleteAccountInfo CompleteConfirm");
            Assert.Equal("密码中包含非法字符", Hint());
            Type("mCompleteAccountInfo", "mPassword", "abc123", "mAgainPwd", "abc123");
            Cmd("send mCompleteAccountInfo CompleteConfirm");
            Scene("UserHome");
            Assert.Equal(name, Me.AccountName);
            Assert.Equal("abc123", Me.Password);
            Until(() => Find("mAccountInfo/mNickName") != null);
        }

        /// <summary>
        /// "device" is the account the app started signed into. Completing it stores
        /// RegistOrComplete 2, against 1 for registering, and keeps its user id after the name
        /// changes.
        /// </summary>
        [Fact]
        public void CompletingTheDeviceAccountGivesItNameAndPassword()
        {
            User taken = NewAccount();
            Account("mUserInfoPn", "CompleteAccountInfo");
            int device = UserId;
            Assert.Equal("完善账户信息", Shown("mCompleteAccountInfo/mTitle"));
            Assert.Equal(2, PlayerPrefs.GetInt("RegistOrComplete"));
            Type("mCompleteAccountInfo", "mAccount", taken.AccountName, "mPassword", "pass99", "mAgainPwd", "pass99");
            Cmd("send mCompleteAccountInfo CompleteConfirm");
            Assert.Equal("这个名字已经被注册了", Hint());
            // With the session id blanked, the server asks for a login first. Restoring the
            // session id lets the same form go through unchanged.
            string session = PlayerPrefs.GetString("sessionId");
            PlayerPrefs.SetString("sessionId", "");
            Type("mCompleteAccountInfo", "mAccount", "dev" + device);
            Cmd("send mCompleteAccountInfo CompleteConfirm");
            Assert.Equal("请先登录", Hint());
            PlayerPrefs.SetString("sessionId", session);
            Cmd("send mCompleteAccountInfo CompleteConfirm");
            Scene("UserHome");
            Assert.Equal(device, UserId);
            Assert.Equal("dev" + device, Me.AccountName);
            Assert.Equal(5, PlayerPrefs.GetInt("UserHomeTab"));
        }

        [Fact]
        public void PushIdFromThePhoneIsBoundToTheUser()
        {
            OnMain();
            // The push registration id sent to AppGlobal is stored on the current user; "reg-"
            // plus the id ties the value to this user.
            Cmd("send AppGlobal JpushRegistrationId reg-" + UserId);
            Until(() => Me.JiguangRegId == "reg-" + UserId);
        }

        /// <summary>
        /// The server drops the session before the submit. The first submit only has to leave a new
        /// session id that FindUserBySession maps to the same user. The second submit completes the
        /// account.
        /// </summary>
        [Fact]
        public void ExpiredSessionOfTheDeviceAccountIsRenewed()
        {
            Account("mUserInfoPn", "CompleteAccountInfo");
            string session = PlayerPrefs.GetString("sessionId");
            App.Server.ExpireSession(session);
            Type("mCompleteAccountInfo", "mAccount", "dev" + UserId, "mPassword", "pass99", "mAgainPwd", "pass99");
            Cmd("send mCompleteAccountInfo CompleteConfirm");
            Until(() => PlayerPrefs.GetString("sessionId") != session);
            Assert.Same(Me, App.Server.FindUserBySession(PlayerPrefs.GetString("sessionId")));
            Cmd("send mCompleteAccountInfo CompleteConfirm");
            Scene("UserHome");
            Assert.Equal("dev" + UserId, Me.AccountName);
        }

        /// <summary>
        /// A QQ id unknown to the server is bound to the signed-in device account rather than
        /// switching accounts. The QQ nickname replaces the nick name, and the profile shows
        /// mSingleLoginOther, also after User Home is left and reopened.
        /// </summary>
        [Fact]
        public void QQLoginWithANewQQBindsItToTheDeviceAccount()
        {
            Account("mUserInfoPn", "LoginOtherAccount");
            int device = UserId;
            string openId = "qq-" + Guid.NewGuid();
            Cmd("send mLoginOtherAccount QQLoginBtn");
            QQAnswers(openId);
            Scene("UserHome");
            Assert.Equal(device, UserId);
            Assert.Equal(openId, Me.QqOpenId);
            Assert.Equal("QQ宝宝", Me.NickName);
            Assert.NotNull(Find("mAccountInfo/mSingleLoginOther"));
            Cmd("send TitleBar(Clone) BackHome");
            Scene("Main");
            Cmd("send MainPageCtr LoadUserHomePage");
            Scene("UserHome");
            Cmd("tap mUserInfo");
            Engine.Run(0.2f);
            Assert.NotNull(Find("mAccountInfo/mSingleLoginOther"));
        }

        /// <summary>
        /// owner has an empty password, so the password change is refused with the QQ-only message
        /// even though an old password is typed.
        /// </summary>
        [Fact]
        public void QQLoginWithABoundQQSignsInItsAccount()
        {
            User owner = NewAccount("", "qq-" + Guid.NewGuid());
            Account("mUserInfoPn", "LoginOtherAccount");
            Cmd("send mLoginOtherAccount QQLoginBtn");
            QQAnswers(owner.QqOpenId);
            Scene("UserHome");
            Assert.Equal(owner.UserId, UserId);
            Cmd("send mAccountInfo ModifyPassword");
            Scene("AccountManager");
            Type("mModifyPassword", "mPraimaryPwd", "abc123", "mNewPassword", "new789", "mAgainPwd", "new789");
            Cmd("send mModifyPassword ConfirmModify");
            Assert.Equal("该账号需用QQ登录", Hint());
        }

        /// <summary>
        /// A QQ id owned by another account asks first. Cancle keeps the device account on the
        /// account screen. Sure, on a second try with the same answer, signs in the owner.
        /// </summary>
        [Fact]
        public void BindingAQQOfAnotherAccountAsksBeforeSigningInWithIt()
        {
            User owner = NewAccount("", "qq-" + Guid.NewGuid());
            Account("mUserInfoPn", "CompleteAccountInfo");
            int device = UserId;
            Cmd("send mCompleteAccountInfo QQCompleteInfo");
            QQAnswers(owner.QqOpenId);
            Until(() => Find("HintDialog(Clone)") != null);
            Assert.StartsWith("该QQ已经关联其他账号了", Shown("HintDialog(Clone)/texContent"));
            Cmd("send HintDialog(Clone) Cancle");
            Engine.Run(0.5f);
            Assert.Equal("AccountManager", Engine.ActiveScene);
            Assert.Equal(device, UserId);
            Cmd("send mCompleteAccountInfo QQCompleteInfo");
            QQAnswers(owner.QqOpenId);
            Until(() => Find("HintDialog(Clone)") != null);
            Cmd("send HintDialog(Clone) Sure");
            Scene("UserHome");
            Assert.Equal(owner.UserId, UserId);
        }

        /// <summary>
        /// Mismatched new passwords ("new789" against "new788") give no alert within 0.5 s. A wrong
        /// old password gives one and leaves the stored password unchanged. Only the right old
        /// password saves "new789" and returns to the account tab.
        /// </summary>
        [Fact]
        public void ChangingPasswordChecksTheOldOneAndIgnoresBadInput()
        {
            User user = NewAccount();
            LogIn(user);
            Cmd("send mAccountInfo ModifyPassword");
            Scene("AccountManager");
            Type("mModifyPassword", "mPraimaryPwd", "abc123", "mNewPassword", "new789", "mAgainPwd", "new788");
            Cmd("send mModifyPassword ConfirmModify");
            Engine.Run(0.5f);
            Assert.Null(Find("DialogAlert(Clone)"));
            // mNewPassword keeps "new789"; the repeat field is corrected at the same time as the
            // old password.
            Type("mModifyPassword", "mPraimaryPwd", "bad123", "mAgainPwd", "new789");
            Cmd("send mModifyPassword ConfirmModify");
            Assert.Equal("原密码错误", Hint());
            Assert.Equal("abc123", user.Password);
            Type("mModifyPassword", "mPraimaryPwd", "abc123");
            Cmd("send mModifyPassword ConfirmModify");
            Scene("UserHome");
            Assert.Equal("new789", user.Password);
            Assert.Equal(5, PlayerPrefs.GetInt("UserHomeTab"));
        }

        /// <summary>
        /// An empty name, an unknown name and a QQ-only account (with no password to hint from)
        /// each get their own alert. For "abc123" the hint is "a****3": first and last character,
        /// with the four in between masked.
        /// </summary>
        [Fact]
        public void ForgottenPasswordShowsTheHintThenLogsIn()
        {
            User user = NewAccount();
            User qqOnly = NewAccount("", "qq-" + Guid.NewGuid());
            Account("mUserInfoPn", "LoginOtherAccount");
            Cmd("send mLoginOtherAccount OnModifyPassword");
            Cmd("send ForgetPwd OnNextScene");
            Assert.Equal("酷炫名字不能为空哦", Hint());
            Type("ForgetPwd", "mAccount", "nobody" + user.UserId);
            Cmd("send ForgetPwd OnNextScene");
            Assert.Equal("用户不存在", Hint());
            Type("ForgetPwd", "mAccount", qqOnly.AccountName);
            Cmd("send ForgetPwd OnNextScene");
            Assert.Equal("提示密码不存在", Hint());
            Type("ForgetPwd", "mAccount", user.AccountName);
            Cmd("send ForgetPwd OnNextScene");
            Until(() => Find("mForgetPwdModify/mHintAccount") != null);
            Assert.Contains("a****3", Shown("mForgetPwdModify/mHintAccount"));
            // With the password field still empty, the login is refused before a wrong password is
            // tried.
            Cmd("send mForgetPwdModify OnLogin");
            Assert.Equal("账号或密码为空", Hint());
            Type("mForgetPwdModify", "mPassword", "abc124");
            Cmd("send mForgetPwdModify OnLogin");
            Assert.Equal("密码错误", Hint());
            Type("mForgetPwdModify", "mPassword", "abc123");
            Cmd("send mForgetPwdModify OnLogin");
            Scene("UserHome");
            Assert.Equal(user.UserId, UserId);
        }

        /// <summary>
        /// From a logged-in profile, the choice panel leads either to registration
        /// (RegistOrComplete 1) or to the login panel, which replaces it. Each back button returns
        /// to User Home; after the login panel's back, the stored tab is still the account tab.
        /// </summary>
        [Fact]
        public void AccountChoicePanelOpensRegisteringOrLoggingInAndGoesBack()
        {
            LogIn(NewAccount());
            Cmd("send mAccountInfo LoginedOtherAccount");
            Scene("AccountManager");
            Cmd("send mLoginedSelect RegisterNewAccount");
            Engine.Run(0.2f);
            Assert.Equal("注册新账号", Shown("mCompleteAccountInfo/mTitle"));
            Assert.Equal(1, PlayerPrefs.GetInt("RegistOrComplete"));
            Cmd("send mCompleteAccountInfo BackNextScene");
            Scene("UserHome");
            Cmd("send mAccountInfo LoginedOtherAccount");
            Scene("AccountManager");
            Cmd("send mLoginedSelect LoginedAccount");
            Assert.NotNull(Find("mLoginOtherAccount"));
            Assert.Null(Find("mLoginedSelect"));
            Cmd("send mLoginOtherAccount BackNextScene");
            Scene("UserHome");
            Assert.Equal(5, PlayerPrefs.GetInt("UserHomeTab"));
            Cmd("send mAccountInfo LoginedOtherAccount");
            Scene("AccountManager");
            Cmd("send mLoginedSelect BackScene");
            Scene("UserHome");
        }

        /// <summary>
        /// Each tap is checked without advancing the engine, so the tab index (1, 3, 4, 6, then 5)
        /// is stored and the panels switch within the tap. mMovieHisPn, shown by default, is gone
        /// after any tap. The account tab, tapped last, must show the device user's nick name.
        /// </summary>
        [Fact]
        public void UserHomeRemembersItsTabsAndShowsTheDeviceProfile()
        {
            Home();
            Assert.Equal("个人中心", Shown("TitleBar(Clone)/mTitle"));
            Assert.True(Find("mMovieHisPn") != null);
            var tabs = new[] { ("mMyToy", "mUserToyPn", 1), ("mGamePlayHis", "mPlayingMovieHisPn", 3), ("mGameHis", "mGameHisPn", 4), ("mOrderManager", "mOrderManagerPn", 6), ("mUserInfo", "mUserInfoPn", 5) };
            foreach (var (tab, panel, index) in tabs)
            {
                Cmd("tap " + tab);
                Assert.Equal(index, PlayerPrefs.GetInt("UserHomeTab"));
                Assert.NotNull(Find(panel));
                Assert.Null(Find("mMovieHisPn"));
            }
            Engine.Run(0.1f);
            Assert.Equal(Me.NickName, Shown("mUserInfoPn/mNickName"));
        }

        [Fact]
        public void PickingADefaultAvatarSetsTheHead()
        {
            Home("mUserInfo");
            Cmd("send UserHomeCtr ShowHeadScroll");
            Until(() => Find("Item03") != null);
            // Item02 is the third default avatar, which is why the server catalog is indexed at 2.
            string url = App.Server.Url + "/img/" + App.Server.Catalog.Avatars[2] + ".png";
            // The success message is awaited in the log before the server record and the head
            // sprite are checked.
            Logged(() => Cmd("send Item02 OnClick"), log => log.Contains("修改头像成功"));
            Until(() => Me.AvatarUrl == url);
            Image head = App.Find<UserHomeCtr>("UserHomeCtr").mHeadImage;
            // The texture being named by the URL shows that the picked image, not only the server
            // record, reached the head.
            Until(() => head.sprite != null && head.sprite.texture.name == url);
            Until(() => Find("mHeadScrollList") == null);
        }

        // A tapped toy opens Main on its own SKU, here one that is not its IP's first.
        [Fact]
        public void ToyListPutsTheScanTileBeforeTheUsersToysAndOpensMainOnTheTappedOne()
        {
            Home();
            lock (App.Server.Sync)
            {
                // Added under the server lock with fresh ids. They appear as Item01 and Item02,
                // after the scan tile Item00.
                App.Server.Properties.Add(new Property { PropertyId = nextProperty++, GoodsId = 2001, OwnerId = UserId });
                App.Server.Properties.Add(new Property { PropertyId = nextProperty++, GoodsId = 1002, OwnerId = UserId });
            }
            Cmd("tap mMyToy");
            Until(() => Find("Item02/mTitleTx") != null);
            Assert.Equal("激活新玩具", Shown("Item00/mTitleTx"));
            Assert.Equal("烈焰陀螺", Shown("Item01/mTitleTx"));
            Assert.Equal("小天马·粉精灵", Shown("Item02/mTitleTx"));
            Cmd("send Item02 click");
            // Main's selected SKU name fills in after the scene opens, so the wait also requires
            // it to be non-empty.
            Until(() => Engine.ActiveScene == "Main" && Find("mSelectedSkuName") != null && Shown("mSelectedSkuName") != "");
            Assert.Equal("小天马·粉精灵", Shown("mSelectedSkuName"));
        }

        /// <summary>
        /// An empty list shows a prompt whose button opens ENTZone on index 3. The mGoToy tile
        /// opens QR scanning, which the test confirms through a recorded Android call containing
        /// "closeAR".
        /// </summary>
        [Fact]
        public void EmptyToyListLeadsToScanningOrTheShop()
        {
            Home("mMyToy");
            Until(() => Find("mUserToyPn/UserInfoEmptyPanle(Clone)") != null);
            Assert.Equal("还没有绑定过玩具喔", Shown("UserInfoEmptyPanle(Clone)/mContent"));
            Assert.Equal("去绑定玩具", Shown("UserInfoEmptyPanle(Clone)/mBtnTitle"));
            Cmd("send UserInfoEmptyPanle(Clone) OnBuyToy");
            Scene("ENTZone");
            Assert.Equal(3, PlayerPrefs.GetInt("ENTZoneIndex"));
            Home("mMyToy");
            Until(() => Find("mGoToy") != null);
            // Cleared first, so only calls made after the tap count.
            AndroidJavaObject.Calls.Clear();
            Cmd("tap mGoToy");
            Scene("QRScanScene");
            Until(() => AndroidJavaObject.Calls.Any(c => c.Contains("closeAR")));
        }

        [Fact]
        public void SigningInTodayMarksTheDayAndTurnsTheButtonToBack()
        {
            OnMain();
            Cmd("send MainPageCtr LoadSignIn");
            Scene("SignIn");
            Until(() => Find("Item00/dayText") != null);
            DateTime now = DateTime.Now;
            int days = DateTime.DaysInMonth(now.Year, now.Month);
            Assert.Equal(now.Month + " 月    签 到 奖 励", Shown("monthTitleText"));
            Assert.Equal(days, UnityEngine.Object.FindObjectsOfType<SignItem>().Length);
            // Items are zero-based: in a 30-day month, Item29 reads day 30.
            Assert.Equal("第" + days + "天", Shown("Item" + (days - 1) + "/dayText"));
            Assert.Null(Find("Item00/markImage"));
            // Items 0, 1, 3 and 5 (days 1, 2, 4 and 6) carry the listed background sprites; the
            // other days are not checked.
            Assert.Equal(new[] { "sign_one_dikuang", "sign_two_dikuang", "sign_four_dikuang", "sign_six_dikuang" },
                new[] { 0, 1, 3, 5 }.Select(i => Find("Item0" + i + "/bgImage").GetComponent<Image>().sprite.name));
            Assert.NotNull(Find("Item00/backImage"));
            // The first press marks the first item, whatever today's date is, and moves backImage
            // on to the second item; the server records today. The second press, which now reads
            // as the back button, returns to Main. Reopening the page on the same day shows that
            // label again.
            Cmd("send SignInCtr SignButtonClick");
            Until(() => Find("signButton/Text") != null && Shown("signButton/Text") == "返回");
            Assert.NotNull(Find("Item00/markImage"));
            Assert.Null(Find("Item00/backImage"));
            Assert.NotNull(Find("Item01/backImage"));
            Assert.Contains(DateTime.Today, Me.SignIns);
            Cmd("send SignInCtr SignButtonClick");
            Scene("Main");
            Cmd("send MainPageCtr LoadSignIn");
            Scene("SignIn");
            Until(() => Find("signButton/Text") != null && Shown("signButton/Text") == "返回");
        }

        // The list did not come (no network as the page opened); the button still signs in.
        [Fact]
        public void SigningInWithoutTheListStillSignsIn()
        {
            OnMain();
            // Reachability is restored before the press, so only the list load that runs while the
            // page opens sees no network.
            UnityEngine.Application.internetReachability = NetworkReachability.NotReachable;
            Cmd("send MainPageCtr LoadSignIn");
            Scene("SignIn");
            UnityEngine.Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // The log is kept until the button reads as back, so an exception raised by the press
            // would appear in it.
            string log = Logged(() => Cmd("send SignInCtr SignButtonClick"), _ => Find("signButton/Text") != null && Shown("signButton/Text") == "返回");
            Assert.DoesNotContain("NullReferenceException", log);
            Assert.Contains(DateTime.Today, Me.SignIns);
        }

        [Fact]
        public void ExchangingCoinsForSoulPowerShowsTheSumsAndPays()
        {
            OnMain();
            var toy = new Property { PropertyId = nextProperty++, GoodsId = 1001, OwnerId = UserId, SoulPower = 100 };
            lock (App.Server.Sync)
                App.Server.Properties.Add(toy);
            // Sums follow the bootstrap rate. For example, with a rate of 10, typing 30 coins
            // shows 300 power, coins minus 30 left, and 100 + 300 = 400 power in total.
            int rate = AppBootstrapManager.Instance.GetExchangeSoulPower(), coins = Me.GoldCoins, power = 0;
            // The toy's id and its soul power of 100 are passed; the callback keeps the new power
            // reported back.
            Action show = () => ExChangePowerDialog.Show(Resources.Load("Prefabs/BattleDialog"), GameObject.Find("Canvas").transform, toy.PropertyId, 100,
                "兑换魂力", "兑换", rate, 0.5f, (ok, newPower) => power = newPower);
            show();
            Type("BattleDialog(Clone)", "mInputCoins", "30");
            Engine.Run(0.1f);
            Assert.Equal((30 * rate).ToString(), Shown("mChangePower"));
            Assert.Equal((coins - 30).ToString(), Shown("mChangeCoins"));
            Assert.Equal((100 + 30 * rate).ToString(), Shown("mChangePowers"));
            // A press while offline must not pay; the coin check further down confirms that it did
            // not.
            UnityEngine.Application.internetReachability = NetworkReachability.NotReachable;
            Cmd("send BattleDialog(Clone) SureExchange");
            UnityEngine.Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // One coin more than the user has; after this press GoldCoins must still equal coins.
            Type("BattleDialog(Clone)", "mInputCoins", (coins + 1).ToString());
            Engine.Run(0.1f);
            Cmd("send BattleDialog(Clone) SureExchange");
            Engine.Run(1f);
            Assert.Equal(coins, Me.GoldCoins);
            Type("BattleDialog(Clone)", "mInputCoins", "30");
            Engine.Run(0.1f);
            Cmd("send BattleDialog(Clone) SureExchange");
            // The callback's 100 + 30 × rate and the closed dialog show the exchange went through.
            // Both the server record and the client's userInfo then lose exactly 30 coins.
            Until(() => power == 100 + 30 * rate && Find("BattleDialog(Clone)") == null);
            Assert.Equal(coins - 30, Me.GoldCoins);
            Assert.Equal(coins - 30, AccountManager.Instance.userInfo.goldCoins);
            // Opened again, the empty field buys nothing.
            show();
            Engine.Run(0.1f);
            Cmd("send BattleDialog(Clone) SureExchange");
            Assert.False(Engine.RunUntil(() => Me.GoldCoins != coins - 30, 2f));
        }

        [Fact]
        public void PowerTiersAboveTheWeakerToyAreGreyAndATierStartsTheBattle()
        {
            OnMain();
            PowerCtr tiers = new GameObject("mSelectPower").AddComponent<PowerCtr>();
            // With 350 and 220, the first two tiers stay interactable and keep no material, while
            // the last two are greyed with GrayGUI. Tapping TwoHun sets OneVsOneCtr's private
            // mPower to 200, which is read by reflection.
            tiers.SelectPower(350, 220);
            Material grey = (Material)Resources.Load("Materials/GrayGUI");
            Assert.Equal(new[] { true, true, false, false }, new[] { tiers.OneHun, tiers.TwoHun, tiers.ThreeHun, tiers.ForeHun }.Select(t => t.interactable));
            Assert.Null(tiers.TwoHun.GetComponent<Image>().material);
            Assert.Same(grey, tiers.ThreeHun.GetComponent<Image>().material);
            Cmd("tap mSelectPower/TwoHun");
            Assert.Equal(200, typeof(OneVsOneCtr).GetField("mPower", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tiers.mCtrl));
        }

        [Fact]
        public void NewcomerGuideFollowsTheStepsKeptInPlayerPrefs()
        {
            OnMain();
            GuideCtrl guide = App.Find<GuideCtrl>("GuideCtrl");
            Engine.Run(0.2f);
            // The first guide is visible on Main until ShowFirstGuide hides it and stores 1 under
            // GUIDE_FIRST. Saving the click and rotate steps then puts a GuideAnimation on the
            // video guide button within 0.1 s.
            Assert.True(guide.mFirstGuide.gameObject.activeSelf);
            Cmd("send GuideCtrl ShowFirstGuide");
            Assert.False(guide.mFirstGuide.gameObject.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt(GuideCtrl.GUIDE_FIRST));
            GuideCtrl.SaveGuideState(GuideCtrl.GUIDE_TYPE_MODELClICK);
            GuideCtrl.SaveGuideState(GuideCtrl.GUIDE_TYPE_MODELROTATE);
            Engine.Run(0.1f);
            Assert.NotNull(guide.mVideoGuideBt.transform.Find("GuideAnimation(Clone)"));
            Assert.Equal(1, PlayerPrefs.GetInt(GuideCtrl.GUIDE_TYPE_MODELClICK));
        }

        [Fact]
        public void ScanPromptOpensTheAccountPanelsAndTheyLeadBackToScanning()
        {
            OnMain();
            Cmd("send MainPageCtr LoadScanScene");
            Scene("QRScanScene");
            if (GameObject.Find("QRCodeManager") == null)
                new GameObject("QRCodeManager").AddComponent<QRCodeManager>();
            // The CompleteInfoAlert prompt is instantiated directly. Its button opens the
            // completion panel (RegistOrComplete 2), and that panel's back returns to scanning,
            // checked by a closeAR call recorded after the list is cleared.
            UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CompleteInfoAlert"));
            Cmd("send CompleteInfoAlert(Clone) CompleteInofClick");
            Scene("AccountManager");
            Assert.NotNull(Find("mCompleteAccountInfo"));
            Assert.Equal(2, PlayerPrefs.GetInt("RegistOrComplete"));
            AndroidJavaObject.Calls.Clear();
            Cmd("send mCompleteAccountInfo BackNextScene");
            Scene("QRScanScene");
            Until(() => AndroidJavaObject.Calls.Any(c => c.Contains("closeAR")));
        }
    }
}
