/*
 * Opens the animation window for a product when its scroll-view entry is clicked while centered,
 * resuming the video type and episode that the animation window last saved for that product.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UMG;

public class AnimItem : MonoBehaviour
{
    private EnhanceItem item;

    public int productID;
    public Texture background;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += OnAnimItemClick;
        item = transform.GetComponent<EnhanceItem>();
    }
    private void OnAnimItemClick(GameObject o)
    {
        if (item != null && EnhancelScrollView.GetInstance().centerItem == item)
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Anim);
            // Stored as "type&videoID" by UIAnim.Play; for productID 3 and a saved "2&5", this
            // calls FillContent(3, 2, 5).
            string key = productID + "lastVideoPlay";
            if (PlayerPrefs.HasKey(key))
            {
                var lastPlay = PlayerPrefs.GetString(key).Split('&');
                UIManager.GetInstance().GetGameWindowScript<UIAnim>(WindowID.WindowID_Anim).FillContent(productID, int.Parse(lastPlay[0]), int.Parse(lastPlay[1]));
            }
            else
            {
                UIManager.GetInstance().GetGameWindowScript<UIAnim>(WindowID.WindowID_Anim).FillContent(productID);
            }
        }
    }
}
