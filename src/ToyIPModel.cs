/*
 * Requests the product IP list for a user over HTTP and reports through one callback. On success
 * it passes a deserialized ToyIPBean. On failure it passes an ErrorBean built from the response,
 * and for any other result type it passes code 500 with a network-unreachable message. Exactly one
 * callback argument is non-null.
 */
using System.Collections.Generic;
using UnityEngine;
using QRCode;
using LitJson;
using System;
using AssemblyCSharp;
public class ToyIPModel : BaseModel
{
    /// <summary>
    /// 获取产品列表
    /// </summary>
    /// <param name="userId"></param>
    /// <param name="callBack"></param>
    public static void GetProductIpList(int userId,Action<ToyIPBean,ErrorBean> callBack) {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("userId", userId);
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/product/getProductIpList",param , ( type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                ToyIPBean res = SOLRIVANJsonUtils.Deserialize<ToyIPBean>(jsonData);
                callBack(res, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, errorBean);
            }
            else
            {
                ErrorBean errorBean = new ErrorBean(500,"网络不通");
                callBack(null, errorBean);
            }

        });
    
    }
}
