// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenAlpha, TweenScale) and EventDelegate: a tween plays over frames
// from its factor toward 1 (forward) or 0 (reverse), then disables itself and runs its onFinished delegates.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray())
            if (del.mCallback != null)
                del.mCallback();
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float mFactor;
    float mDirection = 1f;

    void Update()
    {
        // The factor advances by Time.deltaTime, so Time.timeScale slows or stops the tween.
        // NGUI's UITweener differs: its ignoreTimeScale is true by default.
        mFactor = Mathf.Clamp01(mFactor + mDirection * Time.deltaTime / System.Math.Max(duration, 0.0001f));
        OnUpdate(mFactor);
        if ((mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void PlayForward()
    {
        Play(1f);
    }

    public void PlayReverse()
    {
        Play(-1f);
    }

    void Play(float direction)
    {
        mDirection = direction;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mFactor = mDirection < 0f ? 1f : 0f;
        OnUpdate(mFactor);
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        onFinished.Clear();
        onFinished.Add(new EventDelegate(del));
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public void SetStartToCurrentValue()
    {
        from = transform.localScale;
    }

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}

// Sets the alpha of the widgets on its object.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        foreach (UIWidget w in GetComponents<UIWidget>())
            w.alpha = Mathf.Lerp(from, to, factor);
    }
}
