/*
 * Shows a web page inside a web view placed under a title bar; the URL comes from the data of the
 * current scene, which QRCodeManager supplies through ShowQRPCodeScene. The page talks back
 * through links with the "misafen" scheme, which arrive as messages and are routed by path. One
 * path launches or downloads a native app by package name, and the other opens an H5 game scene
 * built from the message arguments.
 */
using UnityEngine;

public class QRPCodeCtrl : MonoBehaviour {
    public RectTransform mMainCanvas;

    private UniWebView mWebView;

    private TitleBarCtr mTitleBar;

    // Use this for initialization
    void Start () {
        mTitleBar = TitleBarCtr.initTitleTab(mMainCanvas.transform, string.Empty);
        InitWebView();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnDestroy()
    {
    }

    void InitWebView()
    {
        // Pixel values are converted to points before being passed as the web view margins.
        int webHorMargin = PlayMovieTool.ConvertPixelToPoint(20);
        mWebView = MisaFen.UI.WebView.InitWebView(PlayMovieTool.ConvertPixelToPoint(105), webHorMargin, webHorMargin, webHorMargin);

        mWebView.OnLoadComplete += OnLoadComplete;

        // The scene data is cast with as, so data that is not a string gives a null URL.
        string url = SceneStateCtrl.instance.getCurrentSceneData() as string;
        mWebView.url = url;

        mWebView.Load();
        // The view is shown right after Load and again by OnLoadComplete when loading succeeds.
        mWebView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);

        mWebView.OnReceivedMessage += OnReceivedMessage;
        // Registering the scheme makes links with it arrive as OnReceivedMessage calls instead of
        // page loads.
        mWebView.AddUrlScheme("misafen");
    }

    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        if (success)
        {
            webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
            Debug.Log("QRPCodeCtrl webview setup success");
        }
        else
        {
            Debug.Log("Something wrong in webview loading: " + errorMessage);
        }
    }

    void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        Debug.Log("OnReceivedMessage---" + message.rawMessage);
        Debug.Log(message.path);
        // Every args key read here must be present, because the dictionary indexer throws on a
        // missing key.
        if (message.path == "router/game/open")
        {
            string packageName = message.args["packageName"];
            string url = message.args["url"];
            string pic = message.args["pic"];
            string name = message.args["name"];
            int gameId = 0;
            int.TryParse(message.args["gameId"], out gameId);

            StartGame(packageName, url);
        }
        else if (message.path == "router/game/h5/open")
        {
            TransformGameBean(message.args);
        }
    }

    /// <summary>
    /// Tries three routes in order: open the installed app, else open the app-store app at the
    /// package, else open the URL in the browser. An empty package name does nothing.
    /// </summary>
    private void StartGame(string packageName, string url)
    {
        if (string.IsNullOrEmpty(packageName))
        {
            return;
        }
        bool hasInstalled = JumpAppTool.hasInstalledAppWithName(packageName);
        if (hasInstalled)
        {
            JumpAppTool.JumpToAppWithName(packageName);
        }
        else
        {
            bool hasInstalledAppStore = JumpAppTool.hasInstalledQQDownloader();
            if (hasInstalledAppStore)
            {
                JumpAppTool.JumpToQQDownloader(packageName);
            }
            else
            {
                Application.OpenURL(url);
            }
        }
    }

    /// <summary>
    /// Copies the message arguments into a game bean; a gameId that fails to parse leaves id at 0.
    /// </summary>
    private void TransformGameBean(System.Collections.Generic.Dictionary<string, string> args)
    {
        ENTGameDtoBean gameBean = new ENTGameDtoBean();
        gameBean.name = args["name"];
        gameBean.url = args["url"];
        
        PicsBean pics = new PicsBean();
        pics.url = args["pic"];
        gameBean.pics = pics;
        
        gameBean.packageName = args["packageName"];

        int id = 0;
        int.TryParse(args["gameId"], out id);
        gameBean.id = id;

        SceneStateCtrl.instance.ShowH5Game(gameBean);
    }
}
