/*
 * Bridges Unity to native iOS QQ and WeChat login through "__Internal" plugin functions. A lazily
 * created singleton that persists across scenes stores the caller's delegate. It then calls the
 * native login with its own GameObject name and a callback method name, and the native side
 * answers by sending a string to that method. The string is either a failure code or JSON whose
 * fields are mapped onto the eight GetUserInfoDelegate arguments. Only one pending delegate is
 * kept, so a second login request replaces the first caller's delegate.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;
/**
 *
 * IOS登陆
 **/ 
public class IOSConn : MonoBehaviour
{
    /// <summary>
    /// 配置login SDK 的appid
    /// </summary>
    /// <param name="wxAppid">微信appid</param>
    /// <param name="wxSecret">secret 非必需</param>
    /// <param name="qqAppid">null 非必须</param>
    /// <param name="qqSecret">null 非必需</param>
    [DllImport("__Internal")]
    static extern private void _configurateAppid(string wxAppid, string wxSecret, string qqAppid, string qqSecret);

    /// <summary>
    /// 登陆微信
    /// <param name="gameObject">游戏物体</param>
    /// <param name="method">回调方法</param>
    /// </summary>
    [DllImport("__Internal")]
    static extern private void _loginViaWX(string gameObject, string method);

    /// <summary>
    /// 登陆腾讯
    /// </summary>
    /// <param name="gameObject">游戏物体</param>
    /// <param name="method">回调方法</param>
    [DllImport("__Internal")]
    static extern private void _loginViaQQ(string gameObject, string method);


    /// <summary>
    /// 退出qq
    /// </summary>
    /// <param name="gameObject">游戏物体</param>
    /// <param name="method">回调方法</param>
    [DllImport("__Internal")]
    static extern private void _logoutQQ(string gameObject, string method);

    /// <summary>
    /// The QQ and WeChat paths share this field, and the one started last receives the reply.
    /// </summary>
    AccountManager.GetUserInfoDelegate GetUserInfoCallback;

    static IOSConn instance;
    internal static IOSConn Instance
    {
        get
        {
            // Creates an "IOSConn" object that is kept across scene loads. OnDestroy clears the
            // static field so the next access builds a fresh one.
            if (instance == null)
            {
                GameObject go = new GameObject("IOSConn");
                GameObject.DontDestroyOnLoad(go);
                instance = go.AddComponent<IOSConn>();
            }
            return instance;
        }
    }

    private void OnDestroy()
    {
        instance = null;
    }

    internal void GetUserInfoFromQQ(AccountManager.GetUserInfoDelegate Callback)
    {
        GetUserInfoCallback = Callback;
        // The native side finds the receiver by this GameObject name and the handler by this
        // method string, so renaming either stops replies from arriving.
        _loginViaQQ(gameObject.name, "GetUserInfoFromQQCallback");
    }

    private void GetUserInfoFromQQCallback(string msg)
    {
        if (GetUserInfoCallback != null)
        {
            // 登陆失败
            if ("1".Equals(msg) || "2".Equals(msg) || "4".Equals(msg))
            {
                GetUserInfoCallback(false, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            }
            else
            {
                // Any message other than "1", "2" or "4" is parsed as JSON.
                LitJson.JsonData json = JsonDb.Parse(msg);
                // Each JSON value is logged, which has no effect on the result.
                for (int i = 0; i < json.Count; i++)
                {
                    Debug.Log(json[i]);
                }
                // The expiry argument is the fixed string "7776000" rather than a field from the
                // reply. The avatar comes from "figureurl_qq_2".
                GetUserInfoCallback(true, json["openid"].ToString(), json["token"].ToString(), json["nickname"].ToString(),
                    "7776000", "YOUR_QQ_APP_ID", json["figureurl_qq_2"].ToString(), json["login_type"].ToString());
            }
        }
    }

    internal void LogoutQQ()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // This call runs only on iPhone, and its reply goes to TestMMMMM, whose body is empty.
            _logoutQQ(gameObject.name, "TestMMMMM");
        }
    }

    private void TestMMMMM()
    {

    }

    // 微信第三方登陆
    internal void GetUserInfoFromWeiXin(AccountManager.GetUserInfoDelegate Callback)
    {
        this.GetUserInfoCallback = Callback;
        _loginViaWX(gameObject.name, "GetUserInfoFromWeiXinCallback");
    }

    // 微信第三方回调
    private void GetUserInfoFromWeiXinCallback(string msg)
    {
        if (GetUserInfoCallback != null)
        {
            // 登陆失败
            if ("1".Equals(msg) || "2".Equals(msg) || "4".Equals(msg))
            {
                GetUserInfoCallback(false, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            }
            else
            {
                LitJson.JsonData json = JsonDb.Parse(msg);
                for (int i = 0; i < json.Count; i++)
                {
                    Debug.Log(json[i]);
                }
                // The WeChat reply supplies its own "expireIn" and "headimgurl" keys. Only these
                // key names and the source of the expiry differ from the QQ handler.
                GetUserInfoCallback(true, json["openid"].ToString(), json["token"].ToString(), json["nickname"].ToString(),
                    json["expireIn"].ToString(), "YOUR_QQ_APP_ID", json["headimgurl"].ToString(), json["login_type"].ToString());
            }
        }
    }

    internal void LogoutWeiXin()
    {

    }

}
