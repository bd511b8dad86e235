/*
 * Posts the user id, page and page size to /user/getVideoHistory and reports the outcome through
 * one callback. On success the response is deserialized into a ListBean, and its list is passed
 * with a null error. On failure an ErrorBean is built from the response. Any other result type
 * gives an ErrorBean with code 500 and a fixed network message. The two error branches always pass
 * a null list.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using LitJson;
using UnityEngine;
public class MovieHistoryModel : BaseModel {

    public static void GetMovieHistory(int userId, int page, int pageSize, Action<List<MovieHistoryBean>, ErrorBean> callback)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("userId", userId);
        dic.Add("page", page);
        dic.Add("pageSize", pageSize);

        var http = new SOLRIVANCommonHttp();
        http.Post("/user/getVideoHistory", dic, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success) {
                ListBean < MovieHistoryBean> listBean= SOLRIVANJsonUtils.Deserialize<ListBean<MovieHistoryBean>>(jsonData);
                callback(listBean.list,null);
            } else if (type == SOLRIVANCommonHttp.ResultType.Failure) {
                ErrorBean err = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, err);
            }else {
                ErrorBean err = new ErrorBean(500, "网络不通");
                callback(null, err);
            }
        });


    }
    /// <summary>
    /// Writes the given response object to the Unity log.
    /// </summary>
    static void GetMovieHistoryCallBack(SOLRIVANCommonHttp.ResultType resultType, object text)
    {
        Debug.Log(text);
    }
} 
