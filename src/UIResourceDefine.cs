/*
 * 旧版界面的定义：窗口编号、窗口类型与显示模式，窗口预设的路径，以及竞技场游戏截图的宽高比。
 * A window's prefab is UIResourceDefine.windowPrefabPath plus its WindowID without the "WindowID_" prefix, and its script is
 * "UI" plus that name (WindowID_MainMenu → UIWindow/MainMenu, UIMainMenu).
 */
using System.Collections.Generic;

public enum WindowID
{
    WindowID_AR,
    WindowID_Access,
    WindowID_Anim,
    WindowID_Arena,
    WindowID_Cinema,
    WindowID_GainBox,
    WindowID_Game,
    WindowID_Introduction,
    WindowID_MainMenu,
    WindowID_MsgBox,
    WindowID_Reward,
    WindowID_Shop,
    WindowID_Splash,
    WindowID_Tip,
    WindowID_UserCenter,
    WindowID_WebView
}

//窗口类型：普通界面、弹出框、常驻界面（提示、对话框）
public enum UIWindowType
{
    Normal,
    PopUp,
    Fixed
}

//显示模式：隐藏其他界面、不处理其他界面
public enum UIWindowShowMode
{
    HideOther,
    DoNothing
}

public class UIResourceDefine
{
    public const string windowPrefabPath = "UIWindow/";

    //竞技场游戏截图的宽高比（按游戏gid）
    public static Dictionary<int, float> gScaleDic = new Dictionary<int, float>()
    {
        { 7, 1.6f },
        { 8, 1.78f },
        { 9, 1.5f }
    };
}
