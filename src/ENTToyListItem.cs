/*
 * A cell of the upper toy-line list that shows the line's cover picture. On tap it sends SwitchToy
 * with its bean to the ToyPanel scene object, and it swaps a yellow or white background with its
 * selection state.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;
using UnityImageLoader;


public class ENTToyListItem : ScrollItem
{
	public RawImage mImage;
	public Image mBgImage;

	public override void initData<T> (T data)
	{

		if (data  is ENTToyProductBean) {
			ENTToyProductBean bean = data as ENTToyProductBean;
			ImageLoader.GetInstance().Display(mImage,bean.listCoverPic);
		}

		this.mData = data;
	}
	public override void OnClick ()
	{
		base.OnClick ();

        GameObject go = GameObject.Find ("ToyPanel");

		if (mData != null) {
			go.SendMessage ("SwitchToy", mData);
		}

	}
	public override void OnSelected (bool selected)
	{
		base.OnSelected (selected);
		// The sprite is loaded from Resources under UI/ENTZone on every selection change; for
		// example, selected gives UI/ENTZone/deg_toyfamily_yellowdi.
		string name = "UI/ENTZone/" + (selected ? "deg_toyfamily_yellowdi" : "deg_toyfamily_whitedi");
		mBgImage.sprite = Resources.Load (name, typeof(Sprite)) as Sprite;

	}

}
