/*
 * Forwards analytics events to native code. On Android it calls methods on the current Unity
 * activity, on iOS it calls functions linked into the app, and other platforms drop the event.
 * Events with several values are serialized to one JSON string with LitJson before crossing into
 * native code.
 */
using LitJson;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class UmengConn : MonoBehaviour {

    /// <summary>
    ///友盟统计
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _DPlusTrack(string eventName);

    [DllImport("__Internal")]
    private static extern void _DplusMultipleTrack(string eventName, string jsonString);//多参数回传（json）


    private static UmengConn instance = null;
    private static AndroidJavaObject jo;

    public static UmengConn getInstance()
    {
        if (instance == null)
        {
            instance = new UmengConn();
        }
        return instance;
    }

    /// <summary>
    /// The activity is looked up once and then cached in a static field for later calls.
    /// </summary>
    private static AndroidJavaObject JO
    {
        get
        {
            if (jo == null)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return jo;
        }
    }

    /// <summary>
    /// U盟Dplus_Ios统计
    /// </summary>
    public static void UmengDplus(string eventName)
    {
        // Has no platform check; the dispatching methods below reach it only on iPhone.
        _DPlusTrack(eventName);
    }

    /// <summary>
    /// 通用单字典统计
    /// </summary>
    public static void UmengDiction(string eventName, string jsonData)
    {
        _DplusMultipleTrack(eventName, jsonData);
    }

    /// <summary>
    /// 统计打点 时间记录
    /// </summary>
    /// <param name="eventName">"统计事件的唯一标识"</param>
    public static void UmengSingleStatistic(string eventName)
    {
        // Only Android and iPhone send the event.
        if (Application.platform == RuntimePlatform.Android)
        {
            JO.Call("UmengSingle", eventName);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            UmengDplus(eventName);
        }
    }

    /// <summary>
    /// 友盟统计 多参数统计(Android,IOS)
    /// </summary>
    /// <param name="eventName">统计事件的字典标识符</param>
    /// <param name="dic">统计事件的内容 key-value键值对儿</param>
    public static void UmengMutilStaticstic(string eventName, Dictionary<string, object> dic)
    {
        // Serializes on every platform, before the platform check; both native sides receive the
        // event name plus this JSON object string.
        string jsonresult = JsonMapper.ToJson(dic);
        if (Application.platform == RuntimePlatform.Android)
        {
            JO.Call("UmengTrack", eventName, jsonresult);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            UmengDiction(eventName, jsonresult);
        }
    }

}
