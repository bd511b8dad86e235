// Shared media and plumbing on the Main scene: images, model bundles, the IP slogan, sharing, web pages, analytics and native jumps, scene behaviours.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using AssemblyCSharp;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityImageLoader;
using UnityImageLoader.Cache;
using Xunit;

namespace Tests
{
    public class SharedTests
    {
        /// <summary>
        /// Path prefix of the SKU list entries; the tests append a child name such as Item01, and a
        /// click on Item01 leads to the sku_1002 model while Item00 leads to sku_1001.
        /// </summary>
        const string SkuItems = "Canvas/MainPageCtr/mSKUListCtrl/mScroller/_content/";

        // A new run of the app: the app's own singletons start empty, as in a new process.
        static void StartMain(bool waitForModel = true)
        {
            // The static singleton fields are reset through reflection so the next instance call
            // builds a fresh object; otherwise sprites or bundle versions held from an earlier
            // test would carry into this one.
            typeof(ImageLoader).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(ABVersionManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Cleared before the scene starts so that no package counts as installed unless a test
            // adds one inside a try block.
            AndroidJavaObject.InstalledPackages.Clear();
            App.StartSignedIn("Main");
            // Cleared only after startup, so Called sees just the native calls made by the test
            // body and not those made while the scene loads.
            AndroidJavaObject.Calls.Clear();
            // The sku_1001 clone is the first model the scene shows, so its appearance means the
            // catalogue and the first bundle have loaded; the avatar, slogan and web tests pass
            // false because they do not depend on a model.
            if (waitForModel)
                Assert.True(Engine.RunUntil(() => GameObject.Find("sku_1001(Clone)") != null, 20f));
        }

        static MainPageCtrl Main
        {
            // The controller is looked up again on every access, so it resolves to the current
            // scene's object after a restart.
            get { return App.Find<MainPageCtrl>("MainPageCtr"); }
        }

        static string Bundle(string name)
        {
            // For example, Bundle("sku_1002") gives the bundle folder from DevicePath followed by
            // "sku_1002.ab", which is where downloaded bundles are expected to land.
            return DevicePath.GetAssetBunldeFilePath() + name + ".ab";
        }

        static bool Called(string call)
        {
            // This is a substring match, so a prefix such as "startActivity(" matches that call
            // with any arguments.
            return AndroidJavaObject.Calls.Any(c => c.Contains(call));
        }

        // Waits, with no frame run, until the downloader's current request has its reply.
        static void Replied(object downloader, string field)
        {
            // Reads the downloader's private WWW request and spins on isDone without advancing
            // frames, so the reply has arrived but no callback has run yet; this lets a test issue
            // a second request while the first reply is still waiting to be handled.
            var www = (WWW)downloader.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(downloader);
            Assert.True(SpinWait.SpinUntil(() => www.isDone, 5000));
        }

        /// <summary>
        /// Builds a mono 16-bit PCM WAV file of silence: a 44-byte header followed by samples * 2
        /// zero bytes.
        /// </summary>
        static byte[] Wav(int rate, int samples)
        {
            var wav = new MemoryStream();
            var w = new BinaryWriter(wav);
            // The RIFF size is 36 plus the data size, the fmt chunk is 16 bytes long, and the two
            // shorts set format 1 (PCM) and one channel.
            w.Write("RIFF"u8); w.Write(36 + samples * 2); w.Write("WAVEfmt "u8); w.Write(16); w.Write((short)1); w.Write((short)1);
            // The byte rate is rate * 2 and the block align is 2 because each frame is one 16-bit
            // sample; for example, Wav(8000, 8000) gives 16000 data bytes, which is one second of
            // sound.
            w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16); w.Write("data"u8); w.Write(samples * 2); w.Write(new byte[samples * 2]);
            return wav.ToArray();
        }

