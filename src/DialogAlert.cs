/*
 * Shows a popup message built from a prefab. Every Show overload fills in defaults (empty title,
 * time 0, no callback) and ends at the six-argument form with a parent; the overloads without a
 * parent reach it after finding the scene's CanvasScaler. That form instantiates the prefab under
 * the parent and stretches it with a zero sizeDelta. It then hides the inner dialog at zero scale
 * and pops it to full size with a 0.2 s BackEaseOut tween. With a positive time, the dialog fades
 * its CanvasGroup to 0 over 1 s after that many seconds, then closes through Sure, which runs the
 * close callback and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;

public class DialogAlert : MonoBehaviour
{
    internal delegate void Delegate();
    Delegate OnCloseEvent;
    public Transform dialog;
    public Text texTitle;
    public Text texContent;

    /// <summary>
    /// Static, so it is shared by every alert: each Show overwrites it with whether that call gave
    /// a positive time.
    /// </summary>
    static bool autoDestroy = false;
    internal static DialogAlert Show(UnityEngine.Object prefab, string content)
    {
        return Show(prefab, string.Empty, content, 0);
    }
    internal static DialogAlert Show(UnityEngine.Object prefab, string content, Delegate onCloseEvent)
    {
        return Show(prefab, string.Empty, content, 0, onCloseEvent);
    }
    internal static DialogAlert Show(UnityEngine.Object prefab, string title, string content)
    {
        return Show(prefab, title, content, 0);
    }
    internal static DialogAlert Show(UnityEngine.Object prefab, string content, float time)
    {
        return Show(prefab, string.Empty, content, time);
    }
    internal static DialogAlert Show(UnityEngine.Object prefab, string content, float time, Delegate onCloseEvent)
    {
        return Show(prefab, string.Empty, content, time, onCloseEvent);
    }
    internal static DialogAlert Show(UnityEngine.Object prefab, string title, string content, float time)
    {
        return Show(prefab, title, content, time, null);
    }
    internal static DialogAlert Show(UnityEngine.Object prefab, string title, string content, Delegate onCloseEvent)
    {
        return Show(prefab, title, content, 0, onCloseEvent);
    }
    internal static DialogAlert Show(UnityEngine.Object prefab, string title, string content, float time, Delegate onCloseEvent)
    {
        CanvasScaler scaler = GameObject.FindObjectOfType<CanvasScaler>();
        // With no CanvasScaler in the scene this logs an error and returns null, so callers of the
        // overloads without a parent can get null back.
        if (!scaler) { Debug.LogError("There is no any canvas in the scene for parent."); return null; }

        return Show(prefab, scaler.transform, title, content, time, onCloseEvent);
    }
    internal static DialogAlert Show(UnityEngine.Object prefab, Transform parent, string content)
    {
        return Show(prefab, parent, string.Empty, content, 0);
    }
    internal static DialogAlert Show(UnityEngine.Object prefab, Transform parent, string content, Delegate onCloseEvent)
    {
        return Show(prefab, parent, string.Empty, content, 0, onCloseEvent);
    }
    internal static DialogAlert Show(UnityEngine.Object prefab, Transform parent, string title, string content)
    {
        return Show(prefab, parent, title, content, 0);
    }
    internal static DialogAlert Show(UnityEngine.Object prefab, Transform parent, string content, float time)
    {
        return Show(prefab, parent, string.Empty, content, time);
    }
    internal static DialogAlert Show(UnityEngine.Object prefab, Transform parent, string content, float time, Delegate onCloseEvent)
    {
        return Show(prefab, parent, string.Empty, content, time, onCloseEvent);
    }
    internal static DialogAlert Show(UnityEngine.Object prefab, Transform parent, string title, string content, float time)
    {
        return Show(prefab, parent, title, content, time, null);
    }
    internal static DialogAlert Show(UnityEngine.Object prefab, Transform parent, string title, string content, float time, Delegate onCloseEvent)
    {
        autoDestroy = time > 0f;

        // The prefab must be a GameObject that carries a DialogAlert component, because the cast
        // and the GetComponent below depend on it.
        Transform _dialog = ((GameObject)Instantiate(prefab)).transform;
        _dialog.SetParent(parent);
        _dialog.localPosition = Vector3.zero;
        _dialog.localScale = Vector3.one;

        DialogAlert cd = _dialog.GetComponent<DialogAlert>();
        cd.OnCloseEvent = onCloseEvent;
        // With stretched anchors, a zero sizeDelta makes the dialog fill its parent exactly.
        _dialog.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

        // When no separate dialog child is assigned, the root itself is scaled and tweened.
        if (!cd.dialog)
        {
            cd.dialog = _dialog;
        }
        // Starts at zero scale so the tween below grows it from nothing to one.
        cd.dialog.localScale = Vector3.zero;

        // The title object is hidden for a null or empty title, and shown with its text otherwise.
        if (cd.texTitle)
        {
            cd.texTitle.gameObject.SetActive(!string.IsNullOrEmpty(title));
        }
        if (!string.IsNullOrEmpty(title) && cd.texTitle)
        {
            cd.texTitle.gameObject.SetActive(true);
            cd.texTitle.text = title;
        }
        if (cd.texContent != null)
        {
            cd.texContent.text = content;
        }
        BTween.Scale(cd.dialog, Vector3.one, 0.2f, BTween.EaseType.BackEaseOut);

        // Invoked by method name, so renaming StartFadeOut breaks this call without a compile
        // error. With time 3, the fade starts at 3 s and the dialog closes at 4 s.
        if (time > 0) { cd.Invoke("StartFadeOut", time); }
        return cd;
    }
    /// <summary>
    /// Runs the close callback before destroying the object. This is also where the timed fade-out
    /// ends.
    /// </summary>
    public void Sure()
    {
        if (OnCloseEvent != null)
        {
            OnCloseEvent();
        }
        Destroy(gameObject);
    }

    void Update()
    {
        if (!autoDestroy)
        {
            if (Input.GetMouseButtonUp(0))
            {
            }
        }
    }
    void StartFadeOut()
    {
        // Fades from the current alpha to 0 over 1 s and then calls Sure; the prefab root needs a
        // CanvasGroup, which Alpha reads.
        BTween.Alpha(transform, 0, 1, Sure);
    }
    /// <summary>
    /// Closes without running the close callback, unlike Sure.
    /// </summary>
    public void Del()
    {
        Destroy(gameObject);
    }
}
