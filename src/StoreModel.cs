/*
 * Wraps three store requests: toy detail by goods id, add to cart, and the service agreement text.
 * Each one posts to its own endpoint and reports through a callback that pairs a result with an
 * error. All the methods are static, so no instance of this MonoBehaviour is needed to call them.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using LitJson;
using AssemblyCSharp;

public class StoreModel : MonoBehaviour
{
    public static void GetToyDetailWithGoodsId(int storeGoodsId, Action<StoreToyDetailBean, ErrorBean> callback)
    {
        //Action<StoreToyDetailBean, ErrorBean> callback 玩具详情信息 错误信息
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("storeGoodsId", storeGoodsId);
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/store/getToyDetail", param, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // The whole response is deserialized into the detail bean, whose single field
                // carries the toy's id, name, pictures and price.
                StoreToyDetailBean toyDetail = SOLRIVANJsonUtils.Deserialize<StoreToyDetailBean>(jsonData);
                callback(toyDetail, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                // A Failure builds its error from the response payload, whereas the other
                // non-success results get a local code 500 error.
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, error);
            }
            else
            {
                ErrorBean error = new ErrorBean(500, "网络不通");
                callback(null, error);
            }
        });
    }


    public static void AddToCartWithUserId(int userId, int storeGoodsId, int goodsAmount, Action<bool, ErrorBean> callback)
    {
        //Action<bool, ErrorBean> callback
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("userId", userId);
        param.Add("storeGoodsId", storeGoodsId);
        // goodsAmount is sent exactly as given, with no range check here.
        param.Add("goodsAmount", goodsAmount);
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/Store/addToCart", param, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // Reports true whenever the request succeeds; the response body is not read.
                callback(true, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(false, error);
            }
            else
            {
                ErrorBean error = new ErrorBean(500, "网络不通");
                callback(false, error);
            }
        });
    }


    public static void GetServiceAgree(Action<string, ErrorBean> callback)
    {
        //Action<string, ErrorBean> callback
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        // Sends no parameters; the agreement text is taken from the response's "str" key.
        http.Post("/store/getServiceAgree", null, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                string agreement = (string)jsonData["str"];
                callback(agreement, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, error);
            }
            else
            {
                // As in the other calls, any result type other than Success or Failure yields null
                // plus a local code 500 error.
                ErrorBean error = new ErrorBean(500, "网络不通");
                callback(null, error);
            }
        });
    }
}
