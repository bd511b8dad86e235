/*
 * Wraps the store's order endpoints as static calls. Each call builds a parameter dictionary,
 * posts it through a new SOLRIVANCommonHttp and reports through a callback. On Success the
 * response is read either as its boolean flag or deserialized whole into a bean. On Failure an
 * ErrorBean is built from the response and passed with false or null. A result type other than
 * Success or Failure reaches neither branch, so the callback is not called. The methods share no
 * state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using LitJson;
using AssemblyCSharp;
public class OrderModel : BaseModel
{
    /// <summary>
    /// Asks the server to cancel orderCode for userId. The callback gets the response's flag, or
    /// false together with an ErrorBean.
    /// </summary>
    public static void CancleOrder(int userId,string orderCode, Action<bool, ErrorBean> callBack)
    {
        Dictionary<string, object> Params = new Dictionary<string, object>();
        Params.Add("userId", userId);
        Params.Add("orderCode", orderCode);
        SOLRIVANCommonHttp solrivanCommonHttp = new SOLRIVANCommonHttp();
        solrivanCommonHttp.Post("/store/cancelOrder", Params, delegate (SOLRIVANCommonHttp.ResultType type, JsonData jsonData)
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // The cast needs flag to be a JSON boolean. With a missing or differently typed
                // flag this line throws and callBack is never reached.
                bool result = (bool)jsonData["flag"];
                callBack(result, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(false, errorBean);
            }
        });
    }
    /// <summary>
    /// Sends an order's delivery address as nine form fields, and forwards id unchanged next to
    /// them; the result is read from the same flag as in CancleOrder.
    /// </summary>
    public static void ConfirmOrderAddress(int userId,
                                           string orderCode,
                                           string province,
                                           string city,
                                           string district,
                                           string address,
                                           string phone,
                                           string contact,
                                           int id,
                                           Action<bool, ErrorBean> callBack)
    {
        // Dictionary.Add throws on a repeated key, so each parameter name may appear only once.
        Dictionary<string, object> Params = new Dictionary<string, object>();
        Params.Add("userId", userId);
        Params.Add("orderCode",orderCode);
        Params.Add("province", province);
        Params.Add("city", city);
        Params.Add("district", district);
        Params.Add("address", address);
        Params.Add("phone", phone);
        Params.Add("contact", contact);
        Params.Add("id", id);
        SOLRIVANCommonHttp solrivanCommonHttp = new SOLRIVANCommonHttp();
        solrivanCommonHttp.Post("/store/confirmOrderAddress", Params, delegate (SOLRIVANCommonHttp.ResultType type, JsonData jsonData)
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                bool result = (bool)jsonData["flag"];
                callBack(result, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(false, errorBean);
            }
        });
    }
    /// <summary>
    /// Fetches the address reminder for userId as an OrderPayHintBean. On failure the bean is null
    /// and the ErrorBean is set, so callers should check the error before reading the bean.
    /// </summary>
    public static void FillOrderAddressWarn(int userId, Action<OrderPayHintBean, ErrorBean> callBack)
    {
        Dictionary<string, object> Params = new Dictionary<string, object>();
        Params.Add("userId", userId);
        SOLRIVANCommonHttp solrivanCommonHttp = new SOLRIVANCommonHttp();
        solrivanCommonHttp.Post("/store/fillOrderAddressWarn", Params, delegate (SOLRIVANCommonHttp.ResultType type, JsonData jsonData)
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // The whole jsonData goes to the deserializer, not a nested entry.
                OrderPayHintBean bean = SOLRIVANJsonUtils.Deserialize<OrderPayHintBean>(jsonData);
                callBack(bean, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, errorBean);
            }
        });
    }

    /// <summary>
    /// Loads one order's details by userId and orderCode, with the same split as the other bean
    /// calls: a bean and null on Success, or null and an ErrorBean on Failure.
    /// </summary>
    public static void GetOrderDetail(int userId, string orderCode, Action<GetOrderDetailBean, ErrorBean> callBack)
    {
        Dictionary<string, object> Params = new Dictionary<string, object>();
        Params.Add("userId", userId);
        Params.Add("orderCode", orderCode);
        SOLRIVANCommonHttp solrivanCommonHttp = new SOLRIVANCommonHttp();
        solrivanCommonHttp.Post("/store/getOrderDetail", Params, delegate (SOLRIVANCommonHttp.ResultType type, JsonData jsonData)
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                GetOrderDetailBean result = SOLRIVANJsonUtils.Deserialize<GetOrderDetailBean>(jsonData);
                callBack(result, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, errorBean);
            }
        });
    }
    /// <summary>
    /// Gets the unpaid-order reminder as a StoreOrderFormDto and sends only userId.
    /// </summary>
    public static void GetPayOrderWarn(int userId, Action<StoreOrderFormDto, ErrorBean> callBack)
    {
        Dictionary<string, object> Params = new Dictionary<string, object>();
        Params.Add("userId", userId);
        SOLRIVANCommonHttp solrivanCommonHttp = new SOLRIVANCommonHttp();
        solrivanCommonHttp.Post("/store/getPayOrderWarn", Params, delegate (SOLRIVANCommonHttp.ResultType type, JsonData jsonData)
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                StoreOrderFormDto result = SOLRIVANJsonUtils.Deserialize<StoreOrderFormDto>(jsonData);
                callBack(result, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, errorBean);
            }
        });
    }
    /// <summary>
    /// 已支付前的接口
    /// </summary>
    public static void GetPendingPayOrderList(int userId, Action<OrderHistoryBean, ErrorBean> callBack)
    {
        // The pending-payment orders for userId come back wrapped in a single OrderHistoryBean,
        // not as a list.
        Dictionary<string, object> Params = new Dictionary<string, object>();
        Params.Add("userId", userId);
        SOLRIVANCommonHttp solrivanCommonHttp = new SOLRIVANCommonHttp();
        solrivanCommonHttp.Post("/store/getPendingPayOrderList", Params, delegate (SOLRIVANCommonHttp.ResultType type, JsonData jsonData)
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                OrderHistoryBean bean = SOLRIVANJsonUtils.Deserialize<OrderHistoryBean>(jsonData);
                callBack(bean, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, errorBean);
            }
        });
    }

    /// <summary>
    /// Fetches a SceneWarnBean, the same type that SceneWarnDialog.InitDialogAlert takes for its
    /// pay and address buttons.
    /// </summary>
    public static void GetSceneWarn(int userId, Action<SceneWarnBean, ErrorBean> callBack)
    {
        Dictionary<string, object> Params = new Dictionary<string, object>();
        Params.Add("userId", userId);
        SOLRIVANCommonHttp solrivanCommonHttp = new SOLRIVANCommonHttp();
        solrivanCommonHttp.Post("/store/getSceneWarn", Params, delegate (SOLRIVANCommonHttp.ResultType type, JsonData jsonData)
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                SceneWarnBean bean = SOLRIVANJsonUtils.Deserialize<SceneWarnBean>(jsonData);
                callBack(bean, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                // The callback then gets a null bean, so a caller must not dereference it when the
                // ErrorBean is set.
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, errorBean);
            }
        });
    }
}
