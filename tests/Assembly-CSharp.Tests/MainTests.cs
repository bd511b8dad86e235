// Start-up and the Main scene, played from the player's start against the server stand-in.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts the app itself, either through the login scene or already signed in on
    /// Main, and then checks scenes, PlayerPrefs keys and the server's records.
    /// </summary>
    public class MainTests
    {
        static string TextOf(string name)
        {
            // Finds a Text component by object name through App.Find.
            return App.Find<Text>(name).text;
        }

        static void StartMain()
        {
            // KeySkuId reads -1 until it is set, so a positive value means Main has picked and
            // stored a sku. The wait allows up to 20s.
            App.StartSignedIn("Main");
            Assert.True(Engine.RunUntil(() => PlayerPrefs.GetInt("KeySkuId", -1) > 0, 20f));
        }

        // No scene stack yet, as in a new run that opens Main directly.
        static void NewSceneStack()
        {
            // Nulls the private static singleton fields by reflection, so the next access to
            // instance builds a new controller. The field names must match the classes' private
            // fields, or GetField returns null and SetValue throws.
            foreach (System.Type type in new[] { typeof(SceneStateCtrl), typeof(SceneJumpCtrl) })
                type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Clearing the stack field too means no earlier jumps remain to go back through.
            typeof(SceneStateCtrl).GetField("_stack", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void FirstLaunchMakesADeviceAccountAndOpensMain()
        {
            // With no stored user, the login scene must reach Main on its own within 30s. The
            // stored user id must exist on the server, and the stored session must map back to it.
            App.Start("Login");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "Main", 30f));
            int userId = PlayerPrefs.GetInt("userId", -1);
            Assert.NotNull(App.Server.FindUser(userId));
            Assert.Equal(userId, App.Server.FindUserBySession(PlayerPrefs.GetString("sessionId")).UserId);
        }

        [Fact]
        public void StoredUserSkipsSetUp()
        {
            App.StartSignedIn("Main");
            int userId = PlayerPrefs.GetInt("userId");
            int users = App.Server.Users.Count;
            // Loading Login with a user already stored must go straight to Main without adding a
            // server user or changing the stored id.
            Engine.LoadScene("Login");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "Main", 30f));
            Assert.Equal(users, App.Server.Users.Count);
            Assert.Equal(userId, PlayerPrefs.GetInt("userId"));
        }

        [Fact]
        public void MainShowsTheUserThePKStripAndTheFirstIPsSkuWithItsModel()
        {
            StartMain();
            Server.User user = App.Server.FindUser(PlayerPrefs.GetInt("userId"));
            // The nickname and head image load asynchronously, so both are awaited together.
            Assert.True(Engine.RunUntil(() => TextOf("mNickName") == user.NickName && App.Find<Image>("headImage").sprite != null, 10f));
            Assert.Equal(user.GoldCoins.ToString(), TextOf("mGoldCount"));
            Assert.Equal(App.Server.Catalog.Products[0].Skus[0].Name, TextOf("mSelectedSkuName"));
            // A PK rank item with a non-empty name shows the strip has been filled from the
            // server.
            Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<MainPKRankItem>().Any(i => i.mNameText.text != ""), 10f));
            Assert.True(Engine.RunUntil(() => GameObject.Find("sku_1001(Clone)") != null, 10f));
            // The sku's model is instantiated, and its asset bundle file is found saved under the
            // device's bundle path.
            Assert.True(File.Exists(DevicePath.GetAssetBunldeFilePath() + "sku_1001.ab"));
        }

        [Fact]
        public void ClickingTheModelSwitchesToItsVariant()
        {
            StartMain();
            Assert.True(Engine.RunUntil(() => GameObject.Find("sku_1001(Clone)") != null, 10f));
            Engine.Run(1f);
            // Posting the click notification that Main listens for switches it to the model's _b
            // variant and stores KeyIsVariant as 1.
            NotificationCenter.DefaultCenter().PostNotification(null, "ClickPicModel");
            Assert.True(Engine.RunUntil(() => GameObject.Find("sku_1001_b(Clone)") != null, 10f));
            Assert.Equal(1, PlayerPrefs.GetInt("KeyIsVariant"));
        }

        [Fact]
        public void UpgradeDialogOpensBelowTheNewestVersionAndHidesExitWhenForced()
        {
            StartMain();
            Assert.True(Engine.RunUntil(() => AppBootstrapManager.Instance.bootstrapData != null, 10f));
            // While the server's version equals the build's, no upgrade is offered and no download
            // URL is stored.
            Assert.False(PlayerPrefs.HasKey("downloadUrlKey"));
            // Raising the server version one above the build with ForceUpdate set makes the next
            // start open the upgrade dialog with its exit button hidden. finally restores both
            // values for later tests.
            App.Server.Catalog.Bootstrap.VersionCode = BuildSetting.GetVersionCode() + 1;
            App.Server.Catalog.Bootstrap.ForceUpdate = true;
            try
            {
                StartMain();
                Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<UpgradeCtrl>().Any(u => u.mExitButton != null && !u.mExitButton.gameObject.activeSelf), 10f));
                Assert.EndsWith("/web/download", PlayerPrefs.GetString("downloadUrlKey"));
            }
            finally
            {
                App.Server.Catalog.Bootstrap.VersionCode = BuildSetting.GetVersionCode();
                App.Server.Catalog.Bootstrap.ForceUpdate = false;
            }
        }

        [Fact]
        public void MainButtonsOpenTheirScenesWithTheirBeans()
        {
            var buttons = new Dictionary<string, string>
            {
                { "LoadSignIn", "SignIn" }, { "LoadUserHomePage", "UserHome" }, { "LoadENTZone", "ENTZone" },
                { "LoadMoive", "Movie" }, { "LoadToyVideo", "Movie" }, { "LoadGamePlay", "H5Game" },
                { "LoadBuyToy", "BuyToy" }, { "LoadBattle", "Battle" }, { "LoadScanScene", "QRScanScene" },
                { "BuyProduct", "OrderManager" },
            };
            StartMain();
            foreach (var button in buttons)
            {
                // A button that left Main means Main is reloaded, and its sku name awaited, before
                // the next button is pressed.
                if (Engine.ActiveScene != "Main")
                {
                    Engine.LoadScene("Main");
                    Assert.True(Engine.RunUntil(() => App.Find<Text>("mSelectedSkuName").text != "", 10f));
                }
                Player.Commands.Run("send MainPageCtr " + button.Key);
                // A single 0.02s frame is enough for each jump to switch scene.
                Engine.Frame(0.02f);
                Assert.Equal(button.Value, Engine.ActiveScene);
            }
            // The check applies to the last button pressed, BuyProduct, whose scene data is the
            // first product's first sku's ToyId.
            Assert.Equal(App.Server.Catalog.Products[0].Skus[0].ToyId, SceneStateCtrl.instance.getCurrentSceneData());
        }

        [Fact]
        public void BuyToyBeanCarriesTheShownIpAndSku()
        {
            StartMain();
            Player.Commands.Run("send MainPageCtr LoadBuyToy");
            Engine.Frame(0.02f);
            var bean = (Dictionary<string, object>)SceneStateCtrl.instance.getCurrentSceneData();
            var data = (Dictionary<string, object>)bean["data"];
            // The bean's type is 3, and its data carries the shown IP id and the stored sku id.
            Assert.Equal(3, bean["type"]);
            Assert.Equal(App.Server.Catalog.Products[0].Id, data["ipId"]);
            Assert.Equal(PlayerPrefs.GetInt("KeySkuId"), data["skuId"]);
        }

        [Fact]
        public void ExpiredSessionIsRenewedForADeviceAccount()
        {
            StartMain();
            string old = PlayerPrefs.GetString("sessionId");
            // After the server expires the session, GetUserInfo must get a new one for the device
            // account, and the server must know the new session.
            App.Server.ExpireSession(old);
            Player.Commands.Run("send MainPageCtr GetUserInfo");
            Assert.True(Engine.RunUntil(() => PlayerPrefs.GetString("sessionId") != old, 10f));
            Assert.NotNull(App.Server.FindUserBySession(PlayerPrefs.GetString("sessionId")));
        }

        [Fact]
        public void ExpiredSessionOfAnOfficialAccountAsksToLogInAgainAndSetsUpTheDevice()
        {
            StartMain();
            int userId = PlayerPrefs.GetInt("userId");
            // The account name makes the server treat the user as an official account, and the
            // first GetUserInfo lets Main fetch that change before the session expires.
            App.Server.FindUser(userId).AccountName = "official" + userId;
            Player.Commands.Run("send MainPageCtr GetUserInfo");
            Engine.Run(1f);
            App.Server.ExpireSession(PlayerPrefs.GetString("sessionId"));
            Player.Commands.Run("send MainPageCtr GetUserInfo");
            // Expiry then shows the log-in-again dialog and replaces the stored user with a new
            // device account.
            Assert.True(Engine.RunUntil(() => PlayerPrefs.GetInt("userId") != userId, 10f));
            Assert.Contains(Object.FindObjectsOfType<DialogAlert>(), d => d.texContent.text == "会话过期，请重新登录");
        }

        [Fact]
        public void ExpiredSessionBeforeTheUserIsKnownSetsUpTheDeviceAndLaterAlertsStillShow()
        {
            App.StartSignedIn("Main");
            int userId = PlayerPrefs.GetInt("userId");
            string old = PlayerPrefs.GetString("sessionId");
            App.Server.ExpireSession(old);
            // Main is restarted with the old id and the now-expired session put back in
            // PlayerPrefs before start, so expiry hits before the user is known.
            App.Start("Main", () => { PlayerPrefs.SetInt("userId", userId); PlayerPrefs.SetString("sessionId", old); });
            Assert.True(Engine.RunUntil(() => PlayerPrefs.GetString("sessionId") != old, 10f));
            // After the renewal, a later network alert must still open its dialog.
            Player.Commands.Run("send AppGlobal NetworkErrorAlert");
            Assert.Contains(Object.FindObjectsOfType<DialogAlert>(), d => d.texContent.text == "网络异常");
        }

        [Fact]
        public void ExpiredSessionThatCannotBeRenewedShowsWhy()
        {
            StartMain();
            Assert.True(Engine.RunUntil(() => AccountManager.Instance.userInfo != null, 10f));
            // The user is removed under the server's Sync lock, as the other tests here do when
            // they edit server lists.
            lock (App.Server.Sync)
                App.Server.Users.Remove(PlayerPrefs.GetInt("userId"));
            App.Server.ExpireSession(PlayerPrefs.GetString("sessionId"));
            Player.Commands.Run("send MainPageCtr GetUserInfo");
            // With the account gone, renewal fails and the reason is shown in a dialog.
            Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<DialogAlert>().Any(d => d.texContent.text == "账号不存在"), 10f));
        }

        [Fact]
        public void UnknownAccountOnTheIpListResetsTheStoredUser()
        {
            App.StartSignedIn("Main");
            PlayerPrefs.SetInt("userId", 987654);
            Engine.LoadScene("Main");
            // An id the server does not know makes Main reset the stored userId to -1.
            Assert.True(Engine.RunUntil(() => PlayerPrefs.GetInt("userId") == -1, 10f));
        }

        [Fact]
        public void NoNetworkShowsTheAlert()
        {
            StartMain();
            // Reporting no reachability makes GetUserInfo show the network alert instead of
            // calling the server.
            UnityEngine.Application.internetReachability = NetworkReachability.NotReachable;
            Player.Commands.Run("send MainPageCtr GetUserInfo");
            Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<DialogAlert>().Any(d => d.texContent.text == "网络异常"), 5f));
        }

        [Fact]
        public void DeepLinksOpenTheirScenes()
        {
            StartMain();
            // ENTZone opens the games tab only once the games switch has come with /app/bootstrap.
            Assert.True(Engine.RunUntil(() => AppBootstrapManager.Instance.bootstrapData != null, 10f));
            // The scene stack is cleared first, so every link jumps as if from a fresh run.
            NewSceneStack();
            var links = new Dictionary<string, string>
            {
                { "misafen://router/scan", "QRScanScene" }, { "misafen://router/dailySign", "SignIn" }, { "misafen://route", "Main" }, { "misafen://router/game", "ENTZone" },
                { "misafen://router/user/completeReg", "UserHome" }, { "misafen://router/brandZone/detail?pId=2", "Main" },
            };
            foreach (var link in links)
            {
                // Each link is delivered the way the native side hands it over. One frame later
                // the mapped scene must be active.
                Player.Commands.Run("send AppGlobal GetPullUpMeesageFromNative " + link.Key);
                Engine.Frame(0.02f);
                Assert.Equal(link.Value, Engine.ActiveScene);
            }
            // The links also leave PlayerPrefs behind: the brand-zone link stores IP 2, the game
            // link the games tab index 2, and the complete-registration link UserHome tab 5.
            Assert.Equal(2, PlayerPrefs.GetInt("KeyIPId"));
            Assert.Equal(2, PlayerPrefs.GetInt("ENTZoneIndex"));
            Assert.Equal(5, PlayerPrefs.GetInt("UserHomeTab"));
        }

        [Fact]
        public void PushIdIsBoundToTheUser()
        {
            StartMain();
            // The push registration id sent by the native side must be stored on this user on the
            // server.
            Player.Commands.Run("send AppGlobal JpushRegistrationId reg-42");
            int userId = PlayerPrefs.GetInt("userId");
            Assert.True(Engine.RunUntil(() => App.Server.FindUser(userId).JiguangRegId == "reg-42", 5f));
        }
    
        [Fact]
        public void PaidOrderWithoutAddressBringsTheReminder()
        {
            App.StartSignedIn("Main");
            // A paid order with no address triggers the reminder when Main loads. The Guid makes
            // its code unique across runs.
            var order = new Server.Order { OrderCode = "T" + System.Guid.NewGuid().ToString("N"), UserId = PlayerPrefs.GetInt("userId"), OrderStatus = 2, PayStatus = 1 };
            order.Items.Add(new Server.OrderItem { ToyId = 501, Name = "小天马", Pic = App.Server.Url + "/img/toy.png", Amount = 1, Price = 99 });
            lock (App.Server.Sync)
                App.Server.Orders.Add(order);
            Engine.LoadScene("Main");
            // The reminder dialog appears with its title and the add-address button shown.
            Assert.True(Engine.RunUntil(() => GameObject.Find("SceneWarnDialog(Clone)") != null, 10f));
            var dialog = GameObject.Find("SceneWarnDialog(Clone)").GetComponent<SceneWarnDialog>();
            Assert.Equal("提醒", dialog.mTittle.text);
            Assert.True(dialog.mAddAdress.activeSelf);
        }

        [Fact]
        public void CorrectingAnARGuessReportsItAndShowsTheChosenToy()
        {
            App.StartSignedIn("Main");
            // The recognition result is stored before Main reloads so Main reads it on start.
            PlayerPrefs.SetString("KeyMainARListBean", "{\"pid\":\"p-7\",\"count\":1,\"list\":[{\"productId\":2,\"name\":\"烈焰陀螺\",\"goodsId\":2001}]}");
            StartMainAgain();
            Player.Commands.Run("send MainPageCtr NotThisToyClick");
            var bean = new ARResultBean { productId = 2, name = "烈焰陀螺", goodsId = 2001 };
            // The chosen result bean is sent straight to Main's SelectResultToy instead of
            // clicking a cell.
            GameObject.Find("MainPageCtr").SendMessage("SelectResultToy", bean);
            Assert.Contains(Object.FindObjectsOfType<DialogAlert>(), d => d.texContent.text == "收到，小天马马上改正喔！");
            Player.Commands.Run("send SingleBtnDialog(Clone) Sure");
            // Confirming stores the result's goodsId 2001 as the sku and productId 2 as the IP,
            // and the correction reaches the server with pid p-7.
            Assert.True(Engine.RunUntil(() => PlayerPrefs.GetInt("KeySkuId") == 2001, 10f));
            Assert.Equal(2, PlayerPrefs.GetInt("KeyIPId"));
            Assert.True(Engine.RunUntil(() => App.Server.PredictAdjustments.Any(r => r.Data.Contains("p-7")), 5f));
        }

        [Fact]
        public void TitleBarGoesBackToTheSceneBelowAndHomeToMain()
        {
            StartMain();
            // The jumps build the stack Main, SignIn, UserHome.
            Player.Commands.Run("send MainPageCtr LoadSignIn");
            Engine.Frame(0.02f);
            SceneStateCtrl.instance.ShowUserHomePage(null);
            Engine.Frame(0.02f);
            // A title bar built on a new Canvas object goes back one level with BackHome, landing
            // on SignIn.
            TitleBarCtr.initTitleTab(new GameObject("Canvas").transform, "我的");
            Player.Commands.Run("send TitleBar(Clone) BackHome");
            Engine.Frame(0.02f);
            Assert.Equal("SignIn", Engine.ActiveScene);
            // initTitleTab returns the title bar controller, and its OnMainMenu jumps straight to
            // Main.
            TitleBarCtr.initTitleTab(new GameObject("Canvas").transform).OnMainMenu();
            Engine.Frame(0.02f);
            Assert.Equal("Main", Engine.ActiveScene);
        }

        [Fact]
        public void BackOnMainKeepsMainToComeBackTo()
        {
            StartMain();
            NewSceneStack();
            // Back with an empty stack keeps Main and leaves no scene data.
            SceneStateCtrl.instance.Back();
            Assert.Null(SceneStateCtrl.instance.getCurrentSceneData());
            Player.Commands.Run("send MainPageCtr LoadSignIn");
            Engine.Frame(0.02f);
            // After one jump, Back returns to Main.
            SceneStateCtrl.instance.Back();
            Engine.Frame(0.02f);
            Assert.Equal("Main", Engine.ActiveScene);
        }

        static void StartMainAgain()
        {
            // Reloads Main without signing in again, then waits until the selected sku name is
            // filled in.
            Engine.LoadScene("Main");
            Assert.True(Engine.RunUntil(() => App.Find<Text>("mSelectedSkuName").text != "", 10f));
        }
    }
}
