/*
 * Keeps one manager alive across scenes and drives start-up. On Awake it stores itself in
 * Instance, sets screen, frame rate and logging options, loads XML configuration, shows the splash
 * window and starts analytics. Every frame it pumps the Message queue for timeouts and received
 * data. Pause and focus end and restart the app_run event.
 */
using UnityEngine;
using System;
 
/// <summary>
/// 全局游戏管理器，在场景中常驻
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
 
    private static Action di;
 
    void Awake()
    {
        Instance = this;
        Init();
    }
 
    void Init()
    {
        DontDestroyOnLoad(gameObject);
        // A value of -1 is Unity's SleepTimeout.NeverSleep, so the screen stays on.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = GameDefine.GameFrameRate;
        // All Debug output is switched off from here, so the OnDestroy logs print nothing.
        Debug.logger.logEnabled = false;
        ConfigData.instance.XMLLoad();
 
        InitUI();       
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "YingYongBao");
        Umeng.Analytics.EventBegin("app_run");
       
       
        // DeleteAll wipes every key, so account and password are read first and written back, and
        // Version is set so this runs once per upgrade.
        if (CheckVersionChange())
        {
            string account = PlayerPrefs.GetString("account");
            string password = PlayerPrefs.GetString("password");
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetString("account", account);
            PlayerPrefs.SetString("password", password);
            PlayerPrefs.SetString("Version", ConfigData.version);
            Umeng.Analytics.Event("change_version");
        }
    }
 
    void InitUI()
    {
        // When UIManager has no instance yet, the splash request waits on OnAwakeShow; otherwise
        // the splash is shown at once.
        if (UIManager.GetInstance() == null)
        {
            UIManager.OnAwakeShow += () =>
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Splash, null);
            };
        }
        else
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Splash, null);
        }
    }
 
    void Update()
    {
        Message.ProcessTimeDelayOrOut();
        Message.ProcessReceive();
    }
 
    void CheckFirstStartGame()
    {
        if (!PlayerPrefs.HasKey("firstStart"))
        {
            Umeng.Analytics.Event("new_user");
            PlayerPrefs.SetInt("firstStart", 1);
        }
    }
 
    bool CheckVersionChange()
    {
        // Returns true only when a stored Version differs from 1.5.1; with no Version key it
        // returns false and stores 1.5.1, so a later version finds the key.
        if (PlayerPrefs.HasKey("Version"))
        {
            if (!ConfigData.version.Equals(PlayerPrefs.GetString("Version")))
            {
                return true;
            }
            else
            {
                PlayerPrefs.SetString("Version", ConfigData.version);
            }
        }
        else
        {
            PlayerPrefs.SetString("Version", ConfigData.version);
        }
        return false;
    }
 
 
    void OnApplicationPause(bool pauseStatus)
    {
        // Unity calls this on pausing and again on resuming; only the pause ends the session.
        if (!pauseStatus)
        {
            return;
        }
        // Sign-off and sign-in happen only for a logged-in player, but app_run is ended here and
        // restarted on focus either way.
        if (GameData.isLoginOK)
        {
            Umeng.GA.ProfileSignOff();
        }
 
        Umeng.Analytics.EventEnd("app_run");
    }
 
    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            return;
        }
        if (GameData.isLoginOK)
        {
            Umeng.GA.ProfileSignIn (GameData.account);
        }
        Umeng.Analytics.EventBegin("app_run");
    }
 
    void OnDestroy()
    {
       
        Debug.Log("on gamemanager destory socket");
        Debug.Log("~GameManager was destroyed");
    }
}
