/*
 * App-wide MonoBehaviour singleton that starts the bootstrap request on Start and routes deep-link
 * URLs from native code to scenes. It also handles the session and network failures that
 * SOLRIVANCommonHttp reports through SendMessage. The m_isShowingAlert flag stops these handlers
 * from stacking dialogs or re-running session recovery; it is cleared when the dialog closes or
 * when a session refresh or device setup succeeds. It also stores the push registration id and
 * binds it to the saved userId.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using LitJson;
using AssemblyCSharp;

public class AppGlobal : MonoBehaviour
{
    /// <summary>
    /// Set before any alert or recovery starts and reset by OnCloseDialog or by the success
    /// callbacks; while it is set, both alert methods return at once.
    /// </summary>
    bool m_isShowingAlert = false;
    public static AppGlobal instance;

    public UpgradeCtrl uCtrl;

    private void Start()
    {
        GetUpgradeInfo();
    }

    public AppBootstrapBean bootstrapData;

    /// <summary>
    /// UpgradeCtrl.GetAppBootstrap sends the bootstrap request and shows the upgrade dialog when an
    /// upgrade is needed.
    /// </summary>
    public void GetUpgradeInfo() {
        uCtrl = new UpgradeCtrl();
        uCtrl.GetAppBootstrap();
    }

    public static AppGlobal Instance
    {
        get
        {
            if (!instance)
            {
                GameObject app = new GameObject("AppGlobal");
                DontDestroyOnLoad(app);
                instance = app.AddComponent<AppGlobal>();
            }
            return instance;
        }
    }
        

    public void SetUpNetworkService()
    {
        this.InitAPICommomParam();
    }

    void InitAPICommomParam()
    {
        Dictionary<string, string> commonDic = new Dictionary<string, string>();
		commonDic.Add("caller","andriod");
        SOLRIVANCommonParams.SetCommonParams(commonDic);
    }

    /// <summary>
    /// Gets the scene name and query parameters from URLParse, stores the page choice in
    /// PlayerPrefs where needed, then opens the page; unrecognised names fall back to the main
    /// page.
    /// </summary>
    public void GetPullUpMeesageFromNative(string urlString) {
        string sceneName = "";
        Dictionary<string, object> paramDic=null;
        URLParse.GetSceneName(urlString,out sceneName,out paramDic);

        if (sceneName == "Movie") {
            Dictionary<string, object> movieDic = new Dictionary<string, object>();
            Dictionary<string, object> uriDictionary = ToolsUtils.ParseUrl(urlString);

            movieDic.Add("data", uriDictionary);
            movieDic.Add("type", 0);

            movieDic.Add("exist", true);
            SceneStateCtrl.instance.ShowMoviePage(movieDic);
        }
        else if (sceneName == "UserHome")
        {
            PlayerPrefs.SetInt("UserHomeTab", 5);
            SceneStateCtrl.instance.ShowUserHomePage(null);
        }
        else if (sceneName == "ENTZone_0") {
            PlayerPrefs.SetInt("ENTZoneIndex",0);
            SceneStateCtrl.instance.ShowENTZone(null);
        }
        else if (sceneName == "ENTZone_2")
        {
            PlayerPrefs.SetInt("ENTZoneIndex", 2);
            SceneStateCtrl.instance.ShowENTZone(null);
        }
        else if (sceneName == "SignIn")
        {
            SceneStateCtrl.instance.ShowSignInPage(null);
        }
        else if (sceneName == "QRScanScene")
        {
            SceneJumpCtrl.instance.ShowScanScene(null);
        }
        else if (sceneName == "Main_IP")
        {
            // URLParse keeps query values as strings, hence the cast; the pId parameter must be
            // present and numeric for int.Parse.
            int pid = int.Parse((string)paramDic["pId"]);
            PlayerPrefs.SetInt("KeyIPId",pid);
            SceneStateCtrl.instance.ShowMain(null);
        }
        else
        {
            SceneStateCtrl.instance.ShowMain(null);
        }
    }

    public void SessionIdExpectionAlert()
    {
        if (m_isShowingAlert)
        {
            return;
        }

        m_isShowingAlert = true;

        // Three recovery paths: with no stored user, the device is registered again through Setup.
        // An official account is told to log in again and also gets a device setup. Any other
        // account asks the server for a new session id for the same userId.
        UserInfo theuser = AccountManager.Instance.userInfo;

        if (theuser == null)
        {
            Setup();
        }
        else if (theuser.isOfficial) {
            DialogAlert.Show(Resources.Load("Prefabs/SingleBtnDialog"), "会话过期，请重新登录", OnCloseDialog);
            Setup();
        }
        else {
           
            AccountModel.RefreshSeesionId(theuser.userId,(sessionId , error) =>{

                if (error == null) {

                    PlayerPrefs.SetInt("userId",theuser.userId);
                    PlayerPrefs.SetString("sessionId", sessionId);
                    PlayerPrefs.Save();
                    m_isShowingAlert = false;

                }
                else {
                    DialogAlert.Show(Resources.Load("Prefabs/SingleBtnDialog"), error.errMsg, OnCloseDialog);
                }
            });
        }
  
    }

    void Setup() {

        
        // The prefix test is case-sensitive, so any other OS string yields 1.
        int osType = (SystemInfo.operatingSystem.StartsWith("ios")) ? 2 : 1;
        string tempOsversion = SystemInfo.operatingSystem;
        string _uiqueId = SystemInfo.deviceUniqueIdentifier;
        string _deviceModel = SystemInfo.deviceModel;

        string[] osVersionArr = null;
        // Keeps the text before the first '/', or the whole string when there is none; an empty OS
        // string sends a fixed fallback version instead.
        if (!string.IsNullOrEmpty(tempOsversion))
        {
            // iPhone OS 9.3.3 
            osVersionArr = tempOsversion.Split('/');
        }
        // Android: OS 6.0.1
        AccountModel.SetUp(osType, osVersionArr == null ? "111111" : osVersionArr[0], _uiqueId, _deviceModel, (data , err) => {
            // On success, the new session id and user id are saved for later requests, which read
            // sessionId from PlayerPrefs, and the alert gate opens. On failure, the gate stays
            // closed until the dialog is dismissed.
            if (data != null)
            {
                PlayerPrefs.SetString("sessionId", data.sessionId);
                PlayerPrefs.SetInt("userId", data.userId);
                PlayerPrefs.Save();
                m_isShowingAlert = false;
            }
            else
            {
                DialogAlert.Show(Resources.Load("Prefabs/SingleBtnDialog"), err.errMsg, OnCloseDialog);
            }
        });
    }

    public void NetworkErrorAlert()
    {
        if (m_isShowingAlert)
        {
            return;
        }

        m_isShowingAlert = true;
        
        DialogAlert.Show(Resources.Load("Prefabs/SingleBtnDialog"), "网络异常", OnCloseDialog);
    }
    public void AppEnterForeground()
    {

    }
    public void AppEnterBackground()
    {

    }
    private void OnCloseDialog()
    {
        m_isShowingAlert = false;
    }
    // ref https://docs.jiguang.cn/client/unity_plugin_guide/#android
    private String mRegistrationId = null;
    public void JpushRegistrationId(String registrationId)
    {
        Debug.Log("JPush用户注册成功 : unity=" + registrationId);
        if (registrationId != null)
        {
            // The id is saved even without a user; binding happens only when a userId was stored
            // by an earlier login or setup.
            mRegistrationId = registrationId;
            PlayerPrefs.SetString("KeyJpushRegistrationId", registrationId);
            int _userId = PlayerPrefs.GetInt("userId", -1);
            Debug.Log("JPush用户注册成功 :Jp调用:userId=" + _userId + ",registrationId=" + registrationId);
            if (_userId != -1)
            {
                AccountBindRegIdModel.AccountBindRegId(_userId, registrationId);
            }
        }
    }
}
