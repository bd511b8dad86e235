/*
 * Turns a list of PlayMovieSetsBean into scroll rows built from Prefabs/MovieSetsItem at a fixed
 * 210 by 118 size. It is constructed around a Scroller that it hands to its base class.
 */
using MisaFen.UI;
using UnityEngine;
using UnityEngine.UI;

public class PlayMovieSetsListAdapter : ENTBaseAdater<PlayMovieSetsBean>
{

    public PlayMovieSetsListAdapter(Scroller scroller) : base(scroller)
    {
    }

    public override void onBindItem(ScrollItem item, int index)
    {
        PlayMovieSetsBean data = _data[index];
        item.initData(data);
    }

    public override ScrollItem getItem(Transform parent, int index)
    {
        GameObject prefab = (GameObject)Resources.Load("Prefabs/MovieSetsItem");
        return GameTools.AddChild(parent, prefab).GetComponent<ScrollItem>();
    }

    public override Vector2 getItemSize(int index)
    {
        return new Vector2(210, 118);
    }

}
