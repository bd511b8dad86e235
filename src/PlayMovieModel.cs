/*
 * Wraps two POST calls to the video service for the playback screen. Each builds a parameter
 * dictionary, posts it through the shared HTTP helper and maps the outcome onto the callback.
 * Success passes the deserialized bean with a null error, failure passes an error bean built from
 * the response, and any other result type passes a locally made error with code 500.
 */
using System;
using System.Collections.Generic;
using LitJson;
using AssemblyCSharp;

public class PlayMovieModel : BaseModel{

    //获取影片集数
    public static void GetVideosByAlbum(int albumId, int page, int pageSize, Action<ListBean<PlayMovieSetsBean>, ErrorBean> callback)
    {
        var param = new Dictionary<string, object>();
        param.Add("albumId", albumId);
        param.Add("page", page);
        // page and pageSize are forwarded as given; the playback screen asks for page 1 with 500
        // per page.
        param.Add("pageSize", pageSize);

        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/video/getVideosByAlbum", param, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) =>{
            if (type == SOLRIVANCommonHttp.ResultType.Success) {

                var ret = SOLRIVANJsonUtils.Deserialize<ListBean<PlayMovieSetsBean>>(jsonData);
                callback(ret, null);

            } else if (type == SOLRIVANCommonHttp.ResultType.Failure) {

                var error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, error);

            } else {

                // Code 500 is set here rather than returned by the server, for results that are
                // neither success nor failure.
                ErrorBean eBean = new ErrorBean(500, "网络不通");
                callback(null, eBean);

            }
        });
    }

    //获取指定专辑下所有的玩法视频数据
    public static void GetToyMovieDataWithAlbumById(int albumId, Action<PlayMovieAlbumBean, ErrorBean> callback)
    {
        var param = new Dictionary<string, object>();
        param.Add("albumId", albumId);

        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/video/getAlbumById", param, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) =>{
            if (type == SOLRIVANCommonHttp.ResultType.Success) {
                
                var ret = SOLRIVANJsonUtils.Deserialize<PlayMovieAlbumBean>(jsonData);
                callback(ret, null);
                
            } else if (type == SOLRIVANCommonHttp.ResultType.Failure) {
                
                var error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, error);
                
            } else {
                
                ErrorBean eBean = new ErrorBean(500, "网络不通");
                callback(null, eBean);
                
            }
        });
    }
}
