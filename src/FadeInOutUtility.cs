/*
 * 界面淡入淡出：在对象上播放 TweenAlpha，淡入前激活对象，淡出结束后隐藏对象，然后执行回调。
 */
using System;
using UnityEngine;

public class FadeInOutUtility
{
    const float duration = 0.3f;

    /// <summary>
    /// Activates the object first so the tween can run on it, then fades from 0 to 1 over 0.3 s.
    /// </summary>
    public static void FadeIn(GameObject go, Action onFinished = null)
    {
        go.SetActive(true);
        Play(go, 0f, 1f, onFinished);
    }

    public static void FadeOut(GameObject go, Action onFinished)
    {
        // The object is deactivated only after the fade to 0 finishes; the caller's callback runs
        // after that.
        Play(go, 1f, 0f, () =>
        {
            go.SetActive(false);
            if (onFinished != null)
                onFinished();
        });
    }

    static void Play(GameObject go, float from, float to, Action onFinished)
    {
        // The object must already carry a TweenAlpha, and each call overwrites that tween's range
        // and duration.
        TweenAlpha ta = go.GetComponent<TweenAlpha>();
        ta.from = from;
        ta.to = to;
        ta.duration = duration;
        ta.SetOnFinished(() =>
        {
            if (onFinished != null)
                onFinished();
        });
        ta.PlayForward();
        ta.ResetToBeginning();
    }
}
