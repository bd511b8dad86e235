// Stand-in for the unity-webview plugin's WebViewObject: a component that drives the phone's web view, the native side; page callbacks never come because no page runs.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    AndroidJavaObject view;

    public void Init(Action<string> cb, bool transparent, string ua, Action<string> err, bool enableWKWebView)
    {
        view = new AndroidJavaObject("WebViewPlugin");
        view.Call("Init", gameObject.name, transparent, ua ?? "");
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        Native("SetMargins", left, top, right, bottom);
    }

    public void SetVisibility(bool visibility)
    {
        Native("SetVisibility", visibility);
    }

    public void LoadURL(string url)
    {
        if (!string.IsNullOrEmpty(url))
        {
            Native("LoadURL", url);
        }
    }

    void Native(string method, params object[] args)
    {
        if (view == null)
        {
            Debug.LogWarning("WebViewObject." + method + " before Init");
            return;
        }
        view.Call(method, args);
    }

    void OnDestroy()
    {
        if (view != null)
        {
            view.Call("Destroy");
            view = null;
        }
    }
}
