/*
 * Supplies ENTToyProductBean entries to a scroller, building every entry from the toy list item
 * prefab at a fixed 150 by 125 size and binding each bean by index.
 */
using UnityEngine;
using MisaFen.UI;

public class ENTToyScrollAdapter:ENTBaseAdater<ENTToyProductBean>
{
	public ENTToyScrollAdapter (Scroller scroller) : base (scroller)
	{
	}

	public override void onBindItem (ScrollItem item, int index)
	{
		ENTToyProductBean productBean = _data [index];
		item.initData<ENTToyProductBean> (productBean);
	}

	public override ScrollItem getItem (Transform parent, int index)
	{
		var item = GameTools.AddChild (parent, (GameObject)Resources.Load ("Prefabs/ENTToyListItem"));
		return item.GetComponent<ScrollItem> ();
	}

	public override Vector2 getItemSize (int index)
	{
		return new Vector2(150,125);
	}
}
