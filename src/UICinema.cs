/*
 * Cross-fades the cinema window's background to the texture of whichever item is centered in the
 * scroll view. The back layer keeps the old texture at full opacity while a TweenAlpha fades the
 * new one in on the front layer, and the back is hidden one frame after the tween ends. A change
 * asked for while a fade is running is chained to that tween's finish.
 */
using System.Collections;
using DG.Tweening;
using UMG;
using UnityEngine;
using UnityEngine.UI;

public class UICinema : UIBaseWindow
{
    private UITexture frontBg, backBg;
    private TweenAlpha ta;
    /// <summary>
    /// Texture the front layer shows or is fading toward; repeated requests for it are ignored.
    /// </summary>
    private Texture targetTexture;
    private EnhancelScrollView enScrollView;

    public override void ShowWindow()
    {
        base.ShowWindow();
        ResetWindow();
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.showMode = UIWindowShowMode.HideOther;
        windowData.windowType = UIWindowType.Normal;
        windowID = WindowID.WindowID_Cinema;
    }

    public override void InitWindowOnAwake()
    {
        InitWindowData();
        base.InitWindowOnAwake();
        frontBg = GameUtility.FindDeepChild<UITexture>(gameObject, "frontBg");
        backBg = GameUtility.FindDeepChild<UITexture>(gameObject, "backBg");
        ta = GameUtility.FindDeepChild<TweenAlpha>(gameObject, "frontBg");
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "btnReturn").gameObject).onClick = (go) =>
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainMenu, null);
        };

        enScrollView = GameUtility.FindDeepChild<EnhancelScrollView>(gameObject, "content/scrollview");
        enScrollView.onCenterChange += () =>
        {
            SetBG(enScrollView.centerItem.GetComponent<AnimItem>().background);
        };
    }

    /// <summary>
    /// On reshow the front snaps to the target texture with no fade; on the first show the current
    /// front texture becomes the target.
    /// </summary>
    public override void ResetWindow()
    {
        base.ResetWindow();
        if (targetTexture != null)
        {
            ta.enabled = false;
            frontBg.mainTexture = targetTexture;
            frontBg.alpha = 1;
            backBg.mainTexture = null;
        }
        else
        {
            targetTexture = frontBg.mainTexture;
        }
    }

    public void SetBG(Texture texture)
    {
        if (targetTexture == texture) return;
        targetTexture = texture;
        if (ta.enabled)
        {
            // The next fade starts only when the running tween finishes.
            ta.SetOnFinished(StartChangeBG);
        }
        else
        {
            StartChangeBG();
        }
    }

    void StartChangeBG()
    {
        StopAllCoroutines();
        StartCoroutine("ChangeBG");
    }

    /// <summary>
    /// The old texture is copied to the back layer, and the new one is set on the front one frame
    /// later, then faded in from the tween's start.
    /// </summary>
    IEnumerator ChangeBG()
    {
        backBg.alpha = 1;
        backBg.mainTexture = frontBg.mainTexture;

        yield return null;

        frontBg.mainTexture = targetTexture;
        ta.ResetToBeginning();
        ta.PlayForward();

        ta.SetOnFinished(() =>
        {
            StopCoroutine("WaitToHideBackBG");
            StartCoroutine("WaitToHideBackBG");
        });
    }

    IEnumerator WaitToHideBackBG()
    {
        yield return null;
        backBg.alpha = 0;
    }
}
