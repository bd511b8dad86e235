// The Battle and QR scan scenes. Battle: the arena home (BattleHomeCtrl, its ranking panel), the 1v1 and 2v2 panels
// (hidden until the home opens them; named OneVsOne and TwoVsTwo, whose names the NFC reader calls back) and
// BattleCtr, which the native battle scanner answers. QRScanScene: QRCodeManager, which the native scanner answers.
// DeavaGame: the slicing mini-game's countdown, timer and score.
// The list items that these screens and Main's rank strip make come from prefabs holding their item scripts.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        static partial void Battle()
        {
            Prefab("Prefabs/BattlePKRankItem", typeof(BattlePKRankItem));
            Prefab("Prefabs/MainPKRankItem", typeof(MainPKRankItem));
            Prefab("Prefabs/ENTCommonItem", typeof(ENTCommonItem));
            Engine.Scenes["Battle"] = BattleScene;
            Prefab("Prefabs/CompleteInfoAlert", typeof(CompleteInfoAlert));
            Prefab("Prefabs/CameraPrefab", typeof(ARCodeManager));
            Prefab("Prefabs/HeadItem", typeof(AvatarsItem));
            Engine.Scenes["QRScanScene"] = ScanScene;
            Engine.Scenes["DeavaGame"] = MiniGame;
        }

        // The slicing mini-game, which no code loads (the player starts it by this name): the start countdown with the
        // five pictures of UI/DeavaGame, the game timer tagged Timer, the score (Canvas/points), TPoint, monster and the slicer.
        static void MiniGame()
        {
            for (int i = 1; i <= 5; i++)
                Resources.Load<Sprite>("UI/DeavaGame/" + i);
            GameObject canvas = Canvas(typeof(TimeCtrol));
            Wire(canvas.transform.Find("TimeCtrol").GetComponent<TimeCtrol>(), "obj", Child(canvas, "Countdown", typeof(CountdownCtrol)));
            Child(canvas, "Timer", typeof(Timer)).tag = "Timer";
            Child(canvas, "points", typeof(Text), typeof(ScoreManager));
            Child(canvas, "TPoint", typeof(Text)).tag = "TPoint";
            Child(canvas, "monster").tag = "monster";
            new GameObject("VELVENO_TouchSlicer", typeof(VELVENOTouchSlicer));
        }

        // The scanner's overlay (m_CanvasIOS) and the result canvases, hidden until a scan shows one, with their buttons.
        static void ScanScene()
        {
            var qr = Canvas(typeof(QRCodeManager), "QRCodeManager").transform.Find("QRCodeManager").GetComponent<QRCodeManager>();
            Canvas[] results = { qr.Active_Toy_Canvas, qr.VTop_Canvas, qr.VBottom_Canvas, qr.Active_Success_Canvas, qr.Active_Result_Canvas, qr.Toy_Recongnition_Canvas };
            foreach (Canvas c in results)
                c.gameObject.SetActive(false);
            qr.ActiveToyImage.transform.SetParent(qr.Active_Toy_Canvas.transform, false);
            qr.ActiveResultImage.transform.SetParent(qr.Active_Result_Canvas.transform, false);
            qr.ResultText.transform.SetParent(qr.Active_Result_Canvas.transform, false);
            qr.ActiveSuccessImage.transform.SetParent(qr.Active_Success_Canvas.transform, false);
            qr.QueryText.transform.SetParent(qr.VBottom_Canvas.transform, false);
            Button(qr.m_CanvasIOS, "BackButton", "返回", qr.BackNextScene);
            Button(qr.Active_Toy_Canvas, "ActiveButton", "激活", qr.ActiveToyButtonClick);
            Button(qr.Active_Toy_Canvas, "BuyButton", "购买", qr.BuyButtonClick);
            Button(qr.Active_Result_Canvas, "BuyButton", "购买", qr.BuyButtonClick);
            foreach (Canvas c in new[] { qr.Active_Result_Canvas, qr.Active_Success_Canvas, qr.VTop_Canvas, qr.VBottom_Canvas })
                Button(c, "NextButton", "继续扫描", qr.NextButtonClick);
        }

        static void Button(Component parent, string name, string label, UnityEngine.Events.UnityAction click)
        {
            GameObject go = Child(parent.gameObject, name);
            Button(go, click);
            Child(go, "Text", typeof(Text)).GetComponent<Text>().text = label;
        }

        static void BattleScene()
        {
            GameObject canvas = Canvas(typeof(BattleHomeCtrl));
            var home = canvas.transform.Find("BattleHomeCtrl").GetComponent<BattleHomeCtrl>();
            var ranking = home.mRankingPn.AddComponent<BattleRankingCtrl>();
            ranking.mScroller._direction = MisaFen.UI.Scroller.Arrangement.Vertical;
            ranking.mScroller.GetComponent<RectTransform>().sizeDelta = new Vector2(324, 408);

            GameObject one = Child(canvas, "OneVsOne");
            one.SetActive(false);
            var oneCtr = one.AddComponent<OneVsOneCtr>();
            Wire(oneCtr.mSelectPower.AddComponent<PowerCtr>(), "mCtrl", oneCtr);
            Button(oneCtr.mAddLeftToy, oneCtr.ScanAddToy);
            Button(oneCtr.mAddRightToy, oneCtr.ScanAddToy);

            GameObject two = Child(canvas, "TwoVsTwo");
            two.SetActive(false);
            var twoCtr = two.AddComponent<TwoVsTwoCtr>();
            Wire(twoCtr.mSelectPower.AddComponent<TwoVsTwoPowerCtr>(), "mCtrl", twoCtr);
            foreach (GameObject add in new[] { twoCtr.mLeftOneAdd, twoCtr.mLeftTwoAdd, twoCtr.mRightOneAdd, twoCtr.mRightTwoAdd })
                Button(add, twoCtr.LetfOneAddClick);

            Wire(home, "mOneVsOnePanel", one);
            Wire(home, "mTwoVsTwoPanel", two);
            var battle = Child(canvas, "BattleCtr", typeof(BattleCtr)).GetComponent<BattleCtr>();
            Wire(battle, "mCtrl", oneCtr);
            Wire(battle, "mTwoCtrl", twoCtr);
            Wire(battle, "mOneVsOne", one);
            Wire(battle, "mTwoVsTwo", two);
        }

        // Sets an editor-wired field to the scene's object and drops the placeholder it had.
        static void Wire(Component c, string field, UnityEngine.Object value)
        {
            FieldInfo f = c.GetType().GetField(field);
            var old = f.GetValue(c) as UnityEngine.Object;
            GameObject placeholder = old is Component oc ? oc.gameObject : old as GameObject;
            if (placeholder != null && placeholder.transform.parent == c.transform && placeholder.name == field)
                UnityEngine.Object.DestroyImmediate(placeholder);
            f.SetValue(c, value);
        }

        // The button the editor wired to a method of the panel.
        static void Button(GameObject go, UnityEngine.Events.UnityAction click)
        {
            go.AddComponent<Button>().onClick.AddListener(click);
        }

    }
}
