// The Movie and H5Game scenes, the history tabs of User Home and Main's IP carousel, reached as a user reaches them.
using System;
using System.Collections.Generic;
using System.Linq;
using Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MediaTests
    {
        const string Game = "Canvas/GamePlayingCtrl/";
        const string Movie = "Canvas/MoviePlayingCtrl/";

        static int User => PlayerPrefs.GetInt("userId");

        // Login, then Main with its IP list loaded (KeyIPId picks the IP shown first).
        static void StartMain(int ipId = 1)
        {
            UniWebView.LoadedUrls.Clear();
            App.Start("Login", () => PlayerPrefs.SetInt("KeyIPId", ipId));
            Assert.True(Engine.RunUntil(() => GameObject.Find("MainIPItem(Clone)") != null, 60f));
            Engine.Run(0.3f);
        }

        static void Run(string command) => Assert.StartsWith("sent", Player.Commands.Run(command));

        static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

        static bool Active(string path) => GameObject.Find(path) != null;

        static void Until(Func<bool> condition) => Assert.True(Engine.RunUntil(condition, 30f));

        static List<Report> Reports(int type)
        {
            return App.Server.GetReports().Where(r => r.UserId == User && r.Type == type).ToList();
        }

        static int Plays(int gameId)
        {
            lock (App.Server.Sync)
                return App.Server.Plays.Count(p => p.UserId == User && p.GameId == gameId);
        }

        static List<WatchRecord> Watches()
        {
            lock (App.Server.Sync)
                return App.Server.Watches.Where(w => w.UserId == User).ToList();
        }

        static string Url(string path) => App.Server.Url + path;

        // A cell of an ENTZone or history list, tapped.
        static void TapCell<T>(T bean)
        {
            var cell = new GameObject("cell").AddComponent<ENTCommonItem>();
            cell.initData(bean);
            cell.click();
        }

        static void OpenGame(object bean)
        {
            StartMain();
            if (bean == null)
                Run("send MainPageCtr LoadGamePlay");
            else
                TapCell(bean);
            Until(() => Engine.ActiveScene == "H5Game" && Active(Game + "gameListScroller/_content/Item01"));
        }

        // ---- H5Game ----

        [Fact]
        public void MainsGameButtonOpensTheIPsGameWithItsListAndToy()
        {
            OpenGame(null);
            Assert.Equal("小天马跑酷", Text(Game + "mTitleText"));
            Assert.Equal(Url("/web/game/201?gameId=201"), UniWebView.LastUrl);
            Assert.False(Active(Game + "mLoadingText"));
            Assert.Equal("小天马跑酷", Text(Game + "gameListScroller/_content/Item00/nameTitle"));
            Assert.True(GameObject.Find(Game + "gameListScroller/_content/Item00").GetComponent<RelatedItem>().IsSelected());
            Assert.Equal("小天马拼图", Text(Game + "gameListScroller/_content/Item01/nameTitle"));
            Until(() => Active(Game + "mNewToyButton"));
            Assert.Equal(1, Plays(201));
            Assert.Equal(2, PlayerPrefs.GetInt("ENTZoneIndex"));

            Run("send GamePlayingCtrl JumpToProductDetail");
            Engine.Run(0.1f);
            Assert.Equal("ProductDetail", Engine.ActiveScene);
            Assert.Equal(501, SceneStateCtrl.instance.getCurrentSceneData());
        }

        [Fact]
        public void AnENTZoneGameCellOpensTheGameWithoutTheMoreButton()
        {
            OpenGame(new ENTGameDtoBean { id = 202, name = "陀螺对决", url = Url("/web/game/202?gameId=202"), isH5 = true, pics = new PicsBean() });
            Assert.Equal("陀螺对决", Text(Game + "mTitleText"));
            Assert.Equal(Url("/web/game/202?gameId=202"), UniWebView.LastUrl);
            Assert.False(Active(Game + "mMoreButton"));
        }

        // A native game from the history list keeps its package name: not installed, so its download page opens.
        [Fact]
        public void AHistoryCellOpensANativeGameWhoseStartButtonDownloadsIt()
        {
            OpenGame(new ENTGameBean { id = 203, name = "萌宠消消乐", packageName = "com.example.petmatch", url = Url("/web/game/203?gameId=203"), readyDownloadPic = Url("/img/game_203_download.png"), pics = new PicsBean() });
            Assert.Equal("萌宠消消乐", Text(Game + "mTitleText"));
            Assert.True(Active(Game + "mBgImage"));
            Assert.Empty(UniWebView.LoadedUrls);
            Application.OpenedUrls.Clear();
            Run("send GamePlayingCtrl StartGameClick");
            Assert.Equal(new[] { Url("/web/game/203?gameId=203") }, Application.OpenedUrls);
        }

        [Fact]
        public void ARelatedGameSwitchesAndReportsTheGameLeftOnce()
        {
            OpenGame(null);
            Engine.Run(1f);
            Run("send " + Game + "gameListScroller/_content/Item01 OnClick");
            Until(() => Reports(2).Count == 1);
            Assert.Equal("小天马拼图", Text(Game + "mTitleText"));
            Assert.Equal(Url("/web/game/204?gameId=204"), UniWebView.LastUrl);
            Assert.True(GameObject.Find(Game + "gameListScroller/_content/Item01").GetComponent<RelatedItem>().IsSelected());
            Assert.Contains("\"gameId\":201", Reports(2)[0].Data);
            Until(() => Plays(204) == 1);
            Assert.Equal(1, Plays(201));

            Run("send " + Game + "gameListScroller/_content/Item00 OnClick");
            Until(() => Reports(2).Count == 2);
            Assert.Equal("小天马跑酷", Text(Game + "mTitleText"));
        }

        [Fact]
        public void TheSideListHidesAfterFiveSecondsAndComesBack()
        {
            OpenGame(null);
            UniWebView web = GameObject.Find("WebView").GetComponent<UniWebView>();
            int right = web.insets.right;
            Assert.False(Active(Game + "mShowListButton"));
            Engine.Run(5.5f);
            Assert.True(Active(Game + "mShowListButton"));
            Assert.Equal(25, web.insets.right);
            Run("send GamePlayingCtrl ShowListButtonClick");
            Engine.Run(0.1f);
            Assert.False(Active(Game + "mShowListButton"));
            Assert.Equal(right, web.insets.right);
        }

        [Fact]
        public void MoreGamesOpensTheGameTabOfENTZoneAndReportsOnce()
        {
            OpenGame(null);
            Run("send GamePlayingCtrl MoreButtonClick");
            Engine.Run(0.1f);
            Assert.Equal("ENTZone", Engine.ActiveScene);
            Assert.Equal(2, PlayerPrefs.GetInt("ENTZoneIndex"));
            Until(() => Reports(2).Count == 1);
            Engine.Run(0.5f);
            Assert.Single(Reports(2));
            Assert.Equal(1, Plays(201));
        }

        // Leaving reports the time once and clears the related-game index, so a later visit can tap that game.
        [Fact]
        public void LeavingTheGameReportsAndForgetsTheTappedRelatedGame()
        {
            OpenGame(null);
            Run("send " + Game + "gameListScroller/_content/Item01 OnClick");
            Assert.Equal(1, PlayerPrefs.GetInt("mGameIndex"));
            SceneStateCtrl.instance.Back();
            Until(() => Reports(2).Count == 2);
            Assert.Equal(0, PlayerPrefs.GetInt("mGameIndex"));
            Assert.Contains("\"gameId\":204", Reports(2)[1].Data);
            Assert.Null(GameObject.Find("WebView"));
        }

        [Fact]
        public void AnIPWithoutGameSuggestsHotGamesToPickDismissOrBrowse()
        {
            StartMain(3);
            Run("send MainPageCtr LoadGamePlay");
            Until(() => Active("Canvas/RecommandDialogView(Clone)/mRecScroller/_content/Item01"));
            Assert.Equal("哎呦, 萌宠乐园的游戏还没有呀,\n上面这些游戏你喜欢吗 ?", Text("Canvas/RecommandDialogView(Clone)/mTitleText"));
            Assert.Equal("陀螺对决", Text("Canvas/RecommandDialogView(Clone)/mRecScroller/_content/Item02/mTitleTx"));
            Run("send Canvas/RecommandDialogView(Clone)/mRecScroller/_content/Item02 click");
            Until(() => !Active("Canvas/RecommandDialogView(Clone)"));
            Assert.Equal("陀螺对决", Text(Game + "mTitleText"));
            Assert.Equal(Url("/web/game/202?gameId=202"), UniWebView.LastUrl);

            StartMain(3);
            Run("send MainPageCtr LoadGamePlay");
            Until(() => Active("Canvas/RecommandDialogView(Clone)/mRecScroller/_content/Item01"));
            Run("send RecommandDialogView(Clone) Dismiss");
            Until(() => Text(Game + "mTitleText") == "小天马跑酷");

            StartMain(3);
            Run("send MainPageCtr LoadGamePlay");
            Until(() => Active("Canvas/RecommandDialogView(Clone)/mRecScroller/_content/Item01"));
            Run("send RecommandDialogView(Clone) moreButtonClick");
            Engine.Run(0.1f);
            Assert.Equal("ENTZone", Engine.ActiveScene);
        }
    }
}
