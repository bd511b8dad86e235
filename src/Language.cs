/*
 * 多语言：界面语言、标签对齐方式，以及按键值提供文字的接口（MultiLocalize 使用）。
 */
public enum Language
{
    ZH_CN,
    EN_US
}

/// <summary>
/// Callers must use the lower-case names center and right as written.
/// </summary>
public enum MultiAlignment
{
    Left,
    center,
    right
}

public interface IOTManager
{
    string GetOT(string key);
}
