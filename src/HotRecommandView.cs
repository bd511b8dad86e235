/*
 * Three scroller adapters for the hot-record lists that differ only in bean type. Each creates
 * cells from the same RecommandItem prefab, hands the bean to the cell's initData, and sizes cells
 * so three fit across the scroller.
 */
using AssemblyCSharp;
using MisaFen.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HotRecommandVideoAdapter : ENTBaseAdater<ENTVideoAlbumDtoBean> {
    public HotRecommandVideoAdapter(Scroller scroller) : base(scroller) {
    }

    public override void onBindItem(ScrollItem item, int index) {
        // Binds by index into the base adapter's _data; the cell decides how to display the bean.
        ENTVideoAlbumDtoBean bean = _data[index];
        item.initData(bean);
    }

    public override ScrollItem getItem(Transform parent, int index) {
        // Loads the prefab on every call and adds a copy under parent; without a ScrollItem on it,
        // GetComponent returns null.
        GameObject obj = Resources.Load("Prefabs/RecommandItem") as GameObject;
        var goItem = GameTools.AddChild(parent, obj);

        return goItem.GetComponent<ScrollItem>();
    }

    public override Vector2 getItemSize(int index) {
        RectTransform rect = mScroller.GetComponent<RectTransform>();
        // A third of the scroller's current width by a fixed 214, e.g. 960 wide gives 320 by 214;
        // index is ignored.
        var itemWidth = rect.rect.width / 3;
        return new Vector2(itemWidth, 214);
    }
}

public class HotRecommandToyMovieAdapter : ENTBaseAdater<ENTToyMovieDtoBean> {
    public HotRecommandToyMovieAdapter(Scroller scroller) : base(scroller) {
    }

    public override void onBindItem(ScrollItem item, int index) {
        ENTToyMovieDtoBean bean = _data[index];
        item.initData(bean);
    }

    /// <summary>
    /// Same cell creation as the video adapter.
    /// </summary>
    public override ScrollItem getItem(Transform parent, int index) {
        GameObject obj = Resources.Load("Prefabs/RecommandItem") as GameObject;
        var goItem = GameTools.AddChild(parent, obj);

        return goItem.GetComponent<ScrollItem>();
    }

    public override Vector2 getItemSize(int index) {
        RectTransform rect = mScroller.GetComponent<RectTransform>();
        var itemWidth = rect.rect.width / 3;
        return new Vector2(itemWidth, 214);
    }
}

public class HotRecommandGameAdapter : ENTBaseAdater<ENTGameDtoBean> {
    public HotRecommandGameAdapter(Scroller scroller) : base(scroller) {
    }

    public override void onBindItem(ScrollItem item, int index) {
        ENTGameDtoBean bean = _data[index];
        item.initData(bean);
    }

    /// <summary>
    /// Same cell creation as the video adapter.
    /// </summary>
    public override ScrollItem getItem(Transform parent, int index) {
        GameObject obj = Resources.Load("Prefabs/RecommandItem") as GameObject;
        var goItem = GameTools.AddChild(parent, obj);

        return goItem.GetComponent<ScrollItem>();
    }

    public override Vector2 getItemSize(int index) {
        RectTransform rect = mScroller.GetComponent<RectTransform>();
        var itemWidth = rect.rect.width / 3;
        return new Vector2(itemWidth, 214);
    }
}
