/*
 * This is the Android counterpart of IOSConn. A lazily created singleton that persists across
 * scenes calls loginQQ, loginWeiXin or logoutQQ on the current Unity activity, passing its
 * GameObject name and a callback method name so the Java side can send the result back as a
 * string. "cancel" or "error" become a failed callback with empty strings, and anything else is
 * parsed as JSON into the eight GetUserInfoDelegate arguments. One stored delegate serves both
 * login kinds, so a newer request replaces an older one.
 */
using UnityEngine;
using System;
/**
 *
 * 安卓登陆接口
 **/ 
public class JavaConn : MonoBehaviour
{
    static JavaConn instance;
    internal static JavaConn Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("JavaConn");
                GameObject.DontDestroyOnLoad(go);
                instance = go.AddComponent<JavaConn>();
            }
            return instance;
        }
    }

    AndroidJavaObject jo;
    AndroidJavaObject JO
    {
        get
        {
            // The activity is fetched once from UnityPlayer.currentActivity and cached for the
            // component's lifetime.
            if (jo == null)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return jo;
        }
    }

    AccountManager.GetUserInfoDelegate GetUserInfoCallback;

    private void OnDestroy()
    {
        instance = null;
    }

    internal void GetUserInfoFromQQ(AccountManager.GetUserInfoDelegate Callback)
    {
        GetUserInfoCallback = Callback;
        JO.Call("loginQQ", gameObject.name, "GetUserInfoFromQQCallback");
    }

    private void GetUserInfoFromQQCallback(string msg)
    {
        Debug.Log("登录成功信息" + msg);
        if (GetUserInfoCallback != null)
        {
            // 拉取信息失败了
            if ("cancel".Equals(msg) || "error".Equals(msg))
            {
                GetUserInfoCallback(false, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                // The early return keeps a failure reply from also being parsed as JSON.
                return;
            }
            LitJson.JsonData json = JsonDb.Parse(msg);
            for (int i = 0; i < json.Count; i++)
            {
                Debug.Log(json[i]);
            }

            // Android replies use the keys "openId", "headImgUrl" and "type", unlike the iOS
            // bridge's "openid", "figureurl_qq_2" and "login_type".
            GetUserInfoCallback(true, json["openId"].ToString(), json["token"].ToString(), json["nickname"].ToString(),
                json["expireIn"].ToString(), "YOUR_QQ_APP_ID", json["headImgUrl"].ToString(), json["type"].ToString());
        }
    }

    internal void LogoutQQ()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // logoutQQ is called without a receiver or method name, so no reply comes back to this
            // object.
            JO.Call("logoutQQ");
        }
    }

    internal void GetUserInfoFromWeiXin(AccountManager.GetUserInfoDelegate Callback)
    {
        GetUserInfoCallback = Callback;
        JO.Call("loginWeiXin", gameObject.name, "GetUserInfoFromWeiXinCallback");
    }

    private void GetUserInfoFromWeiXinCallback(string msg)
    {
        if (GetUserInfoCallback != null)
        {
            // 拉取信息失败了
            if ("cancel".Equals(msg) || "error".Equals(msg))
            {
                GetUserInfoCallback(false, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                return;
            }
            LitJson.JsonData json = JsonDb.Parse(msg);
            for (int i = 0; i < json.Count; i++)
            {
                Debug.Log(json[i]);
            }

            // The WeChat handler reads the same keys as the QQ one, so the Java side must send one
            // JSON shape for both.
            GetUserInfoCallback(true, json["openId"].ToString(), json["token"].ToString(), json["nickname"].ToString(),
                json["expireIn"].ToString(), "YOUR_QQ_APP_ID", json["headImgUrl"].ToString(), json["type"].ToString());
        }
    }

    internal void LogoutWeiXin()
    {

    }

}
