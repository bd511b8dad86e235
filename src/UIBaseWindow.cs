/*
 * 旧版窗口的基类。UIManager 从预设创建窗口后，Awake 调用 InitWindowOnAwake（子类在其中设置 windowID、windowData
 * 并查找控件）；ShowWindow 激活窗口（useShowEfeect 时淡入），HideWindow 经 HideWindowDirectly 隐藏窗口。
 */
using System;
using UnityEngine;

public class UIWindowData
{
    public UIWindowType windowType = UIWindowType.Normal;
    public UIWindowShowMode showMode = UIWindowShowMode.DoNothing;
}

public class UIBaseWindow : MonoBehaviour
{
    public WindowID windowID;
    /// <summary>
    /// Defaults to a Normal window that leaves other windows shown; subclasses change this in
    /// InitWindowData.
    /// </summary>
    public UIWindowData windowData = new UIWindowData();
    public bool useShowEfeect = false;
    //是否允许弹出框显示在此界面之上
    public bool supportPopUp = true;

    /// <summary>
    /// A subclass that overrides Awake must call base.Awake, or InitWindowOnAwake never runs.
    /// </summary>
    protected virtual void Awake()
    {
        InitWindowOnAwake();
    }

    //Awake后初始化窗口
    public virtual void InitWindowOnAwake()
    {
    }

    //初始化窗口数据
    public virtual void InitWindowData()
    {
    }

    //激活窗口
    public virtual void ShowWindow()
    {
        // Activated before the fade so the tween has an active object to play on.
        gameObject.SetActive(true);
        if (useShowEfeect)
            FadeInOutUtility.FadeIn(gameObject);
    }

    /// <summary>
    /// Hides at once with no fade, then runs the action; UIWebView overrides this to close its web
    /// view first.
    /// </summary>
    public virtual void HideWindow(Action action = null)
    {
        HideWindowDirectly();
        if (action != null)
            action();
    }

    public virtual void HideWindowDirectly()
    {
        gameObject.SetActive(false);
    }

    public virtual void ResetWindow()
    {
    }
}
