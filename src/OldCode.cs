/*
 * Creates a full-screen-offset web view when the object starts and loads a fixed page into it.
 * Start must call InitWebView first, because UpdateWebView uses mWebView.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;

public class OldCode : MonoBehaviour
{
    private UniWebView mWebView;

    private void Start() {
        InitWebView();
        UpdateWebView(string.Empty);
    }

    private void UpdateWebView(string playUrl)
    {
        string url = "http://www.baidu.com";
        mWebView.url = url;
        mWebView.Load();
    }

    private void InitWebView()
    {
        mWebView = WebView.InitWebView(0, 0, 0, 0);
    }

}
