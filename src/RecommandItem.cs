/*
 * Displays one recommended item, a video album, toy movie or game bean, as an image and a title.
 * On click it sends the stored bean to the playing controller that handles its kind.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;
using UnityImageLoader;

public class RecommandItem : ScrollItem
{
    public RawImage mImage;
    public Text mTitleTx;

    public override void initData<T>(T data)
    {
        if(data is ENTVideoAlbumDtoBean)
        {
            ENTVideoAlbumDtoBean bean = data as ENTVideoAlbumDtoBean;

            // The image address is pics.url followed by pics.def.
            ImageLoader.GetInstance().Display(mImage, bean.pics.url + bean.pics.def);
            mTitleTx.text = bean.name;
        }
        else if(data is ENTToyMovieDtoBean)
        {
            ENTToyMovieDtoBean bean = data as ENTToyMovieDtoBean;

            ImageLoader.GetInstance().Display(mImage, bean.pics.url + bean.pics.def);
            mTitleTx.text = bean.name;
        }
        else if(data is ENTGameDtoBean)
        {
            ENTGameDtoBean bean = data as ENTGameDtoBean;

            ImageLoader.GetInstance().Display(mImage, bean.pics.url + bean.pics.def);
            mTitleTx.text = bean.name;
        }

        // Stored even when the type matches none of the three, in which case click sends nothing.
        mData = data;
    }

    public void click()
    {
        // The type tests run in the same order as in initData, mapping each kind to its own
        // message name.
        if(mData is ENTVideoAlbumDtoBean) 
        {
            GameObject moviePlayingCtrl = GameObject.Find("MoviePlayingCtrl");
            moviePlayingCtrl.SendMessage("RecommandVideoMessage", mData);
        }
        else if(mData is ENTToyMovieDtoBean) 
        {
            GameObject moviePlayingCtrl = GameObject.Find("MoviePlayingCtrl");
            moviePlayingCtrl.SendMessage("RecommandToyMovieMessage", mData);
        }
        else if(mData is ENTGameDtoBean)
        {
            GameObject movieGameCtrl = GameObject.Find("GamePlayingCtrl");
            movieGameCtrl.SendMessage("RecommandGameMessage", mData);
        }
    }
}
