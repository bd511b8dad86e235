using UnityEngine;
using System;
using System.Collections;

/*
 * Small tweens over frames: Scale moves a transform's local scale to a target, Alpha fades a
 * transform's CanvasGroup to a target. Each tween runs on a BTween component added to the target.
 */
public class BTween : MonoBehaviour
{
    public enum EaseType
    {
        Linear,
        BackEaseOut
    }

    static float Ease(EaseType ease, float t)
    {
        if (ease == EaseType.BackEaseOut)
        {
            const float s = 1.70158f;
            t = t - 1f;
            return t * t * ((s + 1f) * t + s) + 1f;
        }
        return t;
    }

    public static void Scale(Transform target, Vector3 to, float time, EaseType ease)
    {
        Vector3 from = target.localScale;
        target.gameObject.AddComponent<BTween>().StartCoroutine(Run(time, ease, t => target.localScale = from + (to - from) * t, null));
    }

    public static void Alpha(Transform target, float to, float time, Action onComplete)
    {
        CanvasGroup group = target.GetComponent<CanvasGroup>();
        float from = group.alpha;
        target.gameObject.AddComponent<BTween>().StartCoroutine(Run(time, EaseType.Linear, t => group.alpha = from + (to - from) * t, onComplete));
    }

    static IEnumerator Run(float time, EaseType ease, Action<float> apply, Action onComplete)
    {
        for (float passed = 0f; passed < time; passed += Time.deltaTime)
        {
            apply(Ease(ease, passed / time));
            yield return null;
        }
        apply(1f);
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
