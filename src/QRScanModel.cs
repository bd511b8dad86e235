/*
 * Thin wrappers over the server's code-scan, product and AR endpoints. Each one builds a parameter
 * dictionary, posts or uploads it, and turns the result type into a single callback call: on
 * success the parsed value with a null error, otherwise a default value with an ErrorBean. Scan,
 * GetBrandZoneIdByProduct and AdjustPredict split failure into a server error parsed from the
 * response and a local 500 error for any other result. ActiveToy and UploadARImage parse the
 * response as a server error for every non-success result.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using UnityEngine;

/// <summary>
/// 二维码扫描
/// </summary>
public class QRScanModel : BaseModel
{
    /// <summary>
    /// 扫描Code码
    /// </summary>
    /// <param name="content">Content.</param>
    /// <param name="callBack">Call back.</param>
    public static void Scan(string content, Action<QRScanBean, ErrorBean> callBack)
    {
        Dictionary<string, System.Object> dic = new Dictionary<string, System.Object>();
        dic.Add("content", content);
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        // Each call creates its own client instance, so calls do not share request state.
        http.Post("/code/scan", dic, (type, jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                var bean = SOLRIVANJsonUtils.Deserialize<QRScanBean>(jsonData);
                callBack(bean, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                var eBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, eBean);
            }
            else
            {
                // Covers any result type other than Success and Failure; no server body is parsed
                // here.
                var eBean = new ErrorBean(500, "网络不通");
                callBack(null, eBean);
            }
        });
    }

    /// <summary>
    /// 通过产品id获取款型id
    /// </summary>
    /// <param name="productId">产品id</param>
    /// <param name="callBack">CallBack</param>
    public static void GetBrandZoneIdByProduct(int productId, Action<int, ErrorBean> callBack)
    {
        Dictionary<string, System.Object> dic = new Dictionary<string, System.Object>();
        dic.Add("productId", productId);
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/product/getBrandZoneIdByProduct", dic, (type, jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // The success body is deserialized as a bare int, not as a bean.
                var bean = SOLRIVANJsonUtils.Deserialize<int>(jsonData);
                callBack(bean, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                var eBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                // 0 is passed as the id whenever there is an error, so callers must check the
                // ErrorBean instead of the id.
                callBack(0, eBean);
            }
            else
            {
                var eBean = new ErrorBean(500, "网络不通");
                callBack(0, eBean);
            }
        });
    }

    /// <summary>
    /// 激活玩具
    /// </summary>
    /// <param name="tCode">T code.</param>
    /// <param name="userId">User identifier.</param>
    /// <param name="callBack">Call back.</param>
    public static void ActiveToy(string tCode, int userId, Action<bool, int, ErrorBean> callBack)
    {
        Dictionary<string, System.Object> dic = new Dictionary<string, System.Object>();
        dic.Add("code", tCode);
        // Always sends property type 0.
        dic.Add("propertyType", 0);
        dic.Add("userId", userId);
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/user/activateGoods", dic, (type, jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // Reads activate and propertyId straight from the response JSON with explicit
                // casts.
                bool isActivate = (bool)jsonData["activate"];
                int propertyId = (int)jsonData["propertyId"];
                callBack(isActivate, propertyId, null);
            }
            else
            {
                var eBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                // -1 marks "no property" on every non-success result.
                callBack(false, -1, eBean);
            }
        });
    }

    /// <summary>
    /// AR识别图片
    /// </summary>
    public static void UploadARImage(byte[] b, Action<ARListBean<ARResultBean>, string, ErrorBean> callBack)
    {
        // Sends the raw image bytes through the static upload helper instead of a form dictionary.
        SOLRIVANCommonHttp.UploadImage("/upload/predict", b, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                ARListBean<ARResultBean> bean = SOLRIVANJsonUtils.Deserialize<ARListBean<ARResultBean>>(jsonData);
                // Passes both the parsed list and the response re-serialized as JSON text, so
                // callers can keep the raw result, including pid for AdjustPredict.
                callBack(bean, jsonData.ToJson(), null);
            }
            else
            {
                var eBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, string.Empty, eBean);
            }
        });
    }

    /// <summary>
    //AR识别调整接口
    /// </summary>
    /// <param name="pid">Pid.</param>
    /// <param name="goodsName">Goods name.</param>
    /// <param name="callback">Callback.</param>
    public static void AdjustPredict(string pid, string goodsName, Action<ErrorBean> callback)
    {
        Dictionary<string, System.Object> dic = new Dictionary<string, System.Object>();
        dic.Add("pid", pid);
        dic.Add("goodsName", goodsName);
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        // pid ties this correction to an earlier recognition result; success is reported as a null
        // error.
        http.Post("/toy/adjustPredict", dic, (type, jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                callback(null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                var eBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(eBean);
            }
            else
            {
                var eBean = new ErrorBean(500, "网络不通");
                callback(eBean);
            }
        });
    }
}
