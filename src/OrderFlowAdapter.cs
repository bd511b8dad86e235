/*
 * Binds toy detail records to a scroller using the ToyFlowItem prefab, with every row sized 701 by
 * 101.
 */
using MisaFen.UI;
using UnityEngine;

public class OrderFlowAdapter : BaseScrollAdapter<StoreToyDetailBean>
{
    public override void onBindItem(ScrollItem item, int index)
    {
        StoreToyDetailBean toy = _data[index];
        item.initData(toy);
    }

    public override ScrollItem getItem(Transform parent, int index)
    {
        GameObject prefab = (GameObject)Resources.Load("Prefabs/ToyFlowItem");
        GameObject itemObject = GameTools.AddChild(parent, prefab);
        return itemObject.GetComponent<ScrollItem>();
    }

    public override Vector2 getItemSize(int index)
    {
        return new Vector2(701, 101);
    }
}
