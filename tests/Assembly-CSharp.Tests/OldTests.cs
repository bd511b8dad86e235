// The old NGUI version from its start scene LoginScene: GlobalGenerator → GameManager → the splash → the main menu, and the
// windows its buildings open, tapped as the player taps them.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class OldTests
    {
        static UIManager UI
        {
            // The UI manager is looked up on each use, so after every fresh Start it is the
            // current one.
            get { return UIManager.GetInstance(); }
        }

        // A fresh start of the old version: its config read anew, logged out, on a new device.
        internal static void Start(Action prefs = null)
        {
            // Config, login flag, task counts and the recorded device calls and opened URLs are
            // all reset. Assertions on Calls and OpenedUrls therefore see only this start.
            ConfigData.instance = new ConfigData();
            GameData.isLoginOK = false;
            GameData.taskCnt.Clear();
            AndroidJavaObject.Calls.Clear();
            Application.OpenedUrls.Clear();
            // The prefs action can seed PlayerPrefs that the start then sees, as the upgrade test
            // shows.
            App.Start("LoginScene", prefs);
        }

        internal static void StartToMenu()
        {
            Start();
            // Up to 10 of engine time is allowed for the splash to end and the main menu to
            // appear.
            Assert.True(Engine.RunUntil(() => Shown("MainMenu"), 10f));
        }

        static void LogIn(int score = 100)
        {
            // This fakes a login without the server by setting GameData directly.
            // UpdateWindow(true) then redraws the menu from these values: Exp 150 shows level 3,
            // and icon 2 shows "X_touxiang3".
            GameData.account = "player1";
            GameData.name = "小明";
            GameData.icon = 2;
            GameData.score = score;
            GameData.exp = 150;
            GameData.isLoginOK = true;
            UI.GetGameWindowScript<UIMainMenu>(WindowID.WindowID_MainMenu).UpdateWindow(true);
        }

        internal static bool Shown(string window)
        {
            // A window counts as shown only while its object exists under UIManager.
            return GameObject.Find("UI Root/UIManager/" + window) != null;
        }

        internal static GameObject Obj(string path)
        {
            GameObject go = Player.Commands.Find(path, out string error);
            // A path that matches nothing fails the test with the finder's own error text.
            Assert.True(go != null, error);
            return go;
        }

        internal static bool Active(string window, string path)
        {
            // activeInHierarchy makes a child under an inactive parent count as hidden.
            return GameUtility.FindDeepChild(GameObject.Find("UI Root/UIManager/" + window), path).gameObject.activeInHierarchy;
        }

        internal static string Text(string path)
        {
            return Obj(path).GetComponent<UILabel>().text;
        }

        static string Sprite(string path)
        {
            return Obj(path).GetComponent<UISprite>().spriteName;
        }

        internal static void Tap(string path)
        {
            // A collider that is switched off gives "nothing to tap" instead of "tapped", so this
            // fails on hidden buttons.
            Assert.StartsWith("tapped", Player.Commands.Run("tap " + path));
        }

        // A building's sub-button, after a tap on the building spreads them.
        internal static void Open(string building, int button)
        {
            // The sub-buttons accept taps only after their building has been tapped to spread
            // them.
            Tap("content/" + building + "/btn");
            Tap(building + "/btn/sbtn" + button);
        }

        internal static bool Called(string call)
        {
            // Matching is by substring, so a call's leading arguments are enough to identify it.
            return AndroidJavaObject.Calls.Any(c => c.Contains(call));
        }

        internal static bool Until(Func<bool> condition)
        {
            // Exceptions, such as a path not found yet, count as false, so waiting goes on until
            // the condition holds or the 10 limit runs out.
            return Engine.RunUntil(() => { try { return condition(); } catch (Exception) { return false; } }, 10f);
        }

        static void Escape()
        {
            // The key is held for exactly one frame, so it is read as a single press.
            Input.keysDown.Add(KeyCode.Escape);
            Engine.Frame(1f / 30f);
            Input.keysDown.Remove(KeyCode.Escape);
        }

        [Fact]
        public void StartUpShowsTheSplashThenTheMainMenuLoggedOut()
        {
            Start();
            Assert.NotNull(GameObject.Find("GameManager"));
            Assert.True(ConfigData.instance.isConfReadOK);
            Assert.True(Shown("Splash"));
            UITexture picture = GameUtility.FindDeepChild<UITexture>(GameObject.Find("UI Root/UIManager/Splash"), "Texture");
            Assert.Equal("logo", picture.mainTexture.name);
            // The splash first shows "logo", then switches to "splash" before the menu appears.
            Assert.True(Engine.RunUntil(() => picture.mainTexture.name == "splash", 10f));
            Assert.False(Shown("MainMenu"));
            Assert.True(Engine.RunUntil(() => Shown("MainMenu"), 10f));
            // The texture reference outlives the splash window and still names the second picture.
            Assert.Equal("splash", picture.mainTexture.name);
            Assert.False(Shown("Splash"));
            Assert.Equal("mainBgm", SoundManager.instance.bgmSound.clip.name);
            Assert.Equal("未登录", Text("landn/name/value"));
            Assert.Equal("0", Text("landn/level/value"));
            Assert.Equal("0", Text("credit/bg/value"));
            Assert.True(Called("onEventBegin(app_run)"));
            Assert.Equal("1.5.1", PlayerPrefs.GetString("Version"));

            // The config read again holds the same regions.
            int provinces = ConfigData.instance.china.subNames.Count;
            // Reading the config again does not add duplicate regions: the province count stays
            // the same.
            ConfigData.instance.XMLLoad();
            Assert.Equal(provinces, ConfigData.instance.china.subNames.Count);
        }

        [Fact]
        public void AnUpgradeWipesThePreferencesButTheAccount()
        {
            Start(() =>
            {
                // A saved version older than 1.5.1 wipes PlayerPrefs except the account. The
                // version is then rewritten and a change_version event is sent.
                PlayerPrefs.SetString("Version", "1.4.0");
                PlayerPrefs.SetString("account", "player1");
                // The leading 9 is the same number as productsConfig[9], the top product used
                // throughout these tests.
                PlayerPrefs.SetString("9lastVideoPlay", "1&2");
            });
            Assert.Equal("1.5.1", PlayerPrefs.GetString("Version"));
            Assert.Equal("player1", PlayerPrefs.GetString("account"));
            Assert.False(PlayerPrefs.HasKey("9lastVideoPlay"));
            Assert.True(Called("onEvent(change_version)"));
        }

        [Fact]
        public void MainMenuSpreadsABuildingsButtonsAndSwitchesTheSound()
        {
            StartToMenu();
            Collider sub = Obj("top/btn/sbtn1").GetComponent<Collider>();
            // Until the building is tapped, its sub-button's collider is off and a tap on it finds
            // nothing.
            Assert.False(sub.enabled);
            Assert.StartsWith("nothing to tap", Player.Commands.Run("tap top/btn/sbtn1"));
            Tap("content/top/btn");
            Assert.True(sub.enabled);
            Assert.True(Called("onEvent(click_product, {产品名称=魔幻陀螺})"));
            // Tapping the menu background folds the sub-buttons away again.
            Tap("MainMenu/bgcollider");
            Assert.False(sub.enabled);

            AudioSource bgm = SoundManager.instance.bgmSound;
            Tap("btnsound/btn");
            Assert.True(bgm.mute);
            Assert.Equal("sound_off", Sprite("btnsound/btn/icon"));
            Tap("btnsound/btn");
            Assert.False(bgm.mute);
            Assert.Equal("sound_on", Sprite("btnsound/btn/icon"));

            Tap("UserInfo/landn");
            Assert.True(Shown("Access"));
        }

        [Fact]
        public void MainMenuShowsThePlayerWhenLoggedIn()
        {
            StartToMenu();
            LogIn(120);
            Assert.Equal("小明", Text("landn/name/value"));
            Assert.Equal("3", Text("landn/level/value"));
            Assert.Equal("120", Text("credit/bg/value"));
            Assert.Equal("X_touxiang3", Sprite("UserInfo/Icon/sprite"));
            // Once an icon is set, the default avatar is hidden.
            Assert.False(Active("MainMenu", "UserInfo/Icon/default"));
            Tap("UserInfo/landn");
            Assert.True(Shown("UserCenter"));
        }

        [Fact]
        public void ProductIntroductionShowsItsPictures()
        {
            StartToMenu();
            Open("top", 1);
            Transform grid = null;
            // The grid fills in after the window opens, so the test waits until it holds both
            // pictures.
            Assert.True(Until(() => (grid = Obj("Introduction/content/Scroll View/Grid").transform).childCount == 2));
            Assert.Equal("ptitle_9", Sprite("Introduction/title"));
            Assert.Equal("background", Obj("Introduction/bg").GetComponent<UITexture>().mainTexture.name);
            Assert.Equal("2", grid.GetChild(1).Find("Texture").GetComponent<UITexture>().mainTexture.name);
            Assert.False(Active("Introduction", "none"));
            // The stay_introduction event starts when the page opens and ends on return, both
            // under product 9.
            Assert.True(Called("onKVEventBegin(stay_introduction, 9, {产品名称=魔幻陀螺})"));
            Tap("Introduction/btnReturn");
            Assert.True(Shown("MainMenu"));
            Assert.True(Called("onKVEventEnd(stay_introduction, 9)"));
        }

        [Fact]
        public void FilmPageListsEpisodesAndPlaysOneInTheWebView()
        {
            StartToMenu();
            Open("top", 2);
            Assert.True(Until(() => Obj("grid/itemTemplate7") != null));
            Assert.Equal("[b]魔幻陀螺", Text("info/name"));
            Assert.Equal("2015", Text("info/date"));
            Assert.Equal("52", Text("episode/value"));
            Assert.Equal("少年们用陀螺一决高下的热血故事。", Text("desc/scrollview/value"));
            Assert.Equal(new[] { "动画片", "片花", "玩法视频" }, Obj("videoSelect/tabs").GetComponentsInChildren<AnimTabItem>().Select(t => t.mLabel.text));

            Tap("webview/bg/btnPlay");
            // Play loads episode 1 in the web view, and item 3 then loads episode 3. After these
            // two, the saved value reads "1&3".
            Assert.True(Until(() => Called("LoadURL(http://video.example/top/1.html)")));
            Tap("grid/itemTemplate3");
            Assert.True(Until(() => Called("LoadURL(http://video.example/top/3.html)")));
            Assert.Equal("1&3", PlayerPrefs.GetString("9lastVideoPlay"));
            Assert.True(Called("onEvent(play_animation, {动画名称=[b]魔幻陀螺})"));

            Tap("tabs/tab2/clder");
            // Tab 2 lists a single video.
            Assert.True(Until(() => Obj("videoSelect/scroll/grid").GetComponentsInChildren<VideoItem>().Single().title.text == "片花 陀螺登场"));
            Tap("Anim/btnReturn");
            Assert.True(Shown("MainMenu"));
            // Leaving the film page destroys the web view plugin.
            Assert.True(Until(() => Called("WebViewPlugin.Destroy()")));
        }

        [Fact]
        public void FilmCarouselFadesToTheCentredFilmAndOpensIt()
        {
            StartToMenu();
            Tap("content/cinema/btn");
            UITexture front = Obj("Cinema/frontBg").GetComponent<UITexture>();
            Assert.True(Until(() => front.mainTexture.name == "film9"));
            // Tapping a film that is not centred only moves the carousel to it and fades the front
            // picture. A second tap on the centred film opens its page.
            Tap("scrollview/film5");
            Assert.False(Shown("Anim"));
            Assert.True(Until(() => front.mainTexture.name == "film5"));
            Tap("scrollview/film5");
            Assert.True(Until(() => Text("info/name") == "[b]蛋蛋小子"));
        }

        [Fact]
        public void BuyingTheToyAsksTheShopAppThenOpensTheShopPage()
        {
            StartToMenu();
            Open("top", 2);
            Assert.True(Until(() => Shown("Anim")));
            Tap("Anim/content/btnBuy");
            // Buying first asks the shop app for the item, then opens the item's page.
            Assert.True(Called("TryAccessShopItem(10009)"));
            Assert.Equal("http://shop.example/item/10009", Application.OpenedUrls.Last());
            Assert.True(Called("onEvent(click_video_buy, {产品名称=魔幻陀螺})"));

            Tap("Anim/btnReturn");
            Tap("content/shop/btn");
            Tap("btnjump/link");
            Assert.Equal("http://shop.example/item/10011", Application.OpenedUrls.Last());
            Tap("btndragon/btnTmail");
            Assert.Equal("http://shop.example/item/10004", Application.OpenedUrls.Last());
            Assert.True(Called("onEvent(click_shopItem, {商品分类=帮帮龙})"));
        }

        [Fact]
        public void GameListOffersDownloadsOrTellsTheGameIsComing()
        {
            StartToMenu();
            Open("top", 3);
            // The installed check is made for the first game. It is not installed, so its button
            // offers a download.
            Assert.True(Until(() => Obj("gitemTemplate2") != null));
            Assert.True(Called("CheckAppInstalled(com.example.topbattle)"));
            Assert.Equal("和好友一起发射陀螺，争夺冠军。", Text("gitemTemplate1/desc/text"));
            Assert.Equal("游戏下载", Text("gitemTemplate1/btn/Label"));
            Tap("gitemTemplate1/btn");
            Assert.Equal("http://download.example/topbattle.apk", Application.OpenedUrls.Last());
            Assert.True(Called("onEvent(click_game_download, {游戏名称=陀螺大作战})"));
            Tap("gitemTemplate2/btn");
            // The second game has no download and shows the tip instead.
            Assert.Contains("产品正在开发中，敬请期待！", Obj("UIManager/Tip").GetComponentsInChildren<UILabel>().Select(l => l.text));
        }

        [Fact]
        public void AnInstalledGameStartsAndNotesTheRunForTheDailyTask()
        {
            StartToMenu();
            LogIn();
            GameData.taskCnt[5] = 0;
            Open("top", 3);
            Assert.True(Until(() => Obj("gitemTemplate1") != null));
            // As CheckAppInstalled answers on a phone that has the game.
            Obj("gitemTemplate1").GetComponent<GameItem>().Init(ConfigData.instance.productsConfig[9].gamesConfig[0], true);
            Assert.Equal("启动游戏", Text("gitemTemplate1/btn/Label"));
            Tap("gitemTemplate1/btn");
            Assert.True(Called("OpenApp(com.example.topbattle)"));
            // The run time is stored under the account name plus lastRunTime1, starting with
            // today's day of the year and a dash.
            Assert.StartsWith(DateTime.Now.DayOfYear + "-", PlayerPrefs.GetString("player1lastRunTime1"));
        }

        [Fact]
        public void AProductWithNoGamesPointsToItsARGameOrItsArena()
        {
            StartToMenu();
            Open("helpdragon", 3);
            // A product with no games shows a link to another window: to its AR game for
            // helpdragon, or to its arena for hunter.
            Assert.True(Until(() => Text("Game/none/Label") == "[u]点此前往\"魔法学堂AR\"游戏"));
            Tap("Game/none/Label");
            Assert.True(Until(() => Text("AR/content/desc/name") == "魔法学堂AR"));
            Tap("AR/btnReturn");
            Open("hunter", 3);
            Assert.True(Until(() => Text("Game/none/Label") == "[u]点此前往\"小小猎人\"游戏"));
            Tap("Game/none/Label");
            Assert.True(Until(() => Text("Arena/content/desc/name") == "小小猎人"));
        }

        [Fact]
        public void ARGamesShowTabsScreenshotsAndDetails()
        {
            StartToMenu();
            Open("ar", 1);
            Assert.True(Until(() => Text("AR/content/desc/name") == "魔法学堂AR"));
            Assert.Equal("60M", Text("AR/content/desc/size"));
            Assert.Equal("用手机看见会动的魔法学堂。", Text("AR/content/desc/text"));
            Assert.Equal("gicon_4", Sprite("AR/content/desc/icon"));
            Assert.Equal("游戏下载", Text("AR/content/btnStart/btn/Label"));
            // This AR game has three screenshots. The second tab's game has none, so imgNone is
            // shown.
            Assert.Equal(3, Obj("AR/content/scrollImg/Grid").transform.childCount);
            Assert.True(Until(() => Active("AR", "content/selectPanel/selections/grid/siTemplate1/selected")));
            Assert.False(Active("AR", "content/imgNone"));
            Tap("tabTemplate2/btn");
            Assert.True(Until(() => Text("AR/content/desc/name") == "魔法卡牌AR"));
            Assert.True(Active("AR", "content/imgNone"));
        }

        [Fact]
        public void ProductsWithoutPicturesFilmsOrARGamesShowNone()
        {
            StartToMenu();
            Open("godcar", 1);
            // Products without pictures, films or AR games show the "none" object, and the content
            // object is hidden.
            Assert.True(Until(() => Active("Introduction", "none")));
            Assert.Equal(0, Obj("Introduction/content/Scroll View/Grid").transform.childCount);
            Tap("Introduction/btnReturn");
            Open("miraclepark", 2);
            Assert.True(Until(() => Active("Anim", "none")));
            Assert.False(Active("Anim", "content"));
            Tap("Anim/btnReturn");
            Open("ar", 3);
            Assert.True(Until(() => Active("AR", "none")));
            Assert.False(Active("AR", "content"));
        }

        [Fact]
        public void ArenaShowsItsGameWithScaledScreenshots()
        {
            StartToMenu();
            Tap("content/arena/btn");
            Assert.True(Until(() => Text("Arena/content/desc/name") == "陀螺竞技场"));
            Assert.Equal("title_7", Sprite("Arena/title"));
            Transform shots = Obj("Arena/content/scrollImg/Grid").transform;
            Assert.Equal(2, shots.childCount);
            // Arena screenshots are scaled to a height of 425.
            Assert.Equal(425, shots.GetChild(0).GetComponent<UITexture>().height);
            Assert.True(Called("onEvent(click_product, {产品名称=魔幻陀螺})"));
            Tap("Arena/btnReturn");
            Tap("content/scan/btn");
            Assert.True(Until(() => Text("Arena/content/desc/name") == "扫码对战"));
        }

        [Fact]
        public void GameRoomOpensItsPageInTheWebViewWindow()
        {
            StartToMenu();
            Tap("content/gameroom/btn");
            Assert.True(Shown("WebView"));
            Assert.True(Called("LoadURL(http://gameroom.example/k/page)"));
            Tap("WebView/btnReturn");
            Assert.True(Shown("MainMenu"));
            Assert.True(Until(() => Called("WebViewPlugin.Destroy()")));
        }

        [Fact]
        public void RewardPopupFliesStarsAndCountsTheCreditUp()
        {
            StartToMenu();
            LogIn(100);
            // The score is raised to 110 before the popup, so the credit display counts up from
            // LogIn's 100 to 110.
            GameData.score = 110;
            UI.ShowWindow(WindowID.WindowID_GainBox);
            UI.GetGameWindowScript<UIGainBox>(WindowID.WindowID_GainBox).PushReward("每日登录", 1, 10);
            // PushReward shows the source, the amount 10 and the star sprite.
            Assert.Equal("10", Text("reward/number/value"));
            Assert.Equal("每日登录", Text("GainBox/src"));
            Assert.Equal("xing", Sprite("GainBox/reward/sprite"));
            Tap("GainBox/btnOK");
            // Confirming opens the Reward window for the flying stars. Both windows close once the
            // count is done.
            Assert.True(Shown("Reward"));
            Assert.True(Until(() => Text("credit/bg/value") == "110"));
            Assert.True(Until(() => !Shown("GainBox") && !Shown("Reward")));
        }

        [Fact]
        public void ToastsFadeAwayThenCallBackAndEscapeAsksBeforeQuitting()
        {
            StartToMenu();
            bool done = false;
            // The callback runs only after the toast has faded and its window is gone.
            UIManager.ShowTip("欢迎回来", () => done = true);
            Assert.Contains("欢迎回来", Obj("UIManager/Tip").GetComponentsInChildren<UILabel>().Select(l => l.text));
            Assert.True(Until(() => done));
            Assert.False(Shown("Tip"));

            // A box that must stay keeps its text and its button through a later one.
            bool updated = false;
            UI.ShowWindow(WindowID.WindowID_MsgBox);
            // The true flag makes a box that must stay: Escape neither closes it nor replaces its
            // text, and OK still runs its action.
            UI.GetGameWindowScript<UIMsgBox>(WindowID.WindowID_MsgBox).Init("请更新到新版本", () => updated = true, null, true);
            Escape();
            Assert.Equal("请更新到新版本", Text("MsgBox/src"));
            Tap("MsgBox/btnOK");
            Assert.True(updated);
            Assert.True(Until(() => !Shown("MsgBox")));

            Escape();
            // With no box open, Escape asks before quitting. Cancel leaves QuitRequested false,
            // and OK sets it.
            Assert.Equal("你确定退出应用吗？", Text("MsgBox/src"));
            Tap("MsgBox/btnCancel");
            Assert.True(Until(() => !Shown("MsgBox")));
            Assert.False(Application.QuitRequested);
            Escape();
            Tap("MsgBox/btnOK");
            Assert.True(Application.QuitRequested);
            // QuitRequested is reset through its non-public setter, so later tests start with it
            // false.
            typeof(Application).GetProperty("QuitRequested").GetSetMethod(true).Invoke(null, new object[] { false });
        }

        class Texts : IOTManager
        {
            public string GetOT(string key)
            {
                // Only "start" has a text here; any other key comes back unchanged.
                return key == "start" ? "开始游戏" : key;
            }
        }

        static MultiLocalize Localized(GameObject go, string key)
        {
            // The object is switched off before the component is added, so the text is applied
            // only when the test switches it on.
            go.SetActive(false);
            MultiLocalize loc = go.AddComponent<MultiLocalize>();
            loc.key = key;
            // The default layout gives width 1000, left alignment and x offset 5. The EN_US entry,
            // with width 600, is not used under the language this test runs in.
            loc.normal = new LocalizeData { maxWidth = 1000, alignment = MultiAlignment.Left, localPosition = new Vector3(5f, 0f, 0f) };
            loc.special = new[] { new LocalizeData { language = Language.EN_US, maxWidth = 600 } };
            return loc;
        }

        [Fact]
        public void LocalisedLabelsTakeTheirTextAndTheLanguagesLayout()
        {
            Start();
            UILabel label = new GameObject("title").AddComponent<UILabel>();
            label.width = 1200;
            Localized(label.gameObject, "start");
            label.gameObject.SetActive(true);
            // Before MultiLocalize.Init, switching on sets no text and the label stays empty.
            Assert.Equal("", label.text);

            MultiLocalize.Init(new Texts());
            try
            {
                label.gameObject.SetActive(false);
                // Toggling the object applies the texts now available. The width 1200 becomes
                // 1000, and overflow switches to shrinking.
                label.gameObject.SetActive(true);
                Assert.Equal("开始游戏", label.text);
                Assert.Equal(1000, label.width);
                Assert.Equal(UILabel.Overflow.ShrinkContent, label.overflowMethod);
                Assert.Equal(NGUIText.Alignment.Left, label.alignment);
                Assert.Equal(5f, label.transform.localPosition.x);

                UIInput input = new GameObject("account").AddComponent<UIInput>();
                GameObject hint = new GameObject("hint");
                hint.transform.SetParent(input.transform, false);
                hint.AddComponent<UILabel>();
                Localized(hint, "start").gameObject.SetActive(true);
                // On a UIInput's child label, the text becomes the input's default text.
                Assert.Equal("开始游戏", input.defaultText);
            }
            finally
            {
                // Init(null) in the finally block keeps later tests from using this stub.
                MultiLocalize.Init(null);
            }
        }

        [Fact]
        public void SlicingScoreAddsHitsAndShowsTheTotalAtTheEnd()
        {
            Start();
            GameObject tpoint = new GameObject("TPoint", typeof(Text)) { tag = "TPoint" };
            GameObject monster = new GameObject("monster") { tag = "monster" };
            ScoreManager score = new GameObject("Score", typeof(Text)).AddComponent<ScoreManager>();
            // One frame lets ScoreManager find the tagged TPoint and monster objects.
            Engine.Frame(1f / 30f);
            score.SendMessage("setScore", 5);
            Assert.Equal("命中：+5", score.mScoreTxt.text);
            score.SendMessage("setScore", -9);
            Assert.Equal("命中：+0", score.mScoreTxt.text);
            score.SendMessage("setScore", 3);
            Assert.Equal(3, PlayerPrefs.GetInt("score"));
            // After calls with 5, -9 and 3, the saved score and the final total are both 3, and
            // the monster carries three CameraShake components, one per call.
            Assert.Equal(3, monster.GetComponents<CameraShake>().Length);
            score.SendMessage("GameEndState", false);
            Assert.Equal("命中：3", tpoint.GetComponent<Text>().text);
        }

        [Fact]
        public void LocationTestAsksTheDeviceAndLogsTheAddresses()
        {
            Start();
            GameTest test = new GameObject("Location").AddComponent<GameTest>();
            test.getAddress();
            // getAddress asks the device for location data, with the reply sent to "Location" as
            // AddressMsg.
            Assert.True(Called("GetLocationData(Location, AddressMsg)"));
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                Debug.unityLogger.logEnabled = true;
                // One reply is a JSON array of place names and one is a failure string; the log
                // holds a line for each.
                Player.Commands.Run("send Location AddressMsg [\"北京市\",\"朝阳区\"]");
                Player.Commands.Run("send Location AddressMsg locationFail");
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("6666666666朝阳区", log.ToString());
            Assert.Contains("unity 数据locationFail", log.ToString());
        }

        [Fact]
        public void OldWebPageLoadsItsAddress()
        {
            Start();
            new GameObject("Page").AddComponent<OldCode>();
            Engine.Frame(1f / 30f);
            // One frame lets the component start and load its page.
            Assert.Equal("http://www.baidu.com", UniWebView.LastUrl);
        }
    }
}
