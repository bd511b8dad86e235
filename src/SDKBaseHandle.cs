/*
 * Starts a native Android SDK. StartInitSDK gets the current Unity activity and calls its
 * "StartInitSDK" method with the given string, disposing both Java handles when the call returns.
 */
using UnityEngine;
/**
 * 
 * 初始化基础SDK
 **/
public class SDKBaseHandle : MonoBehaviour {
    private GameObject _sdkListener;
    protected readonly string StrUnityPlayer = "com.unity3d.player.UnityPlayer";
    protected readonly string StrCurrentActivity = "currentActivity";

    //accounting & crash
    protected string StrMessageReceiverObjName = "AndroidSdkListener";
	// Use this for initialization
	void Start () {
	
	}

    private void InitAndroidSdk()
    {
        if (_sdkListener != null) return;
    }

    public void StartInitSDK(string info) {
        using (AndroidJavaClass jc = new AndroidJavaClass(StrUnityPlayer))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>(StrCurrentActivity))
            {
                // The call declares a string return type, and the returned value is discarded.
                jo.Call<string>("StartInitSDK", info);
            }
        }
    }
}
