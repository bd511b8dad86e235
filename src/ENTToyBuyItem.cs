/*
 * Shows a toy's picture in a scroll cell. A tap on the cell sends its ENTToyBean by SendMessage to
 * the scene object named BuyToyCtrl as GoOrder, and a tap on the icon sends it as GoTaobao.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;
using UnityImageLoader;


public class ENTToyBuyItem : ScrollItem
{
	public RawImage mImage;

	public override void initData<T> (T data)
	{

		if (data  is ENTToyBean) {
			ENTToyBean bean = data as ENTToyBean;
			// The image address is the picture's url joined directly to its def part.
			ImageLoader.GetInstance().Display(mImage,bean.pics.url + bean.pics.def);
		}

		this.mData = data;
	}
    public void Click()
    {
        // Only the cell at index 0 sets first on its bean, so the order handler can report that
        // the buyer chose the list's leading toy.
        if(_index == 0)
        {
            ENTToyBean bean = (ENTToyBean)mData;
            bean.first = true;
        }
        GameObject go =  GameObject.Find("BuyToyCtrl");
        if(mData != null)
        {
            go.SendMessage("GoOrder",mData);
        }
    }

    public void IconClick()
    {
        GameObject go = GameObject.Find("BuyToyCtrl");
        if (mData != null)
        {
            go.SendMessage("GoTaobao", mData);
        }
    }

}