        [Fact]
        public void AvatarIsDownloadedIntoTheDiscCacheAndShownFromTheCacheAfter()
        {
            StartMain(false);
            Image head = App.Find<Image>("headImage");
            Assert.True(Engine.RunUntil(() => head.sprite != null, 10f));
            string url = AccountManager.Instance.userInfo.avatarUrl;
            // The disc cache is opened on the ImageCache folder with a trailing separator,
            // matching how the loader stores its files, so a hit here shows the avatar was written
            // to disc.
            Assert.NotNull(new LRUDiscCache(Path.Combine(Application.persistentDataPath, "ImageCache") + Path.DirectorySeparatorChar).Get(url));
            Image again = new GameObject("again").AddComponent<Image>();
            // The assertion on the next line runs without advancing a frame, so the sprite can
            // only have come from the cache and not from a new download.
            ImageLoader.GetInstance().Display(again, url);
            Assert.NotNull(again.sprite);
        }

        [Fact]
        public void AvatarThatFailsToDownloadLeavesTheImageEmptyAndCachesNothing()
        {
            StartMain(false);
            Server.User user = App.Server.FindUser(PlayerPrefs.GetInt("userId"));
            // The avatar address is redirected before the profile reply is handled; waiting for
            // the nickname ensures that reply has been processed, and the extra second gives the
            // failing image request time to finish.
            user.AvatarUrl = App.Server.Url + "/missing/avatar.png";
            Assert.True(Engine.RunUntil(() => App.Find<Text>("mNickName").text == user.NickName, 10f));
            Engine.Run(1f);
            Assert.Null(App.Find<Image>("headImage").sprite);
            Assert.Null(new LRUDiscCache(Path.Combine(Application.persistentDataPath, "ImageCache") + Path.DirectorySeparatorChar).Get(user.AvatarUrl));
        }

        [Fact]
        public void SkuModelIsDownloadedWithProgressOnceAndLoadedFromTheDiscAfter()
        {
            StartMain();
            Player.Commands.Run("send " + SkuItems + "Item01 OnClick");
            Assert.True(Engine.RunUntil(() => GameObject.Find("sku_1002(Clone)") != null, 10f));
            // The progress text reads 100% once the download completes, and the saved file must
            // match the server's bytes exactly.
            Assert.Equal("100%", Main.mABLoadingProgress.mProgressText.text);
            Assert.Equal(Server.AppServer.BundleBytes("sku_1002"), File.ReadAllBytes(Bundle("sku_1002")));

            Player.Commands.Run("send " + SkuItems + "Item00 OnClick");
            Assert.True(Engine.RunUntil(() => GameObject.Find("sku_1001(Clone)") != null, 10f));
            // After the redirect, any successful load of sku_1002 can only come from the bundle
            // already on disc.
            ABVersionManager.instance.getVersionWithSkuId(1002).downloadUrl = App.Server.Url + "/missing/sku_1002.ab";
            Player.Commands.Run("send " + SkuItems + "Item01 OnClick");
            // This is checked right after the click with no frame run, so the progress panel must
            // not open at all when the bundle already exists locally.
            Assert.False(Main.mABLoadingProgress.gameObject.activeSelf);
            Assert.True(Engine.RunUntil(() => GameObject.Find("sku_1002(Clone)") != null, 10f));
        }

        [Fact]
        public void FailedModelDownloadShowsNoModelAndKeepsNoBundle()
        {
            StartMain();
            // The address is broken before sku_1002 has ever been downloaded, so the first
            // download fails.
            ABVersionManager.instance.getVersionWithSkuId(1002).downloadUrl = App.Server.Url + "/missing/sku_1002.ab";
            Player.Commands.Run("send " + SkuItems + "Item01 OnClick");
            Assert.True(Engine.RunUntil(() => !Main.mABLoadingProgress.gameObject.activeSelf, 10f));
            // The extra half second catches any model that might appear late after the progress
            // panel closes.
            Engine.Run(0.5f);
            Assert.Null(GameObject.Find("sku_1002(Clone)"));
            Assert.False(File.Exists(Bundle("sku_1002")));
            Assert.False(ABVersionManager.instance.existBundelWithSkuId(1002));
        }

