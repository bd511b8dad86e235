/*
 * Posts a paged request for a user's game play history and answers through one callback with
 * either a list or an error, never both.
 */
using System;
using System.Collections.Generic;
using LitJson;
using AssemblyCSharp;

public class GameHistoryModel : BaseModel
{
    public static void GetGameHistory(int userId, int page, int pageSize, Action<List<ENTGameBean>, ErrorBean> callback)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("userId", userId);
        param.Add("page", page);
        param.Add("pageSize", pageSize);

        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/user/getPlayGameHistory", param, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                ListBean<ENTGameBean> list = SOLRIVANJsonUtils.Deserialize<ListBean<ENTGameBean>>(jsonData);
                List<ENTGameBean> hisList = new List<ENTGameBean>();
                // The items are copied into a new list, so the caller gets its own List rather
                // than the deserialized wrapper's list.
                hisList.AddRange(list.list);
                callback(hisList, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                // A Failure builds its error from the response payload, unlike the locally made
                // code 500 error below.
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, error);
            }
            else
            {
                // Any result that is neither Success nor Failure gets a locally built error with
                // code 500.
                ErrorBean error = new ErrorBean(500, "网络不通");
                callback(null, error);
            }
        });
    }
}
