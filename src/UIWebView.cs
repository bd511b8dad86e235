/*
 * 网页窗口：InsertWebView 在窗口的 content 区域上打开原生网页视图并加载地址，返回时关闭网页视图。
 */
using UnityEngine;

public class UIWebView : UIBaseWindow
{
    private WebViewObject webViewObject;

    public override void InitWindowOnAwake()
    {
        // Set here because Awake runs during Instantiate in GetWindow, before ShowWindow reads
        // windowData.
        windowID = WindowID.WindowID_WebView;
        InitWindowData();
        base.InitWindowOnAwake();

        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "btnReturn").gameObject).onClick = (go) =>
        {
            UIManager.GetInstance().ReturnWindow();
        };
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.showMode = UIWindowShowMode.HideOther;
        windowData.windowType = UIWindowType.Normal;
        // Popups are refused while this is the current normal window.
        supportPopUp = false;
    }

    public void InsertWebView(string url)
    {
        // The native view is created once and reused until the window hides and destroys it; after
        // that, the next call makes a new one.
        if (webViewObject == null)
        {
            webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
            webViewObject.Init(null, false, null, null, true);
            webViewObject.SetMargins(0, 0, 0, 0);
        }
        webViewObject.SetVisibility(true);
        webViewObject.LoadURL(url);
    }

    public override void HideWindow(System.Action action = null)
    {
        if (webViewObject != null)
        {
            // Destroyed on every hide, including one caused by HideOthers when another window
            // opens.
            Destroy(webViewObject.gameObject);
        }
        base.HideWindow(action);
    }
}
