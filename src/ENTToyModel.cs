/*
 * Static network calls for toy data. Each builds form fields, posts them with SOLRIVANCommonHttp
 * and hands the callback either a result or an error, with the other argument null. Success
 * deserializes the JSON. Failure builds the error from the response body. Any other result type
 * gets a locally made 500 error with a network-unreachable message. Some methods pass the whole
 * ListBean wrapper, and others pass only its list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using MisaFen.UI;
using AssemblyCSharp;

public class ENTToyModel : BaseModel
{
    /// <summary>
    /// Hands the caller the whole ListBean wrapper, so paging fields stay available along with the
    /// list.
    /// </summary>
    public static void GetRecommendToy(int page, int pageSize, Action<ListBean<ENTToyBean>, ErrorBean> callback)
    {
        Dictionary<string, object> formData = new Dictionary<string, object>();
        formData.Add("page", page);
        formData.Add("pageSize", pageSize);
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/toy/getRecommend", formData, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                ListBean<ENTToyBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<ENTToyBean>>(jsonData);
                callback(listBean, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                // Failure carries a server reply, so the error bean is built from that JSON.
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, errorBean);
            }
            else
            {
                // Neither Success nor Failure means there was no usable reply, so jsonData is not
                // read and a fixed 500 error is made here.
                ErrorBean errorBean = new ErrorBean(500, "网络不通");
                callback(null, errorBean);
            }
        });
    }
    /// <summary>
    /// Same request and reply handling as GetRecommendToy, against the hot-toy path.
    /// </summary>
    public static void GetHotToy(int page, int pageSize, Action<ListBean<ENTToyBean>, ErrorBean> callback)
    {
        Dictionary<string, object> formData = new Dictionary<string, object>();
        formData.Add("page", page);
        formData.Add("pageSize", pageSize);
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/toy/getHot", formData, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                ListBean<ENTToyBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<ENTToyBean>>(jsonData);
                callback(listBean, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, errorBean);
            }
            else
            {
                ErrorBean errorBean = new ErrorBean(500, "网络不通");
                callback(null, errorBean);
            }
        });
    }
    /// <summary>
    /// Sends an empty form and passes on only listBean.list, so callers such as ENTToyCtrl.LoadData
    /// receive a plain List.
    /// </summary>
    public static void GetToyList(Action<List<ENTToyProductBean>, ErrorBean> callback)
    {
        Dictionary<string, object> formData = new Dictionary<string, object>();
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/product/getIpList", formData, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                ListBean<ENTToyProductBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<ENTToyProductBean>>(jsonData);
                callback(listBean.list, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, errorBean);
            }
            else
            {
                ErrorBean errorBean = new ErrorBean(500, "网络不通");
                callback(null, errorBean);
            }
        });
    }
    public static void GetToyListByIp(int ipId,int skuId, Action<List<ENTToyBean>, ErrorBean> callback)
    {
        Dictionary<string, object> formData = new Dictionary<string, object>();
        formData.Add("ipId", ipId);
          // skuId is added only when positive. With 0, as ENTToyCtrl passes, the request is
          // filtered by ipId alone.
          if (skuId > 0)
          {
             formData.Add("skuId", skuId);
          }
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/toy/getToyListByIp", formData, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                ListBean<ENTToyBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<ENTToyBean>>(jsonData);
                // As in GetToyList, only the inner list reaches the callback.
                callback(listBean.list, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, errorBean);
            }
            else
            {
                ErrorBean errorBean = new ErrorBean(500, "网络不通");
                callback(null, errorBean);
            }
        });
    }
    /// <summary>
    /// Returns a single RecToyBean for the given content rather than a list; both ids are sent as
    /// given.
    /// </summary>
    public static void GetRecToy(int contentType,int contentId, Action<RecToyBean, ErrorBean> callback)
    {
        Dictionary<string, object> formData = new Dictionary<string, object>();
        formData.Add("contentType", contentType);
        formData.Add("contentId", contentId);
     
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/toy/getRecToy", formData, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                RecToyBean bean = SOLRIVANJsonUtils.Deserialize<RecToyBean>(jsonData);
                callback(bean, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, errorBean);
            }
            else
            {
                ErrorBean errorBean = new ErrorBean(500, "网络不通");
                callback(null, errorBean);
            }
        });
    }
    /// <summary>
    /// Posts only the user id and returns one GuessToyBean on success.
    /// </summary>
    public static void GuessBuy(int userId, Action<GuessToyBean, ErrorBean> callback)
    {
        Dictionary<string, object> formData = new Dictionary<string, object>();
        formData.Add("userId", userId);
     
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/toy/guessBuy", formData, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                GuessToyBean bean = SOLRIVANJsonUtils.Deserialize<GuessToyBean>(jsonData);
                callback(bean, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, errorBean);
            }
            else
            {
                ErrorBean errorBean = new ErrorBean(500, "网络不通");
                callback(null, errorBean);
            }
        });
    }



} 
