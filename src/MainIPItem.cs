/*
 * Card item that loads a product's picture into its icon. When clicked, it reports its index to
 * the owning scroller's OnClickItem delegate, if one is set.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;
public class MainIPItem : CardItem
{
    public Image icon;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void InitData<T>(T data)
    {
        if (data is Product)
        {

            mData = data;
            Product product = data as Product;
            UnityImageLoader.ImageLoader.GetInstance().Display(icon, product.pic);
        }

    }

    public void OnClick()
    {
        if (mScroller.OnClickItem != null)
        {
            mScroller.OnClickItem(Index);
        }
    }
}
