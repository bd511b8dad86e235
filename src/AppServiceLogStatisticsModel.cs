/*
 * Sends a statistics event by posting an action and up to three values to /misc/stat, then turns
 * the HTTP result into a success flag or an error object built from the response.
 */
using System.Collections.Generic;
using AssemblyCSharp;


public class AppServiceLogStatisticsModel {
	/// <summary>
	/// 统计上报
	/// </summary>
	public static void LogStatistics(string act, string v1, string v2,string v3, System.Action<bool, ErrorBean> callBack) {
		// Null or empty arguments are left out of the body, not sent as blank keys; e.g. act
		// "open", v1 "a" and the rest empty gives only action and v1.
		Dictionary<string, object> bodyDict = new Dictionary<string, object>();
		if (!string.IsNullOrEmpty(act)) {
			bodyDict.Add("action", act);
		}
		if (!string.IsNullOrEmpty(v1)) {
			bodyDict.Add("v1", v1);
		}
		if (!string.IsNullOrEmpty(v2)) {
			bodyDict.Add("v2", v2);
		}
		if (!string.IsNullOrEmpty(v3)) {
			bodyDict.Add("v3", v3);
		}

		SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
		http.Post("/misc/stat", bodyDict,
		    (SOLRIVANCommonHttp.ResultType type, LitJson.JsonData jsonData) => {
			// Only Success and Failure reach the callback; any other result type leaves it
			// uncalled.
			if (type == SOLRIVANCommonHttp.ResultType.Success) {
				callBack(true, null);
			} else if (type == SOLRIVANCommonHttp.ResultType.Failure) {
				ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
				callBack(false, errorBean);
			}
		});
	}
}
