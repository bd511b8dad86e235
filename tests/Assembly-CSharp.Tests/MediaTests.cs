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
    /// <summary>
    /// Each case starts the app through StartMain, App.Start or App.StartSignedIn, drives it with
    /// Player.Commands strings, steps engine time with Engine.Run or RunUntil, then checks
    /// hierarchy paths, PlayerPrefs keys, the URLs UniWebView recorded and the reports, plays and
    /// watches App.Server holds for the signed-in user.
    /// </summary>
    public class MediaTests
    {
        /// <summary>
        /// Both prefixes end in a slash so that appending a child name gives a full hierarchy path,
        /// e.g. Game + "mTitleText" becomes "Canvas/GamePlayingCtrl/mTitleText".
        /// </summary>
        const string Game = "Canvas/GamePlayingCtrl/";
        const string Movie = "Canvas/MoviePlayingCtrl/";

        /// <summary>
        /// Read from PlayerPrefs on every use, so it always names the user the latest login stored;
        /// Reports, Plays and Watches filter by it so server records of any other user are not
        /// counted.
        /// </summary>
        static int User => PlayerPrefs.GetInt("userId");

        // Login, then Main with its IP list loaded (KeyIPId picks the IP shown first).
        static void StartMain(int ipId = 1)
        {
            // Cleared before login so that LoadedUrls[0] in later asserts is the first page this
            // run loaded, not one left over from an earlier case.
            UniWebView.LoadedUrls.Clear();
            // The lambda writes KeyIPId, the same key the carousel cases read back to learn which
            // IP Main treats as current.
            App.Start("Login", () => PlayerPrefs.SetInt("KeyIPId", ipId));
            // The first carousel card is the sign that Main has its IP list; RunUntil gives up
            // after 60 s of engine time and Assert.True then fails the case.
            Assert.True(Engine.RunUntil(() => GameObject.Find("MainIPItem(Clone)") != null, 60f));
            Engine.Run(0.3f);
        }

        /// <summary>
        /// Player.Commands.Run answers with a status string that starts with "sent" only when the
        /// message was delivered, so a wrong target fails here instead of at a later, less telling
        /// assert.
        /// </summary>
        static void Run(string command) => Assert.StartsWith("sent", Player.Commands.Run(command));

        /// <summary>
        /// A path that does not resolve makes GetComponent fail on null, so a missing label stops
        /// the case rather than reading as empty text.
        /// </summary>
        static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

        /// <summary>
        /// Used both for "shown" and "exists": a path counts as active exactly when GameObject.Find
        /// resolves it, as for mLoadingText or the dialog's clone.
        /// </summary>
        static bool Active(string path) => GameObject.Find(path) != null;

        /// <summary>
        /// Same 60 s engine-time limit as StartMain, so every wait fails the case instead of
        /// hanging.
        /// </summary>
        static void Until(Func<bool> condition) => Assert.True(Engine.RunUntil(condition, 60f));

        /// <summary>
        /// Type picks the kind of report: in these cases 2 carries a gameId, 1 a videoId, and 3 is
        /// counted next to 1 whenever an album is left.
        /// </summary>
        static List<Report> Reports(int type)
        {
            return App.Server.GetReports().Where(r => r.UserId == User && r.Type == type).ToList();
        }

        /// <summary>
        /// Counts under App.Server.Sync, the lock Watched also takes while adding records, so the
        /// count is taken while no write through that lock is under way.
        /// </summary>
        static int Plays(int gameId)
        {
            lock (App.Server.Sync)
                return App.Server.Plays.Count(p => p.UserId == User && p.GameId == gameId);
        }

        /// <summary>
        /// ToList runs inside the lock, so callers get a snapshot they can index after the lock is
        /// released.
        /// </summary>
        static List<WatchRecord> Watches()
        {
            lock (App.Server.Sync)
                return App.Server.Watches.Where(w => w.UserId == User).ToList();
        }

        /// <summary>
        /// Builds the absolute URL the app is expected to load, e.g.
        /// Url("/web/game/201?gameId=201").
        /// </summary>
        static string Url(string path) => App.Server.Url + path;

        // A cell of an ENTZone or history list, tapped.
        static void TapCell<T>(T bean)
        {
            // A bare GameObject named "cell" holds the item, separate from any scroller's content.
            var cell = new GameObject("cell").AddComponent<ENTCommonItem>();
            cell.initData(bean);
            cell.click();
        }

        /// <summary>
        /// A null bean stands for Main's game button for the current IP (IP 1 by default); any
        /// other bean is tapped as a zone or history cell.
        /// </summary>
        static void OpenGame(object bean)
        {
            StartMain();
            if (bean == null)
                Run("send MainPageCtr LoadGamePlay");
            else
                TapCell(bean);
            // Waiting for Item01 as well as the scene means both the running game (Item00) and its
            // first related game are listed before the case reads them.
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
            // Item00 is the game that was opened, and it starts selected.
            Assert.True(GameObject.Find(Game + "gameListScroller/_content/Item00").GetComponent<RelatedItem>().IsSelected());
            Assert.Equal("小天马拼图", Text(Game + "gameListScroller/_content/Item01/nameTitle"));
            // Plays(201) reaching 1 shows that opening the game recorded exactly one play for the
            // user.
            Until(() => Active(Game + "mNewToyButton") && Plays(201) == 1);
            // Index 2 is the game tab; the empty game-history tab below expects the same value.
            Assert.Equal(2, PlayerPrefs.GetInt("ENTZoneIndex"));

            Run("send GamePlayingCtrl JumpToProductDetail");
            Engine.Run(0.1f);
            Assert.Equal("ProductDetail", Engine.ActiveScene);
            // The scene data handed to ProductDetail is 501, the same value the film case expects
            // after its toy button.
            Assert.Equal(501, SceneStateCtrl.instance.getCurrentSceneData());
        }

        [Fact]
        public void AnENTZoneGameCellOpensTheGameWithoutTheMoreButton()
        {
            // The bean carries its own url and isH5 = true, and the next asserts show that url
            // loaded unchanged.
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
            // A native game shows mBgImage instead of a web page, which is why nothing reaches
            // UniWebView.LoadedUrls.
            Assert.True(Active(Game + "mBgImage"));
            Assert.Empty(UniWebView.LoadedUrls);
            // Cleared just before the click so the assert sees only what StartGameClick opened:
            // the bean's url, since no package is installed.
            Application.OpenedUrls.Clear();
            Run("send GamePlayingCtrl StartGameClick");
            Assert.Equal(new[] { Url("/web/game/203?gameId=203") }, Application.OpenedUrls);
        }

        [Fact]
        public void ARelatedGameSwitchesAndReportsTheGameLeftOnce()
        {
            OpenGame(null);
            Engine.Run(1f);
            // Clicking Item01 switches to game 204; the single type-2 report that follows names
            // game 201, the game left, not the one opened.
            Run("send " + Game + "gameListScroller/_content/Item01 OnClick");
            Until(() => Reports(2).Count == 1);
            Assert.Equal("小天马拼图", Text(Game + "mTitleText"));
            Assert.Equal(Url("/web/game/204?gameId=204"), UniWebView.LastUrl);
            Assert.True(GameObject.Find(Game + "gameListScroller/_content/Item01").GetComponent<RelatedItem>().IsSelected());
            Assert.Contains("\"gameId\":201", Reports(2)[0].Data);
            // The switch adds a play only for the new game; game 201 keeps its single play.
            Until(() => Plays(204) == 1);
            Assert.Equal(1, Plays(201));

            // Switching back to Item00 sends a second report, one per game left.
            Run("send " + Game + "gameListScroller/_content/Item00 OnClick");
            Until(() => Reports(2).Count == 2);
            Assert.Equal("小天马跑酷", Text(Game + "mTitleText"));
        }

        [Fact]
        public void TheSideListHidesAfterFiveSecondsAndComesBack()
        {
            OpenGame(null);
            UniWebView web = GameObject.Find("WebView").GetComponent<UniWebView>();
            Run("send GamePlayingCtrl ShowListButtonClick");
            Engine.Run(0.1f);
            // Taken while the list is shown; the web view's right inset then exceeds 25 to leave
            // room for the list.
            int right = web.insets.right;
            Assert.False(Active(Game + "mShowListButton"));
            Assert.True(right > 25);
            // After 5.5 s the list has hidden itself, the show button is back and the inset has
            // dropped to 25.
            Engine.Run(5.5f);
            Assert.True(Active(Game + "mShowListButton"));
            Assert.Equal(25, web.insets.right);
            Run("send GamePlayingCtrl ShowListButtonClick");
            Engine.Run(0.1f);
            Assert.False(Active(Game + "mShowListButton"));
            // Showing the list again gives back exactly the inset measured the first time.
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
            // Only one type-2 report arrives for leaving through More; the extra 0.5 s checks that
            // no second one follows.
            Until(() => Reports(2).Count == 1);
            Engine.Run(0.5f);
            Assert.Single(Reports(2));
            // Leaving does not add a play: game 201 still has one.
            Assert.Equal(1, Plays(201));
        }

        // Leaving reports the time once and clears the related-game index, so a later visit can tap that game.
        [Fact]
        public void LeavingTheGameReportsAndForgetsTheTappedRelatedGame()
        {
            OpenGame(null);
            Run("send " + Game + "gameListScroller/_content/Item01 OnClick");
            // The tap stores the related game's index 1 under mGameIndex.
            Assert.Equal(1, PlayerPrefs.GetInt("mGameIndex"));
            SceneStateCtrl.instance.Back();
            // Two type-2 reports: one from the switch to 204 and one from leaving 204 through
            // Back.
            Until(() => Reports(2).Count == 2);
            Assert.Equal(0, PlayerPrefs.GetInt("mGameIndex"));
            Assert.Contains(Reports(2), r => r.Data.Contains("\"gameId\":204"));
            // Leaving destroys the WebView object as well.
            Assert.Null(GameObject.Find("WebView"));
        }

        [Fact]
        public void AnIPWithoutGameSuggestsHotGamesToPickDismissOrBrowse()
        {
            // IP 3 has no game, so Main's game button raises the suggestion dialog; the case walks
            // its three exits, each from a fresh StartMain(3).
            StartMain(3);
            Run("send MainPageCtr LoadGamePlay");
            Until(() => Active("Canvas/RecommandDialogView(Clone)/mRecScroller/_content/Item01"));
            Assert.Equal("哎呦, 萌宠乐园的游戏还没有呀,\n上面这些游戏你喜欢吗 ?", Text("Canvas/RecommandDialogView(Clone)/mTitleText"));
            Assert.Equal("陀螺对决", Text("Canvas/RecommandDialogView(Clone)/mRecScroller/_content/Item02/mTitleTx"));
            // Picking the third suggestion closes the dialog and opens that game with its own url.
            Run("send Canvas/RecommandDialogView(Clone)/mRecScroller/_content/Item02 click");
            Until(() => !Active("Canvas/RecommandDialogView(Clone)"));
            Assert.Equal("陀螺对决", Text(Game + "mTitleText"));
            Assert.Equal(Url("/web/game/202?gameId=202"), UniWebView.LastUrl);

            StartMain(3);
            Run("send MainPageCtr LoadGamePlay");
            Until(() => Active("Canvas/RecommandDialogView(Clone)/mRecScroller/_content/Item01"));
            // Commands can target a bare object name, as with MainPageCtr; Dismiss still opens a
            // game, the one titled like game 201 in the first case.
            Run("send RecommandDialogView(Clone) Dismiss");
            Until(() => Text(Game + "mTitleText") == "小天马跑酷");

            StartMain(3);
            Run("send MainPageCtr LoadGamePlay");
            Until(() => Active("Canvas/RecommandDialogView(Clone)/mRecScroller/_content/Item01"));
            // The dialog's more button leads to ENTZone instead of a game.
            Run("send RecommandDialogView(Clone) moreButtonClick");
            Engine.Run(0.1f);
            Assert.Equal("ENTZone", Engine.ActiveScene);
        }

        // ---- Movie ----

        static void OpenMovie(string command = "send MainPageCtr LoadMoive", int ipId = 1)
        {
            StartMain(ipId);
            Run(command);
            // The film view is ready once both lists have a second item: hScroller holds the
            // album's episodes, vScroller the related albums.
            Until(() => Engine.ActiveScene == "Movie" && Active(Movie + "hScroller/_content/Item01") && Active(Movie + "vScroller/_content/Item01"));
        }

        /// <summary>
        /// Same readiness wait as OpenMovie, reached by tapping a cell instead of a Main button.
        /// </summary>
        static void OpenMovieFromCell<T>(T bean)
        {
            StartMain();
            TapCell(bean);
            Until(() => Engine.ActiveScene == "Movie" && Active(Movie + "hScroller/_content/Item01") && Active(Movie + "vScroller/_content/Item01"));
        }

        /// <summary>
        /// Expected player URL, e.g. Play(1101) gives
        /// Url("/web/video/play?videoId=1101&amp;autoplay=1&amp;fullscreen=1").
        /// </summary>
        static string Play(int videoId) => Url("/web/video/play?videoId=" + videoId + "&autoplay=1&fullscreen=1");

        /// <summary>
        /// Only indexes 0 to 9 resolve: "Item0" + 10 gives "Item010", not "Item10".
        /// </summary>
        static bool Selected(string list, int index)
        {
            return GameObject.Find(Movie + list + "/_content/Item0" + index).GetComponent<MisaFen.UI.ScrollItem>().IsSelected();
        }

        /// <summary>
        /// The WebView object holds more than one UniWebView; the full-screen case treats index 1
        /// as the film and index 0 as the page with the button.
        /// </summary>
        static UniWebView[] WebViews => GameObject.Find("WebView").GetComponents<UniWebView>();

        [Fact]
        public void MainsFilmButtonPlaysTheIPsAlbumWithEpisodesRelatedAlbumsAndToy()
        {
            OpenMovie();
            // Episode 1 of album 101 is video 1101, and it is the first URL this run loaded.
            Assert.Equal(Play(1101), UniWebView.LoadedUrls[0]);
            Assert.Equal("小天马历险记 第1集 出发啦", Text(Movie + "mTitleText"));
            Assert.Equal("第3集 回家", Text(Movie + "hScroller/_content/Item02/nameTitle"));
            Assert.True(Selected("hScroller", 0));
            Assert.Equal("小天马历险记", Text(Movie + "vScroller/_content/Item00/nameTitle"));
            Assert.Equal("小天马儿歌", Text(Movie + "vScroller/_content/Item01/nameTitle"));
            Assert.True(Selected("vScroller", 0));
            // Index 0 is the animation tab; the toy-video path stores 1 and the game path 2.
            Assert.Equal(0, PlayerPrefs.GetInt("ENTZoneIndex"));
            // The watch record appears once the toy button does, and it names album 101.
            Until(() => Active(Movie + "mNewToyButton") && Watches().Count == 1);
            Assert.Equal(101, Watches()[0].AlbumId);

            Run("send MoviePlayingCtrl JumpToProductDetail");
            Engine.Run(0.1f);
            Assert.Equal("ProductDetail", Engine.ActiveScene);
            Assert.Equal(501, SceneStateCtrl.instance.getCurrentSceneData());
        }

        [Fact]
        public void AnENTZoneAlbumCellPlaysThatAlbumWithoutTheMoreButton()
        {
            // A zone album cell starts at the album's first video, 1401 for album 104.
            OpenMovieFromCell(new ENTVideoAlbumDtoBean { id = 104, name = "小天马儿歌", sets = 2, pics = new PicsBean() });
            Assert.Equal("小天马儿歌 早安歌", Text(Movie + "mTitleText"));
            Assert.Equal(Play(1401), UniWebView.LoadedUrls[0]);
            Assert.False(Active(Movie + "mMoreButton"));
        }

        // A deep link (as the phone's native side passes it) with a play index starts at that episode.
        [Fact]
        public void ADeepLinkPlaysTheAlbumAtItsEpisode()
        {
            // playIndex=2 counts from zero: it selects episode 3 (video 1103) and hScroller's
            // Item02.
            OpenMovie("send AppGlobal GetPullUpMeesageFromNative misafen://router/video/album/open?albumId=101&albumName=小天马历险记&sets=3&mainImg=x&playIndex=2");
            Assert.Equal("小天马历险记 第3集 回家", Text(Movie + "mTitleText"));
            Assert.Equal(Play(1103), UniWebView.LoadedUrls[0]);
            Assert.True(Selected("hScroller", 2));
        }

        [Fact]
        public void MainsToyPlayButtonPlaysTheSkusVideoAmongItsAlbum()
        {
            // The toy-video path labels the view with mRecommandText and lists toy-play albums in
            // vScroller instead of cartoons.
            OpenMovie("send MainPageCtr LoadToyVideo");
            Assert.Equal("新奇玩法", Text(Movie + "mRecommandText"));
            Assert.Equal("换装小技巧", Text(Movie + "mTitleText"));
            Assert.Equal(Play(1511), UniWebView.LoadedUrls[0]);
            Assert.Equal("小天马玩法", Text(Movie + "vScroller/_content/Item00/nameTitle"));
            Assert.Equal("陀螺发射技巧", Text(Movie + "vScroller/_content/Item01/nameTitle"));
            Assert.Equal(1, PlayerPrefs.GetInt("ENTZoneIndex"));
        }

        [Fact]
        public void AToyPlayCellStartsAtItsVideo()
        {
            // videoId 1522 is the album's second video, so hScroller's Item01 is selected: the
            // start comes from the video, not the album's first entry.
            OpenMovieFromCell(new ENTToyMovieDtoBean { albumId = 152, videoId = 1522, name = "高手进阶", sets = 2, pics = new PicsBean() });
            Assert.Equal("高手进阶", Text(Movie + "mTitleText"));
            Assert.Equal(Play(1522), UniWebView.LoadedUrls[0]);
            Assert.True(Selected("hScroller", 1));
            Assert.Equal("新奇玩法", Text(Movie + "mRecommandText"));
        }

        // The episode index is kept per album: a later visit resumes there, and any
        // episode but the one playing can be picked in the next album.
        [Fact]
        public void AnEpisodePlaysIsReportedAndResumedOnTheNextVisit()
        {
            OpenMovie();
            // Picking Item01 plays episode 2, video 1102, straight away.
            Run("send " + Movie + "hScroller/_content/Item01 OnClick");
            Assert.Equal("小天马历险记 第2集 彩虹桥", Text(Movie + "mTitleText"));
            Assert.Contains(Play(1102), UniWebView.LoadedUrls);
            // One type-1 report for the episode left and a second watch record for the new
            // episode.
            Until(() => Reports(1).Count == 1 && Watches().Count == 2);
            // The report's videoId field holds 101, the album's id, not the episode's 1101.
            Assert.Contains("\"videoId\":101", Reports(1)[0].Data);

            UniWebView.LoadedUrls.Clear();
            // Tapping album 101 again resumes at episode 2: the first URL after the clear is 1102.
            TapCell(new ENTVideoAlbumDtoBean { id = 101, name = "小天马历险记", sets = 3, pics = new PicsBean() });
            Engine.Run(0.1f);
            Until(() => Active(Movie + "hScroller/_content/Item01"));
            Assert.Equal("小天马历险记 第2集 彩虹桥", Text(Movie + "mTitleText"));
            Assert.Equal(Play(1102), UniWebView.LoadedUrls[0]);

            // Album 104 still starts at its first episode, and its Item01 can be picked even
            // though index 1 is the one kept for album 101.
            TapCell(new ENTVideoAlbumDtoBean { id = 104, name = "小天马儿歌", sets = 2, pics = new PicsBean() });
            Until(() => Active(Movie + "hScroller/_content/Item01") && Text(Movie + "mTitleText") == "小天马儿歌 早安歌");
            Run("send " + Movie + "hScroller/_content/Item01 OnClick");
            Assert.Equal("小天马儿歌 晚安歌", Text(Movie + "mTitleText"));
        }

        // The playing episode scrolled out of the list and back is still the one another pick deselects.
        [Fact]
        public void AnEpisodeScrolledOutAndBackIsDeselectedByTheNextPick()
        {
            AlbumInfo album = App.Server.Catalog.Albums.First(a => a.Id == 101);
            List<VideoInfo> videos = album.Videos;
            // Twelve generated episodes (ids 1101 to 1112) make hScroller long enough to move the
            // first items out of view.
            album.Videos = Enumerable.Range(1, 12).Select(i => new VideoInfo { Id = 1100 + i, Name = "第" + i + "集" }).ToList();
            try
            {
                OpenMovie();
                GameObject list = GameObject.Find(Movie + "hScroller");
                // Scrolls far left and then back; no engine time passes between moves, so
                // onValueChanged is invoked by hand to make the list react to each position.
                foreach (float x in new[] { -2000f, 0f })
                {
                    list.transform.Find("_content").GetComponent<RectTransform>().anchoredPosition = new Vector2(x, 0);
                    list.GetComponent<ScrollRect>().onValueChanged.Invoke(Vector2.zero);
                }
                Run("send " + Movie + "hScroller/_content/Item01 OnClick");
                // After the round trip, Item00 is still the playing entry: picking Item01 selects
                // it and clears Item00.
                Assert.True(Selected("hScroller", 1));
                Assert.False(Selected("hScroller", 0));
            }
            finally
            {
                // Restored in finally so the changed catalog does not outlast the case, even when
                // an assert fails.
                album.Videos = videos;
            }
        }

        // The time watched is reported under the album left, then the new album's episodes load.
        [Fact]
        public void ARelatedAlbumSwitchesAndReportsTheAlbumLeft()
        {
            OpenMovie();
            Run("send " + Movie + "vScroller/_content/Item01 OnClick");
            // Leaving album 101 for 104 raises one type-1 and one type-3 report before 104's first
            // episode shows.
            Until(() => Text(Movie + "mTitleText") == "小天马儿歌 早安歌" && Reports(1).Count == 1 && Reports(3).Count == 1);
            Assert.Contains("\"videoId\":101", Reports(1)[0].Data);
            Assert.Contains(Play(1401), UniWebView.LoadedUrls);
            Assert.True(Selected("vScroller", 1));
            // The related album's index 1 is stored under mMovieIndex.
            Assert.Equal(1, PlayerPrefs.GetInt("mMovieIndex"));
        }

        [Fact]
        public void ARelatedToyPlayAlbumSwitches()
        {
            OpenMovie("send MainPageCtr LoadToyVideo");
            Run("send " + Movie + "vScroller/_content/Item01 OnClick");
            // The related toy-play album starts at video 1521, and the single report names 151,
            // the album left.
            Until(() => Text(Movie + "mTitleText") == "发射入门" && Reports(1).Count == 1);
            Assert.Contains("\"videoId\":151", Reports(1)[0].Data);
            Assert.Contains(Play(1521), UniWebView.LoadedUrls);
        }

        // The side list slides out after 5 s; the page's full-screen button (uniwebview://fullscreen) fills the
        // screen with the film, and a second press gives the size beside the list back.
        [Fact]
        public void TheFilmsSideListHidesAndThePagesFullScreenMessageTogglesItsSize()
        {
            OpenMovie();
            UniWebView film = WebViews[1], button = WebViews[0];
            Run("send MoviePlayingCtrl ShowListButtonClick");
            Engine.Run(0.1f);
            // Measured with the list shown, so it is the size the film returns to both times
            // below.
            int right = film.insets.right;
            Engine.Run(5.5f);
            Assert.True(Active(Movie + "mShowListButton"));
            // Once the list hides itself, the film's right inset drops to 25, as in the game view.
            Assert.Equal(25, film.insets.right);
            Run("send MoviePlayingCtrl ShowListButtonClick");
            Engine.Run(0.1f);
            Assert.Equal(right, film.insets.right);
            Run("send WebView ReceivedMessage uniwebview://fullscreen");
            // The first full-screen message zeroes all four film insets and the button page's
            // right inset.
            Assert.Equal(0, film.insets.top + film.insets.left + film.insets.bottom + film.insets.right);
            Assert.Equal(0, button.insets.right);
            Run("send WebView ReceivedMessage uniwebview://fullscreen");
            // A second message restores the size measured beside the list.
            Assert.Equal(right, film.insets.right);
        }

        [Fact]
        public void MoreOpensENTZoneAndReportsOnce()
        {
            OpenMovie();
            Run("send MoviePlayingCtrl MoreButtonClick");
            Engine.Run(0.1f);
            Assert.Equal("ENTZone", Engine.ActiveScene);
            // Leaving through More raises one report of each type, and the watch records stop at
            // two.
            Until(() => Reports(1).Count == 1 && Reports(3).Count == 1 && Watches().Count == 2);
            // The extra 0.5 s checks that no second report or watch arrives.
            Engine.Run(0.5f);
            Assert.Single(Reports(1));
            Assert.Single(Reports(3));
            Assert.Equal(2, Watches().Count);
        }

        [Fact]
        public void LeavingTheFilmReportsItAndForgetsTheRelatedIndex()
        {
            OpenMovie();
            Run("send " + Movie + "vScroller/_content/Item01 OnClick");
            Until(() => Reports(3).Count == 1);
            SceneStateCtrl.instance.Back();
            // Each report type reaches two: one from the switch to album 104 and one from leaving
            // it through Back.
            Until(() => Reports(3).Count == 2 && Reports(1).Count == 2);
            Assert.Contains(Reports(1), r => r.Data.Contains("\"videoId\":104"));
            // Leaving resets mMovieIndex to 0 and destroys the WebView object.
            Assert.Equal(0, PlayerPrefs.GetInt("mMovieIndex"));
            Assert.Null(GameObject.Find("WebView"));
        }

        [Fact]
        public void AnIPWithoutToyPlayVideoSuggestsHotOnesAndPlaysThePick()
        {
            // IP 3 has no toy-play video, so the dialog appears inside the Movie scene.
            OpenMovieDialog("send MainPageCtr LoadToyVideo");
            Assert.Equal("哎呦, 小奶猫的玩法视频还没有呀,\n上面这些你喜欢吗 ?", Text("Canvas/RecommandDialogView(Clone)/mTitleText"));
            Assert.Equal("一起做手工", Text("Canvas/RecommandDialogView(Clone)/mRecScroller/_content/Item01/mTitleTx"));
            Run("send Canvas/RecommandDialogView(Clone)/mRecScroller/_content/Item01 click");
            Until(() => !Active("Canvas/RecommandDialogView(Clone)") && Text(Movie + "mTitleText") == "一起做手工");
            // The picked suggestion plays video 1512.
            Assert.Contains(Play(1512), UniWebView.LoadedUrls);

            // The Movie scene without scene data suggests for the zone last saved, here toy-play.
            App.StartSignedIn("Main");
            // Written after App.StartSignedIn and before the scene loads, so the Movie scene reads
            // it with no scene data present.
            PlayerPrefs.SetInt("ENTZoneIndex", 1);
            Engine.LoadScene("Movie");
            Until(() => Active("Canvas/RecommandDialogView(Clone)/mRecScroller/_content/Item01"));
            Run("send Canvas/RecommandDialogView(Clone)/mRecScroller/_content/Item01 click");
            // After the pick, the related list fills too.
            Until(() => Text(Movie + "mTitleText") == "一起做手工" && Active(Movie + "vScroller/_content/Item00"));
        }

        [Fact]
        public void AnIPWithoutFilmSuggestsHotAlbumsToDismissOrBrowse()
        {
            // Clearing product 3's AlbumId leaves IP 3 with no film, so the film button raises the
            // dialog.
            ProductInfo pets = App.Server.Catalog.Products.First(p => p.Id == 3);
            pets.AlbumId = 0;
            try
            {
                OpenMovieDialog("send MainPageCtr LoadMoive");
                Assert.Equal("哎呦, 萌宠乐园的动画还没有呀,\n上面这些动画你喜欢吗 ?", Text("Canvas/RecommandDialogView(Clone)/mTitleText"));
                Run("send RecommandDialogView(Clone) Dismiss");
                // Dismissing plays album 101 from its first episode instead.
                Until(() => Text(Movie + "mTitleText") == "小天马历险记 第1集 出发啦");

                OpenMovieDialog("send MainPageCtr LoadMoive");
                Run("send RecommandDialogView(Clone) moreButtonClick");
                Engine.Run(0.1f);
                Assert.Equal("ENTZone", Engine.ActiveScene);
            }
            finally
            {
                // Set back to 103, the value the catalog is restored to, even when an assert
                // fails.
                pets.AlbumId = 103;
            }
        }

        /// <summary>
        /// Both suggestion paths for films raise the dialog inside the Movie scene, which the last
        /// assert checks.
        /// </summary>
        static void OpenMovieDialog(string command)
        {
            StartMain(3);
            Run(command);
            Until(() => Active("Canvas/RecommandDialogView(Clone)/mRecScroller/_content/Item01"));
            Assert.Equal("Movie", Engine.ActiveScene);
        }

        // ---- History tabs of User Home ----

        const string Home = "Canvas/UserHomeCtr/";

        // Main's user button opens User Home on the animation tab; the toggle picks the tab.
        static void OpenHistory(string toggle, string panel)
        {
            Run("send MainPageCtr LoadUserHomePage");
            Until(() => Engine.ActiveScene == "UserHome");
            if (toggle != "mAnimHis")
                Assert.StartsWith("tapped", Player.Commands.Run("tap " + Home + toggle));
            // Waits for either the empty panel or the first list item, so callers can work with or
            // without history.
            Until(() => Active(Home + panel + "/UserInfoEmptyPanle(Clone)") || Active(Home + panel + "/hScroller/_content/Item00"));
        }

        /// <summary>
        /// Adds a watch record straight to the server under Sync, taking NextWatchSeqId and
        /// incrementing it so each record gets its own sequence number; User comes from the stored
        /// login, so StartMain must run first.
        /// </summary>
        static void Watched(int albumId, int setsNo)
        {
            lock (App.Server.Sync)
                App.Server.Watches.Add(new WatchRecord { SeqId = App.Server.NextWatchSeqId++, UserId = User, AlbumId = albumId, SetsNo = setsNo, Time = 1 });
        }

        /// <summary>
        /// Each row pairs a tab's toggle and panel with its empty texts and the ENTZone index its
        /// button stores: 0 animation, 1 toy-play, 2 games, as in the cases above.
        /// </summary>
        [Theory]
        [InlineData("mAnimHis", "mMovieHisPn", "还没有看过动画片喔", "去看精彩动画片", 0)]
        [InlineData("mGamePlayHis", "mPlayingMovieHisPn", "还没有看过玩法视频喔", "去看玩法视频", 1)]
        [InlineData("mGameHis", "mGameHisPn", "还没有玩过游戏喔", "去玩游戏", 2)]
        public void AnEmptyHistoryTabLeadsToItsENTZoneTab(string toggle, string panel, string content, string button, int zone)
        {
            StartMain();
            OpenHistory(toggle, panel);
            Assert.Equal(content, Text(Home + panel + "/UserInfoEmptyPanle(Clone)/mContent"));
            Assert.Equal(button, Text(Home + panel + "/UserInfoEmptyPanle(Clone)/mBtnTitle"));
            Assert.StartsWith("tapped", Player.Commands.Run("tap " + Home + panel + "/UserInfoEmptyPanle(Clone)/mGoToy"));
            Engine.Run(0.1f);
            Assert.Equal("ENTZone", Engine.ActiveScene);
            Assert.Equal(zone, PlayerPrefs.GetInt("ENTZoneIndex"));
        }

        [Fact]
        public void TheWatchedAnimationsTabListsAlbumsThatPlayAgain()
        {
            StartMain();
            // Album 102 is added last, with the higher SeqId, and is listed first.
            Watched(101, 1);
            Watched(102, 2);
            OpenHistory("mAnimHis", "mMovieHisPn");
            Assert.Equal("陀螺大作战", Text(Home + "mMovieHisPn/hScroller/_content/Item00/mTitleTx"));
            Assert.Equal("小天马历险记", Text(Home + "mMovieHisPn/hScroller/_content/Item01/mTitleTx"));
            Run("send " + Home + "mMovieHisPn/hScroller/_content/Item00 click");
            Until(() => Engine.ActiveScene == "Movie" && Active(Movie + "hScroller/_content/Item01"));
            // Tapping the history item opens album 102 at episode 1.
            Assert.Equal("陀螺大作战 第1集 烈焰登场", Text(Movie + "mTitleText"));
        }

        [Fact]
        public void TheWatchedToyPlayTabListsVideosThatPlayAgain()
        {
            StartMain();
            // SetsNo 2 lines up with video 1522, the album's second, which is what plays from the
            // tab.
            Watched(152, 2);
            OpenHistory("mGamePlayHis", "mPlayingMovieHisPn");
            Assert.Equal("高手进阶", Text(Home + "mPlayingMovieHisPn/hScroller/_content/Item00/mTitleTx"));
            Run("send " + Home + "mPlayingMovieHisPn/hScroller/_content/Item00 click");
            Until(() => Engine.ActiveScene == "Movie" && Active(Movie + "hScroller/_content/Item01"));
            Assert.Equal("高手进阶", Text(Movie + "mTitleText"));
            Assert.Equal(Play(1522), UniWebView.LoadedUrls[0]);
        }

        [Fact]
        public void ThePlayedGamesTabListsGamesThatPlayAgain()
        {
            // Opening a game and going Back records a play, which is what fills the game-history
            // tab.
            OpenGame(null);
            SceneStateCtrl.instance.Back();
            Until(() => GameObject.Find("MainIPItem(Clone)") != null);
            OpenHistory("mGameHis", "mGameHisPn");
            Assert.Equal("小天马跑酷", Text(Home + "mGameHisPn/hScroller/_content/Item00/mTitleTx"));
            UniWebView.LoadedUrls.Clear();
            Run("send " + Home + "mGameHisPn/hScroller/_content/Item00 click");
            // Waits until LastUrl is set, then checks that the entry loads game 201's url.
            Until(() => Engine.ActiveScene == "H5Game" && UniWebView.LastUrl != null);
            Assert.Equal("小天马跑酷", Text(Game + "mTitleText"));
            Assert.Equal(Url("/web/game/201?gameId=201"), UniWebView.LastUrl);
        }

        // An expired session: the tab shows neither a list nor the empty panel, and throws nothing.
        [Theory]
        [InlineData("mAnimHis", "mMovieHisPn")]
        [InlineData("mGamePlayHis", "mPlayingMovieHisPn")]
        [InlineData("mGameHis", "mGameHisPn")]
        public void AHistoryTabShowsNothingWhenTheServerRefuses(string toggle, string panel)
        {
            StartMain();
            // Expiring the stored session makes the server refuse the tab's history request.
            App.Server.ExpireSession(PlayerPrefs.GetString("sessionId"));
            var log = new System.IO.StringWriter();
            System.IO.TextWriter console = Console.Out;
            // Unity logging is switched on and Console.Out swapped for a StringWriter, so errors
            // raised during the taps end up in log.
            Debug.unityLogger.logEnabled = true;
            Console.SetOut(log);
            try
            {
                Run("send MainPageCtr LoadUserHomePage");
                Until(() => Engine.ActiveScene == "UserHome");
                Player.Commands.Run("tap " + Home + toggle);
                Engine.Run(2f);
            }
            finally
            {
                // Restored in finally so later cases write to the real console even when a wait
                // fails.
                Console.SetOut(console);
            }
            Assert.DoesNotContain("NullReferenceException", log.ToString());
            Assert.False(Active(Home + panel + "/UserInfoEmptyPanle(Clone)"));
            Assert.False(Active(Home + panel + "/hScroller/_content/Item00"));
        }

        // ---- Main's IP carousel and zoomed grid ----

        [Fact]
        public void MainLoadsTheIPsIntoTheCarousel()
        {
            StartMain(2);
            var cards = GameObject.FindObjectsOfType<MainIPItem>();
            // Sorted because FindObjectsOfType gives no order; all three IPs, ids 1 to 3, have
            // cards.
            Assert.Equal(new[] { 1, 2, 3 }, cards.Select(c => ((Product)c.mData).id).OrderBy(i => i));
            // With KeyIPId 2 stored, Main shows IP 2's product name on open.
            Assert.Equal("烈焰陀螺", Text("Canvas/MainPageCtr/mSKUListCtrl/mSelectedSkuName"));
        }

        [Fact]
        public void DraggingTheCarouselShowsTheNextIP()
        {
            StartMain();
            GameObject carousel = GameObject.Find("Canvas/MainPageCtr/mIPListCtrl/mScroller");
            // A 300-unit drag to the left moves the carousel on by one IP, which KeyIPId then
            // records.
            Assert.True(UnityEngine.UIInput.Drag(carousel, new Vector2(-300, 0), 3));
            Until(() => PlayerPrefs.GetInt("KeyIPId") == 2);
            Engine.Run(1f);
            Assert.Equal("烈焰陀螺", Text("Canvas/MainPageCtr/mSKUListCtrl/mSelectedSkuName"));
        }

        [Fact]
        public void TheCarouselsArrowShowsTheNextIP()
        {
            StartMain();
            // The right arrow does the same as the drag: IP 1 to IP 2.
            Run("send Canvas/MainPageCtr/mIPListCtrl/mScroller OnBtnRightClick");
            Until(() => PlayerPrefs.GetInt("KeyIPId") == 2);
            Engine.Run(1f);
            Assert.Equal("烈焰陀螺", Text("Canvas/MainPageCtr/mSKUListCtrl/mSelectedSkuName"));
        }

        // Tapping a card opens the zoomed grid with the current IP selected; an item there switches the IP.
        [Fact]
        public void TappingACardOpensTheZoomedGridWhereAnIPIsPicked()
        {
            StartMain();
            const string Grid = "Canvas/MainPageCtr/mIPListZoomCtrl/mScroller/_content/";
            Run("send MainIPItem(Clone) OnClick");
            Engine.Run(1f);
            Assert.False(Active("Canvas/MainPageCtr/mIPListCtrl"));
            // The grid's items line up with IP ids: there is no Item00, Item01 is IP 1 and Item03
            // is IP 3.
            Assert.False(Active(Grid + "Item00"));
            Assert.True(GameObject.Find(Grid + "Item01").GetComponent<IPZoomItem>().IsSelected());
            Assert.True(Active(Grid + "Item01/mLight"));
            Run("send " + Grid + "Item03 OnClick");
            // Picking Item03 stores IP 3, closes the grid and shows the carousel again.
            Until(() => PlayerPrefs.GetInt("KeyIPId") == 3);
            Engine.Run(1f);
            Assert.True(Active("Canvas/MainPageCtr/mIPListCtrl"));
            Assert.False(Active("Canvas/MainPageCtr/mIPListZoomCtrl"));
            Assert.Equal("小奶猫", Text("Canvas/MainPageCtr/mSKUListCtrl/mSelectedSkuName"));
        }

        [Fact]
        public void TheZoomedGridsBackButtonShowsTheCarouselAgain()
        {
            StartMain();
            Run("send MainIPItem(Clone) OnClick");
            Engine.Run(1f);
            // HidePanel closes the grid without changing the stored IP.
            Run("send mIPListZoomCtrl HidePanel");
            Engine.Run(1f);
            Assert.True(Active("Canvas/MainPageCtr/mIPListCtrl"));
            Assert.False(Active("Canvas/MainPageCtr/mIPListZoomCtrl"));
            Assert.Equal(1, PlayerPrefs.GetInt("KeyIPId"));
        }

        // ---- ENTZone's animation tab (NETMovieCtrl), started on its own as the ENTZone scene would hold it ----

        [Fact]
        public void TheAnimationTabListsTheAlbumsByIP()
        {
            StartMain();
            var tab = new GameObject("NETMovieCtrl").AddComponent<NETMovieCtrl>();
            // The scroller gets a 1200 by 600 size so it has room to lay out items.
            tab.mScroller.GetComponent<RectTransform>().sizeDelta = new Vector2(1200, 600);
            // The placeholder image hides once the albums have arrived.
            Until(() => !tab.mPlaceholderImage.gameObject.activeSelf);
            Engine.Run(0.2f);
            Assert.Contains(tab.GetComponentsInChildren<ENTCommonItem>(), i => i.mTitleTx.text == "小天马历险记");
        }

        // ---- Code that no scene holds: the web view demo, image sharing and the scroller demos ----

        [Fact]
        public void TheWebViewDemoLoadsItsPageWithMargins()
        {
            App.Start("Login");
            // Cleared after App.Start, so LastUrl below comes from the demo's page.
            UniWebView.LoadedUrls.Clear();
            var demo = new GameObject("demo").AddComponent<UNIWebViewManager>();
            Engine.Run(0.2f);
            UniWebView web = GameObject.Find("WebView").GetComponent<UniWebView>();
            Assert.Equal(demo.mTargetURL, UniWebView.LastUrl);
            Assert.True(web.visible);
            // The demo's web view is visible with a right inset of 5.
            Assert.Equal(5, web.insets.right);
        }

        [Fact]
        public void SocialShareSendsImagesToWeixinThroughHandyShare()
        {
            // Cleared so only calls made by the two share requests below are checked.
            AndroidJavaObject.Calls.Clear();
            Misafen.SocialShare.Instance().ShareImageToWeixin("a.png");
            Misafen.SocialShare.Instance().ShareImageToWeixinMoments("b.png");
            // Substring(22) drops the "handyshare.HandyShare." prefix, 11 + 11 = 22 characters,
            // leaving the method name and its arguments.
            Assert.Equal(new[] { "registerPlatform(Weixin, YOUR_WEIXIN_APP_ID)", "shareImage(Weixin, a.png, title)", "shareImage(WeixinTimeline, b.png, title)" },
                AndroidJavaObject.Calls.Where(c => c.StartsWith("handyshare.HandyShare.") && c.Contains("Weixin")).Select(c => c.Substring(22)));
        }

        [Fact]
        public void TheScrollerDemosListNumbersAndCards()
        {
            App.Start("Login");
            var canvas = new GameObject("Canvas", typeof(Canvas));
            // The controller demo is parented under a Canvas; the card demo stands alone.
            var demo = new GameObject("Controller", typeof(MisaFen.UI.Demo.Controller));
            demo.transform.SetParent(canvas.transform);
            var cards = new GameObject("Cards", typeof(MisaFen.UI.MyCardScrollController));
            Engine.Run(0.2f);
            // Items are labelled with their index: Item00 shows "0", Item01 shows "1".
            Assert.Equal("0", demo.transform.Find("vScroller/_content/Item00").GetComponent<MyScrollItem>().text.text);
            Assert.Equal("1", demo.transform.Find("hScroller/_content/Item01").GetComponent<MyScrollItem>().text.text);
            Assert.True(demo.transform.Find("vIreScroller/_content/Item00").GetComponent<MyHeaderScrollItem>() != null);
            // The card demo builds five cards.
            Assert.Equal(5, cards.GetComponentsInChildren<MisaFen.UI.MyCardItem>().Length);
        }
    }
}
