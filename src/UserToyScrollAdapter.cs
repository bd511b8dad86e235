/*
 * Feeds UserToyBean data to a horizontal Scroller, which asks the adapter for a cell for each
 * index, then for its size, then binds the data at that index.
 */
using MisaFen.UI;
using UnityEngine;

/// <summary>
/// 横向列表适配器
/// </summary>
public class UserToyScrollAdapter : BaseScrollAdapter<UserToyBean>
{
    public UserToyScrollAdapter()
    {
    }

    public UserToyScrollAdapter(Scroller scroller) : base(scroller)
    {
    }

    public override void onBindItem(ScrollItem item, int index)
    {
        UserToyBean toy = this._data[index];
        item.initData(toy);
    }

    public override ScrollItem getItem(Transform parent, int index)
    {
        // The prefab is loaded from Resources on every call, then instantiated under the parent
        // given by the scroller.
        GameObject prefab = (GameObject) Resources.Load("Prefabs/ENTCommonItem");
        return GameTools.AddChild(parent, prefab).GetComponent<ScrollItem>();
    }

    public override Vector2 getItemSize(int index)
    {
        // Every cell uses the same size, whatever the index.
        return new Vector2(218, 266);
    }
}
