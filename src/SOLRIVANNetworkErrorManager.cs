/*
 * Turns server error replies into ErrorBean objects and supplies a table of messages for known
 * error codes.
 */
using System.Collections.Generic;
using LitJson;
using AssemblyCSharp;

public class SOLRIVANNetworkErrorManager
{
    public SOLRIVANNetworkErrorManager()
    {
    }

    /// <summary>
    /// Builds a new dictionary on each call, so callers may change it freely.
    /// </summary>
    public static Dictionary<int , string> ErrorDictionary() {
        Dictionary<int, string> d = new Dictionary<int, string>();
        d.Add(500, "未知错误");
        d.Add(NetworkCode.UserNOtExist, "账号不存在");
        d.Add(NetworkCode.PasswordErr, "密码错误");
        d.Add(NetworkCode.AccountAndPwdEmpty, "账号或密码为空");
        d.Add(NetworkCode.NeedQQLogin, "需用QQ登录");
        return d;
    }

    public static ErrorBean CreateErrorBean(JsonData jsonData) {
        ErrorBean err = null;
        // A reply without a state object, such as a non-object JSON value, is reported as code 404
        // with a not-found message.
        if (jsonData.IsObject && jsonData.ContainsKey("state")) {
            JsonData data = jsonData["state"];
            int errorCode = (int)data["code"];
            err = new ErrorBean(errorCode, (string)data["msg"]);
        }else {
            // API 不存在
            err = new ErrorBean(404, "API 不存在");
        }
        return err;
    }
}
