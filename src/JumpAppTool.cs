using UnityEngine;

public class JumpAppTool : MonoBehaviour {

    /// <summary>
    /// Uses the package manager's launch intent for pkgName; when the package is missing or has no
    /// launchable activity the intent is null and nothing happens.
    /// </summary>
    public static void JumpToAppWithName(string pkgName)
    {
        // Each Java reference is wrapped in using so it is released as soon as the call finishes.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject packageManager = jo.Call<AndroidJavaObject>("getPackageManager"))
                {
                    using (AndroidJavaObject launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", pkgName))
                    {
                        if (launchIntent != null)
                            jo.Call("startActivity", launchIntent);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the store page of a fixed app package in a fixed store app; it is the same as
    /// JumpToMarket with both packages hard-coded.
    /// </summary>
    public static void UpgardeVersionByQQDownloader()
    {
        if (!Application.isEditor)
        {
            string pkgName = "com.misafen.one";
            AndroidJavaClass jc = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
            // The Java setters return the Intent itself, which is why they are called with an
            // object result type.
            intent.Call<AndroidJavaObject>("setAction", jc.GetStatic<string>("ACTION_VIEW"));

            AndroidJavaClass jclass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uri = jclass.CallStatic<AndroidJavaObject>("parse", "market://details?id=" + pkgName);

            intent.Call<AndroidJavaObject>("setData", uri);
            // Setting the package limits which app may answer the intent; on Android,
            // startActivity fails if that store is not installed, so callers can check
            // hasInstalledQQDownloader first.
            intent.Call<AndroidJavaObject>("setPackage", "com.tencent.android.qqdownloader");

            AndroidJavaClass jcAC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject obj_Activity = jcAC.GetStatic<AndroidJavaObject>("currentActivity");
            obj_Activity.Call("startActivity", intent);
        }
    }

    /// <summary>
    /// Like the method above, but the caller chooses both the app shown and the store package that
    /// opens it.
    /// </summary>
    public static void JumpToMarket(string appPkg, string marketPkg)
    {
        if (!Application.isEditor)
        {
            AndroidJavaClass jc = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
            intent.Call<AndroidJavaObject>("setAction", jc.GetStatic<string>("ACTION_VIEW"));

            AndroidJavaClass jclass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uri = jclass.CallStatic<AndroidJavaObject>("parse", "market://details?id=" + appPkg);

            intent.Call<AndroidJavaObject>("setData", uri);
            intent.Call<AndroidJavaObject>("setPackage", marketPkg);

            AndroidJavaClass jcAC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject obj_Activity = jcAC.GetStatic<AndroidJavaObject>("currentActivity");
            obj_Activity.Call("startActivity", intent);
        }
    }

    /// <summary>
    /// Opens appPkg's page in the same fixed store package that hasInstalledQQDownloader checks
    /// for.
    /// </summary>
    public static void JumpToQQDownloader(string appPkg)
    {
        if (!Application.isEditor)
        {
            AndroidJavaClass jc = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
            intent.Call<AndroidJavaObject>("setAction", jc.GetStatic<string>("ACTION_VIEW"));

            AndroidJavaClass jclass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uri = jclass.CallStatic<AndroidJavaObject>("parse", "market://details?id=" + appPkg);

            intent.Call<AndroidJavaObject>("setData", uri);
            intent.Call<AndroidJavaObject>("setPackage", "com.tencent.android.qqdownloader");

            AndroidJavaClass jcAC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject obj_Activity = jcAC.GetStatic<AndroidJavaObject>("currentActivity");
            obj_Activity.Call("startActivity", intent);
        }
    }

    /// <summary>
    /// 判断当前手机是否安装应用宝
    /// </summary>
    public static bool hasInstalledQQDownloader()
    {
        // Unlike the jump methods, this has no editor check and calls into Java directly.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = jo.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject pkgs = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int size = pkgs.Call<int>("size");
        // A linear scan over every installed package, returning on the first equal packageName.
        for (int i = 0; i < size; i++)
        {
            AndroidJavaObject info = pkgs.Call<AndroidJavaObject>("get", i);
            string pkgName = info.Get<string>("packageName");
            if (pkgName.CompareTo("com.tencent.android.qqdownloader") == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same scan as hasInstalledQQDownloader, but with the caller's package name; true only for an
    /// exact name match.
    /// </summary>
    public static bool hasInstalledAppWithName(string appPackageName)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = jo.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject pkgs = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int size = pkgs.Call<int>("size");
        for (int i = 0; i < size; i++)
        {
            AndroidJavaObject info = pkgs.Call<AndroidJavaObject>("get", i);
            string pkgName = info.Get<string>("packageName");
            if (pkgName.CompareTo(appPackageName) == 0)
            {
                return true;
            }
        }
        return false;
    }
}
