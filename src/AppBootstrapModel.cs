/*
 * Posts the user id, app version code and stored channel to the bootstrap endpoint, and turns the
 * reply into either an AppBootstrapBean or an ErrorBean for the caller. In every branch one of the
 * two callback arguments is passed as null.
 */
using System.Collections.Generic;
using System;
using LitJson;
using AssemblyCSharp;
using UnityEngine;
public class AppBootstrapModel : MonoBehaviour
{
    public static void AppBootstrap(int userId, int versionCode, Action<AppBootstrapBean, ErrorBean> callback)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("userId", userId);
        param.Add("versionCode", versionCode);
        // The channel comes from the GetAppChannel preference and falls back to "1" when that
        // preference was never saved.
        var channel = PlayerPrefs.GetString("GetAppChannel", "1");
        param.Add("channel", channel);
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/app/bootstrap", param, (type, jsonData) =>
        {
            if (SOLRIVANCommonHttp.ResultType.Success == type)
            {
                AppBootstrapBean bean = SOLRIVANJsonUtils.Deserialize<AppBootstrapBean>(jsonData);
                // The parsed bean is stored on AppBootstrapManager before the callback runs, so
                // the callback can already read it from there.
                AppBootstrapManager.Instance.bootstrapData = bean;
                callback(bean, null);
            }
            else if (SOLRIVANCommonHttp.ResultType.Failure == type)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, errorBean);
            }
            else
            {
                // Any result type other than Success or Failure is reported as a locally built
                // error with code 500.
                ErrorBean errorBean = new ErrorBean(500, "网络不通");
                callback(null, errorBean);
            }
        });
    }
}
