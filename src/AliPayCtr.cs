/*
 * Keeps a lazily fetched, statically cached reference to the current Android activity, obtained
 * through Unity's player class, next to a static pay entry point that takes order info plus a
 * callback object and method name.
 */
using UnityEngine;
using UnityEngine.UI;

public class AliPayCtr : MonoBehaviour
{
    private static AndroidJavaObject jo = null;

    private static AndroidJavaObject JO
    {
        get
        {
            // The activity is looked up only on the first read and then reused by every later
            // read.
            if (jo == null)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return jo;
        }
    }

    public static void AliPay(string orderInfo, string mGameObject, string callback)
    {
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