        [Fact]
        public void DownloadsAskedForAgainAnswerOnlyTheNewRequest()
        {
            // Uses App.Start rather than StartSignedIn, so the downloaders are driven directly
            // with no SKU page activity.
            App.Start("Main");
            var got = new List<string>();
            AssetBundleDownloader bundles = AssetBundleDownloader.instance();
            bundles.Get(App.Server.Url + "/bundle/sku_1002.ab", "sku_1002", (b, ok, path) => got.Add(path), null);
            // The first reply is complete before the second Get call, yet only the second request
            // of each downloader may reach its callback.
            Replied(bundles, "mABwww");
            bundles.Get(App.Server.Url + "/bundle/sku_2001.ab", "sku_2001", (b, ok, path) => got.Add(path), null);
            AudioDownloader audio = AudioDownloader.instance();
            string slogan = App.Server.Url + "/audio/" + App.Server.Catalog.Products[1].Slogan + ".wav";
            audio.Get(App.Server.Url + "/audio/" + App.Server.Catalog.Products[0].Slogan + ".wav", (c, ok, url) => got.Add(url + ok));
            Replied(audio, "mAudiowww");
            audio.Get(slogan, (c, ok, url) => got.Add(url + ok));
            Assert.True(Engine.RunUntil(() => got.Count >= 2, 10f));
            // The extra time lets a late callback for a replaced request arrive; if one did, it
            // would lengthen the list and fail the equality check below.
            Engine.Run(0.5f);
            // The OrderBy places the bundle path, which does not start with http, before the audio
            // entry; the audio entry is the URL followed by the bool's text, produced the same way
            // as in the callback.
            Assert.Equal(new[] { Bundle("sku_2001"), slogan + true }, got.OrderBy(g => g.StartsWith("http")));
            Assert.False(File.Exists(Bundle("sku_1002")));
        }

        [Fact]
        public void ModelLoadAskedForAgainAnswersTheCancelledOneWithNothing()
        {
            StartMain();
            var got = new List<string>();
            // Two loads of the same bundle are issued back to back; the first callback receives
            // null, so o?.name yields "first " with nothing after it, and the second receives the
            // asset it asked for.
            Main.mABLoadManager.LoadAssetBundle("sku_1001", "sku_1001", o => got.Add("first " + o?.name));
            Main.mABLoadManager.LoadAssetBundle("sku_1001", "sku_1001_b", o => got.Add("second " + o?.name));
            Assert.True(Engine.RunUntil(() => got.Count >= 2, 10f));
            Engine.Run(0.2f);
            Assert.Equal(new[] { "first ", "second sku_1001_b" }, got);
        }

        [Fact]
        public void ReplyWithNullDataGivesAnEmptyBean()
        {
            JsonData reply = JsonMapper.ToObject("{\"state\":{\"code\":200,\"msg\":\"\"},\"data\":null}");
            // A null data field still produces a bean object whose orderInfo is null; the bean
            // itself is dereferenced here with no null check.
            Assert.Null(SOLRIVANJsonUtils.Deserialize<SceneWarnBean>(reply["data"]).orderInfo);
        }

        [Fact]
        public void BackgroundQueueFetchesMissingAndNewerBundles()
        {
            StartMain();
            // Sends focus to the download queue, which fetches the missing sku_1002 and sku_2001
            // bundles but not sku_2002.
            Player.Commands.Run("send AssetBundleDownLoadQueue OnApplicationFocus true");
            Assert.True(Engine.RunUntil(() => File.Exists(Bundle("sku_1002")) && File.Exists(Bundle("sku_2001")), 10f));
            Assert.False(File.Exists(Bundle("sku_2002")));

            Server.SkuInfo sku = App.Server.Catalog.Products[0].Skus[1];
            // The local bundle is replaced with "old" and the server version is bumped, so the
            // next focus must treat the local copy as out of date and fetch a new one.
            File.WriteAllText(Bundle("sku_1002"), "old");
            sku.Version++;
            try
            {
                Player.Commands.Run("send AssetBundleDownLoadQueue OnApplicationFocus true");
                Assert.True(Engine.RunUntil(() => ABVersionManager.instance.getVersionWithSkuId(1002).versionNo == sku.Version, 10f));
                Assert.True(Engine.RunUntil(() => File.Exists(Bundle("sku_1002")) && File.ReadAllText(Bundle("sku_1002")) != "old", 10f));
                // The stored version JSON in PlayerPrefs must carry the new versionNo, not just
                // the in-memory record.
                Assert.Contains("\"versionNo\":" + sku.Version, PlayerPrefs.GetString(ABVersionManager.skuVersion));
            }
            finally
            {
                // Restores the catalogue version so that the change does not leak beyond this
                // test.
                sku.Version--;
            }
        }

