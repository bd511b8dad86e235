// The arena (Battle scene) reached from Main's battle button: my tops, training, the soul-power exchange,
// the 1v1 and 2v2 battles with the native scanner and NFC answers played by `send`, and the rankings;
// QRScanScene (codes and photos from the native scanner), Main's AR mode and the slicing mini-game.
using System;
using System.IO;
using System.Linq;
using Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the app with Player.Commands strings ("tap", "send", "type") and Engine time, then
    /// checks the UI through GameObject paths and the server's users, properties and battle
    /// records, which the helpers read or change under App.Server.Sync.
    /// </summary>
    public class BattleTests
    {
        /// <summary>
        /// Returns the command runner's reply text; callers check its prefix ("tapped", "sent") to
        /// know that the target was found and reached.
        /// </summary>
        internal static string Run(string command)
        {
            return Player.Commands.Run(command);
        }

        /// <summary>
        /// Fails the test if RunUntil reports that the condition never held within the given
        /// seconds; 30 is the default, and shorter limits are passed where a quick answer is
        /// expected.
        /// </summary>
        internal static void Until(Func<bool> condition, float seconds = 30f)
        {
            Assert.True(Engine.RunUntil(condition, seconds));
        }

        /// <summary>
        /// Gives null when no object sits at the path, so a missing label and an empty text can be
        /// told apart; a found object without a Text component throws here.
        /// </summary>
        internal static string Text(string path)
        {
            GameObject go = GameObject.Find(path);
            return go == null ? null : go.GetComponent<Text>().text;
        }

        /// <summary>
        /// A path counts as active only while GameObject.Find can reach it, so hidden panels and
        /// destroyed objects both read as false.
        /// </summary>
        internal static bool Active(string path)
        {
            return GameObject.Find(path) != null;
        }

        // The signed-in user owns these tops (propertyId, soul power), fresh from the factory.
        internal static void Tops(params int[] idAndPower)
        {
            // The owner is whichever user the sign-in stored in PlayerPrefs, so this must run
            // after StartSignedIn.
            int userId = PlayerPrefs.GetInt("userId");
            // The server's data is shared with its own thread, so all four fields of each top
            // change while Sync is held.
            lock (App.Server.Sync)
                for (int i = 0; i < idAndPower.Length; i += 2)
                {
                    Property p = App.Server.Properties.First(x => x.PropertyId == idAndPower[i]);
                    p.OwnerId = userId;
                    p.SoulPower = idAndPower[i + 1];
                    // Wins and the training end time are reset so the top starts with no victories
                    // and no training cooldown.
                    p.SumVictory = 0;
                    p.PracticeEndTime = 0;
                }
        }

        /// <summary>
        /// Looks up a property under Sync; First throws if the id is unknown.
        /// </summary>
        static Property Prop(int id)
        {
            lock (App.Server.Sync)
                return App.Server.Properties.First(x => x.PropertyId == id);
        }

        /// <summary>
        /// Prefix of every arena-home path; the string ends in a slash so child names are appended
        /// straight on.
        /// </summary>
        const string Home = "Canvas/BattleHomeCtrl/";

        // Main's battle button with these tops bound; returns when the home shows the first one.
        static void OpenArena(params int[] idAndPower)
        {
            // Sign-in must come first: Tops reads the user id it leaves in PlayerPrefs.
            App.StartSignedIn("Main");
            // Bootstrap reports a practice soul power above zero before the tops are bound and the
            // battle scene is asked for.
            Until(() => AppBootstrapManager.Instance.GetPracticeSoulPower() > 0);
            Tops(idAndPower);
            Assert.StartsWith("sent", Run("send MainPageCtr LoadBattle"));
            // The arena counts as open only once the power label holds text, i.e. the first top
            // has been drawn.
            Until(() => Engine.ActiveScene == "Battle" && Text(Home + "mPowerCount") != "");
        }

        // What a scan's answer makes: a slot, a hint or confirm dialog, a result card.
        static string Shown()
        {
            // Five counts joined with commas, e.g. "1,0,0,0,0" after one result card; any change
            // in any count marks an answer.
            return string.Join(",", GameObject.FindObjectsOfType<ResultToyInfoCtr>().Length, GameObject.FindObjectsOfType<DialogAlert>().Length,
                GameObject.FindObjectsOfType<DialogConfirm>().Length, GameObject.FindObjectsOfType<OneVsOneResult>().Length,
                GameObject.FindObjectsOfType<TwoBattleResultCtr>().Length);
        }

        // The native battle scanner's answer after a tap on an add button (null: the end-of-battle scan), or an NFC read.
        static void Scan(string addButton, string code, string nfcPanel = null)
        {
            // Snapshot taken before the tap and the answer, so the wait below sees only what this
            // answer adds; an answer that leaves all five counts equal fails the test after 30
            // seconds.
            string before = Shown();
            if (addButton != null)
                Assert.StartsWith("tapped", Run("tap " + addButton));
            // Without a panel the code goes to BattleCtr as a scanner result; with one it goes to
            // that panel's NfcCallBack as a tag read.
            Run(nfcPanel == null ? "send BattleCtr RecieveScanContentFromNative " + code : "send " + nfcPanel + " NfcCallBack " + code);
            Until(() => Shown() != before);
        }

        static string Hint()
        {
            // Reads the last alert FindObjectsOfType returns; throws if no alert is open.
            return GameObject.FindObjectsOfType<DialogAlert>().Last().texContent.text;
        }

        static BattleRecord LastRecord()
        {
            // Null when the server holds no battle yet.
            lock (App.Server.Sync)
                return App.Server.Battles.LastOrDefault();
        }

        // Taps the start button; returns the battle once the app holds its record id.
        static BattleRecord Start(string panel, int teamSize)
        {
            // Counting records before the tap lets the wait below spot the one this start creates.
            int before = App.Server.Battles.Count;
            Assert.StartsWith("tapped", Run("tap " + panel + "/BottomPanle(Clone)/mStartBattle"));
            Until(() => App.Server.Battles.Count > before);
            // A new record only shows that the server created it; the extra half second of engine
            // time lets the app handle the reply.
            Engine.Run(0.5f);
            // Each side's team size is checked on the A side: 1 for 1v1, 2 for 2v2.
            Assert.Equal(teamSize, LastRecord().ATeams.Count);
            return LastRecord();
        }

        [Fact]
        public void HomeShowsMyTopsAndBrowsesThem()
        {
            // Two tops: 60 with 150 and 62 with 200; the first one is shown first.
            OpenArena(60, 150, 62, 200);
            Assert.Equal("  烈焰陀螺", Text(Home + "mModelName"));
            Assert.Equal("150", Text(Home + "mPowerCount"));
            Assert.Equal("免费训练", Text(Home + "mTrainText"));
            Assert.True(Active(Home + "mModelPn") && !Active(Home + "mNoModelPn"));
            // Browsing wraps both ways: next from the second top returns to 150, and previous from
            // there goes back to 200.
            Run("send BattleHomeCtrl NextToy");
            Assert.Equal("  寒冰陀螺", Text(Home + "mModelName"));
            Assert.Equal("200", Text(Home + "mPowerCount"));
            Run("send BattleHomeCtrl NextToy");
            Assert.Equal("150", Text(Home + "mPowerCount"));
            Run("send BattleHomeCtrl PreToy");
            Assert.Equal("200", Text(Home + "mPowerCount"));
        }

        [Fact]
        public void HomeWithoutTopsShowsTheEmptyPanelsAndTheGuides()
        {
            // No Tops call, so the user owns nothing and the empty panels must appear.
            App.StartSignedIn("Main");
            Run("send MainPageCtr LoadBattle");
            Until(() => Active(Home + "mNoModelPn") && !Active(Home + "mModelPn"));
            Assert.True(Active(Home + "mPK1/GuideAnimation(Clone)"));
            Assert.True(Active(Home + "mNoBottomPn") && !Active(Home + "mBottomPn"));
            // With no tops, the 1v1 button records a gotoBattle flag instead of starting a battle.
            Run("send BattleHomeCtrl PK1vs1");
            Assert.Equal(1, PlayerPrefs.GetInt("gotoBattle"));
            Run("send OneVsOne Back");
            // Back from the 1v1 view puts the guide on the bind button.
            Until(() => Active(Home + "mBindToy/GuideAnimation(Clone)"));
        }

        [Fact]
        public void TrainingGivesSoulPowerOnceAndCountsDown()
        {
            // Top 61 starts at 120 soul power; one training adds 20, so both the label and the
            // server read 140.
            OpenArena(61, 120);
            Run("send BattleHomeCtrl TrainToy");
            Until(() => Text(Home + "mTipTittle") == "训练成功，");
            Assert.Equal("+ 20", Text(Home + "mAddPowerTipCount"));
            Assert.Equal("140", Text(Home + "mPowerCount"));
            Assert.Equal(140, Prop(61).SoulPower);
            // After 1.5 seconds the label counts down from 0:29:, a half-hour cooldown already
            // under way.
            Engine.Run(1.5f);
            Assert.StartsWith("0:29:", Text(Home + "mTrainText"));
            // The success tip goes away within the next 3 seconds.
            Engine.Run(3f);
            Assert.False(Active(Home + "mAddPowerTip"));
            // A second training inside the cooldown shows no tip.
            Run("send BattleHomeCtrl TrainToy");
            Engine.Run(1f);
            Assert.False(Active(Home + "mAddPowerTip"));
        }

        [Fact]
        public void GoldCoinsBuySoulPower()
        {
            // The new user starts with 100 gold coins, which the dialog shows.
            OpenArena(60, 150);
            Run("send BattleHomeCtrl AddPowerNumb");
            Assert.Equal("兑换魂力", Text(Home + "BattleDialog(Clone)/texTitle"));
            Assert.Equal("100", Text(Home + "BattleDialog(Clone)/mCoins"));
            // Typing 5 coins previews 50 soul power, 10 per coin; confirming takes the top from
            // 150 to 200 and the user from 100 to 95 coins.
            Run("type BattleDialog(Clone)/mInputCoins 5");
            Engine.Run(0.2f);
            Assert.Equal("50", Text(Home + "BattleDialog(Clone)/mChangePower"));
            Run("send BattleDialog(Clone) SureExchange");
            Until(() => Text(Home + "mTipTittle") == "兑换成功，");
            Assert.Equal("+ 50", Text(Home + "mAddPowerTipCount"));
            Assert.Equal("200", Text(Home + "mPowerCount"));
            Assert.False(Active(Home + "BattleDialog(Clone)"));
            Assert.Equal(95, App.Server.FindUser(PlayerPrefs.GetInt("userId")).GoldCoins);
        }

        [Fact]
        public void MoreCoinsThanOwnedBuyNothing()
        {
            // 500 coins exceed the 100 owned: soul power stays at 150, the dialog stays open and
            // the server is untouched.
            OpenArena(60, 150);
            Run("send BattleHomeCtrl AddPowerNumb");
            Run("type BattleDialog(Clone)/mInputCoins 500");
            Engine.Run(0.2f);
            Run("send BattleDialog(Clone) SureExchange");
            Engine.Run(1.5f);
            Assert.Equal("150", Text(Home + "mPowerCount"));
            Assert.True(Active(Home + "BattleDialog(Clone)"));
            Assert.Equal(150, Prop(60).SoulPower);
        }

        [Fact]
        public void BindingATopOpensTheScannerForQrCodesOnly()
        {
            App.StartSignedIn("Main");
            Run("send MainPageCtr LoadBattle");
            Until(() => Active(Home + "mNoModelPn"));
            // Cleared so the wait below only matches the scanner call made by this bind.
            AndroidJavaObject.Calls.Clear();
            Run("send BattleHomeCtrl BindingToy");
            Until(() => Engine.ActiveScene == "QRScanScene" && AndroidJavaObject.Calls.Any(c => c.EndsWith("ShowScanActivity(closeAR)")));
            // Binding asks for the scanner in closeAR mode with the QR-only key at 0, and marks
            // the bind guide as seen.
            Assert.Equal(0, PlayerPrefs.GetInt("KeyEnableQRScanOnly"));
            Assert.Equal(1, PlayerPrefs.GetInt("bindToyGuide"));
        }

        [Fact]
        public void BuyingATopOpensTheShopAtTheTopsIp()
        {
            OpenArena(60, 150);
            Run("send BattleHomeCtrl BuyToy");
            Until(() => Engine.ActiveScene == "BuyToy", 2f);
            // The shop scene gets a dictionary: type 3 and, under "data", the IP of top 60 (id 2
            // with its name).
            var bean = (System.Collections.Generic.Dictionary<string, object>)SceneStateCtrl.instance.getCurrentSceneData();
            var data = (System.Collections.Generic.Dictionary<string, object>)bean["data"];
            Assert.Equal(3, bean["type"]);
            Assert.Equal(2, data["ipId"]);
            Assert.Equal("陀螺", data["ipName"]);
        }

        // 1v1 up to a running battle: both slots filled by the battle scanner, stake 200, started.
        static BattleRecord StartOneVsOne()
        {
            // Top 60 has 300 and top 62 has 200.
            OpenArena(60, 300, 62, 200);
            Run("send BattleHomeCtrl PK1vs1");
            Assert.True(Active("Canvas/OneVsOne") && !Active("Canvas/BattleHomeCtrl"));
            // T2001A fills the left slot with top 60 and T2002A the right slot with top 62.
            Scan("OneVsOne/mAddLeftToy", "T2001A");
            Scan("OneVsOne/mAddRightToy", "T2002A");
            // With the right top at 200, the 300 stake toggle is checked to be not interactable,
            // and 200 is then picked.
            Assert.True(GameObject.Find("Canvas/OneVsOne/mSelectPower/ThreeHun").GetComponent<Toggle>().interactable == false);
            Assert.StartsWith("tapped", Run("tap OneVsOne/mSelectPower/TwoHun"));
            return Start("OneVsOne", 1);
        }

        [Fact]
        public void OneVsOneScansTwoTopsAndStartsWithTheChosenStake()
        {
            BattleRecord record = StartOneVsOne();
            // The left card shows top 60's name and its 300 soul power.
            Assert.Equal("烈焰陀螺", Text("Canvas/OneVsOne/mLeftScan/ScanResultToyInfo(Clone)/mToyName"));
            Assert.Equal("300", Text("Canvas/OneVsOne/mLeftScan/ScanResultToyInfo(Clone)/mPower"));
            Assert.Equal("寒冰陀螺", Text("Canvas/OneVsOne/mRightScan/ScanResultToyInfo(Clone)/mToyName"));
            // The server's record carries the 200 stake and top 62 as the only B member.
            Assert.Equal(200, record.SoulPower);
            Assert.Equal(62, record.BTeams.Single().PropertyId);
            // Once started, the end button replaces the start button.
            Assert.True(Active("Canvas/OneVsOne/BottomPanle(Clone)/mEndBattle"));
            Assert.False(Active("Canvas/OneVsOne/BottomPanle(Clone)/mStartBattle"));
        }

        [Fact]
        public void OneVsOneEndsByScanningTheWinnerAndStartsANewRound()
        {
            BattleRecord record = StartOneVsOne();
            // Ending shows the game-over panel; the winner is then named by scanning its code.
            Run("tap OneVsOne/BottomPanle(Clone)/mEndBattle");
            Assert.True(Active("Canvas/OneVsOne/mGameOver"));
            AndroidJavaObject.Calls.Clear();
            // The end-of-battle scan uses the native battle scanner rather than the QR scanner.
            Run("send OneVsOne ScanGameOver");
            Assert.EndsWith("showBattleScanActivity()", AndroidJavaObject.Calls.Last());
            // Top 62 wins the 200 stake: it goes from 200 to 400 and top 60 from 300 to 100, with
            // one win added to the winner.
            Scan(null, "T2002A");
            const string win = "Canvas/OneVsOne/mFailed/BattleSettlement(Clone)/", lost = "Canvas/OneVsOne/mWin/BattleSettlement(Clone)/";
            Assert.Equal(new[] { "+", "1", "400" }, new[] { Text(win + "mAdd"), Text(win + "mGains"), Text(win + "TotalPower") });
            Assert.Equal(new[] { "-", "0", "100" }, new[] { Text(lost + "mAdd"), Text(lost + "mGains"), Text(lost + "TotalPower") });
            Assert.True(record.Finished);
            Assert.Equal(400, Prop(62).SoulPower);
            Assert.Equal(100, Prop(60).SoulPower);
            // A new round clears both cards and the settlement, and brings back both add buttons
            // and the start button.
            Run("tap OneVsOne/BottomPanle(Clone)/mInToBattle");
            Engine.Run(0.2f);
            Assert.False(Active(win) || Active("Canvas/OneVsOne/mLeftScan/ScanResultToyInfo(Clone)"));
            Assert.True(Active("Canvas/OneVsOne/mAddLeftToy") && Active("Canvas/OneVsOne/mAddRightToy"));
            Assert.True(Active("Canvas/OneVsOne/BottomPanle(Clone)/mStartBattle"));
        }

        [Fact]
        public void WinnerScansOutsideTheBattleAreRefused()
        {
            BattleRecord record = StartOneVsOne();
            Run("send OneVsOne ScanGameOver");
            // T2001B is a top outside this battle, and XYZ is unreadable; each answer only shows a
            // hint and leaves the battle open.
            Scan(null, "T2001B");
            Assert.Equal("这个陀螺没有参加这局对战", Hint());
            Scan(null, "XYZ");
            Assert.Equal("无法识别这个陀螺码", Hint());
            Assert.False(record.Finished);
            // The first scan of top 60 settles the battle, so the second scan of the same code
            // only gets the already-ended hint.
            Scan(null, "T2001A");
            Scan(null, "T2001A");
            Assert.Equal("这局对战已经结束了", Hint());
        }

        [Fact]
        public void LeavingTheOneVsOneViewDropsItsBattle()
        {
            BattleRecord record = StartOneVsOne();
            // Leaving the running battle has the server mark its record deleted before the home
            // view returns.
            Run("send OneVsOne Back");
            Until(() => record.Deleted);
            Until(() => Active("Canvas/BattleHomeCtrl") && !Active("Canvas/OneVsOne"));
        }

        // An expired session: the server refuses the start, the view says so and stays ready; the refreshed session starts it.
        [Fact]
        public void ARefusedStartLeavesTheOneVsOneReadyToStart()
        {
            // Same two tops as StartOneVsOne, but the session is expired on the server before the
            // start tap.
            OpenArena(60, 300, 62, 200);
            Run("send BattleHomeCtrl PK1vs1");
            Scan("OneVsOne/mAddLeftToy", "T2001A");
            Scan("OneVsOne/mAddRightToy", "T2002A");
            string session = PlayerPrefs.GetString("sessionId");
            App.Server.ExpireSession(session);
            Run("tap OneVsOne/BottomPanle(Clone)/mStartBattle");
            // The start button coming back within 5 seconds means the app undid its started state.
            Until(() => Active("Canvas/OneVsOne/BottomPanle(Clone)/mStartBattle"), 5f);
            Assert.Equal("会话已过期，请重新登录", Hint());
            Assert.True(Active("Canvas/OneVsOne/mSelectPower") && !Active("Canvas/OneVsOne/BottomPanle(Clone)/mEndBattle"));
            // The app replaces the session id by itself; only then can the same view start the
            // battle.
            Until(() => PlayerPrefs.GetString("sessionId") != session);
            Start("OneVsOne", 1);
        }

        [Fact]
        public void WeakDuplicateAndForeignTopsAreNotAdded()
        {
            // Top 63 has 90 soul power, too little for a battle, so its code T2002B only brings up
            // a dialog with a change-top button.
            OpenArena(60, 150, 63, 90);
            Run("send BattleHomeCtrl PK1vs1");
            Scan("OneVsOne/mAddLeftToy", "T2002B");
            Assert.Equal("陀螺魂力不够", Text("Canvas/BattleVSDialog(Clone)/texTitle"));
            Assert.Equal("更换陀螺", Text("Canvas/BattleVSDialog(Clone)/ok"));
            Assert.False(Active("Canvas/OneVsOne/mLeftScan/ScanResultToyInfo(Clone)"));
            Scan("OneVsOne/mAddLeftToy", "T2001A");
            // The code already in the left slot is refused for the right slot.
            Scan("OneVsOne/mAddRightToy", "T2001A");
            Assert.Equal("该陀螺已经在对战列表中，请选择其他的陀螺", Hint());
            Assert.False(Active("Canvas/OneVsOne/mRightScan/ScanResultToyInfo(Clone)"));
            // T1001A belongs to a toy that cannot battle at all.
            Scan("OneVsOne/mAddRightToy", "T1001A");
            Assert.Equal("这个玩具不能参加对战哦", Hint());
        }

        [Fact]
        public void RemovingAScannedTopFreesItsSlot()
        {
            OpenArena(60, 150, 62, 200);
            Run("send BattleHomeCtrl PK1vs1");
            Scan("OneVsOne/mAddLeftToy", "T2001A");
            Scan("OneVsOne/mAddRightToy", "T2002A");
            // Kept as a reference so its enabled state can be read after the card is removed.
            Button start = GameObject.Find("Canvas/OneVsOne/BottomPanle(Clone)/mStartBattle").GetComponent<Button>();
            Assert.True(start.enabled);
            // Cancelling the right card brings back its add button, hides the stake selector and
            // disables start with the gray material.
            Run("tap OneVsOne/mRightScan/ScanResultToyInfo(Clone)/mCancle");
            Engine.Run(0.2f);
            Assert.False(Active("Canvas/OneVsOne/mRightScan/ScanResultToyInfo(Clone)"));
            Assert.True(Active("Canvas/OneVsOne/mAddRightToy") && !Active("Canvas/OneVsOne/mSelectPower"));
            Assert.False(start.enabled);
            Assert.Equal("GrayGUI", start.GetComponent<Image>().material.name);
        }

        [Fact]
        public void NfcAddsTopsAndSettlesTheBattle()
        {
            OpenArena(60, 150, 62, 200);
            AndroidJavaObject.Calls.Clear();
            Run("send BattleHomeCtrl PK1vs1");
            Engine.Run(0.1f);
            // Opening 1v1 asks the native side to read NFC tags and call back
            // OneVsOne.NfcCallBack.
            Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith("getNFCValue(OneVsOne, NfcCallBack)"));
            Scan(null, "04 a1 b2 c3 d4 03", "OneVsOne");
            Scan(null, "04A1B2C3D405", "OneVsOne");
            Assert.Equal("寒冰陀螺", Text("Canvas/OneVsOne/mRightScan/ScanResultToyInfo(Clone)/mToyName"));
            Start("OneVsOne", 1);
            // After the start, a tag read settles the battle with top 60 as the winner.
            Scan(null, "04A1B2C3D403", "OneVsOne");
            Assert.Equal(60, LastRecord().WinnerPropertyId);
            Assert.Equal("+", Text("Canvas/OneVsOne/mWin/BattleSettlement(Clone)/mAdd"));
        }

        [Fact]
        public void RulesAndNfcHelp()
        {
            OpenArena(60, 150);
            Run("send BattleHomeCtrl PK1vs1");
            Engine.Run(0.1f);
            // The rules button opens a one-button dialog with the 1v1 rules.
            Run("tap OneVsOne/BottomPanle(Clone)/mBattleExpain");
            Assert.StartsWith("双方陀螺将进行1v1对战。", Text("Canvas/SingleBtnDialog(Clone)/texContent"));
            // Tapping the NFC hint starts native NFC with SuccessCallBack; the NFCHint message
            // then shows the help alert.
            Run("tap OneVsOne/BottomPanle(Clone)/mNFCHint");
            Assert.EndsWith("StartNfc(OneVsOne, SuccessCallBack)", AndroidJavaObject.Calls.Last());
            Run("send BottomPanle(Clone) NFCHint");
            Assert.StartsWith("使用智能芯片链接，", GameObject.FindObjectsOfType<DialogAlert>().Last().texContent.text);
        }

        [Fact]
        public void TwoVsTwoFillsFourSlotsStartsAndSettles()
        {
            // Four tops: 60 with 300, 61 with 200, 62 with 250 and 63 with 100.
            OpenArena(60, 300, 61, 200, 62, 250, 63, 100);
            Run("send BattleHomeCtrl PK2vs2");
            Assert.True(Active("Canvas/TwoVsTwo") && !Active("Canvas/BattleHomeCtrl"));
            // A and B codes for 2001 fill the left team (60 and 61), and those for 2002 fill the
            // right team (62 and 63).
            Scan("TwoVsTwo/mLeftOneAdd", "T2001A");
            Scan("TwoVsTwo/mLeftTwoAdd", "T2001B");
            Scan("TwoVsTwo/mRightOneAdd", "T2002A");
            Scan("TwoVsTwo/mRightTwoAdd", "T2002B");
            Assert.Equal("100", Text("Canvas/TwoVsTwo/mRightTwoPanel/VSToyInfo(Clone)/mPower"));
            // The right team's weakest top has 100, and the 200 stake toggle is checked to be not
            // interactable.
            Assert.False(GameObject.Find("Canvas/TwoVsTwo/mSelectPower/TwoHun").GetComponent<Toggle>().interactable);
            Assert.Equal(new[] { 62, 63 }, Start("TwoVsTwo", 2).BTeams.Select(m => m.PropertyId));
            Run("tap TwoVsTwo/BottomPanle(Clone)/mEndBattle");
            Run("send TwoVsTwo ScanGameOver");
            // Top 61 from the left team wins for its side: each left top gains 100 and each right
            // top loses 100, so 300, 200, 250, 100 become 400, 300, 150, 0.
            Scan(null, "T2001B");
            Assert.Equal("+", Text("Canvas/TwoVsTwo/mWin/TwoVsTwoResult(Clone)/mTopAddStatue"));
            Assert.Equal("1", Text("Canvas/TwoVsTwo/mWin/TwoVsTwoResult(Clone)/mBottmWinCount"));
            Assert.Equal("-", Text("Canvas/TwoVsTwo/mFailed/TwoVsTwoResult(Clone)/mTopAddStatue"));
            Assert.Equal(new[] { 400, 300, 150, 0 }, new[] { 60, 61, 62, 63 }.Select(id => Prop(id).SoulPower));
        }

        [Fact]
        public void LeavingTheTwoVsTwoViewDropsItsBattle()
        {
            // Same four tops and slots as the 2v2 test above, started before leaving.
            OpenArena(60, 300, 61, 200, 62, 250, 63, 100);
            Run("send BattleHomeCtrl PK2vs2");
            Scan("TwoVsTwo/mLeftOneAdd", "T2001A");
            Scan("TwoVsTwo/mLeftTwoAdd", "T2001B");
            Scan("TwoVsTwo/mRightOneAdd", "T2002A");
            Scan("TwoVsTwo/mRightTwoAdd", "T2002B");
            BattleRecord record = Start("TwoVsTwo", 2);
            Run("send TwoVsTwo Back");
            Until(() => record.Deleted);
            Until(() => Active("Canvas/BattleHomeCtrl") && !Active("Canvas/TwoVsTwo"));
        }

        [Fact]
        public void RankingsWorldRegionAndMine()
        {
            // Top 62 with 600 soul power places the user in the server's rankings.
            OpenArena(62, 600);
            const string rows = Home + "mRankingPn/mScroller/_content/";
            string me = App.Server.FindUser(PlayerPrefs.GetInt("userId")).NickName;
            // In the world list the user is the third row; the first row shows a medal background
            // instead of a number, and the user's row is tinted while the others stay clear.
            Until(() => Text(rows + "Item02/mPlayerName") == me);
            Assert.Equal("980", Text(rows + "Item00/mPowerSum"));
            Assert.True(Active(rows + "Item00/mRankBg") && !Active(rows + "Item00/mRanking"));
            Assert.NotEqual(Color.clear, GameObject.Find(rows + "Item02").GetComponent<Image>().color);
            Assert.Equal(Color.clear, GameObject.Find(rows + "Item01").GetComponent<Image>().color);
            // In the region list the user moves up to the second row.
            Run("send mRankingPn ShowRegionRanking");
            Until(() => Text(rows + "Item01/mPlayerName") == me);
            Assert.Equal("烈焰战神", Text(rows + "Item02/mPlayerName"));
            // The ranking button flips its label between two texts; the second press comes a
            // second of engine time after the first.
            Run("send mRankingPn ShowMyRanking");
            Assert.Equal("看最强玩家", Text(Home + "mRankingPn/mUserRanking"));
            Engine.Run(1f);
            Run("send mRankingPn ShowMyRanking");
            Assert.Equal("看我的排行", Text(Home + "mRankingPn/mUserRanking"));
            Run("send mRankingPn ShowWorldRanking");
            Until(() => Text(rows + "Item01/mPlayerName") == "旋风少女");
        }

        [Fact]
        public void MainRankStripShowsTheStrongest()
        {
            App.StartSignedIn("Main");
            // Main's rank strip starts with the strongest player from the server.
            Until(() => Text("Canvas/MainPageCtr/mPKRankCtrl/mScroller/_content/Item00/mNameText") == "陀螺王小明");
        }

        /// <summary>
        /// Prefix of QR scanner result canvases, with a trailing slash for children.
        /// </summary>
        const string Qr = "Canvas/QRCodeManager/";
        /// <summary>
        /// A short base64 payload that ScanQr passes as a photo from the native camera.
        /// </summary>
        static readonly string Photo = Convert.ToBase64String(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 0x10 });

        static int ScannerOpens(string mode)
        {
            // Counts native calls that opened the scanner in this mode; tests clear the call list
            // first, so the count starts from zero.
            return AndroidJavaObject.Calls.Count(c => c.EndsWith("ShowScanActivity(" + mode + ")"));
        }

        static bool Says(string text)
        {
            // True when any open alert shows exactly this text.
            return GameObject.FindObjectsOfType<DialogAlert>().Any(d => d.texContent.text == text);
        }

        static bool MainShown()
        {
            // Main is ready once the selected SKU name is filled in, not just when the scene is
            // active.
            return Engine.ActiveScene == "Main" && !string.IsNullOrEmpty(Text("Canvas/MainPageCtr/mSKUListCtrl/mSelectedSkuName"));
        }

        // A new device signed in on Main (with an official account if asked), the toys of T1001A and T1002A not yet activated.
        static void StartScanning(bool official = false)
        {
            App.StartSignedIn("Main");
            // Clearing the owners of properties 70 and 71 makes the toys of T1001A and T1002A read
            // as not activated.
            Prop(70).OwnerId = Prop(71).OwnerId = 0;
            if (official)
            {
                // The server renames the account; the test then waits for the refreshed user info
                // to report it as official.
                App.Server.FindUser(PlayerPrefs.GetInt("userId")).AccountName = "official" + PlayerPrefs.GetInt("userId");
                Run("send MainPageCtr GetUserInfo");
                Until(() => AccountManager.Instance.userInfo.isOfficial);
            }
            OpenScanner();
        }

        // Main's scan button, from a signed-in Main.
        static void OpenScanner()
        {
            if (Engine.ActiveScene != "Main")
                Engine.LoadScene("Main");
            Until(MainShown);
            // Cleared so the first openAR call after the button counts as 1.
            AndroidJavaObject.Calls.Clear();
            Run("send MainPageCtr LoadScanScene");
            Until(() => Engine.ActiveScene == "QRScanScene" && ScannerOpens("openAR") == 1);
        }

        // The native scanner's answer: a code, or a photo when photo is set.
        static void ScanQr(string code, Func<bool> shown, bool photo = false, float seconds = 30f)
        {
            // The photo flag picks the image handler over the code handler on QRCodeManager.
            Run("send QRCodeManager " + (photo ? "RecieveToyImageFromNative " : "RecieveScanContentFromNative ") + code);
            Until(shown, seconds);
        }

        static void Settle()
        {
            // Real time first, so the server thread can answer, then engine time so the app
            // handles the reply; used where no visible change can be waited for.
            System.Threading.Thread.Sleep(300);
            Engine.Run(0.3f);
        }

        [Fact]
        public void ScannerOpensFromMainAndADeepLinkAndGoesBack()
        {
            StartScanning();
            // Back returns to Main, and a deep link to the scan route opens the scanner a second
            // time.
            Run("tap m_CanvasIOS/BackButton");
            Until(MainShown);
            Run("send AppGlobal GetPullUpMeesageFromNative misafen://router/scan");
            Until(() => Engine.ActiveScene == "QRScanScene" && ScannerOpens("openAR") == 2);
        }

        [Fact]
        public void EachCodeTypeShowsItsResultAndScansAgain()
        {
            StartScanning();
            // An unreadable code shows an alert; confirming it reopens the scanner (second
            // openAR).
            ScanQr("XYZ", () => Says("请扫描玩具相关的二维码"));
            Run("send SingleBtnDialog(Clone) Sure");
            Assert.Equal(2, ScannerOpens("openAR"));
            // A T-code the server does not know shows an invalid-code alert.
            ScanQr("T0000X", () => Says("二维码不合法"));
            ScanQr("V1001TOP", () => Active(Qr + "VTop_Canvas"));
            Run("tap VTop_Canvas/NextButton");
            // Each dismissed result reopens the scanner, so the count reaches 3 here.
            Assert.True(ScannerOpens("openAR") == 3 && !Active(Qr + "VTop_Canvas"));
            ScanQr("V1001BOTTOM", () => Active(Qr + "VBottom_Canvas"));
            // The query text is compared with today's date in yyyy-MM-dd form.
            Assert.StartsWith("该防伪码已经被查询过了，第一次查询的时间是" + DateTime.Now.ToString("yyyy-MM-dd"), Text(Qr + "VBottom_Canvas/QueryText"));
            // A plain URL opens the H5 scene, and the URL itself is the scene data.
            ScanQr("https://example.com/toy", () => Engine.ActiveScene == "QRPCodeH5");
            Assert.Equal("https://example.com/toy", SceneStateCtrl.instance.getCurrentSceneData());
            // The page's title bar steps back once, to the scanner.
            Until(() => GameObject.Find("TitleBar(Clone)") != null);
            Run("send TitleBar(Clone) BackHome");
            Until(() => Engine.ActiveScene == "QRScanScene");
            // Half a second more checks that the scanner stays and the app does not step back
            // again.
            Engine.Run(0.5f);
            Assert.Equal("QRScanScene", Engine.ActiveScene);
        }

        [Fact]
        public void AScanWithoutNetworkReopensTheScanner()
        {
            StartScanning();
            // Offline, the scan is dropped and the scanner reopens (second openAR) within 5
            // seconds.
            UnityEngine.Application.internetReachability = NetworkReachability.NotReachable;
            ScanQr("V1001TOP", () => ScannerOpens("openAR") == 2, false, 5f);
            UnityEngine.Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            ScanQr("V1001TOP", () => Active(Qr + "VTop_Canvas"));
        }

        [Fact]
        public void TCodesShowTheToyByItsOwnerAndPCodesOpenTheIp()
        {
            StartScanning();
            // User 4242 is added under the server lock so the owner's nickname can be shown.
            lock (App.Server.Sync)
                App.Server.Users[4242] = new User { UserId = 4242, NickName = "阿明" };
            Prop(71).OwnerId = 4242;
            // A code whose toy is owned by another user shows the owner's nickname.
            ScanQr("T1002A", () => Active(Qr + "Active_Result_Canvas"));
            Assert.Contains("属于【阿明】", Text(Qr + "Active_Result_Canvas/ResultText"));
            Run("tap Active_Result_Canvas/NextButton");
            // An unowned toy offers activation and buying; buying opens the order scene with 501
            // as data.
            ScanQr("T1001A", () => Active(Qr + "Active_Toy_Canvas"));
            Run("tap Active_Toy_Canvas/BuyButton");
            Assert.Equal("OrderManager", Engine.ActiveScene);
            Assert.Equal(501, SceneStateCtrl.instance.getCurrentSceneData());
            // Tops gives the user tops 60 and 62, and each later scan starts from a freshly opened
            // scanner.
            Tops(60, 150, 62, 200);
            OpenScanner();
            // A code for an owned top goes to Main with that top's IP (2) and SKU (2001) saved.
            ScanQr("T2001A", () => Engine.ActiveScene == "Main");
            Assert.Equal(new[] { 2, 2001 }, new[] { PlayerPrefs.GetInt("KeyIPId"), PlayerPrefs.GetInt("KeySkuId") });
            OpenScanner();
            // A P-code saves only the IP id, here 1.
            ScanQr("P1", () => Engine.ActiveScene == "Main");
            Assert.Equal(1, PlayerPrefs.GetInt("KeyIPId"));
            OpenScanner();
            // T2002A is checked to open the account scene with LoginedSelect as data.
            ScanQr("T2002A", () => Engine.ActiveScene == "AccountManager");
            Assert.Equal("LoginedSelect", SceneStateCtrl.instance.getCurrentSceneData());
        }

        [Fact]
        public void OfficialAccountsActivateTheScannedToy()
        {
            StartScanning(true);
            ScanQr("T1001A", () => Active(Qr + "Active_Toy_Canvas"));
            Run("tap Active_Toy_Canvas/ActiveButton");
            Until(() => Active(Qr + "Active_Success_Canvas"));
            // Activation makes the signed-in user the owner of property 70.
            Assert.Equal(PlayerPrefs.GetInt("userId"), Prop(70).OwnerId);
            Run("tap Active_Success_Canvas/NextButton");
            ScanQr("T1002A", () => Active(Qr + "Active_Toy_Canvas"));
            // Property 71 is given to another user after its canvas shows, so the activation tap
            // must not succeed.
            Prop(71).OwnerId = 4243;
            Run("tap Active_Toy_Canvas/ActiveButton");
            Settle();
            Assert.False(Active(Qr + "Active_Success_Canvas"));
        }

        [Fact]
        public void DeviceAccountsCompleteTheirInfoAndTheCodeIsScannedAgain()
        {
            StartScanning();
            ScanQr("T1001A", () => Active(Qr + "Active_Toy_Canvas"));
            Run("tap Active_Toy_Canvas/ActiveButton");
            // A device account gets the complete-info alert; closing it removes the alert without
            // activating.
            Run("send CompleteInfoAlert(Clone) CloseButtonClick");
            Engine.Run(0.1f);
            Assert.False(Active(Qr + "Active_Toy_Canvas/CompleteInfoAlert(Clone)"));
            Run("tap Active_Toy_Canvas/ActiveButton");
            Run("send CompleteInfoAlert(Clone) CompleteInofClick");
            Assert.Equal("CompleteAccountInfo_QRScanScene", SceneStateCtrl.instance.getCurrentSceneData());
            // The account form is built by hand here and confirmed with new account details.
            var form = new GameObject("CompleteAccountInfo").AddComponent<CompleteAccountInfo>();
            form.mAccount.text = "xiaoming";
            form.mPassword.text = form.mAgainPwd.text = "secret1";
            AndroidJavaObject.Calls.Clear();
            form.CompleteConfirm();
            Until(() => Engine.ActiveScene == "QRScanScene" && Active(Qr + "Active_Toy_Canvas"));
            // Back in the scanner scene, the toy canvas comes back without any scanner call in
            // either mode.
            Assert.Equal(0, ScannerOpens("openAR") + ScannerOpens("closeAR"));
            Run("tap Active_Toy_Canvas/ActiveButton");
            Until(() => Active(Qr + "Active_Success_Canvas"));
        }

        [Fact]
        public void BackFromTheAccountScreenReopensTheQrOnlyScannerThenMain()
        {
            StartScanning();
            ScanQr("T1001A", () => Active(Qr + "Active_Toy_Canvas"));
            Run("tap Active_Toy_Canvas/ActiveButton");
            // The login choice hands LoginOtherAccount the scan scene as the place to return to.
            Run("send CompleteInfoAlert(Clone) LoginCick");
            Assert.Equal("LoginOtherAccount_QRScanScene", SceneStateCtrl.instance.getCurrentSceneData());
            new GameObject("LoginOtherAccount").AddComponent<LoginOtherAccount>().BackNextScene();
            // Going back opens the QR-only scanner (closeAR) once, and the scanner's back button
            // then leads to Main.
            Until(() => Engine.ActiveScene == "QRScanScene" && ScannerOpens("closeAR") == 1);
            Run("tap m_CanvasIOS/BackButton");
            Until(() => Engine.ActiveScene == "Main");
        }

        [Fact]
        public void UnreadableArPhotoIsRetriedAndAPhotoAfterAScanIsRecognised()
        {
            StartScanning();
            // An unreadable photo shows the AR error, and the AR start mode is stored as 1.
            ScanQr("AAAA", () => Active(Qr + "m_CanvasIOS/ARError(Clone)"), true);
            Assert.Equal(1, PlayerPrefs.GetInt("KeyMainStartARMode"));
            // Retrying reopens the scanner in openAR mode, the second call.
            Run("send ARError(Clone) TryButtonClick");
            Assert.Equal(2, ScannerOpens("openAR"));
            ScanQr("V1001TOP", () => Active(Qr + "VTop_Canvas"));
            Run("tap VTop_Canvas/NextButton");
            // A photo recognised after a code scan saves IP 1 and SKU 1001, the AR list as JSON
            // and the photo file, then shows the AR camera on Main.
            ScanQr(Photo, () => Engine.ActiveScene == "Main", true);
            Assert.Equal(new[] { 1, 1001 }, new[] { PlayerPrefs.GetInt("KeyIPId"), PlayerPrefs.GetInt("KeySkuId") });
            Assert.StartsWith("{\"pid\":\"PR", PlayerPrefs.GetString("KeyMainARListBean"));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "photo.jpg")));
            Until(() => Active("CameraPrefab(Clone)"));
        }

        [Fact]
        public void MainsArCameraRecognisesAndThePredictionIsCorrected()
        {
            StartScanning();
            ScanQr(Photo, () => Active("CameraPrefab(Clone)") && MainShown(), true);
            Engine.Run(0.1f); // the camera starts on the prefab's first frame
            // SKU reset to 0 so the wait below only passes once the camera's recognition writes
            // 1001 again.
            PlayerPrefs.SetInt("KeySkuId", 0);
            Run("send CameraPrefab(Clone) TakePhotoClick");
            Until(() => PlayerPrefs.GetInt("KeySkuId") == 1001);
            // Not this toy lists other choices; the third row is picked.
            Run("send MainPageCtr NotThisToyClick");
            const string list = "Canvas/MainPageCtr/mMainCanvas/ARShowToyView(Clone)/mRecScroller/_content/";
            Until(() => Text(list + "Item02/mTitleTx") == "烈焰陀螺");
            Run("send " + list + "Item02 click");
            // The dialogs close by themselves and then apply the choice.
            Until(() => Text("Canvas/MainPageCtr/mSKUListCtrl/mSelectedSkuName") == "烈焰陀螺" && GameObject.Find("SingleBtnDialog(Clone)") == null);
            // The corrected SKU is saved and a prediction adjustment naming the toy reaches the
            // server.
            Assert.Equal(2001, PlayerPrefs.GetInt("KeySkuId"));
            Assert.Contains(App.Server.PredictAdjustments, r => r.Data.Contains("烈焰陀螺"));
            Run("send MainPageCtr NotThisToyClick");
            // Rejecting all choices shows an alert and returns to the scanner.
            Run("send ARShowToyView(Clone) OtherClick");
            Assert.True(Says("哎呀，那我们再试试其他玩具吧！"));
            Until(() => Engine.ActiveScene == "QRScanScene");
        }

        // A click walks HandMove to its point, where it stays; a still gyroscope keeps GyroscopeEft's own rotation.
        [Fact]
        public void HandMoveStopsOnItsPointAndTheGyroscopeTiltStartsFromTheRotation()
        {
            App.Start("DeavaGame");
            // Camera 10 units above the origin, looking straight down, so a screen point maps back
            // to the y = 0 plane.
            Camera camera = new GameObject("Camera").AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 10, 0);
            camera.transform.rotation = Quaternion.Euler(90, 0, 0);
            Transform hand = new GameObject("Hand").AddComponent<HandMove>().transform;
            Transform gyro = new GameObject("Gyro").transform;
            gyro.position = new Vector3(4, 2, 0);
            gyro.rotation = Quaternion.Euler(0, 30, 0);
            gyro.gameObject.AddComponent<GyroscopeEft>();
            Vector3 target = new Vector3(1.05f, 0, 2.02f);
            SystemInfo.supportsGyroscope = true;
            try
            {
                // The target's screen position becomes the mouse position for a one-frame click,
                // so HandMove gets that point as its goal.
                Input.mousePosition = camera.WorldToScreenPoint(target);
                Input.mouseButton = true;
                Engine.Run(0.01f);
                Input.mouseButton = false;
                // Two seconds to arrive, then half a second more must leave the position
                // unchanged.
                Engine.Run(2f);
                Vector3 stop = hand.position;
                Engine.Run(0.5f);
                Assert.Equal(stop, hand.position);
            }
            finally
            {
                // Input and SystemInfo stay changed for later tests unless they are reset, even
                // when an assertion fails.
                Input.mouseButton = false;
                Input.mousePosition = Vector3.zero;
                SystemInfo.supportsGyroscope = false;
            }
            // Arrival is checked to within 0.001 units of the target.
            Assert.True(Vector3.Distance(target, hand.position) < 0.001f);
            // The gyroscope reports no tilt, so the 30° turn about y stays and x stays 0, to one
            // decimal place.
            Assert.Equal(30f, gyro.eulerAngles.y, 1);
            Assert.Equal(0f, gyro.eulerAngles.x, 1);
        }

        [Fact]
        public void MiniGameCountsDownTimesThirtySecondsAndShowsTheScore()
        {
            App.Start("DeavaGame");
            var countdown = GameObject.Find("Canvas/Countdown").GetComponent<CountdownCtrol>();
            var slicer = GameObject.Find("VELVENO_TouchSlicer").GetComponent<VELVENOTouchSlicer>();
            // The countdown sprite reads 5 at half a second and 1 at 4.5 seconds, while the timer
            // still shows the full 30 seconds.
            Engine.Run(0.5f);
            Assert.Equal("5", countdown.countDown.sprite.name);
            Engine.Run(4f);
            Assert.Equal("1", countdown.countDown.sprite.name);
            Assert.Equal("时间 : 00:30:00", Text("Canvas/Timer/guiTimer"));
            // By 5.7 seconds the countdown is gone and slicing is allowed.
            Engine.Run(1.2f);
            Assert.True(!Active("Canvas/Countdown") && slicer.canMove);
            // Five more seconds take the timer into 00:24, with the count running.
            Engine.Run(5f);
            Assert.StartsWith("时间 : 00:24:", Text("Canvas/Timer/guiTimer"));
            // setScore 3 shows +3 on the score label.
            Run("send points setScore 3");
            Assert.Equal("命中：+3", Text("Canvas/points/mScoreTxt"));
            // Twenty-five more seconds use up the rest of the 30: the timer stops at zero, the
            // final hit count is shown and slicing ends.
            Engine.Run(25f);
            Assert.Equal("时间 : 00:00:00", Text("Canvas/Timer/guiTimer"));
            Assert.Equal("命中：3", Text("Canvas/TPoint"));
            Assert.True(slicer.gameEnded && !slicer.canMove);
        }
    }
}
