// Stand-in for the UniWebView plugin: a web view component that keeps its settings, reports loads and passes page messages on; the phone's web view is the native side.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);

    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;
    public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;

    // Every URL any web view loaded, newest last.
    public static readonly List<string> LoadedUrls = new List<string>();

    public static string LastUrl
    {
        get { return LoadedUrls.Count == 0 ? null : LoadedUrls[LoadedUrls.Count - 1]; }
    }

    static AndroidJavaClass plugin;
    readonly List<string> schemes = new List<string> { "uniwebview" };
    UniWebViewEdgeInsets currentInsets = new UniWebViewEdgeInsets(0, 0, 0, 0);
    bool toolBar = true;
    float currentAlpha = 1f;
    Coroutine loading;

    public string url { get; set; }

    public bool autoShowWhenLoadComplete { get; set; }

    public bool visible { get; private set; }

    public UniWebViewEdgeInsets insets
    {
        get { return currentInsets; }
        set
        {
            if (Equals(currentInsets, value))
                return;
            currentInsets = value;
            Native("setInsets", value.top, value.left, value.bottom, value.right);
        }
    }

    public bool toolBarShow
    {
        get { return toolBar; }
        set
        {
            toolBar = value;
            Native(value ? "showToolBar" : "hideToolBar");
        }
    }

    public float alpha
    {
        get { return currentAlpha; }
        set
        {
            currentAlpha = value;
            Native("setAlpha", value);
        }
    }

    void Native(string method, params object[] args)
    {
        if (plugin == null)
            plugin = new AndroidJavaClass("uniwebview.WebViewPlugin");
        var all = new object[args.Length + 1];
        all[0] = gameObject.name;
        args.CopyTo(all, 1);
        plugin.CallStatic(method, all);
    }

    public void Load()
    {
        string target = url;
        Native("load", target);
        LoadedUrls.Add(target);
        // The phone's web view logs what it loads whether or not the app's own logging is on.
        Console.WriteLine("[webview] load " + target);
        if (loading != null)
            StopCoroutine(loading);
        loading = StartCoroutine(Loading(target));
    }

    /// <summary>
    /// Load completion is faked one frame after Load: any non-empty URL succeeds and only an empty
    /// one fails, while UniWebView reports the real page load result from the phone's web view.
    /// </summary>
    IEnumerator Loading(string target)
    {
        yield return null;
        loading = null;
        bool ok = !string.IsNullOrEmpty(target);
        if (ok && autoShowWhenLoadComplete)
            Show();
        if (OnLoadComplete != null)
            OnLoadComplete(this, ok, ok ? null : "The URL is empty.");
    }

    public void Stop()
    {
        Native("stop");
        if (loading != null)
            StopCoroutine(loading);
        loading = null;
    }

    public void Show(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
    {
        if (InsetsForScreenOreitation != null)
            insets = InsetsForScreenOreitation(this, Screen.width > Screen.height ? UniWebViewOrientation.LandScape : UniWebViewOrientation.Portrait);
        Native("show", fade, direction.ToString(), duration);
        visible = true;
        Finish(fade || direction != UniWebViewTransitionEdge.None ? duration : 0f, finishAction);
    }

    public void Hide(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
    {
        Native("hide", fade, direction.ToString(), duration);
        visible = false;
        Finish(fade || direction != UniWebViewTransitionEdge.None ? duration : 0f, finishAction);
    }

    void Finish(float after, Action finishAction)
    {
        if (finishAction == null)
            return;
        if (after <= 0f)
            finishAction();
        else
            StartCoroutine(FinishLater(after, finishAction));
    }

    IEnumerator FinishLater(float after, Action finishAction)
    {
        yield return new WaitForSeconds(after);
        finishAction();
    }

    public void CleanCache()
    {
        Native("cleanCache");
    }

    public void CleanCookie(string key = null)
    {
        Native("cleanCookie", key);
    }

    public void SetBackgroundColor(Color color)
    {
        Native("setBackgroundColor", color.r, color.g, color.b, color.a);
    }

    public void SetSpinnerLabelText(string text)
    {
        Native("setSpinnerText", text);
    }

    public void SetShowSpinnerWhenLoading(bool show)
    {
        Native("setSpinnerShowWhenLoading", show);
    }

    public void AddUrlScheme(string scheme)
    {
        Native("addUrlScheme", scheme);
        if (!schemes.Contains(scheme))
            schemes.Add(scheme);
    }

    // What the native side sends when the page opens a URL of a registered scheme, e.g. "misafen://closeWebView?x=1".
    public void ReceivedMessage(string rawMessage)
    {
        var message = new UniWebViewMessage(rawMessage);
        if (message.scheme == null || !schemes.Contains(message.scheme))
        {
            Debug.Log("UniWebView: " + rawMessage + " has no registered scheme; ignored.");
            return;
        }
        if (OnReceivedMessage != null)
            OnReceivedMessage(this, message);
    }

    void OnDestroy()
    {
        Native("destroy");
    }
}

public static class UniWebViewHelper
{
    public static string streamingAssetURLForPath(string path)
    {
        return "file://" + System.IO.Path.Combine(Application.streamingAssetsPath, path);
    }
}
