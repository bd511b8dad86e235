/*
 * Demo wiring for the list scrollers. On Start it gives each assigned Scroller or
 * IrregularScroller an adapter, and each vertical and horizontal pair shares one adapter instance.
 * MyScrollAdapter describes 30 items of one size. MyIrregularScrollAdapter describes 100 items in
 * groups of ten, whose prefab, size and type all follow the index modulo 10.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;

namespace MisaFen.UI.Demo
{
public class Controller : MonoBehaviour
    {

        /// <summary>
        /// 数据类型为string的循环滚动
        /// </summary>
        public Scroller vScroller, hScroller;

        public IrregularScroller hIreScroller, vIreScroller;

        public Button bt;

        /// <summary>
        /// One instance serves both the vertical and horizontal Scroller, so both show the same
        /// count and items.
        /// </summary>
        private IScrollAdapter scrollAdapter = new MyScrollAdapter();
        private IScrollAdapter irregularScrollAdapter = new MyIrregularScrollAdapter();

        // Use this for initialization
        void Start()
        {
            var boundCanvas = GameObject.Find("Canvas").GetComponent<RectTransform>();

            if (vScroller != null)
                vScroller.SetAdapter(scrollAdapter);
            if (hScroller != null)
                hScroller.SetAdapter(scrollAdapter);
            if (hIreScroller != null)
                hIreScroller.SetAdapter(irregularScrollAdapter);
            if (vIreScroller != null)
                vIreScroller.SetAdapter(irregularScrollAdapter);
        }

        public void click()
        {
        }
    }
}
/// <summary>
/// Header item that keeps no data; initData does nothing.
/// </summary>
public class MyHeaderScrollItem : ScrollItem
{
    public override void initData<T>(T data)
    {
    }

}
/// <summary>
/// 不规则ScrollItem的适配器
/// </summary>
public class MyIrregularScrollAdapter : BaseScrollAdapter<string>
{
    //假设每隔几个是一个组
    private int catCount = 10;

    /// <summary>
    /// Fixed count; the stored data list is not consulted.
    /// </summary>
    public override int getItemCount()
    {
        return 100;
    }

    public override void onBindItem(ScrollItem item, int index)
    {
        // Binds the position itself as an int rather than an element of the string data.
        item.initData<int>(index);
    }

    /// <summary>
    /// getItem, getItemSize and getItemType split indices the same way, so the prefab loaded
    /// matches the size reported for it. For example, index 25 gives 25 % 10 = 5, the ScrollItem2
    /// prefab and 200x200.
    /// </summary>
    public override ScrollItem getItem(Transform parent, int index)
    {
        GameObject prefab = null;
        //每组的第一个位Header
        if (index % catCount == 0)
        {
            prefab = (GameObject)Resources.Load("Prefabs/ScrollHeader");
        }
        else if (index % catCount == 1 || index % catCount == 5)
        {
            prefab = (GameObject)Resources.Load("Prefabs/ScrollItem2");
        }
        else
        {
            prefab = (GameObject)Resources.Load("Prefabs/ScrollItem");
        }
        return GameTools.AddChild(parent, prefab).GetComponent<ScrollItem>();
    }

    public override Vector2 getItemSize(int index)
    {
        if (index % catCount == 0)
        {
            return new Vector2(100f, 120f);
        }
        else if (index % catCount == 5 || index % catCount == 1)
        {
            return new Vector2(200f, 200f);
        }
        else
        {
            return new Vector2(200f, 100f);
        }
    }

    public override ScrollItem.ItemType getItemType(int index)
    {
        if (index % catCount == 0)
        {
            return ScrollItem.ItemType.Header;
        }
        else
        {
            return ScrollItem.ItemType.Item;
        }
    }
}
/// <summary>Scroll适配器</summary>
public class MyScrollAdapter : BaseScrollAdapter<string>
{
    public override int getItemCount()
    {
        return 30;
    }

    /// <summary>绑定Item</summary>
    /// <param name="item">Item.</param>
    /// <param name="index">Index.</param>
    public override void onBindItem(ScrollItem item, int index)
    {
        item.initData<int>(index);
    }

    /// <summary>Gets the item.</summary>
    /// <returns>The item.</returns>
    /// <param name="parent">Container.</param>
    /// <param name="index">Index.</param>
    public override ScrollItem getItem(Transform parent, int index)
    {
        var prefab = (GameObject)Resources.Load("Prefabs/ScrollItem");
        return GameTools.AddChild(parent, prefab).GetComponent<ScrollItem>();
    }

    /// <summary>
    /// Every index reports the same 100x100 size.
    /// </summary>
    public override Vector2 getItemSize(int index)
    {
        return new Vector2(100f, 100f);
    }
}
/// <summary>Scroll的Item</summary>
public class MyScrollItem : ScrollItem
{
    public Text text;
    public override void initData<T>(T data)
    {
        // Shows whatever value is bound through its ToString; the demo adapters bind the int
        // index.
        text.text = data.ToString();
    }
}
