/*
 * Holds the signed-in account state as a lazily created singleton that survives scene loads. QQ
 * and WeChat sign-in goes through the native bridge for the current platform. The bridge's reply
 * fills the token fields and then registers or completes the account on the server, while account
 * login, registration and set-up call AccountModel directly. Successful replies write the session
 * id and user id to PlayerPrefs and keep the UserInfo in userInfo. Each request stores its
 * caller's callback in a field that the reply reads later, so a newer call of the same kind
 * replaces the older call's callback.
 */
using LitJson;
using UnityEngine;
using System;
using QRCode;
using UnityEngine.UI;
using AssemblyCSharp;

public class AccountManager : MonoBehaviour
{

    //SessionId
    const string SaveKey_SessionId = "sessionId";
    //userId
    const string SaveKey_UserId = "userId";

    /// <summary>
    /// Pairs a platform with a provider; Logout and GetUserInfoFromTencent dispatch on it to the
    /// Android or iOS bridge.
    /// </summary>
    internal enum LoginTypeEnum
    {

        Android_QQ, Android_WeiXin, IOS_QQ, IOS_WeiXin,
    }
    /// <summary>
    /// Set by GetUserInfoFromTencent and read by Logout; before any sign-in it holds the first
    /// value, Android_QQ.
    /// </summary>
    private LoginTypeEnum currLoginTypeEnum;

    internal void Logout()
    {

        switch (currLoginTypeEnum)
        {
            case LoginTypeEnum.Android_QQ:
                JavaConn.Instance.LogoutQQ();
                break;
            case LoginTypeEnum.Android_WeiXin:
                JavaConn.Instance.LogoutWeiXin();
                break;
            case LoginTypeEnum.IOS_QQ:
                IOSConn.Instance.LogoutQQ();
                break;
            case LoginTypeEnum.IOS_WeiXin:
                IOSConn.Instance.LogoutWeiXin();
                break;
        }
    }

    public UserInfo userInfo;

    /// <summary>
    /// Selects the server call in RegisterToFancyServer; the callback path reads this field, not
    /// the login_type passed back by the bridge.
    /// </summary>
    string type = "LoginQQ";

    /// <summary>
    /// Only starts the native authorisation. The outcome arrives later in GetUserInfoCallback,
    /// which then contacts the server and finally calls Callback.
    /// </summary>
    internal void GetUserInfoFromTencent(
            LoginTypeEnum login_type_enum,
            String type,
            Action<bool> Callback)
    {
        currLoginTypeEnum = login_type_enum;
        AuthSuccessAction = Callback;
        this.type = type;
        switch (login_type_enum)
        {
            case LoginTypeEnum.Android_QQ:
                JavaConn.Instance.GetUserInfoFromQQ(GetUserInfoCallback);
                break;
            case LoginTypeEnum.Android_WeiXin:
                JavaConn.Instance.GetUserInfoFromWeiXin(GetUserInfoCallback);
                break;
            case LoginTypeEnum.IOS_QQ:
                IOSConn.Instance.GetUserInfoFromQQ(GetUserInfoCallback);
                break;
            case LoginTypeEnum.IOS_WeiXin:
                IOSConn.Instance.GetUserInfoFromWeiXin(GetUserInfoCallback);
                break;
        }
    }

    /// <summary>
    /// Describes the shape of the reply the bridges call back with, matching GetUserInfoCallback.
    /// </summary>
    internal delegate void GetUserInfoDelegate(
            bool success,
            String openId,
            String token,
            String nickname,
            String expireIn,
            String jiguangRegId,
            String headImgUrl,
            String type);

    private void GetUserInfoCallback(bool success, String openId, String token, String nickname, String expireIn, String jiguangRegId, String headImgUrl, String login_type)
    {

        Debug.Log("授权是否成功" + success);
        // A refused authorisation returns here without calling AuthSuccessAction, so the caller
        // gets no reply.
        if (!success)
        {
            return;
        }

        this.openId = openId;
        this.token = token;
        this.nickname = nickname;
        // long.Parse throws on a null or non-numeric expireIn, which stops the flow before any
        // server call.
        this.expireIn = long.Parse(expireIn);
        this.jiguangRegId = jiguangRegId;
        this.headImgUrl = headImgUrl;
        this.login_type = login_type;

        // Uses the type field stored by GetUserInfoFromTencent.
        RegisterToFancyServer(type);
    }

