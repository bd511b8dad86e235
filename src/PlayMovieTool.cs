/*
 * Static helpers shared by the movie screens. They report watch time to the server and keep resume
 * and related-list indices in PlayerPrefs. They also convert between the different movie and
 * toy-movie bean types and build display titles. Every stored value lives under a fixed
 * PlayerPrefs key or a key made from the album id, so readers and writers must use the same keys.
 */
using System;
using UnityEngine;

/// <summary>
/// 播放视频等代码的复用方法
/// </summary>
public class PlayMovieTool : MonoBehaviour
{
    public delegate void Delegate();
    public Delegate completeCallback;

    const string PlayIndexKey = "PlayIndexKey";  //记录视频的StoryId 和 播放index, 方便视频继续播放功能
    /// <summary>
    /// Inner JSON field name under which SetPlayIndex stores the index and GetPlayIndex reads it
    /// back.
    /// </summary>
    const string PlayIndex = "PlayIndex";

    /// <summary>
    /// Reports one set's watch time as a JSON behavior carrying seconds and videoId, under the
    /// animation report type. The user id comes from PlayerPrefs, which gives 0 if no userId was
    /// ever stored. callBack may be null; otherwise it runs when the report finishes, whether or
    /// not it succeeded.
    /// </summary>
    public static void ReportSetsData(int watchTime, int videoId, Delegate callBack)
    {
        UserWatchMovieBehavior behavior = new UserWatchMovieBehavior();
        behavior.seconds = watchTime;
        behavior.videoId = videoId;

        string behaviorJson = LitJson.JsonMapper.ToJson(behavior);

        int userId = PlayerPrefs.GetInt("userId");
        ReportInfoModel.ReportUserBehavior(ReportInfoModel.ReportType.ReportAnimationType, behaviorJson, userId, (succ, errorBean) =>
        {
            Debug.Log("上报单集数据---" + (succ ? "成功" : "失败") + "---" + watchTime);
            if (callBack != null)
            {
                callBack();
            }
        });
    }

    /// <summary>
    /// Same flow as ReportSetsData, but the behavior carries the watch sequence id instead of a
    /// video id, and it is sent under the album report type.
    /// </summary>
    public static void ReportAlbumData(long mWatchSeqId, int watchAllTime, Delegate callBack)
    {
        UserWatchMovieBehavior behavior = new UserWatchMovieBehavior();
        behavior.seconds = watchAllTime;
        behavior.watchSeqId = mWatchSeqId;

        string behaviorJson = LitJson.JsonMapper.ToJson(behavior);

        int userId = PlayerPrefs.GetInt("userId");
        ReportInfoModel.ReportUserBehavior(ReportInfoModel.ReportType.ReportAlbumType, behaviorJson, userId, (succ, errorBean) =>
        {
            Debug.Log("上报专辑数据---" + (succ ? "成功" : "失败") + "---" + watchAllTime);
            if (callBack != null)
            {
                callBack();
            }
        });
    }

    /// <summary>
    /// Stores a nested JSON object under the id as the PlayerPrefs key, replacing any earlier
    /// value. For id 12 and index 3, key "12" holds {"12":{"PlayIndex":3}}.
    /// </summary>
    public static void SetPlayIndex(int index, int id)
    {
        System.Collections.Generic.Dictionary<string, object> dic = new System.Collections.Generic.Dictionary<string, object>();
        System.Collections.Generic.Dictionary<string, int> idDic = new System.Collections.Generic.Dictionary<string, int>();
        idDic.Add(PlayIndex, index);
        dic.Add(id.ToString(), idDic);

        var jsonStr = LitJson.JsonMapper.ToJson(dic);
        PlayerPrefs.SetString(id.ToString(), jsonStr);
    }

