/*
 * Supplies the scroller with game-history rows: each row is a new ENTCommonItem prefab instance,
 * sized 100 by 60 and filled from the game bean at its index.
 */
using UnityEngine;
using MisaFen.UI;
using UnityImageLoader;

public class HisGameScrollAdapter : BaseScrollAdapter<ENTGameBean>
{
    public override void onBindItem(ScrollItem item, int index)
    {
        ENTGameBean bean = _data[index];
        item.initData<ENTGameBean>(bean);
    }
    public override ScrollItem getItem(Transform parent, int index)
    {
        GameObject prefab = (GameObject)Resources.Load("Prefabs/ENTCommonItem");
        return GameTools.AddChild(parent, prefab).GetComponent<ScrollItem>();
    }
    public override Vector2 getItemSize(int index)
    {
        return new Vector2(100f, 60f);
    }
}