        [Fact]
        public void IpSloganIsFetchedCachedAndPlayedFromTheCacheOnTheNextVisit()
        {
            StartMain(false);
            AudioSource source = GameObject.Find("MainPageCtr").GetComponent<AudioSource>();
            Assert.True(Engine.RunUntil(() => source.clip != null && source.isPlaying, 10f));
            string url = App.Server.Url + "/audio/" + App.Server.Catalog.Products[0].Slogan + ".wav";
            var cache = new AudioLRUDiscCache(DevicePath.GetAudioFilePath());
            Assert.True(cache.ExistFileWithUrl(url));
            // Cached slogan files are named by Animator.StringToHash of the URL, followed by .wav.
            Assert.EndsWith(Animator.StringToHash(url) + ".wav", cache.GetPath(url));

            // Overwrites the cached file with a one-second WAV; a clip length of 1 second after
            // the scene reloads proves the slogan played from the cache rather than from the
            // server.
            File.WriteAllBytes(cache.GetPath(url), Wav(8000, 8000));
            Engine.LoadScene("Main");
            source = GameObject.Find("MainPageCtr").GetComponent<AudioSource>();
            Assert.True(Engine.RunUntil(() => source.clip != null && source.isPlaying, 10f));
            Assert.Equal(1f, source.clip.length, 2);
        }

        [Fact]
        public void MissingSloganGivesNoClipAndNoCacheFile()
        {
            App.Start("Main");
            string url = App.Server.Url + "/missing/slogan.wav";
            // The nullable flag tells "callback not yet run" apart from a false result.
            bool? ok = null;
            AudioClip clip = null;
            AudioDownloader.instance().Get(url, (c, succeeded, u) => { clip = c; ok = succeeded; });
            Assert.True(Engine.RunUntil(() => ok != null, 10f));
            Assert.False(ok.Value);
            Assert.Null(clip);
            Assert.False(new AudioLRUDiscCache(DevicePath.GetAudioFilePath()).ExistFileWithUrl(url));
        }

        [Fact]
        public void WatchedFilmBringsTheSharePromptWhoseDialogClosesAgain()
        {
            StartMain(false);
            // Marks the watch task as finished; the main page then opens the share prompt under
            // Canvas, records a tracking event, counts the task once and sets the flag to -1.
            ShareUtils.SetShareWatchTaskFinished(true);
            Assert.True(Engine.RunUntil(() => GameObject.Find("ShareDialog(Clone)") != null, 10f));
            Assert.Equal("Canvas", GameObject.Find("ShareDialog(Clone)").transform.parent.name);
            Assert.True(Called("UmengTrack(Dplus_ShareReminderId"));
            Assert.Equal(1, PlayerPrefs.GetInt("watchTaskFinishedNumber"));
            Assert.Equal(-1, PlayerPrefs.GetInt(ShareUtils.Share_WatchTaskFinished));

            Player.Commands.Run("send MainPageCtr ExitDialog");
            Engine.Run(0.1f);
            Assert.Null(GameObject.Find("ShareDialog(Clone)"));
        }

