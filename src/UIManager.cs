/*
 * 旧版窗口管理器，挂在 UI Root 下（父节点带界面相机）。ShowWindow 按 WindowID 从 Resources 的预设创建窗口（预设缺少窗口脚本时
 * 按编号加上 "UI" 前缀的脚本），普通界面按 showMode 隐藏其他普通界面和弹出框，并记下返回顺序供 ReturnWindow 使用；
 * 常驻界面（提示、对话框、奖励）不受影响。ShowTip 与 ShowMsgBox 经提示窗口和对话框窗口显示。
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Until then GetInstance returns null, and ShowTip and ShowMsgBox throw.
    /// </summary>
    private static UIManager instance;
    //UIManager 尚未 Awake 时等待显示的请求
    public static event Action OnAwakeShow;

    private Dictionary<WindowID, UIBaseWindow> allWindows = new Dictionary<WindowID, UIBaseWindow>();
    private Dictionary<WindowID, UIBaseWindow> shownWindows = new Dictionary<WindowID, UIBaseWindow>();
    /// <summary>
    /// Normal windows to return to, oldest first.
    /// </summary>
    private List<WindowID> backSequence = new List<WindowID>();
    private UIBaseWindow curNormalWindow;
    private WindowID curNormalWindowID;

    public static UIManager GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        // The event is cleared before it is invoked, so a handler that subscribes again waits for
        // a later Awake instead of running twice.
        if (OnAwakeShow != null)
        {
            Action show = OnAwakeShow;
            OnAwakeShow = null;
            show();
        }
    }

    public void ShowWindow(WindowID id, Action onShown = null)
    {
        UIBaseWindow window = GetWindow(id);
        UIWindowData data = window.windowData;
        // A popup is refused while the current normal window is active with supportPopUp off;
        // onShown is not called then.
        if (data.windowType == UIWindowType.PopUp && curNormalWindow != null && curNormalWindow.gameObject.activeSelf && !curNormalWindow.supportPopUp)
            return;
        if (data.windowType == UIWindowType.Normal)
        {
            // Showing a window that is already in the list cuts the list from it onward. Otherwise
            // the previous normal window is pushed. With [A, B] in the list and C current,
            // ReturnWindow shows B and leaves [A].
            int back = backSequence.IndexOf(id);
            if (back >= 0)
                backSequence.RemoveRange(back, backSequence.Count - back);
            else if (curNormalWindow != null && curNormalWindow != window)
                backSequence.Add(curNormalWindowID);
            if (data.showMode == UIWindowShowMode.HideOther)
                HideOthers(id);
            curNormalWindow = window;
            curNormalWindowID = id;
        }
        // Every shown window is recorded, popups and fixed ones too, so HideOthers and HideWindow
        // can find it.
        shownWindows[id] = window;
        window.ShowWindow();
        if (onShown != null)
            onShown();
    }

    void HideOthers(WindowID id)
    {
        // Iterates over a copy because entries are removed during the loop. Fixed windows stay
        // shown.
        foreach (KeyValuePair<WindowID, UIBaseWindow> shown in new List<KeyValuePair<WindowID, UIBaseWindow>>(shownWindows))
        {
            if (shown.Key != id && shown.Value != null && shown.Value.windowData.windowType != UIWindowType.Fixed)
            {
                shownWindows.Remove(shown.Key);
                shown.Value.HideWindow();
            }
        }
    }

    //返回上一个普通界面
    public void ReturnWindow()
    {
        if (backSequence.Count > 0)
            ShowWindow(backSequence[backSequence.Count - 1]);
    }

    public void HideWindow(WindowID id)
    {
        UIBaseWindow window;
        if (shownWindows.TryGetValue(id, out window))
        {
            shownWindows.Remove(id);
            if (window != null)
                window.HideWindow();
        }
    }

    public T GetGameWindowScript<T>(WindowID id) where T : UIBaseWindow
    {
        return GetWindow(id) as T;
    }

    UIBaseWindow GetWindow(WindowID id)
    {
        UIBaseWindow window;
        // A cached window is reused; one that was destroyed compares equal to null and is created
        // again.
        if (allWindows.TryGetValue(id, out window) && window != null)
            return window;
        string name = id.ToString().Substring("WindowID_".Length);
        GameObject go = Instantiate(Resources.Load<GameObject>(UIResourceDefine.windowPrefabPath + name), transform);
        go.name = name;
        UIBaseWindow[] scripts = go.GetComponents<UIBaseWindow>();
        window = scripts.Length > 0 ? scripts[0] : (UIBaseWindow)go.AddComponent(Type.GetType("UI" + name));
        // New windows start inactive, so they appear only through ShowWindow.
        go.SetActive(false);
        allWindows[id] = window;
        return window;
    }

    public static void ShowTip(string text, Action callBack = null)
    {
        instance.ShowWindow(WindowID.WindowID_Tip);
        // Init runs after ShowWindow, so the tip is already active when its text is set.
        instance.GetGameWindowScript<UITip>(WindowID.WindowID_Tip).Init(text, callBack);
    }

    public static void ShowMsgBox(string text, Action confirmCb)
    {
        instance.ShowWindow(WindowID.WindowID_MsgBox);
        instance.GetGameWindowScript<UIMsgBox>(WindowID.WindowID_MsgBox).Init(text, confirmCb, null);
    }
}
