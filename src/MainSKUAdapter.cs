/*
 * Supplies MainSKUItem cells from a Resources prefab, each 170 by 140, and binds the Goods entry
 * at the given index, which must lie within the data.
 */
using MisaFen.UI;
using UnityEngine;

public class MainSKUAdapter : BaseScrollAdapter<Goods>
{
    public override void onBindItem(ScrollItem item, int index)
    {
        var data = _data[index];
        item.initData(data);
    }

    public override ScrollItem getItem(Transform parent, int index)
    {
        var prefab = Resources.Load("Prefabs/MainSKUItem");
        return GameTools.AddChild(parent, prefab as GameObject).GetComponent<ScrollItem>();
    }

    public override Vector2 getItemSize(int index)
    {
        return new Vector2(170, 140);
    }
}
