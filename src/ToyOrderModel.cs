/*
 * Requests one page of the user's orders from /store/getMyOrder, sending the user id, page number
 * and page size. A successful response is deserialized into an OrderHistoryBean. A failure gives
 * an ErrorBean built from the response, and any other result type gives an ErrorBean with code
 * 500. In both error cases the bean argument is null.
 */
using Pathfinding.Serialization.JsonFx;
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using LitJson;
using UnityEngine;
public class ToyOrderModel : BaseModel
{
    public static void getMyOrder(int userId,int pageNo,int pageSize,Action<OrderHistoryBean,ErrorBean> callBack)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("userId", userId);
        // This endpoint takes the key pageNo, not the key page used by the history requests.
        dic.Add("pageNo", pageNo);
        dic.Add("pageSize", pageSize);

        var http = new SOLRIVANCommonHttp();
        http.Post("/store/getMyOrder", dic, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                OrderHistoryBean orderGetBean = SOLRIVANJsonUtils.Deserialize<OrderHistoryBean>(jsonData);
                callBack(orderGetBean, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean err = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, err);
            }
            else
            {
                ErrorBean err = new ErrorBean(500, "网络不通");
                callBack(null, err);
            }
        });

    }

}
