/*
 * Backs a scroll list of ENTToyMovieAlbumBean items. Each row is created from Prefabs/RelatedItem
 * at 347 by 194 and gets the item at its index through initData.
 */
using MisaFen.UI;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
///播放动画 ListView适配器
/// </summary>
public class PlayMovieListAdapter : BaseScrollAdapter<ENTToyMovieAlbumBean>
{
    public override void onBindItem(ScrollItem item, int index)
    {
        ENTToyMovieAlbumBean data = _data[index];
        item.initData(data);
    }


    public override ScrollItem getItem(Transform parent, int index)
    {
        GameObject prefab = (GameObject)Resources.Load("Prefabs/RelatedItem");
        return GameTools.AddChild(parent, prefab).GetComponent<ScrollItem>();
    }

    public override Vector2 getItemSize(int index)
    {
        return new Vector2(347, 194);
    }

    
}
