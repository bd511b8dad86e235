/*
 * Shows one web view as a popup inset from the screen edges. Awake creates and configures it. The
 * phone and info buttons clear its cache and cookies, then load the contact or service-agreement
 * page from the production server address. A closeWebView message from the page stops, clears and
 * hides it. initTitleTab creates the bar from its prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;

public class RightTitleBarCtrl : MonoBehaviour {
    public RectTransform mMainCanvas;
    
    private UniWebView mAlertWebView;

    int topBottom;
    int leftRight;
    private float scale;

    void Awake()
    {
        // Insets are designed for a 1280-wide screen and scaled to the real width. At 1920 px,
        // scale is 1.5, so 98 becomes 147 and 148 becomes 222 pixels before conversion to points.
        scale = Screen.width / 1280f;
        topBottom = PlayMovieTool.ConvertPixelToPoint(Mathf.CeilToInt(98 * scale));
        leftRight = PlayMovieTool.ConvertPixelToPoint(Mathf.CeilToInt(148 * scale));
        mAlertWebView = WebView.InitWebView(topBottom, leftRight, topBottom, leftRight);

        mAlertWebView.SetShowSpinnerWhenLoading(false);
        mAlertWebView.autoShowWhenLoadComplete = true;

        mAlertWebView.OnReceivedMessage += OnReceivedAlertMessage;

        // Links with this scheme reach OnReceivedAlertMessage instead of navigating, which is how
        // the page asks to close.
        mAlertWebView.AddUrlScheme("misafen");
    }

    /// <summary>
    /// Resuming restores the alpha and hides the view after 0.5 s, so a page left open before
    /// pausing is closed on return.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            mAlertWebView.alpha = 0;
        }
        else
        {
            Invoke("HideWebView", 0.5f);
        }
    }
    void HideWebView()
    {
        mAlertWebView.alpha = 1;
        mAlertWebView.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
    }
    public static RightTitleBarCtrl initTitleTab(Transform transform)
    {
        GameObject obj = GameTools.DyNamicLoadPrefabs(transform, "Prefabs/RightTitleBar");
        RightTitleBarCtrl titleBarCtrl = obj.GetComponent<RightTitleBarCtrl>();
        return titleBarCtrl;
    }

    public void PhoneButtonClick()
    {
        // Uses wider insets of its own: the 143-based value for top and bottom, and the 157-based
        // value for left and right. InfoButtonClick puts back the Awake insets.
        int pointHorizontal = PlayMovieTool.ConvertPixelToPoint(Mathf.CeilToInt(143 * scale));
        int pointVertal = PlayMovieTool.ConvertPixelToPoint(Mathf.CeilToInt(157 * scale));
        mAlertWebView.insets = new UniWebViewEdgeInsets(pointHorizontal, pointVertal, pointHorizontal, pointVertal);
        mAlertWebView.CleanCache();
        mAlertWebView.CleanCookie();
        mAlertWebView.url = SOLRIVANServerAddressManager.GetServerAddress(EnvType.ProductionEnv) + "/web/store/contactUs";
        mAlertWebView.Load();

        mAlertWebView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
    }
    public void InfoButtonClick() {
        mAlertWebView.CleanCache();
        mAlertWebView.CleanCookie();
        mAlertWebView.insets = new UniWebViewEdgeInsets(topBottom, leftRight, topBottom, leftRight);
        mAlertWebView.url = SOLRIVANServerAddressManager.GetServerAddress(EnvType.ProductionEnv) + "/web/store/getServiceAgree";
        mAlertWebView.Load();

        mAlertWebView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
  }

    void OnReceivedAlertMessage(UniWebView webView, UniWebViewMessage message)
    {
        if (message.path == "closeWebView")
        {
            mAlertWebView.Stop();
            mAlertWebView.url = string.Empty;
            mAlertWebView.CleanCache();
            mAlertWebView.CleanCookie();
            mAlertWebView.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
        }
    }
}
