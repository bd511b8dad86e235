/*
 * Feeds a list of ENTGameBean entries to a scroll view: each row is created from the
 * Prefabs/RelatedItem resource, sized 100 by 60, and bound to its entry by index.
 */
using MisaFen.UI;
using UnityEngine;

public class GameListAdapter : BaseScrollAdapter<ENTGameBean>
{
    public override void onBindItem(ScrollItem item, int index)
    {
        ENTGameBean data = _data[index];
        item.initData<ENTGameBean>(data);
    }

    public override ScrollItem getItem(Transform parent, int index)
    {
        GameObject obj = (GameObject)Resources.Load("Prefabs/RelatedItem");
        return GameTools.AddChild(parent, obj).GetComponent<ScrollItem>();
    }

    public override Vector2 getItemSize(int index)
    {
        return new Vector2(100, 60);
    }
}