    /// <summary>
    /// Reads back what SetPlayIndex wrote. It returns 0 when nothing is stored for the id or when
    /// the outer key is absent, so 0 also means "start from the beginning".
    /// </summary>
    public static int GetPlayIndex(int id)
    {
        var jsonStr = PlayerPrefs.GetString(id.ToString());
        if (!string.IsNullOrEmpty(jsonStr))
        {
            var json = LitJson.JsonMapper.ToObject(jsonStr);
            if (json.ContainsKey(id.ToString()))
            {
                int playIndex = (int)json[id.ToString()][PlayIndex];
                return playIndex;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// MisaFen.Play.ENTMovieBean转ENTVideoAlbumDtoBean
    /// </summary>
    /// <param name="movieBean"></param>
    /// <returns></returns>
    public static ENTVideoAlbumDtoBean TransformMovieBean(ENTMovieBean movieBean)
    {
        // Copies only id, name, sets and pics; any other fields of the target bean keep their
        // defaults.
        ENTVideoAlbumDtoBean ret = new ENTVideoAlbumDtoBean();
        ret.id = movieBean.id;
        ret.name = movieBean.name;
        ret.sets = movieBean.sets;
        ret.pics = movieBean.pics;
        return ret;
    }

    /// <summary>
    /// MisaFen.ENTToyMovieBean转ENTToyMovieDtoBean
    /// </summary>
    /// <param name="toyMovieBean"></param>
    /// <returns></returns>
    public static ENTToyMovieDtoBean TransformToyMovieBean(ENTToyMovieAlbumBean toyMovieBean)
    {
        ENTToyMovieDtoBean ret = new ENTToyMovieDtoBean();
        ret.albumId = toyMovieBean.id;
        ret.name = toyMovieBean.name;
        ret.pics = toyMovieBean.pics;
        return ret;
    }

    /// <summary>
    /// MisaFen.Play.MovieHistoryBean转ENTVideoAlbumDtoBean
    /// </summary>
    /// <param name="movieHisBean"></param>
    /// <returns></returns>
    public static ENTVideoAlbumDtoBean TransformMovieHisBean(MovieHistoryBean movieHisBean)
    {
        // The history bean holds only a cover address, so the new picture has a url and no def
        // part.
        ENTVideoAlbumDtoBean ret = new ENTVideoAlbumDtoBean();
        ret.id = movieHisBean.albumId;
        ret.name = movieHisBean.name;
        PicsBean pic = new PicsBean();
        pic.url = movieHisBean.cover;
        ret.pics = pic;
        ret.sets = movieHisBean.sets;
        return ret;
    }

    /// <summary>
    /// MisaFen.Play.PlayingMovieHistoryBean转ENTToyMovieDtoBean
    /// </summary>
    /// <param name="playMovieHisBean"></param>
    /// <returns></returns>
    public static ENTToyMovieDtoBean TransformPlayMovieHisBean(PlayingMovieHistoryBean playMovieHisBean)
    {
        // Besides the album fields, this keeps videoId and set number, so the result can point at
        // a specific episode.
        ENTToyMovieDtoBean ret = new ENTToyMovieDtoBean();
        ret.albumId = playMovieHisBean.albumId;
        ret.name = playMovieHisBean.name;
        PicsBean pic = new PicsBean();
        pic.url = playMovieHisBean.pics;
        ret.pics = pic;
        ret.videoId = playMovieHisBean.videoId;
        ret.sets = playMovieHisBean.sets;
        ret.setNo = playMovieHisBean.setsNo;
        return ret;
    }

    /// <summary>
    /// 转换主界面带过来的视频bean
    /// </summary>
    /// <param name="dict"></param>
    /// <returns></returns>
    public static ENTVideoAlbumDtoBean TransformMainMovie(System.Collections.Generic.Dictionary<string, object> dict)
    {
        // Every key used here must be present in dict and hold a string, or the lookup or cast
        // throws. A value that does not parse as an int becomes 0; for example, albumid "abc"
        // gives id 0.
        ENTVideoAlbumDtoBean ret = new ENTVideoAlbumDtoBean();
        ret.name = (string)dict["albumname"];

        int albumidInt = 0;
        int setsInt = 0;
        int.TryParse((string)dict["albumid"], out albumidInt);
        ret.id = albumidInt;
        int.TryParse((string)dict["sets"], out setsInt);
        ret.sets = setsInt;

        PicsBean pic = new PicsBean();
        pic.url = (string)dict["mainimg"];
        ret.pics = pic;

        return ret;
    }

    /// <summary>
    /// 转换主界面带过来的玩具视频bean
    /// </summary>
    /// <param name="dict"></param>
    /// <returns></returns>
    public static ENTToyMovieDtoBean TransformMainToyMovie(System.Collections.Generic.Dictionary<string, object> dict)
    {
        ENTToyMovieDtoBean ret = new ENTToyMovieDtoBean();
        ret.name = (string)dict["albumname"];

        int albumidInt = 0;
        int setsInt = 0;
        int.TryParse((string)dict["albumid"], out albumidInt);
        ret.albumId = albumidInt;
        int.TryParse((string)dict["sets"], out setsInt);
        ret.sets = setsInt;

        PicsBean pic = new PicsBean();
        pic.url = (string)dict["mainimg"];
        ret.pics = pic;


        return ret;
    }

    /// <summary>
    /// 初始化只有id,name,pic的MovieBean
    /// </summary>
    /// <param name="bean"></param>
    /// <returns></returns>
    public static ENTMovieBean SetupFirstMovieBean(ENTVideoAlbumDtoBean bean)
    {
        // Picks the picture in priority order: defAlbumPic alone, else pics.url together with
        // pics.def, else an empty picture.
        ENTMovieBean ret = new ENTMovieBean();
        ret.name = bean.name;
        ret.id = bean.id;
        ret.sets = bean.sets;
        var pic = new PicsBean();
        if (!string.IsNullOrEmpty(bean.defAlbumPic))
        {
            pic.url = bean.defAlbumPic;
        }
        else if (!string.IsNullOrEmpty(bean.pics.url))
        {
            pic.url = bean.pics.url;
            pic.def = bean.pics.def;
        }
        ret.pics = pic;
        return ret;
    }

    /// <summary>
    /// 初始化只有id,name,pic的ToyMovieBean
    /// </summary>
    /// <param name="bean"></param>
    /// <returns></returns>
    public static ENTToyMovieAlbumBean SetupFirstToyMovieBean(PlayMovieAlbumBean bean)
    {
        // Copies id, name, sets and pics directly from the album bean.
        ENTToyMovieAlbumBean ret = new ENTToyMovieAlbumBean();
        ret.name = bean.name;
        ret.id = bean.id;
        ret.sets = bean.sets;
        ret.pics = bean.pics;
        return ret;
    }

    /// <summary>
    /// Avoids repeating the set name when the album name already contains it. "Bears Ep 2" with "Ep
    /// 2" gives "Bears Ep 2", and "Bears" with "Ep 2" gives "Bears Ep 2". An empty setsName is
    /// always contained, so the album name comes back alone.
    /// </summary>
    public static string SetTitleName(string albumName, string setsName)
    {
        if (albumName.Contains(setsName))
        {
            return albumName;
        }
        else
        {
            return albumName + " " + setsName;
        }
    }

    /// <summary>
    /// 获取屏幕宽
    /// </summary>
    public static int screenWidth
    {
        get
        {
            return Screen.width;
        }
    }

    /// <summary>
    /// Truncates toward zero with no scaling: 29.7 becomes 29 and -1.5 becomes -1.
    /// </summary>
    public static int ConvertPixelToPoint(float pixel)
    {
        return (int)pixel;
    }

    /// <summary>
    /// 设置当前相关视频的下标
    /// </summary>
    /// <param name="index"></param>
    public static void SetRelatedMovieIndex(int index)
    {
        // RelatedMovieIndex reads this key back; it returns 0 if the key was never set.
        PlayerPrefs.SetInt("mMovieIndex", index);
    }

    /// <summary>
    /// 获取当前相关视频的下标
    /// </summary>
    public static int RelatedMovieIndex()
    {
        return PlayerPrefs.GetInt("mMovieIndex");
    }

    public static void SetRelatedToyMovieIndex(int index)
    {
        PlayerPrefs.SetInt("mToyMovieIndex", index);
    }

    public static int RelatedToyMovieIndex()
    {
        return PlayerPrefs.GetInt("mToyMovieIndex");
    }

    public static void SetRelatedGameIndex(int index)
    {
        PlayerPrefs.SetInt("mGameIndex", index);
    }

    public static int RelatedGameIndex()
    {
        return PlayerPrefs.GetInt("mGameIndex");
    }
    /// <summary>
    /// 清空本地所有相关视频页的数据
    /// </summary>
    public static void ClearRelatedIndexData()
    {
        // Resets only the movie and toy-movie indices; the game index is reset separately by
        // ClearRelatedGameIndexData.
        SetRelatedMovieIndex(0);
        SetRelatedToyMovieIndex(0);
    }

    /// <summary>
    /// 清空本地所有专辑的具体季、游戏相关页的数据
    /// </summary>
    public static void ClearRelatedGameIndexData()
    {
        SetRelatedGameIndex(0);
    }
}
