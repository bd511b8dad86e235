/*
 * Creates a pop-up dialog from a prefab under a canvas, scales it in from zero, and fades then
 * destroys it on Dismiss. The title and content texts come from the RecommandDialogAlert on the
 * new copy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RecommandDialogAlert : MonoBehaviour {
    public Transform dialog;
    public Text texTitle;
    public Text texContent;
    private Transform contentTrans;
    public GameObject contentGameObject;

    public void InitDialogAlert(Object prefab, string title, string content) {
        // Uses whichever CanvasScaler FindObjectOfType returns; the other overload takes a given
        // canvas.
        CanvasScaler canvasScaler = FindObjectOfType<CanvasScaler>();
        SetupDialog(canvasScaler, prefab, title, content);
    }

    public void InitDialogAlertWithCanvas(Object prefab, string title, string content, Canvas canvas) {
        CanvasScaler canvasScaler = canvas.gameObject.GetComponent<CanvasScaler>();
        SetupDialog(canvasScaler, prefab, title, content);
    }

    public void Dismiss() {
        // Needs a CanvasGroup on the prefab root; the copy is destroyed only when the 0.6 second
        // fade completes.
        CanvasGroup group = contentGameObject.GetComponent<CanvasGroup>();
        var tweener = group.DOFade(0, 0.6f);
        tweener.onComplete = delegate {
            Destroy(contentGameObject);
        };
    }

    void SetupDialog(CanvasScaler canvasScaler, Object prefab, string title, string content) {
        contentGameObject = Instantiate(prefab) as GameObject;
        contentTrans = contentGameObject.transform;
        contentTrans.SetParent(canvasScaler.transform);
        contentTrans.localPosition = Vector3.zero;
        // Starts at zero scale so the closing DOScale tween grows it to full size over 0.5
        // seconds.
        contentTrans.localScale = Vector3.zero;
        contentTrans.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        if (!dialog) {
            dialog = contentTrans;
        }
        dialog.localScale = Vector3.zero;
        // The texts come from the component on the new copy, so the prefab must carry a
        // RecommandDialogAlert.
        texTitle = contentGameObject.GetComponent<RecommandDialogAlert>().texTitle;
        texContent = contentGameObject.GetComponent<RecommandDialogAlert>().texContent;
        // The title shows only for a non-empty string; content is set even when empty.
        if (texTitle) {
            texTitle.gameObject.SetActive(!string.IsNullOrEmpty(title));
        }
        if (!string.IsNullOrEmpty(title) && texTitle) {
            texTitle.gameObject.SetActive(true);
            texTitle.text = title;
        }
        if(texContent != null) {
            texContent.text = content;
        }
        contentTrans.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetLoops(1, LoopType.Yoyo);
    }
}
