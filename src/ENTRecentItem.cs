/*
 * Recent-records button at the head of a list. initData picks the film or game history sprite from
 * the bean type. Click saves which user home tab to open (2 for film albums, 3 for toy-play
 * videos, 4 for games) and then shows the user home page.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;

/// <summary>
/// E n t recent item.
/// </summary>
public class ENTRecentItem : ScrollItem
{
    public Image mImage;

    /// <summary>
    /// Inits the data.
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="data">Data.</param>
    public override void initData<T>(T data)
    {
        if (data is ENTVideoAlbumDtoBean || data is ENTToyMovieDtoBean)
        {
            mImage.sprite = Resources.Load("UI/ENTZone/deg_movie_history_btn",typeof(Sprite)) as Sprite;
        }
        else if (data is ENTGameDtoBean)
        {
            mImage.sprite = Resources.Load("UI/ENTZone/deg_game_history_btn", typeof(Sprite)) as Sprite;
        }
        mData = data;
    }
     /// <summary>
     /// Click this instance.
     /// </summary>
    public void Click()
    {
        var key = "UserHomeTab";
        // A bean of any other type leaves UserHomeTab at whatever value was stored before.
        if (mData is ENTVideoAlbumDtoBean)
        {
            PlayerPrefs.SetInt(key,2);
            PlayerPrefs.Save();
        }else if(mData is ENTToyMovieDtoBean)
        {
            PlayerPrefs.SetInt(key,3);
            PlayerPrefs.Save();
        }
        else if (mData is ENTGameDtoBean)
        {
            PlayerPrefs.SetInt(key,4);
            PlayerPrefs.Save();
        }
        SceneStateCtrl.instance.ShowUserHomePage(null);
    }
}
