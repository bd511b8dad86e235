/*
 * Fills a goods row with image, name and price from either a StoreToyDetailBean or a
 * StoreGoodsDto; data of any other type leaves the row unchanged.
 */
using MisaFen.UI;
using UnityEngine.UI;

public class OrderPayItem : ScrollItem
{

    public Image mGoodsImg;
    public Text mGoodsName;
    public Text mPrice;


    public override void initData<T>(T data)
    {
        if (data is StoreToyDetailBean)
        {
            StoreToyDetailBean item = data as StoreToyDetailBean;
            // The image URL is the pics object converted to a string by concatenation, with its
            // def field appended; PicsBean's ToString supplies the first part.
            UnityImageLoader.ImageLoader.GetInstance().Display(mGoodsImg, item.detail.pics + item.detail.pics.def);
            mGoodsName.text = item.detail.name;
            mPrice.text = item.detail.price.ToString();
        }
        else if (data is StoreGoodsDto)
        {
            StoreGoodsDto item = data as StoreGoodsDto;
            UnityImageLoader.ImageLoader.GetInstance().Display(mGoodsImg, item.pic);
            mGoodsName.text = item.goodsToyName;
            mPrice.text = item.goodsToyPrice.ToString();
        }
    }

}
