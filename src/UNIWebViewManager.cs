/*
 * Attaches a UniWebView to a GameObject named WebView, found or created, and loads mTargetURL with
 * the toolbar hidden when the component starts. On a successful load the view is shown with no
 * transition edge; otherwise the error is logged. Margins for each orientation come from
 * InsetsForScreenOreitation.
 */
using UnityEngine;

public class UNIWebViewManager : MonoBehaviour {

	UniWebView webView;

	public string mTargetURL = @"http://dispatcher.video.iqiyi.com/common/shareplayer.html?vid=16e8e2f789be272a3cda4288691c9d4b&tvId=642331900&coop=coop_280_ld&cid=qc_105200_300859&aid=206258301&bd=1&autoplay=1&fullscreen=1";

	void Start () {
		SetupWebView();
	}
	
	public void SetupWebView () {

		var webObject = GameObject.Find("WebView");

		if (webObject == null)
			webObject = new GameObject("WebView");

		var webView = webObject.AddComponent<UniWebView>();

		this.webView = webView;

		webView.OnLoadComplete += OnLoadComplete;
		webView.InsetsForScreenOreitation += InsetsForScreenOreitation;

		webView.toolBarShow=false;

		webView.url = mTargetURL;

		webView.Load();
	}
	
	void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
		
		if (success) {
			webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
		} else {
			Debug.Log("Something wrong in webview loading: " + errorMessage);
		}
	}
	
	UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation) {
		
		if (orientation == UniWebViewOrientation.Portrait) {
			// Arguments run top, left, bottom, right, so portrait keeps a right margin of 5 and
			// landscape 55.
			return new UniWebViewEdgeInsets(35, 35, 35, 5);
		} else {
			return new UniWebViewEdgeInsets(35, 35, 35, 55);
		}
	}



	public void transformWebView () {
			
		// Relies on SetupWebView having already set the webView field.
		webView.insets = new UniWebViewEdgeInsets(65,35,35,55);	
	
	}
}
