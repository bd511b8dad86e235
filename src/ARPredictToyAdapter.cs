/*
 * Adapts a list of ARResultBean to a Scroller. Each cell is spawned from the ENTCommonItem prefab
 * under the given parent, has a fixed 248x266 size, and is bound by passing the bean at its index
 * to initData.
 */
using UnityEngine;
using MisaFen.UI;

public class ARPredictToyAdapter : BaseScrollAdapter<ARResultBean>
{

    public ARPredictToyAdapter(Scroller scroller)
    : base(scroller)
    {

    }

    public override void onBindItem(ScrollItem item, int index)
    {
        var bean = _data[index];
        item.initData(bean);
    }

    public override ScrollItem getItem(Transform parent, int index)
    {
        GameObject prefab = (GameObject)Resources.Load("Prefabs/ENTCommonItem");
        return GameTools.AddChild(parent, prefab).GetComponent<ScrollItem>();
    }

    public override Vector2 getItemSize(int index)
    {
        return new Vector2(248f, 266f);
    }

}