        [Fact]
        public void TenModelTouchesBringTheShareDialogWhoseTargetsNeedTheirApp()
        {
            StartMain();
            // Ten slider-end messages count as ten model touches, which is the threshold that
            // opens the share dialog in this test.
            for (int i = 0; i < 10; i++)
                Player.Commands.Run("send MainPageCtr PicSliderMoveEnd");
            Assert.True(Engine.RunUntil(() => GameObject.Find("ShareDialog(Clone)") != null, 10f));
            Assert.Equal(1, PlayerPrefs.GetInt("touchModelTaskFinishedNumber"));

            foreach (string target in new[] { "ShareToWeChat", "ShareToWXMoments", "ShareToQQ", "ShareToQZone" })
                Player.Commands.Run("send ShareDialog(Clone) " + target);
            Assert.Equal(2, AndroidJavaObject.Calls.Count(c => c.EndsWith("showToast(未安装微信)")));
            Assert.Equal(2, AndroidJavaObject.Calls.Count(c => c.EndsWith("showToast(未安装QQ)")));
            Assert.False(Called("shareContent"));

            // Once both packages are installed, each target reaches the native shareContent call
            // with a numeric target code first; the finally block clears the packages again.
            AndroidJavaObject.InstalledPackages.AddRange(new[] { "com.tencent.mm", "com.tencent.mobileqq" });
            try
            {
                Player.Commands.Run("send ShareDialog(Clone) ShareToWXMoments");
                Player.Commands.Run("send ShareDialog(Clone) ShareToQZone");
            }
            finally
            {
                AndroidJavaObject.InstalledPackages.Clear();
            }
            Assert.True(Called("shareContent(1, ShareDialog(Clone), OnShareResult, 这里的玩具太酷了"));
            Assert.True(Called("shareContent(3, ShareDialog(Clone), OnShareResult"));
            Assert.Equal("sent OnShareResult to ShareDialog(Clone)", Player.Commands.Run("send ShareDialog(Clone) OnShareResult 1"));
        }

        [Fact]
        public void ContactAndAgreementPagesComeFromTheServerAndCloseOnThePageMessage()
        {
            StartMain(false);
            // initTitleTab builds the title bar under Canvas; its button handlers load server
            // pages into the WebView object.
            RightTitleBarCtrl bar = RightTitleBarCtrl.initTitleTab(GameObject.Find("Canvas").transform);
            UniWebView view = GameObject.Find("WebView").GetComponent<UniWebView>();
            Player.Commands.Run("send " + bar.name + " PhoneButtonClick");
            Assert.Equal(App.Server.Url + "/web/store/contactUs", view.url);
            Assert.True(Engine.RunUntil(() => view.visible, 5f));
            // Fetches the page directly to confirm it contains the close link, which the page
            // itself would send as a message.
            using (var http = new HttpClient())
                Assert.Contains("misafen://closeWebView", http.GetStringAsync(view.url).Result);

            // The close message hides the view and clears its url.
            Player.Commands.Run("send WebView ReceivedMessage misafen://closeWebView");
            Assert.False(view.visible);
            Assert.Equal("", view.url);

            Player.Commands.Run("send " + bar.name + " InfoButtonClick");
            Assert.Equal(App.Server.Url + "/web/store/getServiceAgree", UniWebView.LastUrl);
            Assert.True(Engine.RunUntil(() => view.visible, 5f));
        }

