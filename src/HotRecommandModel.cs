/*
 * Three static fetchers for hot-record lists of albums, toy movies and games. Each posts an empty
 * parameter dictionary to its endpoint. Through the callback, each reports exactly one of a
 * deserialized ListBean or an ErrorBean. A failure builds the error from the response, and any
 * other non-success result gives a local 500 error.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using LitJson;

public class HotRecommandModel : BaseModel {
    /// <summary>
    /// Album list; on success the callback gets the ListBean and a null error.
    /// </summary>
    public static void GetHotRecordAlbumVideo(Action<ListBean<ENTVideoAlbumDtoBean>, ErrorBean> callback) {
        Dictionary<string, object> parameter = new Dictionary<string, object>();
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        // The empty dictionary is still posted as the request parameters.
        http.Post("/hotRecord/getHotRecordAlbumVideo", parameter, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success) {
                // Deserialization happens on the success path only; the callback receives whatever
                // SOLRIVANJsonUtils returns.
                var listBean = SOLRIVANJsonUtils.Deserialize<ListBean<ENTVideoAlbumDtoBean>>(jsonData);
                callback(listBean, null);
            } else if (type == SOLRIVANCommonHttp.ResultType.Failure) {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, error);
            } else {
                // Any result that is neither Success nor Failure ends here with code 500.
                ErrorBean error = new ErrorBean(500, "网络不通");
                callback(null, error);
            }
        });
    }
    /// <summary>
    /// Same flow for the toy movie list.
    /// </summary>
    public static void GetHotRecordPlayVideo(Action<ListBean<ENTToyMovieDtoBean>, ErrorBean> callback) {
        Dictionary<string, object> parameter = new Dictionary<string, object>();
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/hotRecord/getHotRecordPlayVideo", parameter, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success) {
                var listBean = SOLRIVANJsonUtils.Deserialize<ListBean<ENTToyMovieDtoBean>>(jsonData);
                callback(listBean, null);
            } else if (type == SOLRIVANCommonHttp.ResultType.Failure) {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, error);
            } else {
                ErrorBean error = new ErrorBean(500, "网络不通");
                callback(null, error);
            }
        });
    }
    /// <summary>
    /// Same flow for the game list, typed as ENTGameDtoBean.
    /// </summary>
    public static void GetHotRecordGame(Action<ListBean<ENTGameDtoBean>, ErrorBean> callback) {
        Dictionary<string, object> parameter = new Dictionary<string, object>();
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/hotRecord/getHotRecordGame", parameter, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success) {
                var listBean = SOLRIVANJsonUtils.Deserialize<ListBean<ENTGameDtoBean>>(jsonData);
                callback(listBean, null);
            } else if (type == SOLRIVANCommonHttp.ResultType.Failure) {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, error);
            } else {
                ErrorBean error = new ErrorBean(500, "网络不通");
                callback(null, error);
            }
        });
    }
}
