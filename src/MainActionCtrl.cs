/*
 * Slides the action panel in from, or out to, the right edge of the canvas. It records the panel's
 * visibility and the battle button state in PlayerPrefs under GuideCtrl keys. The game button
 * shows only while the app's game switch is on. The switch is checked on every show, and again
 * when the GetGameSwitchConfFinished notification that Start subscribes to arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using AssemblyCSharp;

public class MainActionCtrl : MonoBehaviour
{
    public GameObject mCanvasRt;
    public Button mBattleBt;
    public GameObject mGameBt;
    
    // Use this for initialization
    void Start()
    {
        NotificationCenter.DefaultCenter ().AddObserver (this, "GetGameSwitchConfFinished");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetShow(bool show)
    {
        var canvasRt = mCanvasRt.GetComponent<RectTransform>();
        var selfRt = gameObject.GetComponent<RectTransform>();
        if (!show)
        {
            // When hidden, the panel stops one panel width past the canvas half width; when shown,
            // it stops 80 units inside it. Both moves take 0.8 s.
            selfRt.DOLocalMoveX(canvasRt.rect.width / 2 + selfRt.rect.width,0.8f);
            PlayerPrefs.SetInt(GuideCtrl.ACTIONPANEL_IS_SHOW , -1);
        }
        else
        {
            if (AppBootstrapManager.Instance.GetGameSwitchConf ()) 
            {
				if (mGameBt != null) 
				{
					mGameBt.SetActive (true);
				}
			} 
			else 
			{
				if (mGameBt != null) 
				{
					mGameBt.SetActive (false);
				}
			}
            selfRt.DOLocalMoveX(canvasRt.rect.width / 2 - 80, 0.8f);
            PlayerPrefs.SetInt(GuideCtrl.ACTIONPANEL_IS_SHOW , 1);
        }
    }

    public void SetBattleShow(bool show)
    {
        mBattleBt.gameObject.SetActive(show);
        if (show)
        {
            // Showing writes -1, while hiding goes through GuideCtrl.SaveGuideState instead.
            PlayerPrefs.SetInt(GuideCtrl.ACTIONPANEL_IS_SHAPE , -1);
        }
        else
        {
            GuideCtrl.SaveGuideState(GuideCtrl.ACTIONPANEL_IS_SHAPE);
        }
    }

    //监听游戏开关状态，配置游戏开关按钮
    private void GetGameSwitchConfFinished(Notification sender){

		if (AppBootstrapManager.Instance.GetGameSwitchConf ()) 
        {
			if (mGameBt != null) 
			{
				mGameBt.SetActive (true);
			}
		} 
		else 
        {
			if (mGameBt != null) 
			{
				mGameBt.SetActive (false);
			}
		}
	}

}
