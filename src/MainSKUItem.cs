/*
 * Scroll item for one goods entry. It loads the main picture and name, marks the entry with an
 * activated or locked icon depending on ownership, and swaps its own background sprite when
 * selected.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;
public class MainSKUItem : ScrollItem
{
    public Image bgImage;
    public Text nameTitle;
    public Image activeImage;

    public override void initData<T>(T data)
    {
        if (data is Goods)
        {
            Goods goods = data as Goods;
            UnityImageLoader.ImageLoader.GetInstance().Display(bgImage, goods.mainPic);
            nameTitle.text = goods.name;
            // Owned goods get the activated icon and all others the locked one; the sprite is
            // rebuilt from the texture on every bind.
            if (goods.owned)
            {
                Texture2D icon = Resources.Load("UI/Main/main_sku_activated_icon") as Texture2D;
                activeImage.sprite = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), Vector2.zero);
            }
            else
            {
                Texture2D icon = Resources.Load("UI/Main/main_sku_locked_icon") as Texture2D;
                activeImage.sprite = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), Vector2.zero);
            }
        }


    }


    public override void OnClick()
    {
       
        base.OnClick();
    }
    public override void OnSelected(bool selected)
    {
        base.OnSelected(selected);
        // Reads the Image on this item's own object, so the prefab root must carry one.
        Image image = gameObject.GetComponent<Image>();
        if (selected)
        {          
            image.sprite = Resources.Load("UI/Main/main_sku_present_bg", typeof(Sprite)) as Sprite;
            return;
        }
        image.sprite = Resources.Load("UI/Main/main_sku_last_bg", typeof(Sprite)) as Sprite;
    }

}
