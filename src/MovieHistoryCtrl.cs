/*
 * Holds the movie-history adapter, which builds the same ENTCommonItem rows as the game-history
 * one but binds MovieHistoryBean entries, and the bean those entries are read into.
 */
using UnityEngine;
using MisaFen.UI;
using LitJson;

public class HisMovieScrollAdapter : BaseScrollAdapter<MovieHistoryBean>
{
    public HisMovieScrollAdapter() { }
    /// <summary>
    /// This constructor hands the scroller to the base adapter; the parameterless one does not.
    /// </summary>
    public HisMovieScrollAdapter(Scroller scroller) : base(scroller) { }
    public override void onBindItem(ScrollItem item, int index)
    {
        MovieHistoryBean bean = _data[index];
        item.initData<MovieHistoryBean>(bean);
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

public class MovieHistoryBean : BaseBean
{
    public string name
    {
        get;
        set;
    }

    public string cover
    {
        get;
        set;
    }

    public long watchTime
    {
        get;
        set;
    }

    public int albumId
    {
        get;
        set;
    }

    public int sets
    {
        get;
        set;
    }

    public int setsNo
    {
        get;
        set;
    }

    public int videoId
    {
        get;
        set;
    }
    /// <summary>
    /// Unlike the other members, this is a plain field rather than a property.
    /// </summary>
    public bool isRecommend;
}
