/*
 * Posts the user id, page and page size to /user/getPlayVideoHistory and reports through one
 * callback. On success it passes a new list filled from the deserialized ListBean, with a null
 * error. On failure it passes an ErrorBean built from the response. Any other result type gives an
 * ErrorBean with code 500 and a fixed network message. Both error cases pass a null list.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using LitJson;
using UnityEngine;
public class PlayingMovieHistoryModel : BaseModel
{
    private Action<List<ENTToyMovieBean>, ErrorBean> callback;

    public static void GetPlayVideoHistory(int userId,int page,int pageSize, Action<List<PlayingMovieHistoryBean>, ErrorBean> callback)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("userId", userId);
        dic.Add("page", page);
        dic.Add("pageSize", pageSize);

        var http = new SOLRIVANCommonHttp();
        http.Post("/user/getPlayVideoHistory", dic, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                ListBean<PlayingMovieHistoryBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<PlayingMovieHistoryBean>>(jsonData);
                List<PlayingMovieHistoryBean> tempList = new List<PlayingMovieHistoryBean>();
                // AddRange copies the entries into a fresh list, so the caller receives a
                // different list object from the deserialized bean's own list.
                tempList.AddRange(listBean.list);
                callback(tempList, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean err = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, err);
            }
            else
            {
                ErrorBean err = new ErrorBean(500, "网络不通");
                callback(null, err);
            }
        });


    }
}
