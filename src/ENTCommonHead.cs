/*
 * Header cell of the scrolling lists. initData shows the picture and name of a film album,
 * toy-play IP or game bean and keeps the bean in mData. click dispatches on mData's type: it opens
 * the film player, the ENTZoneCtl IP panel or the H5 game, and logs an analytics event for films
 * and games.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;

/// <summary>
/// E n t common head.
/// </summary>
public class ENTCommonHead : ScrollItem
{
    public RawImage mImage;

    public Text mTitleTx;

    /// <summary>
    /// Inits the data.
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="data">Data.</param>
    public override void initData<T>(T data)
    {
        // The image URL is pics.url followed by pics.def. A bean of any other type leaves the
        // image and title unchanged but is still stored in mData.
        if (data is ENTVideoAlbumDtoBean)
        {
            ENTVideoAlbumDtoBean bean = data as ENTVideoAlbumDtoBean;
            UnityImageLoader.ImageLoader.GetInstance().Display(mImage,bean.pics.url+bean.pics.def);
            mTitleTx.text = bean.name;
        }
        else if (data is ENTToyMovieDtoBean)
        {
            ENTToyMovieDtoBean bean = data as ENTToyMovieDtoBean;
            UnityImageLoader.ImageLoader.GetInstance().Display(mImage,bean.pics.url+bean.pics.def);
            mTitleTx.text = bean.name;
        }
        else if (data is ENTGameDtoBean)
        {
            ENTGameDtoBean bean = data as ENTGameDtoBean;
            UnityImageLoader.ImageLoader.GetInstance().Display(mImage,bean.pics.url+bean.pics.def);
            mTitleTx.text = bean.name;
        }
        mData = data;
    }

    /// <summary>
    /// Click this instance.
    /// </summary>
    public void click()
    {
        // The dictionary is sent only for albums and games; the toy-play branch doesn't use it.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("入口来源", "主题图");
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button001"),false);
        if (mData is ENTVideoAlbumDtoBean)
        {
            var bean = (ENTVideoAlbumDtoBean)mData;
            dict.Add("专辑名称", bean.name);
            UmengConn.UmengMutilStaticstic("Dplus_ClickVideoAlbumId", dict);
            SceneStateCtrl.instance.ShowPlayMovie(mData);
        }
        if (mData is ENTToyMovieDtoBean)
        {
            // Reaches ENTZoneCtl.ToToyMovieIPPanel by message, so it needs an active object named
            // ENTZoneCtl in the scene; otherwise GameObject.Find returns null and the call throws.
            GameObject entZoneCtlObj = GameObject.Find("ENTZoneCtl");
            entZoneCtlObj.SendMessage("ToToyMovieIPPanel",mData);
        }
        if (mData is ENTGameDtoBean)
        {
            var bean = (ENTGameDtoBean)mData;
            dict.Add("游戏名称", bean.name);
            UmengConn.UmengMutilStaticstic("Dplus_ClickGameId", dict);
            SceneStateCtrl.instance.ShowH5Game(mData);
        }
    }
}
