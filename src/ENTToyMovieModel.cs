/*
 * Fetches toy-video data and flattens it into ENTToyMovieDtoBean rows for the scrollers, with a
 * header row placed before each playlist's videos. GetToyMovieAndHistoryList chains two requests:
 * playlists first, then history inside that callback. Its final order is a recent marker, up to
 * two history rows, and then each playlist's header and videos. Results reach callers
 * asynchronously from inside the HTTP callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using AssemblyCSharp;
using System;

public class ENTToyMovieModel : BaseModel
{
    public ENTToyMovieModel ()
    {

    }
    /// <summary>
    /// 从网络上获取视频列表
    /// </summary>
    /// <param name="page">Page.</param>
    /// <param name="pageSize">Page size.</param>
    /// <param name="callback">Callback.</param>
    public static void GetPlayVideo(int page, int pageSize, Action<ListBean<ENTToyMovieBean>, ErrorBean>callback){
        // Unlike the other methods, this returns the ListBean wrapper unchanged.
        Dictionary<string, object> parameterDict = new Dictionary<string, object>();
        parameterDict.Add("page", page);
        parameterDict.Add("pageSize", pageSize);

        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post ("/video/getPlayVideo", parameterDict,
            (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) => {
                if (type == SOLRIVANCommonHttp.ResultType.Success){
                    ListBean<ENTToyMovieBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<ENTToyMovieBean>> (jsonData);
                    callback (listBean, null);
                }else if (type == SOLRIVANCommonHttp.ResultType.Failure){
                    ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean (jsonData);
                    callback (null, errorBean);
                }else{
                    ErrorBean errorBean = new ErrorBean (500, "网络不通");
                    callback (null, errorBean);
                }
            }
        );
    }
    /// <summary>
    /// 获取玩法视频和历史记录列表
    /// </summary>
    /// <param name="userId"></param>
    /// <param name="page"></param>
    /// <param name="pageSize"></param>
    /// <param name="callback"></param>
    public static void GetToyMovieAndHistoryList(int userId,int page, int pageSize, Action<List<ENTToyMovieDtoBean>, ErrorBean>callback){
        // Any error from the playlist request is not passed on; the history step still runs with
        // whatever rows arrived, possibly none.
        GetToyMovieList (page, pageSize, (List<ENTToyMovieDtoBean> toyMovieList, ErrorBean errorBean) => {
            List<ENTToyMovieDtoBean>  tempList = new List<ENTToyMovieDtoBean> ();
            if(toyMovieList!=null){
                tempList.AddRange(toyMovieList);
            }
            // History is always requested as page 1 with size 2, whatever page and pageSize were
            // given.
            GetToyMovieHistoryList(userId, 1, 2, (List<ENTToyMovieDtoBean>  toyMovieHistoryList, ErrorBean albumHistoryErrorBean) => {
                if(toyMovieHistoryList!=null){
                    // History goes in front of the playlist rows, and the marker is then inserted
                    // ahead of it: playlist [H,v1] with history [a,b] gives [marker,a,b,H,v1].
                    tempList.InsertRange(0, toyMovieHistoryList);
                    ENTToyMovieDtoBean bean = new ENTToyMovieDtoBean();
                    bean.name=string.Empty;
                    PicsBean picbean = new PicsBean();
                    bean.pics=picbean;
                    // isRecent makes ENTToyMovieScrollAdapter show this empty row as
                    // ENTRecentItem.
                    bean.isRecent=true;
                    tempList.Insert(0,bean);
                    callback (tempList, null);
                }else{
                    // Without history no marker is added, and the error argument is null on both
                    // paths.
                    callback(tempList, null);
                }
            });
        });
    }

    /// <summary>
    /// 获取视频列表
    /// </summary>
    /// <param name="page">Page.</param>
    /// <param name="pageSize">Page size.</param>
    /// <param name="callback">Callback.</param>
    public static void GetToyMovieList(int page, int pageSize, Action<List<ENTToyMovieDtoBean>, ErrorBean>callback){
        Dictionary<string, object> parameterDict = new Dictionary<string, object>();
        parameterDict.Add("page", page);
        parameterDict.Add("pageSize", pageSize);

        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post ("/video/getPlayVideoPlaylist", parameterDict,
            (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) => {
                if (type == SOLRIVANCommonHttp.ResultType.Success){
                    ListBean<ENTToyMoviePlaylistBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<ENTToyMoviePlaylistBean>> (jsonData);
                    List<ENTToyMovieDtoBean> tempList = new List<ENTToyMovieDtoBean>();
                    foreach(ENTToyMoviePlaylistBean moviePlaylistBean in listBean.list){
                        // A header row is made only when the playlist has an ipLogo; its videos
                        // are added either way. The header takes the playlist's id as albumId.
                        if(moviePlaylistBean.ipLogo.Length>0){
                            ENTToyMovieDtoBean dtoBean = new ENTToyMovieDtoBean();
                            dtoBean.isIP = true;
                            dtoBean.albumId=moviePlaylistBean.id;
                            dtoBean.name=moviePlaylistBean.name;
                            PicsBean picbean = new PicsBean();
                            picbean.url=moviePlaylistBean.ipLogo;
                            dtoBean.pics=picbean;
                            dtoBean.defVideoPic=moviePlaylistBean.defVideoPic;
                            tempList.Add(dtoBean);
                        }
                        foreach(ENTToyMovieDtoBean toyMovieBean in moviePlaylistBean.videos){
                            tempList.Add(toyMovieBean);
                        }
                    }
                   
                    callback (tempList, null);
                }else if (type == SOLRIVANCommonHttp.ResultType.Failure){
                    // Failure passes null for both list and error here, unlike the other requests.
                    callback (null, null);
                }else{
                    ErrorBean errorBean = new ErrorBean (500, "网络不通");
                    callback (null, errorBean);
                }
            }
        );
    }
    /// <summary>
    /// 获取视频历史记录列表
    /// </summary>
    /// <param name="page">Page.</param>
    /// <param name="pageSize">Page size.</param>
    /// <param name="callback">Callback.</param>
    public static void GetToyMovieHistoryList(int userId, int page, int pageSize, Action<List<ENTToyMovieDtoBean>, ErrorBean>callback){
        PlayingMovieHistoryModel.GetPlayVideoHistory(userId, 1, 2, (List<PlayingMovieHistoryBean>  listBean, ErrorBean errorBean) => {
                if(listBean!=null && listBean.Count>0){
                    List<ENTToyMovieDtoBean> movieDtoBeanList = new List<ENTToyMovieDtoBean>();
                    // At most two rows are kept: 5 returned entries give 2, and 1 gives 1.
                    int listSize = listBean.Count >= 2 ? 2 : listBean.Count;
                    for(int i=0;i<listSize;i++){
                        ENTToyMovieDtoBean dtoBean = new ENTToyMovieDtoBean();
                        dtoBean.albumId=listBean[i].albumId;
                        dtoBean.name=listBean[i].name;
                        PicsBean picbean = new PicsBean();
                        picbean.url=listBean[i].cover;
                        dtoBean.pics=picbean;
                        // Each history row is exactly one of history or recommended, taken from
                        // isRecommend.
                        dtoBean.isHistroy=!listBean[i].isRecommend;
                        dtoBean.isRecommand=listBean[i].isRecommend;
                        movieDtoBeanList.Add(dtoBean);
                    }

                   
                    callback (movieDtoBeanList, null);
                }else{
                    // An empty or failed history reply both end as (null, null), so the caller
                    // cannot tell them apart.
                    callback (null, null);
                    Debug.Log("玩法视频历史记录数据为空");
                }
        });
    }

    /// <summary>
    /// 获取玩法视频列表
    /// </summary>
    /// <param name="playlistId">Playlist id.</param>
    /// <param name="callback">Callback.</param>
    public static void GetVideoByPlaylistId(int playlistId, Action<List<ENTToyMovieDtoBean>, ErrorBean> callback){

        Dictionary<string, object> parameterDict = new Dictionary<string, object>();
        parameterDict.Add("playlistId", playlistId);
        
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post ("/video/getVideoByPlaylistId", parameterDict,
            (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) => {
                if (type == SOLRIVANCommonHttp.ResultType.Success){
                    ListBean<ENTToyMoviePlaylistBean> listBean  = SOLRIVANJsonUtils.Deserialize<ListBean<ENTToyMoviePlaylistBean>>(jsonData);
                    List<ENTToyMovieDtoBean> tempList = new List<ENTToyMovieDtoBean>();
                    // Every playlist gets a header row, made from ipLogo2 only and without name or
                    // albumId. The IP adapter treats index 0 as its header.
                    if(listBean!=null && listBean.list.Count>0){
                        foreach(ENTToyMoviePlaylistBean moviePlaylistBean in listBean.list){
                            ENTToyMovieDtoBean dtoBean = new ENTToyMovieDtoBean();
                            PicsBean picbean = new PicsBean();
                            picbean.url=moviePlaylistBean.ipLogo2;
                            dtoBean.pics=picbean;
                            tempList.Add(dtoBean);
                            foreach(ENTToyMovieDtoBean toyMovieBean in moviePlaylistBean.videos){
                                tempList.Add(toyMovieBean);
                            }
                        }
                        callback (tempList, null);
                    }else{
                        // A null or empty list ends as (null, null), which ENTToyMovieIPCtrl
                        // treats as nothing to show.
                        callback (null, null);
                    }
                }else if (type == SOLRIVANCommonHttp.ResultType.Failure){
                    ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean (jsonData);
                    callback (null, errorBean);
                }else{
                    ErrorBean errorBean = new ErrorBean (500, "网络不通");
                    callback (null, errorBean);
                }
            }
        );
    }
}
