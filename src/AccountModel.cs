/*
 * Wraps the account endpoints as static calls. Each one posts a parameter dictionary through a
 * fresh HTTP request object and reports through a callback that takes a result and an ErrorBean.
 * Every method maps the outcome the same way: Success turns the JSON into a value and passes a
 * null error, Failure builds the error from the returned JSON, and any other result type yields a
 * local ErrorBean with code 500 and a fixed message. On failure the data argument is null, except
 * in ModifyPassword, which reports false.
 */
using AssemblyCSharp;
using LitJson;
using System;
using System.Collections.Generic;

/// <summary>
/// 用户帐号信息
/// </summary>
public class AccountModel : BaseModel
{
    /// <summary>
    /// <para>启动游戏初始化操作</para>
    /// </summary>
    public static void SetUp(int systemType, string systemVersion, string deviceId, string phoneModel, Action<SetUpBean, ErrorBean> callBack)
    {
        // The keys here are the parameter names posted to /app/setup.
        Dictionary<string, object> para = new Dictionary<string, object>();
        //系统类型：1、android；2、ios
        para.Add("systemType", systemType);
        para.Add("systemVersion", systemVersion);
        para.Add("deviceId", deviceId);
        para.Add("phoneModel", phoneModel);

        SOLRIVANCommonHttp request = new SOLRIVANCommonHttp();
        // callBack is only ever invoked from inside this completion lambda, and exactly once per
        // outcome branch.
        request.Post("/app/setup", para, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // The JsonData is serialised back to a string and then mapped onto SetUpBean by
                // LitJson's JsonMapper, which matches response keys to member names.
                string json = jsonData.ToJson();
                SetUpBean bean = JsonMapper.ToObject<SetUpBean>(json);
                callBack(bean, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                // For Failure, the ErrorBean is built by the shared error manager from the
                // returned JSON rather than created locally.
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, error);
            }
            else
            {
                // Any result type other than Success or Failure reads no response data. It reports
                // code 500 with a fixed message.
                ErrorBean error = new ErrorBean(500, "网络不通");
                callBack(null, error);
            }
        });
    }

    /// <summary>
    /// 自动登录
    /// </summary>
    public static void Login(string account, string password, string jiguangRegId, Action<UserInfo, ErrorBean> callback)
    {
        Dictionary<string, object> para = new Dictionary<string, object>();
        para.Add("account", account);
        para.Add("password", password);
        // PlayerPrefs.GetString returns an empty string for a missing key, and the length test
        // below catches that case.
        string registrationId = UnityEngine.PlayerPrefs.GetString("KeyJpushRegistrationId");
        if (registrationId == null || registrationId.Length == 0)
        {
            // A fixed fallback replaces an empty stored id, so the posted field is never blank.
            registrationId = "misafen";
        }
        para.Add("jiguangRegId", registrationId);
        // The saved sessionId is sent along with the request, or an empty string when none has
        // been stored.
        para.Add("sessionId", UnityEngine.PlayerPrefs.GetString("sessionId", string.Empty));

        SOLRIVANCommonHttp request = new SOLRIVANCommonHttp();
        // The login posts to /user/switchAccount, and a successful reply is mapped onto UserInfo.
        request.Post("/user/switchAccount", para, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                string json = jsonData.ToJson();
                // JsonMapper sets only the members whose names appear in the reply. Any other
                // member, such as the isQQLogin field, keeps its default.
                UserInfo userInfo = JsonMapper.ToObject<UserInfo>(json);

                callback(userInfo, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, error);
            }
            else
            {
                ErrorBean error = new ErrorBean(500, "网络不通");
                callback(null, error);
            }
        });
    }

    /// <summary>
    /// 根据User Id获取User信息
    /// </summary>
    public static void GetUserInfo(int userId, Action<UserInfo, ErrorBean> callBack)
    {
        Dictionary<string, object> para = new Dictionary<string, object>();
        // Only the user id is posted, and the whole successful reply becomes the UserInfo.
        para.Add("userId", userId);

        SOLRIVANCommonHttp request = new SOLRIVANCommonHttp();
        request.Post("/user/get", para, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                string json = jsonData.ToJson();
                UserInfo user = JsonMapper.ToObject<UserInfo>(json);
                callBack(user, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, error);
            }
            else
            {
                ErrorBean error = new ErrorBean(500, "网络不通");
                callBack(null, error);
            }
        });
    }

    /// <summary>
    /// 第三方登陆的回调，或者快速登陆的回调，查看用户是否已经在平台注册
    /// </summary>
    /// <param name="openId">Open标识</param>
    /// <param name="token">授权Token</param>
    /// <param name="nickName">昵称</param>
    /// <param name="expireIn">授权过期时间戳, 1484534765983</param>
    public static void LoginByRegedQQ(string openId, string token, string nickName, long expireIn, string jiguangRegId, string acatarUrl, Action<UserInfo, ErrorBean> callBack)
    {
        Dictionary<string, object> para = new Dictionary<string, object>();
        para.Add("openId", openId);
        para.Add("token", token);
        para.Add("nickName", nickName);
        para.Add("expireIn", expireIn);
        // The same registration-id lookup and fallback as in Login is repeated here.
        string registrationId = UnityEngine.PlayerPrefs.GetString("KeyJpushRegistrationId");
        if (registrationId == null || registrationId.Length == 0)
        {
            registrationId = "misafen";
        }
        para.Add("jiguangRegId", registrationId);
        // The value is posted under the key avatarUrl.
        para.Add("avatarUrl", acatarUrl);
        SOLRIVANCommonHttp request = new SOLRIVANCommonHttp();
        // The third-party identity is posted to /user/loginByRegedQQ, and the caller receives the
        // resulting UserInfo.
        request.Post("/user/loginByRegedQQ", para, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                string json = jsonData.ToJson();
                UserInfo userInfo = JsonMapper.ToObject<UserInfo>(json);
                callBack(userInfo, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, error);
            }
            else
            {
                ErrorBean error = new ErrorBean(500, "网络不通");
                callBack(null, error);
            }
        });
    }

    /// <summary>
    /// 补充用户密码
    /// </summary>
    public static void CompleteReg(int userId, string account, string password, Action<UserInfo, ErrorBean> callBack)
    {
        Dictionary<string, object> para = new Dictionary<string, object>();
        para.Add("userId", userId);
        para.Add("account", account);
        para.Add("password", password);

        SOLRIVANCommonHttp request = new SOLRIVANCommonHttp();
        // The account and password are attached to an existing userId, and the server's updated
        // UserInfo is returned.
        request.Post("/user/completeReg", para, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                string json = jsonData.ToJson();
                UserInfo userInfo = JsonMapper.ToObject<UserInfo>(json);
                callBack(userInfo, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, error);
            }
            else
            {
                ErrorBean error = new ErrorBean(500, "网络不通");
                callBack(null, error);
            }
        });
    }

    /// <summary>
    /// QQ第一次登陆后，补充账号信息
    /// </summary>
    /// <param name="userId">账户Id</param>
    /// <param name="openId">Open标识</param>
    /// <param name="token">授权Token</param>
    /// <param name="nickName">昵称</param>
    /// <param name="expireIn">授权过期时间戳, 1484534765983</param>
    public static void CompleteRegByQQ(int userId, string openId, string token, string nickName, long expireIn, string avatarUrl, string jiguangRegId, Action<UserInfo, ErrorBean> callBack)
    {
        Dictionary<string, object> para = new Dictionary<string, object>();
        para.Add("userId", userId);
        para.Add("openId", openId);
        para.Add("token", token);
        para.Add("nickName", nickName);
        para.Add("expireIn", expireIn);
        para.Add("avatarUrl", avatarUrl);
        // The registration id is looked up from PlayerPrefs again, with the same fallback when it
        // is empty.
        string registrationId = UnityEngine.PlayerPrefs.GetString("KeyJpushRegistrationId");
        if (registrationId == null || registrationId.Length == 0)
        {
            registrationId = "misafen";
        }
        para.Add("jiguangRegId", registrationId);

        SOLRIVANCommonHttp request = new SOLRIVANCommonHttp();
        // The third-party identity, avatar and registration id are bound to userId, and a
        // successful reply is mapped onto UserInfo.
        request.Post("/user/completeRegByQQ", para, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                string json = jsonData.ToJson();
                UserInfo userInfo = JsonMapper.ToObject<UserInfo>(json);
                callBack(userInfo, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, error);
            }
            else
            {
                ErrorBean error = new ErrorBean(500, "网络不通");
                callBack(null, error);
            }
        });
    }

    /// <summary>
    /// 修改密码
    /// </summary>
    public static void ModifyPassword(int userId, string oldPwd, string newPwd, Action<bool, ErrorBean> callBack)
    {
        Dictionary<string, object> para = new Dictionary<string, object>();
        para.Add("userId", userId);
        para.Add("oldPwd", oldPwd);
        para.Add("newPwd", newPwd);

        SOLRIVANCommonHttp request = new SOLRIVANCommonHttp();
        // The new password is posted alongside the old one for the given user.
        request.Post("/user/modifyPwd", para, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // Success carries no data here: the callback gets true and the response body is
                // not read.
                callBack(true, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                // Unlike the other calls, failure still reports a value, false, together with the
                // error.
                callBack(false, error);
            }
            else
            {
                ErrorBean error = new ErrorBean(500, "网络不通");
                callBack(false, error);
            }
        });
    }

    /// <summary>
    /// 获取重置密码时的密码提示
    /// </summary>
    public static void GetPwdTips(string account, Action<string, ErrorBean> callBack)
    {
        Dictionary<string, object> para = new Dictionary<string, object>();
        para.Add("account", account);

        SOLRIVANCommonHttp request = new SOLRIVANCommonHttp();
        request.Post("/user/getPwdTips", para, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // Success reads only the tips key, converted to a string through LitJson's
                // explicit cast. Any other keys in the reply are ignored.
                string pwdTips = (string)jsonData["tips"];
                callBack(pwdTips, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, error);
            }
            else
            {
                ErrorBean error = new ErrorBean(500, "网络不通");
                callBack(null, error);
            }
        });
    }

    /// <summary>
    /// 注册账户
    /// </summary>
    public static void Register(string account, string password, Action<SetUpBean, ErrorBean> callBack)
    {
        Dictionary<string, object> para = new Dictionary<string, object>();
        para.Add("account", account);
        para.Add("password", password);

        SOLRIVANCommonHttp request = new SOLRIVANCommonHttp();
        request.Post("/user/register", para, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // Register deserialises directly from JsonData through the shared JSON utility
                // instead of going through a string, and it returns a SetUpBean rather than a
                // UserInfo.
                SetUpBean setup = SOLRIVANJsonUtils.Deserialize<SetUpBean>(jsonData);
                callBack(setup, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, error);
            }
            else
            {
                ErrorBean error = new ErrorBean(500, "网络不通");
                callBack(null, error);
            }
        });
    }

    /// <summary>
    /// 获取默认头像
    /// </summary>
    /// <param name="callBack"></param>
    public static void GetDefaultAvatars(Action<AvatarsBean, ErrorBean> callBack)
    {
        SOLRIVANCommonHttp request = new SOLRIVANCommonHttp();
        // An empty parameter dictionary is posted.
        request.Post("/user/getDefaultAvatars", new Dictionary<string, object>(), (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // The reply is mapped onto AvatarsBean by the same utility that Register uses.
                AvatarsBean avatars = SOLRIVANJsonUtils.Deserialize<AvatarsBean>(jsonData);
                callBack(avatars, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, error);
            }
            else
            {
                ErrorBean error = new ErrorBean(500, "网络不通");
                callBack(null, error);
            }
        });
    }

    /// <summary>
    /// 保存头像
    /// </summary>
    public static void SetAvatar(int userId, string avatarUrl, Action<object, ErrorBean> callBack)
    {
        Dictionary<string, object> para = new Dictionary<string, object>();
        para.Add("userId", userId);
        para.Add("avatarUrl", avatarUrl);
         
        SOLRIVANCommonHttp request = new SOLRIVANCommonHttp();
        request.Post("/user/setAvatar", para, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // Success passes the raw JsonData through as an object, leaving its interpretation
                // to the caller.
                callBack(jsonData, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, error);
            }
            else
            {
                ErrorBean error = new ErrorBean(500, "网络不通");
                callBack(null, error);
            }
        });
    }

    /// <summary>
    /// 刷新sessionId（使用userId获取sessionId）
    /// </summary>
    public static void RefreshSeesionId(int userId, Action<string, ErrorBean> callBack)
    {
        Dictionary<string, object> para = new Dictionary<string, object>();
        para.Add("userId", userId);

        SOLRIVANCommonHttp request = new SOLRIVANCommonHttp();
        // The session refresh posts to /user/loginByUserId and takes only the sessionId string
        // from the reply. Nothing is saved here, so storing it is the caller's job.
        request.Post("/user/loginByUserId", para, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                string sessionId = (string)jsonData["sessionId"];
                callBack(sessionId, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callBack(null, error);
            }
            else
            {
                ErrorBean error = new ErrorBean(500, "网络不通");
                callBack(null, error);
            }
        });
    }
}