        [Fact]
        public void AnalyticsStatisticsAndAppJumpsReachTheNativeSideAndTheServer()
        {
            StartMain();
            Player.Commands.Run("send MainPageCtr PicSliderMoveStart");
            Assert.True(Called("UmengTrack(Dplus_ToyRelatedId, {"));

            bool? logged = null;
            // The empty and null extra values must be left out of the posted data, which is why
            // the assertion checks that v2 is absent.
            AppServiceLogStatisticsModel.LogStatistics("share", "wechat", "", null, (ok, err) => logged = ok);
            Assert.True(Engine.RunUntil(() => logged != null, 10f));
            Assert.True(logged.Value);
            Assert.Contains(App.Server.Stats, s => s.Data.Contains("\"action\":\"share\"") && s.Data.Contains("\"v1\":\"wechat\"") && !s.Data.Contains("v2"));

            new GameObject("sdk").AddComponent<SDKBaseHandle>().StartInitSDK("umeng");
            Assert.True(Called("StartInitSDK(umeng)"));

            // UpgradeCtrl reads this key; with no store app installed it opens the URL, and once
            // the store package is present it builds a market intent aimed at that package.
            PlayerPrefs.SetString("downloadUrlKey", App.Server.Url + "/web/download");
            var upgrade = new GameObject("UpgradeDialogView").AddComponent<UpgradeCtrl>();
            upgrade.UpgradeButtonClick();
            Assert.Equal(App.Server.Url + "/web/download", Application.OpenedUrls.Last());
            AndroidJavaObject.InstalledPackages.Add("com.tencent.android.qqdownloader");
            try
            {
                new GameObject("UpgradeDialogView").AddComponent<UpgradeCtrl>().UpgradeButtonClick();
            }
            finally
            {
                AndroidJavaObject.InstalledPackages.Clear();
            }
            Assert.True(Called("parse(market://details?id=com.misafen.one)"));
            Assert.True(Called("setPackage(com.tencent.android.qqdownloader)"));
            Assert.True(Called("startActivity("));
        }

        [Fact]
        public void SceneBehavioursRunOnTheirObjects()
        {
            App.Start("Main");
            var go = new GameObject("Behaviours");
            var rotate = go.AddComponent<Rotate>();
            var bob = new GameObject("Bob").AddComponent<UpDownLoop>();
            go.AddComponent<MeshRenderer>();
            // A texture offset moving at 5 units per second in x exceeds 0.1 within the 1.5
            // seconds run below.
            go.AddComponent<MeterialMove>().mSpeed = new Vector2(5, 0);
            var trail = go.AddComponent<TrailRenderer>();
            trail.time = 2f;
            go.AddComponent<TrailRendererHelper>();
            var fps = new GameObject("FPS").AddComponent<FPS>();
            var watch = new GameObject("Watch").transform;
            watch.position = new Vector3(0, 2, -5);
            var camera = new GameObject("Camera").AddComponent<ThirdPersonCamera>();
            camera.mWatchPos = watch;
            var gyro = new GameObject("Gyro").AddComponent<GyroscopeEft>();
            gyro.thirdPersonCamera = camera;
            var wander = new GameObject("Wander", typeof(RectTransform)).AddComponent<Wander2D>();
            int heard = 0;
            EventManager.AddEventListener("shared-test", () => heard++);
            // The gyro support flag and rotation rate are static, so the finally block restores
            // them for later tests.
            SystemInfo.supportsGyroscope = true;
            Input.gyro.rotationRateUnbiased = new Vector3(2f, -0.5f, 0);
            try
            {
                fps.Show(true);
                Engine.Run(1.5f);
            }
            finally
            {
                SystemInfo.supportsGyroscope = false;
                Input.gyro.rotationRateUnbiased = Vector3.zero;
            }
            // The event is sent after the frames have run and the listener is then removed, so
            // heard counts exactly one delivery.
            EventManager.SendEvent("shared-test");
            EventManager.ClearEventListener("shared-test");

            Assert.NotEqual(Quaternion.identity, rotate.transform.rotation);
            Assert.InRange(bob.transform.localPosition.y, 0.5f, 1f);
            Assert.True(go.GetComponent<Renderer>().material.mainTextureOffset.x > 0.1f);
            Assert.Equal(2f, trail.time);
            Assert.StartsWith("FPS:", fps.text.text);
            Assert.True(Input.gyro.enabled);
            Assert.Equal(watch.position, camera.mCamera.position);
            // Euler angles lie in the range 0 to 360, so 355 is a tilt of 5 degrees in the
            // negative direction about x.
            Assert.Equal(355f, gyro.transform.eulerAngles.x, 1);
            Assert.NotEqual(Vector2.zero, wander.GetComponent<RectTransform>().anchoredPosition);
            Assert.Equal(1, heard);
        }
    }
}