    public void RegisterToFancyServer(String type)
    {
        // Nothing is sent without an openId from a successful authorisation, and nothing is sent
        // for a type other than LoginQQ or CompleteQQ.
        if (!string.IsNullOrEmpty(openId))
        {
            if ("LoginQQ".Equals(type))
            {
                Debug.Log("LoginQQ");
                AccountModel.LoginByRegedQQ(
                    openId,
                    token,
                    nickname,
                    expireIn,
                    jiguangRegId,
                    headImgUrl,
                    (UserInfo bean, ErrorBean errorBean) =>
                    {
                        if (bean != null)
                        {
                            SaveInfo(bean);
                            SaveAccountInfo(bean);
                            if (AuthSuccessAction != null)
                            {
                                AuthSuccessAction(true);
                                // The success sound plays only when a caller's callback is
                                // registered.
                                SetSounds("Sounds/button004");
                            }
                        }
                        else
                        {
                            // Only error code 5002003 reports false to the caller; other failures
                            // are just logged and the callback is not called.
                            if (errorBean.errorCode == NetworkCode.UserNOtExist && AuthSuccessAction != null)
                            {
                                AuthSuccessAction(false);
                                SetSounds("Sounds/button005");
                            }
                            Debug.Log("失败了" + errorBean.errMsg + errorBean.errorCode);
                        }
                    });
            }
            else if ("CompleteQQ".Equals(type))
            {
                Debug.Log("CompleteQQ");
                // Completing uses the user id saved by an earlier set-up or login, or -1 if none
                // was saved.
                int userId = PlayerPrefs.GetInt(SaveKey_UserId, -1);
                AccountModel.CompleteRegByQQ(userId, openId, token, nickname, expireIn, headImgUrl, jiguangRegId, (UserInfo data, ErrorBean err) =>
                {
                    if (data != null)
                    {
                        SaveInfo(data);
                        SaveAccountInfo(data);
                        if (AuthSuccessAction != null)
                        {
                            AuthSuccessAction(true);
                            SetSounds("Sounds/button004");
                        }
                    }
                    else
                    {
                        // Here only error code 5002004 produces a false reply; other errors give
                        // no reply and no log.
                        if (err.errorCode == NetworkCode.AccountExist && AuthSuccessAction != null)
                        {
                            AuthSuccessAction(false);
                            SetSounds("Sounds/button005");
                        }
                    }
                });
            }
        }
    }

    Action<SetUpBean> mSetUp;
    /// <summary>
    /// Registers this device with the server. On success the returned session and user ids are
    /// saved before the callback runs; on failure the callback gets null.
    /// </summary>
    internal void SetUp(
            int systemType,
            string systemVersion,
            string deviceId,
            string phoneModel,
            Action<SetUpBean> callBack)
    {
        mSetUp = callBack;
        AccountModel.SetUp(systemType, systemVersion, deviceId, phoneModel, (SetUpBean data, ErrorBean err) =>
		{
			if (data != null)
            {
                PlayerPrefs.SetString(SaveKey_SessionId, data.sessionId);
                PlayerPrefs.SetInt(SaveKey_UserId, data.userId);
                PlayerPrefs.Save();
                if (mSetUp != null)
                {
                    mSetUp(data);
                }
            }
            else
            {
                if (mSetUp != null)
                {
                    mSetUp(null);
                }
            }

        });

    }

    /// <summary>
    /// Logs in with an account and password. On success the ids are saved and userInfo is replaced
    /// before the callback gets true; on failure it gets false with the server's error.
    /// </summary>
    internal void SwitchAccount(
            string _account,
            String _password,
            string jiguangRegId,
            Action<bool, ErrorBean> callBack)
    {
		LoginOtherCallBack = callBack;
		AccountModel.Login(_account, _password, jiguangRegId, (UserInfo data, ErrorBean err) =>
		{
			if (data != null)
            {
                SaveInfo(data);
                SaveAccountInfo(data);
                if (LoginOtherCallBack != null)
                {
					LoginOtherCallBack(true, err);
                    SetSounds("Sounds/button004");
                }
            }
            else
            {
                if (LoginOtherCallBack != null)
                {
					LoginOtherCallBack(false, err);
                    SetSounds("Sounds/button005");
                }
            }
        });

    }

