/*
 * Holds references to the versus screen's bottom hint and battle buttons. NFCHint opens a
 * single-button dialog explaining how to connect a toy over NFC and plays the click sound;
 * VSExplain and the dialog's close handler do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// vs界面底部Panel
/// </summary>
public class BottomPanleCtr : MonoBehaviour {

    public Image mHintImg;
    public Text mNFCHint;
    public Button mBattleExpain;
    public Button mStartBattle;
    public Button mEndBattle;
    public Button mInToBattle;
	// Use this for initialization
	void Start () {
		
	}
    public void NFCHint() {
        DialogAlert.Show(Resources.Load("Prefabs/SingleBtnDialog"), "使用智能芯片链接，\n 将陀螺顶部靠近手机NFC功能部位，\n 即可连接陀螺"
            , OnCloseDialog);
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button001"), false);
    }
    public void VSExplain() {
    }
    void OnCloseDialog() {
    }
}
