/*
 * Requests the SKU version list from the server and hands the caller either a parsed
 * SkuVersionList or an ErrorBean. Server failures are turned into an ErrorBean by the network
 * error manager, and any other outcome becomes a local error with code 500.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using AssemblyCSharp;
using UnityEngine.Networking;
using QRCode;
using UnityEngine.UI;

public class AssetBundlVersionModel : BaseModel
{
    public static void GetAssetBundlVersion(Action<SkuVersionList, ErrorBean> callback)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        // The list parameter is always sent empty from here.
        param.Add("list", new List<string>());
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/SkuVersion/getSkuList", param, (type, jsonData) =>
        {
            if (SOLRIVANCommonHttp.ResultType.Success == type)
            {
                SkuVersionList bean = SOLRIVANJsonUtils.Deserialize<SkuVersionList>(jsonData);
                callback(bean, null);
            }
            else if (SOLRIVANCommonHttp.ResultType.Failure == type)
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
