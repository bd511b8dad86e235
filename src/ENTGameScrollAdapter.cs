/*
 * Maps each ENTGameDtoBean in the list to a cell. getItem, getItemType and getItemSize all test
 * isRecent before isIP, so a bean with both flags is treated as the recent button everywhere.
 * Recent beans become ENTRecentItem, IP beans become ENTCommonHead and the rest become
 * ENTCommonItem; onBindItem then hands the bean to whichever cell was made.
 */
using UnityEngine;
using MisaFen.UI;

public class ENTGameScrollAdapter : ENTBaseAdater<ENTGameDtoBean>
{
    public ENTGameScrollAdapter(Scroller scroller)
        : base(scroller)
    {

    }

    /// <summary>
    /// Binds the item.
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="index">Index.</param>
    public override void onBindItem(ScrollItem item, int index)
    {
        ENTGameDtoBean bean = _data[index];
        item.initData(bean);
    }

    /// <summary>
    /// Gets the item.
    /// </summary>
    /// <returns>The item.</returns>
    /// <param name="parent">Parent.</param>
    /// <param name="index">Index.</param>
    public override ScrollItem getItem(Transform parent, int index)
    {
        bool isRecent = _data[index].isRecent;
        bool isHeadFirst = _data[index].isIP;
        if (isRecent)
        {
            // The prefab is loaded from Resources on every call and instantiated under parent, so
            // its root must carry a ScrollItem component.
            GameObject item = (GameObject)Resources.Load("Prefabs/ENTRecentItem");
            return GameTools.AddChild(parent, item).GetComponent<ScrollItem>();
        }
        else if (isHeadFirst)
        {
            GameObject item = (GameObject)Resources.Load("Prefabs/ENTCommonHead");
            return GameTools.AddChild(parent, item).GetComponent<ScrollItem>();
        }
        else
        {
            GameObject item = (GameObject)Resources.Load("Prefabs/ENTCommonItem");
            return GameTools.AddChild(parent, item).GetComponent<ScrollItem>();
        }

    }

    /// <summary>
    /// Gets the type of the item.
    /// </summary>
    /// <returns>The item type.</returns>
    /// <param name="index">Index.</param>
    public override ScrollItem.ItemType getItemType(int index)
    {
        // Keep this order in step with getItem and getItemSize, or a cell's type and its prefab
        // will disagree.
        bool isHeadFirst = _data[index].isIP;
        bool isRecent = _data[index].isRecent;
        if (isRecent)
        {
            return ScrollItem.ItemType.Header1;
        }
        else if (isHeadFirst)
        {
            return ScrollItem.ItemType.Header;
        }
        else
        {
            return ScrollItem.ItemType.Item;
        }
    }

    /// <summary>
    /// Gets the size of the item.
    /// </summary>
    /// <returns>The item size.</returns>
    /// <param name="index">Index.</param>
    public override Vector2 getItemSize(int index)
    {
        bool isHeadFirst = _data[index].isIP;
        bool isRecent = _data[index].isRecent;
        if (isRecent)
        {
            // The recent button and the header have fixed sizes; only ordinary cells scale with
            // the scroller.
            return new Vector2(30, 218);
        }
        else if (isHeadFirst)
        {
            float height = 485;
            float width = 360;
            return new Vector2(width, height);
        }

        else
        {
            RectTransform tran = mScroller.GetComponent<RectTransform>();
            // Two rows share the scroller height left after padding and margins, and the width
            // keeps 16:9 against that height less 20. Example: rect height 600, padding 20 and
            // margins 10 and 10 give height 280 and width 260 × 16 / 9 ≈ 462.2.
            float height = (tran.rect.height - mScroller.itemPadding - mScroller.topMargin - mScroller.bottomMargin) / 2;
            float width = (float)((height - 20d) * 16d / 9d);
            return new Vector2(width, height);
        }
    }
}
