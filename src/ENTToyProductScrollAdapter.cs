/*
 * Supplies ENTToyBean entries to a scroller, building every entry from the toy product item prefab
 * at a fixed 308 by 378 size and binding each bean by index.
 */
using UnityEngine;
using MisaFen.UI;

public class ENTToyProductScrollAdapter:ENTBaseAdater<ENTToyBean>
{
	public ENTToyProductScrollAdapter (Scroller scroller) : base (scroller)
	{
	}

	public override void onBindItem (ScrollItem item, int index)
	{
		ENTToyBean toyBean = _data [index];
		item.initData<ENTToyBean> (toyBean);
	}

	public override ScrollItem getItem (Transform parent, int index)
	{
		var item = GameTools.AddChild (parent, (GameObject)Resources.Load ("Prefabs/ENTToyProductItem"));
		return item.GetComponent<ScrollItem> ();
	}

	public override Vector2 getItemSize (int index)
	{
		return new Vector2(308,378);
	}
}
