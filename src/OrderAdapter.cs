/*
 * Binds StoreOrderFormDto entries to scroll items made from the Prefabs/OrderDetailItem resource.
 * Each item gets a fixed size of 303 by 506 and receives its order through initData.
 */
using UnityEngine;
using MisaFen.UI;

public class OrderAdapter : BaseScrollAdapter<StoreOrderFormDto>
{
    public override  void onBindItem(ScrollItem item, int index)
    {
        StoreOrderFormDto bean = _data[index];
        item.initData(bean);
    }

    public override ScrollItem getItem(Transform parent, int index)
    {
        GameObject go = (GameObject)Resources.Load("Prefabs/OrderDetailItem");
        ScrollItem item = GameTools.AddChild(parent, go).GetComponent<ScrollItem>();
        return item;
    }

    public override Vector2 getItemSize(int index)
    {
        return new Vector2(303, 506);
    }
}
