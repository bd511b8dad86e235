/*
 * Supplies district rows from plain strings. Each row is an AddressItem prefab instance under the
 * given parent, filled through initData and sized 271 by 46.
 */
using UnityEngine;
using MisaFen.UI;

public class AreasApdaper : BaseScrollAdapter<string>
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
