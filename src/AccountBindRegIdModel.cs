/*
 * Posts a user id and a push registration id to "/user/bindRegId" to link them on the server,
 * logging both values before the request is sent.
 */
using System.Collections.Generic;
using UnityEngine;
/**
 * 极光推送绑定
 **/ 
public class AccountBindRegIdModel : BaseModel
{
    public static void AccountBindRegId(int userId, string jiguangRegId) {
        Dictionary<string, object> paramsDic = new Dictionary<string, object>();
        paramsDic.Add("jiguangRegId", jiguangRegId);
        paramsDic.Add("userId", userId);

        Debug.Log("JPush用户注册成功 :" + "userId=" + userId + ",regId=" + jiguangRegId);

        AssemblyCSharp.SOLRIVANCommonHttp sHttp = new AssemblyCSharp.SOLRIVANCommonHttp();
        // The reply body is ignored and non-success results are dropped, so a caller never learns
        // whether the binding failed.
        sHttp.Post("/user/bindRegId", paramsDic, (AssemblyCSharp.SOLRIVANCommonHttp.ResultType type, LitJson.JsonData jsonData) =>
        {
            if (type == AssemblyCSharp.SOLRIVANCommonHttp.ResultType.Success)
            {
                Debug.Log("绑定激光id成功");
            }
        });
    }
}
