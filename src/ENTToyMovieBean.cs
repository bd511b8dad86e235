/*
 * Data shapes for toy videos. ENTToyMovieBean and ENTToyMovieAlbumBean derive from BaseBean.
 * ENTToyMoviePlaylistBean is a playlist as the server sends it, with its videos.
 * ENTToyMovieDtoBean is the flat row the movie scrollers display, and its flags choose each row's
 * prefab and size.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using MisaFen.UI;
public class ENTToyMovieBean : BaseBean
{
    public int albumId { get; set; }
    public string name { get; set; }
    public PicsBean pics { get; set; }
    public string desc { get; set; }
    public int sets { get; set; }
    public int setNo { get; set; }
    public int isRecommend { get; set; }
    public int videoId { get; set; }
    public string albumName { get; set; }

}
public class ENTToyMoviePlaylistBean
{
    public int id;
    public string ipLogo;
    /// <summary>
    /// Used as the header picture by GetVideoByPlaylistId, while GetToyMovieList uses ipLogo.
    /// </summary>
    public string ipLogo2;
    public string name;
    public string ipDefContent;
    public string  defVideoPic ;
    /// <summary>
    /// Copied into the flat row list right after the playlist's header row.
    /// </summary>
    public List<ENTToyMovieDtoBean> videos;


}

public class ENTToyMovieDtoBean
{
    //合集ID
    public int albumId;
    public string name;
    //宣传图
    public PicsBean pics;
    //视频对应当前合集的序号
    public int setNo;
    //合集中视频数
    public int sets;
    //视频ID
    public int videoId;

    public string playUrl;
    //是否是IP合集
    public bool isIP;

    /// <summary>
    /// Marks the empty row that is put before history entries; it is checked before isIP in the
    /// adapter.
    /// </summary>
    public bool isRecent;

    public bool isHistroy;

    public bool isRecommand;

    public string defVideoPic;

    //是否是第3个播放器,用于区分是详情View还是播放列表View
    public bool isThirdFloor;


}
public class ENTToyMovieAlbumBean:BaseBean
{
    public int id { get; set; }
    public string name { get; set; }
    public PicsBean pics { get; set; }
    public string desc { get; set; }
    public int sets { get; set; }

}
