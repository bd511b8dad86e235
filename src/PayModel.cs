/*
 * Wraps three store and payment requests, each posting a dictionary of parameters through
 * SOLRIVANCommonHttp and answering through a callback. CreateOrder sends the buyer, address, total
 * price and goods list, and returns the new order code. GetWechatPaymentOrder returns the
 * deserialized payment parameters for an order code and pay type. CheckPayOrder reports whether an
 * order has been paid. On a failure result each one passes an ErrorBean built from the response,
 * together with null or false.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using LitJson;

public class PayModel:BaseModel
{

    public static void CreateOrder(int userId, int receivingAddressId, decimal totalPrice, List<OrderParamBean> storeGoodsList,Action<string,ErrorBean> callback)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("userId", userId);
        dic.Add("receivingAddressId", receivingAddressId);
        dic.Add("totalPrice", totalPrice);
        // Each entry of the goods list is an OrderParamBean pairing a goods id with an amount.
        dic.Add("storeGoodsList", storeGoodsList);
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/store/createOrder", dic, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // The response must carry orderCode, and the explicit cast expects it to be a JSON
                // string.
                string orderCode = (string)jsonData["orderCode"];
                callback(orderCode, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean err = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null,err);
            }
        });
    }

    public static void GetWechatPaymentOrder(int userId, string orderCode, string payType, Action<PayParamBean,ErrorBean> callback)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("userId", userId);
        dic.Add("orderCode", orderCode);
        dic.Add("payType", payType);
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/pay/wechatPaymentOrder", dic, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // PayParamBean carries the fields a WeChat app payment needs, such as appid,
                // partnerid, prepayid, noncestr, timestamp, package and sign.
                PayParamBean payParamModel = SOLRIVANJsonUtils.Deserialize<PayParamBean>(jsonData);
                callback(payParamModel,null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean err = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, err);
            }
        });
    }

    public static void CheckPayOrder(int userId, string orderCode, Action<bool, ErrorBean> callback)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("userId", userId);
        dic.Add("orderCode", orderCode);
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/store/checkPayOrder", dic, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // The explicit cast expects ispay to be a JSON boolean.
                bool ispay = (bool)jsonData["ispay"];
                callback(ispay, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean err = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                // A failed request also reports false, so callers must check the error to tell a
                // failed check from an unpaid order.
                callback(false, err);
            }
        });
    }
}
