/*
 * Ordinary cell shared by many scrolling lists. initData checks the runtime type of the bean,
 * shows its picture and name, shows a history or recommended badge for album, toy-play and game
 * beans, and then stores the bean in mData. click dispatches on the same types and logs an
 * analytics event whose source depends on the bean or on the item's _index. It then opens the film
 * player, the H5 game, the scan scene or the main scene, or passes the bean to the main page's
 * result handler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;

/// <summary>
/// E n t common item.
/// </summary>
public class ENTCommonItem : ScrollItem
{
    public RawImage mImage;

    public Text mTitleTx;

    /// <summary>
    /// The hi story image.
    /// </summary>
    public Image mHisImage;

    /// <summary>
    /// The rec image.
    /// </summary>
    public Image mRecImage;

    /// <summary>
    /// Background sprite that switches between the activation tile and the toy frame for
    /// UserToyBean and ARResultBean cells.
    /// </summary>
    public Image mItemBg;

    /// <summary>
    /// Inits the data.
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="data">Data.</param>
    public override void initData<T>(T data)
    {
        // T is generic, so each branch casts through object. The first matching type wins, and a
        // bean of an unlisted type only sets mData.
        if (data is ENTMovieBean)
        {
            ENTMovieBean bean = (ENTMovieBean)(object)data;
			UnityImageLoader.ImageLoader.GetInstance().Display(mImage, bean.pics.url + bean.pics.def);
            mTitleTx.text = bean.name;
        }
        else if (data is ENTToyBean)
        {
            ENTToyBean bean = (ENTToyBean)(object)data;
			UnityImageLoader.ImageLoader.GetInstance().Display(mImage, bean.pics.url + bean.pics.def);
            mTitleTx.text = bean.name;
        }
        else if (data is ENTGameBean)
        {
            ENTGameBean bean = (ENTGameBean)(object)data;
			UnityImageLoader.ImageLoader.GetInstance().Display(mImage, bean.pics.url + bean.pics.def);
            mTitleTx.text = bean.name;
        }
        else if (data is ENTToyMovieBean)
        {
            ENTToyMovieBean bean = (ENTToyMovieBean)(object)data;
			UnityImageLoader.ImageLoader.GetInstance().Display(mImage, bean.pics.url + bean.pics.def);
            mTitleTx.text = bean.name;
        }
        else if (data is UserToyBean)
        {
            UserToyBean bean = (UserToyBean)(object)data;
            // A scan entry becomes a fixed activation tile with the picture hidden; a real toy
            // gets the frame sprite and its pic URL.
            if (bean.isScan)
            {
                mItemBg.sprite = Resources.Load("UI/User/person_toy_jihuo_btn", typeof(Sprite)) as Sprite;
                mTitleTx.text = "激活新玩具";
                mImage.gameObject.SetActive(false);
            }
            else
            {
                mItemBg.sprite = Resources.Load("UI/User/person_toy_dikuang", typeof(Sprite)) as Sprite;
                mTitleTx.text = bean.name;
                mImage.gameObject.SetActive(true);
				UnityImageLoader.ImageLoader.GetInstance().Display(mImage, bean.pic);
            }
        }
        else if (data is MovieHistoryBean)
        {
            MovieHistoryBean bean = (MovieHistoryBean)(object)data;
			// History beans carry a ready cover URL instead of the pics pair.
			UnityImageLoader.ImageLoader.GetInstance().Display(mImage, bean.cover);
            mTitleTx.text = bean.name;
        }
        else if (data is PlayingMovieHistoryBean)
        {
            PlayingMovieHistoryBean bean = (PlayingMovieHistoryBean)(object)data;
			UnityImageLoader.ImageLoader.GetInstance().Display(mImage, bean.cover);
            mTitleTx.text = bean.name;
        }
        else if (data is ENTVideoAlbumDtoBean)
        {
            ENTVideoAlbumDtoBean bean = (ENTVideoAlbumDtoBean)(object)data;
			UnityImageLoader.ImageLoader.GetInstance().Display(mImage, bean.pics.url + bean.pics.def);
            mTitleTx.text = bean.name;
            // History takes priority: a bean that is both history and recommended shows only the
            // history badge, and a bean with neither flag hides both badges.
            if (bean.isHistroy)
            {
                mHisImage.gameObject.SetActive(true);
                mRecImage.gameObject.SetActive(false);
            }
            else if (bean.isRecommand)
            {
                mRecImage.gameObject.SetActive(true);
                mHisImage.gameObject.SetActive(false);
            }
            else
            {
                mRecImage.gameObject.SetActive(false);
                mHisImage.gameObject.SetActive(false);
            }
        }
        else if (data is ENTToyMovieDtoBean)
        {
            ENTToyMovieDtoBean bean = (ENTToyMovieDtoBean)(object)data;
			UnityImageLoader.ImageLoader.GetInstance().Display(mImage, bean.pics.url + bean.pics.def);
            mTitleTx.text = bean.name;
            // Same badge rule as for albums.
            if (bean.isHistroy)
            {
                mHisImage.gameObject.SetActive(true);
                mRecImage.gameObject.SetActive(false);
            }
            else if (bean.isRecommand)
            {
                mRecImage.gameObject.SetActive(true);
                mHisImage.gameObject.SetActive(false);
            }
            else
            {
                mRecImage.gameObject.SetActive(false);
                mHisImage.gameObject.SetActive(false);
            }
        }
        else if (data is ENTGameDtoBean)
        {
            ENTGameDtoBean bean = (ENTGameDtoBean)(object)data;
			UnityImageLoader.ImageLoader.GetInstance().Display(mImage, bean.pics.url + bean.pics.def);
            mTitleTx.text = bean.name;
            if (bean.isHistroy)
            {
                mHisImage.gameObject.SetActive(true);
                mRecImage.gameObject.SetActive(false);
            }
            else if (bean.isRecommand)
            {
                mRecImage.gameObject.SetActive(true);
                mHisImage.gameObject.SetActive(false);
            }
            else
            {
                mRecImage.gameObject.SetActive(false);
                mHisImage.gameObject.SetActive(false);

            }
        }
        else if (data is ARResultBean)
        {
            // AR results show the skuPic URL on the toy frame sprite.
            ARResultBean bean = (ARResultBean)(object)data;
            mItemBg.sprite = Resources.Load("UI/User/person_toy_dikuang", typeof(Sprite)) as Sprite;
			UnityImageLoader.ImageLoader.GetInstance().Display(mImage, bean.skuPic);
            mTitleTx.text = bean.name;
        }
        mData = data;
    }

    /// <summary>
    /// Click this instance.
    /// </summary>
    public void click()
    {
        // Plays button002, not the button001 used by header cells.
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button002"), false);
        Dictionary<string, object> dict = new Dictionary<string, object>();
        if (mData is ENTVideoAlbumDtoBean)
        {
            ENTVideoAlbumDtoBean bean = (ENTVideoAlbumDtoBean)mData;
            // Only album, toy-play and game beans use _index: values 1 and 2 tag the event as
            // coming from recent records, and any other value tags it as coming from this screen.
            if (_index == 2 || _index == 1)
            {
                dict.Add("入口来源", "最近记录");
            }
            else
            {
                dict.Add("入口来源", "异次元");
            }
            dict.Add("专辑名称", bean.name);
            UmengConn.UmengMutilStaticstic("Dplus_ClickVideoAlbumId", dict);
            SceneStateCtrl.instance.ShowPlayMovie(mData);
        }
        else if (mData is ENTToyMovieDtoBean)
        {
            ENTToyMovieDtoBean bean = (ENTToyMovieDtoBean)mData;
            // isThirdFloor is checked first, so a toy-play item on the IP page is tagged as such
            // whatever its _index.
            if (bean.isThirdFloor)
            {
                dict.Add("入口来源","IP三级页");
            }
            else if (_index == 2 || _index == 1)
            {
                dict.Add("入口来源", "最近记录");
            }
            else
            {
                dict.Add("入口来源", "异次元");
            }
            dict.Add("视频名称", bean.name);
            UmengConn.UmengMutilStaticstic("Dplus_ClickToyplayVideoId", dict);
            SceneStateCtrl.instance.ShowPlayMovie(mData);
        }
        else if (mData is ENTGameDtoBean)
        {
            ENTGameDtoBean bean = (ENTGameDtoBean)mData;
            if (_index == 2 || _index == 1)
            {
                dict.Add("入口来源", "最近记录");
            }
            else
            {
                dict.Add("入口来源", "异次元");
            }
            dict.Add("游戏名称", bean.name);
            UmengConn.UmengMutilStaticstic("Dplus_ClickGameId", dict);
            SceneStateCtrl.instance.ShowH5Game(mData);
        }
        else if (mData is UserToyBean)
        {
            UserToyBean bean = (UserToyBean)mData;
            // The scan-only flag is saved before the scan scene opens, so it is already stored
            // when that scene starts.
            if (bean.isScan)
            {
                PlayerPrefs.SetInt("KeyEnableQRScanOnly",1);
                PlayerPrefs.Save();
                SceneStateCtrl.instance.ShowScanScene(null);
            }
            else if (bean.hasBundle)
            {
                PlayerPrefs.SetInt("KeyIPId",bean.productId);
                PlayerPrefs.SetInt("KeySkuId", bean.propertyId);
                PlayerPrefs.Save();
                SceneStateCtrl.instance.ShowMain(null);
            }
        }
        else if (mData is MovieHistoryBean)
        {
            // History beans always tag the event source as history, whatever the _index.
            MovieHistoryBean bean = (MovieHistoryBean)mData;
            dict.Add("入口来源", "历史记录");
            dict.Add("专辑名称", bean.name);
            UmengConn.UmengMutilStaticstic("Dplus_ClickVideoAlbumId", dict);
            SceneStateCtrl.instance.ShowPlayMovie(mData);
        }
        else if (mData is PlayingMovieHistoryBean)
        {
            PlayingMovieHistoryBean bean = (PlayingMovieHistoryBean)mData;
            dict.Add("入口来源", "历史记录");
            dict.Add("视频名称", bean.name);
            UmengConn.UmengMutilStaticstic("Dplus_ClickToyplayVideoId", dict);
            SceneStateCtrl.instance.ShowPlayMovie(mData);
        }
        else if (mData is ENTGameBean)
        {
            ENTGameBean bean = (ENTGameBean)mData;
            dict.Add("入口来源", "历史记录");
            dict.Add("游戏名称", bean.name);
            UmengConn.UmengMutilStaticstic("Dplus_ClickGameId", dict);
            SceneStateCtrl.instance.ShowH5Game(mData);
        }
        else if (mData is ARResultBean)
        {
            // Reaches SelectResultToy on the MainPageCtr object by message; without that object,
            // GameObject.Find returns null and the call throws.
            GameObject mainPageCtrObj = GameObject.Find("MainPageCtr");
            mainPageCtrObj.SendMessage("SelectResultToy",mData);
        }
    }
}
