// Stand-in for the HandyShare plugin: registers share platforms and shares images through the phone's native share code.
using UnityEngine;

public static class HandyShare
{
    public enum RegisterPlatformType
    {
        Weixin
    }

    public enum ShareTo
    {
        Weixin,
        WeixinTimeline
    }

    static AndroidJavaClass native;

    static AndroidJavaClass Native
    {
        get { return native ?? (native = new AndroidJavaClass("handyshare.HandyShare")); }
    }

    public static void RegisterPlatform(RegisterPlatformType platform, string appId)
    {
        Native.CallStatic("registerPlatform", platform.ToString(), appId);
    }

    public static void ShareImage(ShareTo shareTo, string imagePath, string title)
    {
        Native.CallStatic("shareImage", shareTo.ToString(), imagePath, title);
    }
}
