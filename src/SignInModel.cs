/*
 * Makes the two monthly sign-in server calls, each posting the user id and turning the outcome
 * into one callback: parsed data, an error bean built from the server reply, or a local 500 error
 * for any other result type. The reward list is adjusted on the client before it is returned.
 * Signed entries are flagged, the list is trimmed to the days of the current month, and the first
 * unsigned entry is marked as the next day.
 */
using UnityEngine;
using AssemblyCSharp;
using System.Collections.Generic;
using System;
using LitJson;

public class SignInModel : BaseModel {

    public static void SignIn(int userId, Action<bool, ErrorBean> callback)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("userId", userId);
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/sign/byMonth", dict, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // succ must be a JSON boolean for this cast.
                bool succ = (bool)jsonData["succ"];
                callback(succ, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean (jsonData);
                callback (false, errorBean);
            }
            else
            {
                // Any result type other than success or failure is reported as code 500 with a
                // fixed message.
                ErrorBean error = new ErrorBean(500, "网络不通");
                callback (false, error);
            }
        }
        );
    }

    public static void SignRewardList(int userId, Action<SignInBean, ErrorBean> callback)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("userId", userId);
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/sign/getMonthRewardList", dict, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) =>
            {
                if(type == SOLRIVANCommonHttp.ResultType.Success)
                {
                    SignInBean signBean = AssemblyCSharp.SOLRIVANJsonUtils.Deserialize<SignInBean> (jsonData);
                    if (signBean != null)
                    {

                        // The first days entries are flagged; days 3 marks entries 0, 1 and 2.
                        for (int i = 0; i < signBean.days; i++)
                        {
                            signBean.rewardList[i].items[0].isSigned = true;
                        }
						int daysInMonth = GetDays();
                        // Trims up to three surplus entries; for example, 31 entries in a 28-day
                        // month gives a difference of 3, and RemoveRange(28, 3) drops entries 28
                        // to 30. Other differences leave the list as it is.
                        if (signBean.rewardList.Count - daysInMonth == 1)
                        {
                            signBean.rewardList.RemoveAt(signBean.rewardList.Count - 1);
                        } else if(signBean.rewardList.Count - daysInMonth == 2){
							signBean.rewardList.RemoveAt(signBean.rewardList.Count - 1);
							signBean.rewardList.RemoveAt(signBean.rewardList.Count - 1);
						} else if(signBean.rewardList.Count - daysInMonth == 3){
							signBean.rewardList.RemoveRange(daysInMonth, 3);
						}
						// When every entry is signed, none gets the next-day mark.
						if(signBean.days < signBean.rewardList.Count){
							signBean.rewardList [signBean.days].items [0].isNextDay = true;
						}
                        callback(signBean, null);
                    }
                    else
                    {
                        // With both arguments null, SignInCtr neither loads data nor logs an
                        // error.
                        callback(null, null);
                    }
                }
                else if(type == SOLRIVANCommonHttp.ResultType.Failure)
                {
                    ErrorBean errorBean= SOLRIVANNetworkErrorManager.CreateErrorBean (jsonData);
                    callback(null, errorBean);
                }
                else
                {
                    ErrorBean error = new ErrorBean(500, "网络不通");
                    callback(null, error);
                }
            }
        );
    }
	/// <summary>
	/// Days in the device's current month; February gives 29 in a leap year and 28 otherwise.
	/// </summary>
	private static int GetDays(){
		int month = System.DateTime.Now.Month;
		if(month == 1 || month == 3 || month == 5 || month == 7 || month == 8 || month == 10 || month == 12){
			return 31;
		}else if(month == 2){
			return System.DateTime.IsLeapYear(System.DateTime.Now.Year) ? 29 : 28;
		}else{
			return 30;
		}
	}

}
