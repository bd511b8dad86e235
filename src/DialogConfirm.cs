/*
 * Show finds the scene's CanvasScaler, or logs an error and returns null if there is none. It
 * instantiates the prefab under that scaler, stores both callbacks on the prefab's DialogConfirm,
 * and pops the dialog up from zero scale with a 0.2 s BackEaseOut tween. Each button method runs
 * only its own callback, then destroys the whole dialog, so a dialog answers once.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * A dialog with a message, an optional title and two buttons: the prefab's buttons call Sure and
 * Cancle, which run the given callback and close the dialog. `ok` is the sure button's label.
 */
public class DialogConfirm : MonoBehaviour
{
    internal delegate void Delegate();
    Delegate OnSureEvent;
    Delegate OnCancleEvent;
    public Transform dialog;
    public Text texTitle;
    public Text texContent;
    public Text ok;

    /// <summary>
    /// Takes content before title, the reverse of DialogAlert's overloads. Without a cancel
    /// callback, Cancle only closes the dialog.
    /// </summary>
    internal static DialogConfirm Show(UnityEngine.Object prefab, string content, string title, Delegate onSureEvent)
    {
        return Show(prefab, content, title, onSureEvent, null);
    }
    internal static DialogConfirm Show(UnityEngine.Object prefab, string content, string title, Delegate onSureEvent, Delegate onCancleEvent)
    {
        CanvasScaler scaler = GameObject.FindObjectOfType<CanvasScaler>();
        if (!scaler) { Debug.LogError("There is no any canvas in the scene for parent."); return null; }

        Transform _dialog = ((GameObject)Instantiate(prefab)).transform;
        _dialog.SetParent(scaler.transform);
        _dialog.localPosition = Vector3.zero;
        _dialog.localScale = Vector3.one;

        DialogConfirm cd = _dialog.GetComponent<DialogConfirm>();
        cd.OnSureEvent = onSureEvent;
        cd.OnCancleEvent = onCancleEvent;
        _dialog.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

        if (!cd.dialog)
        {
            cd.dialog = _dialog;
        }
        cd.dialog.localScale = Vector3.zero;

        // The title object is hidden for a null or empty title, but its text is set either way.
        if (cd.texTitle)
        {
            cd.texTitle.gameObject.SetActive(!string.IsNullOrEmpty(title));
            cd.texTitle.text = title;
        }
        if (cd.texContent != null)
        {
            cd.texContent.text = content;
        }
        BTween.Scale(cd.dialog, Vector3.one, 0.2f, BTween.EaseType.BackEaseOut);
        return cd;
    }
    public void Sure()
    {
        if (OnSureEvent != null)
        {
            OnSureEvent();
        }
        Destroy(gameObject);
    }
    public void Cancle()
    {
        if (OnCancleEvent != null)
        {
            OnCancleEvent();
        }
        Destroy(gameObject);
    }
}
