// The entertainment zone (ENTZone scene): its tabs, the film, toy-play and game lists, the toy shop, and the shared cell in
// the User Home toy list, Main's AR result list and the brand store.
using System;
using System.Collections.Generic;
using System.Linq;
using MisaFen.UI;
using Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests reach the zone through Main's own button. Where a test edits the server catalog's
    /// bootstrap settings or its album, game and product lists, it puts the old values back in a
    /// finally block so later tests see them.
    /// </summary>
    public class ENTZoneTests
    {
        /// <summary>
        /// Every panel and cell path below is built on this root, so a change to the zone's
        /// hierarchy names breaks all of them at once.
        /// </summary>
        const string Content = "Canvas/ENTZoneCtl/Content/";

        /// <summary>
        /// It is looked up again on each access, so after a later Open reloads the scene it returns
        /// the new controller, not one from an earlier load.
        /// </summary>
        static ENTZoneCtl Zone => App.Find<ENTZoneCtl>("ENTZoneCtl");
        /// <summary>
        /// This is the bean stored by the most recent scene jump. Tests cast it to the type the
        /// opened scene expects, so it only means something straight after the jump being checked.
        /// </summary>
        static object SceneData => SceneStateCtrl.instance.getCurrentSceneData();
        /// <summary>
        /// It is read from PlayerPrefs at each use, so it always names whichever user is signed in
        /// at that moment.
        /// </summary>
        static int UserId => PlayerPrefs.GetInt("userId");

        /// <summary>
        /// Calls a method on a named object through the player's command line; for example,
        /// Send("ENTZoneCtl", "ShowGame") runs "send ENTZoneCtl ShowGame". No caller here uses the
        /// returned string.
        /// </summary>
        static string Send(string obj, string method) => Player.Commands.Run("send " + obj + " " + method);

        // A cell of a tab's list, e.g. Cell("MoviePanel", 1).
        static string Cell(string panel, int index, string scroller = "mScroller") => Content + panel + "/" + scroller + "/_content/Item0" + index;

        /// <summary>
        /// Cells and pages are built after data arrives, so this runs the engine until the path
        /// resolves and then looks it up once more to return the live object.
        /// </summary>
        static GameObject Wait(string path)
        {
            Engine.RunUntil(() => GameObject.Find(path) != null);
            return GameObject.Find(path);
        }

        /// <summary>
        /// Waits for the cell and reads the text of its mTitleTx child, so any cell prefab used
        /// with it needs a child of that name.
        /// </summary>
        static string Title(string cell) => Wait(cell).transform.Find("mTitleTx").GetComponent<Text>().text;

        /// <summary>
        /// GameObject.Find only returns active objects, so this is false both for a missing path
        /// and for a panel that exists but is hidden. The tab tests rely on that to tell the shown
        /// panel from the hidden ones.
        /// </summary>
        static bool Active(string path) => GameObject.Find(path) != null;

        // Signed in on Main (with its start-up settings), then Main's button to the zone.
        static void Open(Action before = null)
        {
            App.StartSignedIn("Main");
            // Waiting for bootstrap data means the games switch and other start-up settings are
            // known before the zone opens, which the game-switch test depends on.
            Engine.RunUntil(() => AppBootstrapManager.Instance.bootstrapData != null);
            // The hook runs once Main is up but before the zone loads, so any records or catalog
            // edits it makes are what the zone fetches when it builds its lists.
            before?.Invoke();
            Send("MainPageCtr", "LoadENTZone");
            Started();
        }

        // The zone loaded and its controllers started.
        static void Started()
        {
            // The zone's title bar clone appearing under Canvas is taken as that signal. It is
            // also used after a title-bar back, which reloads the zone.
            Engine.RunUntil(() => GameObject.Find("Canvas/TitleBar(Clone)") != null);
        }

        /// <summary>
        /// The shop keeps its products in mProductScroller and its IP cells in mScroller, so the
        /// wait path depends on the panel. For example, Tab("ShowToy", "ToyPanel") waits for
        /// ToyPanel/mProductScroller/_content/Item00.
        /// </summary>
        static void Tab(string show, string panel, string firstCell = "Item00")
        {
            Send("ENTZoneCtl", show);
            Wait(Content + panel + "/" + (panel == "ToyPanel" ? "mProductScroller" : "mScroller") + "/_content/" + firstCell);
        }

        // A view recorded as PlayMovieCtrl records it, and a game play as GameCtrl records it.
        static long Watch(int albumId, int playIndex = 0)
        {
            // The value -1 means no answer yet; the wait ends once the callback sets a
            // non-negative sequence id, which is returned.
            long seq = -1;
            // playIndex counts episodes from zero; the last test shows index 1 stored on the
            // server as set number 2.
            ENTMovieModel.RecordVideoWithUserId(UserId, albumId, playIndex, (id, error) => seq = id);
            Engine.RunUntil(() => seq >= 0);
            return seq;
        }

        static void PlayGame(int gameId)
        {
            bool done = false;
            // The callback sets done whatever error holds, so the wait ends on any answer and the
            // error is never looked at.
            GameModel.RecordGameWithUserId(UserId, gameId, error => done = true);
            Engine.RunUntil(() => done);
        }

        static void Back(string scene = "ENTZone")
        {
            // Pops the scene stack. Waiting for the named scene and then 0.1s more lets the
            // restored scene restore its tab and build its lists before anything is asserted.
            SceneStateCtrl.instance.Back();
            Engine.RunUntil(() => Engine.ActiveScene == scene);
            Engine.Run(0.1f);
        }

        [Fact]
        public void MainsButtonOpensTheFilmTabWithTheRecommendedToy()
        {
            // A fresh open lands on tab 0, the films: index 0 is saved, only MoviePanel is shown,
            // and the film tab carries its selected sprite.
            Open();
            Assert.Equal("异次元", GameObject.Find("Canvas/TitleBar(Clone)/mTitle").GetComponent<Text>().text);
            Assert.Equal(0, PlayerPrefs.GetInt("ENTZoneIndex"));
            Assert.True(Active(Content + "MoviePanel"));
            Assert.False(Active(Content + "PlayingMoviePanel") || Active(Content + "GamePanel") || Active(Content + "ToyPanel"));
            // A selected tab shows a sprite with "select" in its name, while the others show the
            // plain one, as the tab-switching test confirms after moving off films.
            Assert.Equal("deg_movie_donghuaselect_tab", Zone.mMovieImage.sprite.name);
            Assert.Equal("deg_movie_toy_tab", Zone.mToyImage.sprite.name);
            Assert.True(Zone.mGameImage.gameObject.activeSelf && Zone.mGameTittle.activeSelf);
            // The recommended toy's picture loads asynchronously, so the test waits for the
            // texture. Its name keeps the URL it came from, and 501 is the same product the
            // product-detail test expects.
            Assert.True(Engine.RunUntil(() => Zone.mRecToyImage.texture != null));
            Assert.True(Zone.mNewToyButton.gameObject.activeSelf);
            Assert.EndsWith("/img/toy_501.png", Zone.mRecToyImage.texture.name);
        }

        [Fact]
        public void TabsSwapTheirPanelsAndTheZoneReopensOnTheSavedTab()
        {
            Open();
            // Waiting for the recommended-toy button first makes sure the zone has finished its
            // start-up before the tabs are switched.
            Engine.RunUntil(() => Zone.mNewToyButton.gameObject.activeSelf);
            Send("ENTZoneCtl", "ShowPlayingMovie");
            Assert.Equal(1, PlayerPrefs.GetInt("ENTZoneIndex"));
            Assert.True(Active(Content + "PlayingMoviePanel") && !Active(Content + "MoviePanel"));
            Assert.Equal("deg_movie_wanfaselect_tab", Zone.mPlayingMovieImage.sprite.name);
            Assert.Equal("deg_movie_donghua_tab", Zone.mMovieImage.sprite.name);
            // The shop tab hides the recommended-toy button, and switching to games shows it
            // again. The shop's saved index, 3, is checked in the brand-store test.
            Send("ENTZoneCtl", "ShowToy");
            Assert.True(Active(Content + "ToyPanel") && !Active(Content + "PlayingMoviePanel"));
            Assert.False(Zone.mNewToyButton.gameObject.activeSelf);
            Send("ENTZoneCtl", "ShowGame");
            Assert.Equal(2, PlayerPrefs.GetInt("ENTZoneIndex"));
            Assert.True(Active(Content + "GamePanel") && Zone.mNewToyButton.gameObject.activeSelf);
            Send("ENTZoneCtl", "ShowUserHome");
            Assert.Equal("UserHome", Engine.ActiveScene);
            // Back from UserHome reloads ENTZone, and it reopens on the saved index 2, the games
            // tab, instead of films.
            Back();
            Assert.True(Active(Content + "GamePanel") && !Active(Content + "MoviePanel"));
            Send("ENTZoneCtl", "ShowMain");
            Assert.Equal("Main", Engine.ActiveScene);
        }

        [Fact]
        public void WithTheGameSwitchOffTheGamesTabStaysHidden()
        {
            // This bootstrap object is shared server data, so switching games off would leak into
            // every later test if finally did not restore it.
            BootstrapInfo settings = App.Server.Catalog.Bootstrap;
            settings.Game = false;
            try
            {
                Open();
                Assert.False(AppBootstrapManager.Instance.GetGameSwitchConf());
                Assert.False(Zone.mGameImage.gameObject.activeSelf || Zone.mGameTittle.activeSelf);
                // With the switch off, ShowGame changes nothing: the saved index stays 0 and no
                // games panel appears.
                Send("ENTZoneCtl", "ShowGame");
                Assert.Equal(0, PlayerPrefs.GetInt("ENTZoneIndex"));
                Assert.False(Active(Content + "GamePanel"));
                // The games deep link also falls back to the film tab while the switch is off.
                Send("AppGlobal", "GetPullUpMeesageFromNative misafen://router/game");
                Engine.Run(0.2f);
                Assert.True(Active(Content + "MoviePanel") && !Active(Content + "GamePanel"));
            }
            finally
            {
                settings.Game = true;
            }
        }

        [Fact]
        public void TheRecommendedToyOpensItsProductDetail()
        {
            Open();
            Engine.RunUntil(() => Zone.mNewToyButton.gameObject.activeSelf);
            Send("ENTZoneCtl", "JumpToProductDetail");
            Assert.Equal("ProductDetail", Engine.ActiveScene);
            // ProductDetail receives the toy id as a boxed int, so it is compared to 501 with
            // object equality.
            Assert.Equal(501, SceneData);
        }

        [Fact]
        public void TheFilmTabListsEachIPHeaderThenItsAlbums()
        {
            // Each IP gets a header cell (ENTCommonHead) followed by its albums. Here header 0 and
            // album 1 both carry the first IP's name, two albums follow, and the next IP's header
            // is at index 3.
            Open();
            Assert.NotNull(Wait(Cell("MoviePanel", 0)).GetComponent<ENTCommonHead>());
            Assert.Equal("小天马历险记", Title(Cell("MoviePanel", 0)));
            Assert.Equal("小天马历险记", Title(Cell("MoviePanel", 1)));
            Assert.Equal("小天马儿歌", Title(Cell("MoviePanel", 2)));
            Assert.NotNull(GameObject.Find(Cell("MoviePanel", 3)).GetComponent<ENTCommonHead>());
            Assert.False(Active(Content + "MoviePanel/mPlaceholderImage"));
            // With no watch records, no album shows the history or recommended badge.
            Assert.False(Active(Cell("MoviePanel", 1) + "/mHisImage") || Active(Cell("MoviePanel", 1) + "/mRecImage"));
            Assert.True(Engine.RunUntil(() => GameObject.Find(Cell("MoviePanel", 1) + "/mImage").GetComponent<RawImage>().texture != null));
            Assert.EndsWith("/img/album_101.png", GameObject.Find(Cell("MoviePanel", 1) + "/mImage").GetComponent<RawImage>().texture.name);
        }

        [Fact]
        public void WatchedFilmsComeFirstAfterTheRecentButton()
        {
            // The view is recorded in the hook so the zone's first fetch includes it. A
            // recent-button cell is inserted at index 0, the watched album 102 follows with its
            // history badge, and the IP headers start at index 2.
            Open(() => Watch(102));
            Assert.NotNull(Wait(Cell("MoviePanel", 0)).GetComponent<ENTRecentItem>());
            Assert.Equal("陀螺大作战", Title(Cell("MoviePanel", 1)));
            Assert.True(Active(Cell("MoviePanel", 1) + "/mHisImage"));
            Assert.NotNull(GameObject.Find(Cell("MoviePanel", 2)).GetComponent<ENTCommonHead>());
        }

        [Fact]
        public void TheToyPlayTabListsIPHeadersAndVideosWithRecentOnesFirst()
        {
            // Tab waits for Item00, so the IP header and its first two videos can be read straight
            // away.
            Open();
            Tab("ShowPlayingMovie", "PlayingMoviePanel");
            Assert.Equal("小天马", Title(Cell("PlayingMoviePanel", 0)));
            Assert.Equal("换装小技巧", Title(Cell("PlayingMoviePanel", 1)));
            Assert.Equal("一起做手工", Title(Cell("PlayingMoviePanel", 2)));

            // A second Open restarts Main signed in, with the second video of album 152 watched,
            // so that video moves up behind the recent button.
            Open(() => Watch(152, 1));
            Tab("ShowPlayingMovie", "PlayingMoviePanel");
            Assert.NotNull(GameObject.Find(Cell("PlayingMoviePanel", 0)).GetComponent<ENTRecentItem>());
            Assert.Equal("高手进阶", Title(Cell("PlayingMoviePanel", 1)));
            Assert.True(Active(Cell("PlayingMoviePanel", 1) + "/mHisImage"));
        }

        [Fact]
        public void TheGamesTabListsTopicsAndGamesWithRecentOnesFirst()
        {
            // The games list has the same layout: a topic header at index 0 and then its games.
            Open();
            Tab("ShowGame", "GamePanel");
            Assert.Equal("小天马", Title(Cell("GamePanel", 0)));
            Assert.Equal("小天马跑酷", Title(Cell("GamePanel", 1)));

            // Game 202 is recorded before this second open, so it moves up behind the recent
            // button with its history badge.
            Open(() => PlayGame(202));
            Tab("ShowGame", "GamePanel");
            Assert.NotNull(GameObject.Find(Cell("GamePanel", 0)).GetComponent<ENTRecentItem>());
            Assert.Equal("陀螺对决", Title(Cell("GamePanel", 1)));
            Assert.True(Active(Cell("GamePanel", 1) + "/mHisImage"));
        }

        // The recent cell's bean, and the page's own entry at the top of its list, keep the package name.
        [Fact]
        public void ANativeGameFromARecentCellDownloadsOrLaunchesIt()
        {
            // The game page lists its entries under this path, and its entry at the top of the
            // list is Item00.
            const string Page = "Canvas/GamePlayingCtrl/gameListScroller/_content/";
            Open(() => PlayGame(203));
            Tab("ShowGame", "GamePanel");
            // Cell 1 is the recently played game 203, and clicking it opens the game page.
            Send(Cell("GamePanel", 1), "click");
            Wait(Page + "Item01");
            // The list is cleared so that exactly one URL from this start counts. With the game's
            // package not installed, starting it opens the game's web address.
            Application.OpenedUrls.Clear();
            Send("GamePlayingCtrl", "StartGameClick");
            Assert.EndsWith("/web/game/203?gameId=203", Assert.Single(Application.OpenedUrls));

            // Once the package is registered as installed, starting the top entry must launch it
            // through getLaunchIntentForPackage instead of opening a URL.
            AndroidJavaObject.InstalledPackages.Add("com.example.petmatch");
            try
            {
                // Selecting the second entry and then the top one again makes the top entry the
                // current one before the game is started.
                Send(Page + "Item01", "OnClick");
                Send(Page + "Item00", "OnClick");
                // Clearing the recorded Android calls leaves only those made by this start.
                AndroidJavaObject.Calls.Clear();
                Send("GamePlayingCtrl", "StartGameClick");
                Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith("getLaunchIntentForPackage(com.example.petmatch)"));
            }
            finally
            {
                AndroidJavaObject.InstalledPackages.Remove("com.example.petmatch");
            }
        }

        [Fact]
        public void ThereAreNoCellsWhenTheServerListsAreEmpty()
        {
            // References to the original lists are kept so finally can put them back after the
            // hook swaps in empty ones.
            Catalog catalog = App.Server.Catalog;
            List<AlbumInfo> albums = catalog.Albums;
            List<Server.GameItem> games = catalog.Games;
            List<ProductInfo> products = catalog.Products;
            try
            {
                Open(() => { catalog.Albums = new List<AlbumInfo>(); catalog.Games = new List<Server.GameItem>(); catalog.Products = new List<ProductInfo>(); });
                // On the film tab with no data, the placeholder ends up hidden and the list has no
                // cells. The test waits for the placeholder to go before counting.
                Engine.RunUntil(() => !Active(Content + "MoviePanel/mPlaceholderImage"));
                Assert.Equal(0, GameObject.Find(Content + "MoviePanel/mScroller/_content").transform.childCount);
                foreach (string panel in new[] { "PlayingMoviePanel", "GamePanel", "ToyPanel" })
                {
                    Send("ENTZoneCtl", panel == "GamePanel" ? "ShowGame" : panel == "ToyPanel" ? "ShowToy" : "ShowPlayingMovie");
                    // A fixed 1.5s is used because an empty list gives no cell to wait for.
                    Engine.Run(1.5f);
                    Assert.True(Active(Content + panel + "/mPlaceholderImage"));
                    Assert.Equal(0, GameObject.Find(Content + panel + "/mScroller/_content").transform.childCount);
                }
                // With no IPs there is none to select, so the shop title stays empty.
                Assert.Equal("", GameObject.Find(Content + "ToyPanel/mTitleText").GetComponent<Text>().text);
            }
            finally
            {
                catalog.Albums = albums;
                catalog.Games = games;
                catalog.Products = products;
            }
        }

        [Fact]
        public void FilmAndToyPlayCellsOpenTheMovieSceneWithTheirBean()
        {
            Open();
            Wait(Cell("MoviePanel", 1));
            // An album cell passes its album bean, here id 101, to the Movie scene.
            Send(Cell("MoviePanel", 1), "click");
            Assert.Equal("Movie", Engine.ActiveScene);
            Assert.Equal(101, ((ENTVideoAlbumDtoBean)SceneData).id);
            Back();
            // Only the cell's name, Item00, is sent, which reaches the IP header cell.
            Send(Wait(Cell("MoviePanel", 0)).name, "click");
            var header = (ENTVideoAlbumDtoBean)SceneData;
            Assert.True(header.isIP);
            // The header's bean is flagged isIP and carries the IP's id 101, its name and its set
            // count of 3.
            Assert.Equal(new object[] { 101, "小天马历险记", 3 }, new object[] { header.id, header.name, header.sets });
            Back();
            Tab("ShowPlayingMovie", "PlayingMoviePanel");
            // Toy-play cell 2 is the second video under the first IP, and its bean carries album
            // 151 and video 1512.
            Send(Cell("PlayingMoviePanel", 2), "click");
            var video = (ENTToyMovieDtoBean)SceneData;
            Assert.Equal(new object[] { 151, 1512, "一起做手工" }, new object[] { video.albumId, video.videoId, video.name });
        }

        [Fact]
        public void GameCellsOpenTheH5GameSceneWithTheirBean()
        {
            Open();
            Tab("ShowGame", "GamePanel");
            // Game cell 2 opens H5Game with its game bean.
            Send(Cell("GamePanel", 2), "click");
            Assert.Equal("H5Game", Engine.ActiveScene);
            Assert.Equal("小天马拼图", ((ENTGameDtoBean)SceneData).name);
            Back();
            Tab("ShowGame", "GamePanel");
            // The topic header's bean is flagged isIP and carries game 201's web URL.
            Send(Cell("GamePanel", 0), "click");
            var topic = (ENTGameDtoBean)SceneData;
            Assert.True(topic.isIP);
            Assert.EndsWith("/web/game/201?gameId=201", topic.url);
        }

        [Fact]
        public void AToyPlayHeaderOpensTheIPPageAndBackReturnsToTheZone()
        {
            Open();
            Tab("ShowPlayingMovie", "PlayingMoviePanel");
            // A toy-play header does not change scene. It opens the IP page inside the zone,
            // stores IP id 1, hides the zone's content and tab title panels, and shows the IP's
            // name on the title bar.
            Send(Cell("PlayingMoviePanel", 0), "click");
            Assert.Equal(1, PlayerPrefs.GetInt("toyMovieIPID"));
            Assert.True(Active("Canvas/PlayingMovieIpPanel"));
            Assert.False(Zone.mContentPn.activeSelf || Zone.mTitleContentPn.activeSelf);
            Assert.Equal("小天马", GameObject.Find("Canvas/TitleBar(Clone)/mTitle").GetComponent<Text>().text);
            string video = "Canvas/PlayingMovieIpPanel/mIPScroller/_content/Item01";
            // The IP page repeats the header at Item00 and then lists that IP's videos.
            Assert.NotNull(Wait("Canvas/PlayingMovieIpPanel/mIPScroller/_content/Item00").GetComponent<ENTCommonHead>());
            Assert.Equal("换装小技巧", Title(video));
            Send(video, "click");
            Assert.Equal("Movie", Engine.ActiveScene);
            // Videos opened from the IP page are flagged isThirdFloor.
            Assert.True(((ENTToyMovieDtoBean)SceneData).isThirdFloor);
            // Back from Movie returns to the zone on the toy-play tab with the IP page closed.
            Back();
            Assert.True(Active(Content + "PlayingMoviePanel") && !Active("Canvas/PlayingMovieIpPanel"));
        }

        [Fact]
        public void TheTitleBarBackClosesTheIPPage()
        {
            Open();
            Tab("ShowPlayingMovie", "PlayingMoviePanel");
            Send(Cell("PlayingMoviePanel", 0), "click");
            // BackHome while the IP page is open reloads the zone, which is why Started is awaited
            // before the zone's own title is checked again.
            Send("TitleBar(Clone)", "BackHome");
            Started();
            Assert.Equal("ENTZone", Engine.ActiveScene);
            Assert.True(Active(Content + "PlayingMoviePanel") && !Active("Canvas/PlayingMovieIpPanel"));
            Assert.Equal("异次元", GameObject.Find("Canvas/TitleBar(Clone)/mTitle").GetComponent<Text>().text);
        }

        [Fact]
        public void TheRecentButtonsOpenUserHomeOnTheMatchingTab()
        {
            // The hook records one film, one toy video and one game, so each of the three tabs
            // gets a recent button at index 0.
            Open(() => { Watch(101); Watch(151); PlayGame(201); });
            // Each recent button opens UserHome on its own tab: 2 for films, 3 for toy play and 4
            // for games.
            Send(Wait(Cell("MoviePanel", 0)).name, "Click");
            Assert.Equal(("UserHome", 2), (Engine.ActiveScene, PlayerPrefs.GetInt("UserHomeTab")));
            Back();
            Tab("ShowPlayingMovie", "PlayingMoviePanel");
            Send(Cell("PlayingMoviePanel", 0), "Click");
            Assert.Equal(("UserHome", 3), (Engine.ActiveScene, PlayerPrefs.GetInt("UserHomeTab")));
            Back();
            Tab("ShowGame", "GamePanel");
            Send(Cell("GamePanel", 0), "Click");
            Assert.Equal(("UserHome", 4), (Engine.ActiveScene, PlayerPrefs.GetInt("UserHomeTab")));
        }

        /// <summary>
        /// Returns "" until the product picture has loaded, so RunUntil can poll it without a null
        /// check. Products sit in mProductScroller.
        /// </summary>
        static string ToyPicture(int index) => GameObject.Find(Cell("ToyPanel", index, "mProductScroller") + "/mImage").GetComponent<RawImage>().texture?.name ?? "";

        /// <summary>
        /// Reads the sprite name of an IP cell's background in the shop's mScroller, or null when
        /// there is none.
        /// </summary>
        static string IpBackground(int index) => GameObject.Find(Cell("ToyPanel", index) + "/mBgImage").GetComponent<Image>().sprite?.name;

        [Fact]
        public void TheShopTabListsTheIPsAndTheFirstIPsToys()
        {
            // The shop selects the first IP and shows its name as the title. IP cells go up to
            // index 2, while the first IP's products stop at index 1, so there are two products.
            Open();
            Tab("ShowToy", "ToyPanel");
            Assert.Equal("小天马", GameObject.Find(Content + "ToyPanel/mTitleText").GetComponent<Text>().text);
            Assert.True(Active(Cell("ToyPanel", 2)));
            Assert.Equal("deg_toyfamily_yellowdi", IpBackground(0));
            Assert.True(Active(Cell("ToyPanel", 1, "mProductScroller")) && !Active(Cell("ToyPanel", 2, "mProductScroller")));
            Assert.True(Engine.RunUntil(() => ToyPicture(1) != ""));
            Assert.EndsWith("/img/toy_502.png", ToyPicture(1));
            // With no unpaid order, the unpaid button stays hidden and UnPayOrder leaves the zone
            // where it is.
            Assert.False(Active(Content + "ToyPanel/mPlaceholderImage") || Active(Content + "ToyPanel/mUnPayBtn"));
            Send("ToyPanel", "UnPayOrder");
            Engine.Run(1);
            Assert.Equal("ENTZone", Engine.ActiveScene);
        }

        [Fact]
        public void PickingAnotherIPShowsItsToys()
        {
            Open();
            Tab("ShowToy", "ToyPanel");
            // Picking IP 1 replaces the title and product list with its toys, first toy 503. Its
            // cell then shows the background the first IP had while it was selected.
            Send(Cell("ToyPanel", 1), "OnClick");
            Assert.Equal("旋风陀螺", GameObject.Find(Content + "ToyPanel/mTitleText").GetComponent<Text>().text);
            Assert.Equal("deg_toyfamily_yellowdi", IpBackground(1));
            Assert.True(Engine.RunUntil(() => ToyPicture(0).EndsWith("/img/toy_503.png")));
        }

        [Fact]
        public void AToysPictureOpensItsDetailAndItsBuyButtonTheOrder()
        {
            Open();
            Tab("ShowToy", "ToyPanel");
            // The picture opens ProductDetail for toy 501 and stores the sku and IP names in
            // PlayerPrefs for that scene.
            Send(Cell("ToyPanel", 0, "mProductScroller"), "IconClick");
            Assert.Equal(("ProductDetail", (object)501), (Engine.ActiveScene, SceneData));
            Assert.Equal("小天马·蓝精灵公仔", PlayerPrefs.GetString("productDetailToySkuName"));
            Assert.Equal("小天马", PlayerPrefs.GetString("productDetailToyIpName"));
            Back();
            Tab("ShowToy", "ToyPanel");
            // OrderManagerShowId is set to 2 beforehand so the test can show that the buy jump
            // resets it to 0.
            PlayerPrefs.SetInt("OrderManagerShowId", 2);
            Send(Cell("ToyPanel", 1, "mProductScroller"), "click");
            Assert.Equal(("OrderManager", (object)502), (Engine.ActiveScene, SceneData));
            Assert.Equal(0, PlayerPrefs.GetInt("OrderManagerShowId"));
        }

        [Fact]
        public void ToysOfAnExternalShopIPOpenTheirPurchaseUrl()
        {
            Open();
            Tab("ShowToy", "ToyPanel");
            // IP 2 sells through an outside shop, so both the picture and the buy button open that
            // toy's purchase URL and the scene stays ENTZone.
            Send(Cell("ToyPanel", 2), "OnClick");
            Engine.RunUntil(() => ToyPicture(0).EndsWith("/img/toy_505.png"));
            // Only URLs opened after this count are checked: exactly two, one per click, each for
            // toy 505.
            int opened = UnityEngine.Application.OpenedUrls.Count;
            Send(Cell("ToyPanel", 0, "mProductScroller"), "IconClick");
            Send(Cell("ToyPanel", 0, "mProductScroller"), "click");
            Assert.Equal("ENTZone", Engine.ActiveScene);
            Assert.Equal(2, UnityEngine.Application.OpenedUrls.Count - opened);
            Assert.All(UnityEngine.Application.OpenedUrls.Skip(opened), url => Assert.EndsWith("/web/toy/buy?toyId=505", url));
        }

        [Fact]
        public void AnUnpaidOrderCanBeResumedFromTheShop()
        {
            // An order with status 1 is added before the zone opens. Its code is built from the
            // user id, so it is unique for this user.
            Open(() => App.Server.Orders.Add(new Order { OrderCode = "EZ" + UserId, UserId = UserId, OrderStatus = 1, TotalPrice = 59.9m }));
            Tab("ShowToy", "ToyPanel");
            // The unpaid button appears only after the order is fetched, so the test waits for it.
            Assert.True(Engine.RunUntil(() => Active(Content + "ToyPanel/mUnPayBtn")));
            PlayerPrefs.SetInt("OrderManagerShowId", 2);
            Send("ToyPanel", "UnPayOrder");
            Engine.RunUntil(() => Engine.ActiveScene == "OrderManager");
            // UnPayOrder passes an order form carrying that order's code, and it also resets
            // OrderManagerShowId to 0.
            Assert.Equal("EZ" + UserId, ((StoreOrderFormDto)SceneData).orderCode);
            Assert.Equal(0, PlayerPrefs.GetInt("OrderManagerShowId"));
        }

        [Fact]
        public void TheUserHomeToyListActivatesANewToyOrChoosesAnOwnedOne()
        {
            App.StartSignedIn("Main");
            // Property 60 is given to this user so the toy list has an owned toy to show after the
            // fixed activate cell.
            App.Server.Properties.First(p => p.PropertyId == 60).OwnerId = UserId;
            // The controller is built on a bare object named UserToy, and its list is created
            // under it at UserToy/hScroller.
            new GameObject("UserToy", typeof(UserToyCtrl));
            string cells = "UserToy/hScroller/_content/";
            // Item00 is always the activate-new-toy cell, with no picture. Owned toys start at
            // Item01.
            Assert.Equal("激活新玩具", Title(cells + "Item00"));
            Assert.False(GameObject.Find(cells + "Item00").transform.Find("mImage").gameObject.activeSelf);
            Assert.Equal("烈焰陀螺", Title(cells + "Item01"));
            Send(cells + "Item01", "click");
            // Choosing the owned toy returns to Main with its IP 2 and sku 2001 stored.
            Assert.Equal(("Main", 2, 2001), (Engine.ActiveScene, PlayerPrefs.GetInt("KeyIPId"), PlayerPrefs.GetInt("KeySkuId")));
            // A fresh controller is built after the jump so the activate cell can be clicked. It
            // opens QR scanning with the scan-only flag set to 1.
            new GameObject("UserToy", typeof(UserToyCtrl));
            Wait(cells + "Item00");
            Send(cells + "Item00", "click");
            Assert.Equal(("QRScanScene", 1), (Engine.ActiveScene, PlayerPrefs.GetInt("KeyEnableQRScanOnly")));
        }

        [Fact]
        public void AnARResultCellCorrectsTheRecognisedToyOnMain()
        {
            App.StartSignedIn("Main");
            Wait("Canvas/MainPageCtr/mIPListCtrl/mScroller/MainIPItem(Clone)");
            // The recognition result is stored as JSON where Main reads it. Entry 2 has productId
            // 2 and goodsId 2001, which become the IP and sku checked at the end.
            PlayerPrefs.SetString("KeyMainARListBean", "{\"pid\":\"ar-1\",\"isForceStop\":false,\"count\":2,\"list\":[{\"productId\":1,\"name\":\"小天马·粉精灵\",\"goodsId\":1002,\"prob\":0.6,\"skuPic\":\"\"},{\"productId\":2,\"name\":\"烈焰陀螺\",\"goodsId\":2001,\"prob\":0.3,\"skuPic\":\"\"}]}");
            Send("MainPageCtr", "NotThisToyClick");
            string cell = "Canvas/MainPageCtr/mMainCanvas/ARShowToyView(Clone)/mRecScroller/_content/Item01";
            Assert.Equal("烈焰陀螺", Title(cell));
            Send(cell, "click");
            // Picking a result reports a correction to the server that carries the result's pid
            // and the chosen name, and a confirmation dialog then opens.
            Assert.True(Engine.RunUntil(() => App.Server.PredictAdjustments.Any(r => r.Data.Contains("ar-1") && r.Data.Contains("烈焰陀螺"))));
            Assert.Equal("收到，小天马马上改正喔！", Wait("SingleBtnDialog(Clone)").GetComponent<DialogAlert>().texContent.text);
            Send("SingleBtnDialog(Clone)", "Sure");
            // After confirming, the chosen entry's productId and goodsId become KeyIPId 2 and
            // KeySkuId 2001.
            Assert.Equal((2, 2001), (PlayerPrefs.GetInt("KeyIPId"), PlayerPrefs.GetInt("KeySkuId")));
        }

        [Fact]
        public void TheBrandStoresMoreCellOpensTheShopTab()
        {
            App.StartSignedIn("Main");
            var store = new GameObject("BuyToyCtrl", typeof(ENTBuyToyCtrl));
            // The last-item prefab is added by hand under the store controller. Its cell type is
            // Header, and renaming it gives the send command a stable path.
            ScrollItem more = GameTools.AddChild(store.transform, (GameObject)Resources.Load("Prefabs/ENTToyLastItem")).GetComponent<ScrollItem>();
            Assert.Equal(ScrollItem.ItemType.Header, more.Type);
            more.name = "More";
            // The more cell opens ENTZone with index 3, which the zone turns into the shop tab
            // after a short run.
            Send("BuyToyCtrl/More", "Click");
            Assert.Equal("ENTZone", Engine.ActiveScene);
            Assert.Equal(3, PlayerPrefs.GetInt("ENTZoneIndex"));
            Engine.Run(0.2f);
            Assert.True(Active(Content + "ToyPanel") && !Active(Content + "MoviePanel"));
        }

        [Fact]
        public void AFilmViewIsRecordedAndAFilmOrGameGetsItsRecommendedToy()
        {
            App.StartSignedIn("Main");
            // Episode index 1 of album 104 is stored as set number 2, under the sequence id the
            // callback returned.
            long seq = Watch(104, 1);
            WatchRecord record = App.Server.Watches.Last(w => w.UserId == UserId);
            Assert.Equal((seq, 104, 2), (record.SeqId, record.AlbumId, record.SetsNo));
            var toys = new List<RecToyBean>();
            // Each request's first argument selects what the second id refers to; the expected
            // answers are 503 and 501.
            ENTToyModel.GetRecToy(3, 202, (bean, error) => toys.Add(bean));
            ENTToyModel.GetRecToy(1, 101, (bean, error) => toys.Add(bean));
            Engine.RunUntil(() => toys.Count == 2);
            // The two answers can arrive in either order, so both sides are sorted before
            // comparing.
            Assert.Equal(new[] { 503, 501 }.OrderBy(i => i), toys.Select(t => t.id).OrderBy(i => i));
        }
    }
}
