/*
 * A data-less closing cell of the toy list that, on tap, sends ToyLastItemCallback to the
 * BuyToyCtrl scene object.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;
using UnityImageLoader;


public class ENTToyLastItem : ScrollItem
{


	public override void initData<T> (T data)
	{
		
	}
    public void Click()
    {
        GameObject go = GameObject.Find("BuyToyCtrl");
        go.SendMessage("ToyLastItemCallback");
    }


}
