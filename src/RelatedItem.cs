/*
 * A scroll-list cell for related recommendations. initData keeps whichever of four bean types it
 * receives and shows that bean's picture and name. On click, it compares its index with the index
 * stored through PlayMovieTool for that content kind. If they differ, it stores its own index and
 * sends a switch message to MoviePlayingCtrl or GamePlayingCtrl. Selection swaps the background
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

using MisaFen.UI;

/// <summary>
/// 相关推荐Item
/// </summary>
public class RelatedItem : ScrollItem
{
    public RawImage iconImage;
    public Text nameTitle;
    public Image bgImage;

    private ENTMovieBean mTempMovieBean;
    private ENTToyMovieBean mTempToyMovieBean;
    private ENTGameBean mTempGameBean;
    private ENTToyMovieAlbumBean mTempToyMovieAlbumBean;

    /// <summary>
    /// Data of any other type leaves the cell unchanged. A stored bean is never cleared here, so
    /// earlier beans stay set.
    /// </summary>
    public override void initData<T>(T data)
    {
        if (data is ENTMovieBean)
        {
            ENTMovieBean bean = (data as ENTMovieBean);
            //方便返回实体
            UnityImageLoader.ImageLoader.GetInstance().Display(iconImage, bean.pics.url + bean.pics.def);
            nameTitle.text = bean.name;
            mTempMovieBean = bean;
        }
        else if (data is ENTToyMovieBean)
        {
            ENTToyMovieBean bean = (data as ENTToyMovieBean);
            //方便返回实体
            UnityImageLoader.ImageLoader.GetInstance().Display(iconImage, bean.pics.url + bean.pics.def);
            nameTitle.text = bean.name;
            mTempToyMovieBean = bean;
        }
        else if (data is ENTGameBean)
        {
            ENTGameBean bean = (data as ENTGameBean);
            //方便返回实体
            UnityImageLoader.ImageLoader.GetInstance().Display(iconImage, bean.pics.url + bean.pics.def);
            nameTitle.text = bean.name;
            mTempGameBean = bean;
        }
        else if (data is ENTToyMovieAlbumBean)
        {
            ENTToyMovieAlbumBean bean = (data as ENTToyMovieAlbumBean);
            //方便返回实体
            UnityImageLoader.ImageLoader.GetInstance().Display(iconImage, bean.pics.url + bean.pics.def);
            nameTitle.text = bean.name;
            mTempToyMovieAlbumBean = bean;
        }
    }

    /// <summary>
    /// The branches are checked in this order, and only the first non-null bean is acted on.
    /// </summary>
    public override void OnClick()
    {
        // Unlike MovieSetsItem, the base click handling runs before the switch message is sent.
        base.OnClick();
        GameObject ctrlObj = GameObject.Find("MoviePlayingCtrl");
        if (mTempMovieBean != null)
        {
            //保存当前数据的下标,加载相关推荐的时候需要作为滚动结束的下标
            int tmpIndex = PlayMovieTool.RelatedMovieIndex();
            // An equal stored index means this item is already the current one, so no switch is
            // sent. Because unset PlayerPrefs read as 0, item 0 also counts as current until
            // another index is stored.
            if (tmpIndex != _index)
            {
                PlayMovieTool.SetRelatedMovieIndex(_index);
                ctrlObj.SendMessage("SwitchMovie", mTempMovieBean);
            }
        }
        else if (mTempToyMovieBean != null)
        {
            //保存当前数据的下标,加载相关推荐的时候需要作为滚动结束的下标
            int tmpIndex = PlayMovieTool.RelatedToyMovieIndex();
            if (tmpIndex != _index)
            {
                PlayMovieTool.SetRelatedToyMovieIndex(_index);
                ctrlObj.SendMessage("SwitchToyMovie", mTempToyMovieBean);
            }
        }
        else if (mTempGameBean != null)
        {
            //保存当前数据的下标,加载相关推荐的时候需要作为滚动结束的下标
            int tmpIndex = PlayMovieTool.RelatedGameIndex();
            if (tmpIndex != _index)
            {
                PlayMovieTool.SetRelatedGameIndex(_index);
                // Games are switched by a different controller object than movies.
                GameObject gameObj = GameObject.Find("GamePlayingCtrl");
                gameObj.SendMessage("SwitchGame", mTempGameBean);
            }
        }
        else if (mTempToyMovieAlbumBean != null)
        {
            //保存当前数据的下标,加载相关推荐的时候需要作为滚动结束的下标
            int tmpIndex = PlayMovieTool.RelatedToyMovieIndex();
            // Toy-movie albums share the toy-movie index key and message name with toy movies;
            // only the bean type sent differs.
            if (tmpIndex != _index)
            {
                PlayMovieTool.SetRelatedToyMovieIndex(_index);
                ctrlObj.SendMessage("SwitchToyMovie", mTempToyMovieAlbumBean);
            }
        }
    }

    public override void OnSelected(bool selected)
    {
        base.OnSelected(selected);
        // Selected and unselected cells use two sprites from Resources under UI/Movie. If a sprite
        // is missing, the load returns null and the background sprite is cleared.
        string sname = selected ? "video_repl_bg" : "video_re_bg";
        Sprite itemSprite = Resources.Load("UI/Movie/" + sname, typeof(Sprite)) as Sprite;
        bgImage.sprite = itemSprite;
    }

}
