/*
 * Supplies an ENTToyBean list to a scroller, choosing each entry's prefab by the bean's last flag:
 * the last-item prefab when it is set, otherwise the buy-item prefab. The same flag picks the item
 * type, Header for last, and the size, 122 by 522 for last and 324 by 522 otherwise.
 */
using UnityEngine;
using MisaFen.UI;

public class ENTBuyToyAdapter:ENTBaseAdater<ENTToyBean>
{
	public ENTBuyToyAdapter (Scroller scroller) : base (scroller)
	{
	}

	public override void onBindItem (ScrollItem item, int index)
	{
		ENTToyBean toyBean = _data [index];
		item.initData<ENTToyBean> (toyBean);
	}

	public override ScrollItem getItem (Transform parent, int index)
	{
		bool isLast = _data [index].last;
		if (isLast) {
			var item = GameTools.AddChild (parent, (GameObject)Resources.Load ("Prefabs/ENTToyLastItem"));
			return item.GetComponent<ScrollItem> ();
		} else {
			var item = GameTools.AddChild (parent, (GameObject)Resources.Load ("Prefabs/ENTToyBuyItem"));
			return item.GetComponent<ScrollItem> ();
		}
	}

	public override ScrollItem.ItemType getItemType (int index)
	{
		bool isLast = _data [index].last;

		if (isLast) {
			return ScrollItem.ItemType.Header;
		} else {
			return ScrollItem.ItemType.Item;
		}
	}

	public override Vector2 getItemSize (int index)
	{
		bool isLast = _data [index].last;

		if (isLast) {
			return new Vector2(122,522);
		} else {
			return new Vector2(324,522);
		}
	}
}
