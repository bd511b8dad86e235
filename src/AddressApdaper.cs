/*
 * Supplies province rows to a Scroller. Each row is a new AddressItem prefab instance under the
 * given parent, bound by passing its ProvinceBean to initData, and sized 271 by 46.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;

public class AddressApdaper : BaseScrollAdapter<ProvinceBean>
{
	public override void onBindItem (ScrollItem item, int index)
	{
		var _info = _data [index];
		item.initData (_info);
	}

	public override  ScrollItem getItem (Transform parent, int index)
	{
		var prefab=(GameObject)Resources.Load("Prefabs/AddressItem");
		return GameTools.AddChild (parent, prefab).GetComponent<ScrollItem>();
	}

	public override Vector2 getItemSize (int index)
	{
		return new Vector2 (271f, 46f);
	}
}