    /// <summary>
    /// Writes both ids and saves at once so they survive a restart; the CompleteQQ path reads the
    /// user id back from here.
    /// </summary>
    internal void SaveInfo(UserInfo data)
    {
        //保存sessionId到PlayerPrefers
        PlayerPrefs.SetString(SaveKey_SessionId, data.sessionId);
        PlayerPrefs.SetInt(SaveKey_UserId, data.userId);
        PlayerPrefs.Save();
    }
    private void SaveAccountInfo(UserInfo data)
    {
        // 同一用户刷新信息时保留QQ登录标记
        if (userInfo != null && userInfo.userId == data.userId)
        {
            data.isQQLogin = userInfo.isQQLogin;
        }
        userInfo = data;
    }

    private string openId;
    private string token;
    private string nickname;
    private string headImgUrl;
    private string jiguangRegId;
    private string login_type;

    private Action<bool> AuthSuccessAction;

    private Action<bool, ErrorBean> LoginOtherCallBack;

    /// <summary>
    /// Shared by AccountCompleteInfo and RegisterNewAccount, so a reply to an earlier call goes to
    /// the callback of whichever of the two ran last.
    /// </summary>
    private Action<bool, ErrorBean> CompleteAccount;

    private long expireIn;

    /// <summary>
    /// Completes an account with a login name and password; success and failure work as in
    /// SwitchAccount, but no sound is played.
    /// </summary>
    internal void AccountCompleteInfo(
            int userId,
            string _account,
            string _password,
            Action<bool, ErrorBean> callBack)
    {
        CompleteAccount = callBack;
        AccountModel.CompleteReg(userId, _account, _password, 
			(UserInfo data, ErrorBean err) =>
            {
                if (data != null)
                {
                    SaveInfo(data);
                    SaveAccountInfo(data);
                    if (CompleteAccount != null)
                    {
                        CompleteAccount(true, err);
                    }
                }
                else
                {
                    if (CompleteAccount != null)
                    {
                        CompleteAccount(false, err);
                    }
                }
            });
    }


    /// <summary>
    /// The callback always gets the userInfo field: the new data on success, or whatever was held
    /// before on failure, which may be null.
    /// </summary>
    internal void GetUserInfo(int userId, Action<UserInfo> callback)
    {
        AccountModel.GetUserInfo(userId, (UserInfo data, ErrorBean err) =>
        {
            if (data != null)
            {
                SaveAccountInfo(data);
            }
			callback(userInfo);
        });
    }

    private static AccountManager instance;

    public static AccountManager Instance
    {
        get
        {
            // Unity's bool check also treats a destroyed component as missing, so a new container
            // is built after destruction.
            if (!instance)
            {
                GameObject container = new GameObject("AccountManager");
                // The container is kept across scene loads, so the same instance and its stored
                // callbacks carry over.
                DontDestroyOnLoad(container);
                instance = container.AddComponent<AccountManager>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Registers a new account, saves its ids, and then fetches its user info before reporting
    /// success.
    /// </summary>
    internal void RegisterNewAccount(string account, string password, 
        Action<bool, ErrorBean> callBack)
    {
        CompleteAccount = callBack;
        AccountModel.Register(account, password, (SetUpBean data, ErrorBean err) =>
        {
            if (data != null)
            {
                PlayerPrefs.SetString(SaveKey_SessionId, data.sessionId);
                PlayerPrefs.SetInt(SaveKey_UserId, data.userId);
                PlayerPrefs.Save();
                GetUserInfo(data.userId, (UserInfo useData) =>
                {
                    // Success needs non-null info, so if the fetch fails and no info was held
                    // before, the caller is never called.
                    if (useData != null && CompleteAccount != null)
                    {
                        CompleteAccount(true, null);
                    }
                });
            }
            else if (CompleteAccount != null)
            {
                CompleteAccount(false, err);
            }
        });
    }
    /// <summary>
    /// Plays the clip loaded from path under Resources through MusicPlayer, passing false.
    /// </summary>
    private void SetSounds(string path)
    {
        MusicPlayer.Play(Resources.Load<AudioClip>(path), false);
    }

}
