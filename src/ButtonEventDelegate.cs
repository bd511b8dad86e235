/*
 * Delegate types for buttons and guides: no arguments, one string, or any number of objects.
 */
using UnityEngine;

/// <summary>
/// 所有子界面需要实现该方法，供底部按钮调用
/// </summary>
public delegate void ButtonEventDelegate0 ();

public delegate void ButtonEventDelegate1 (string param);

/// <summary>
/// 引导委托
/// </summary>
public delegate void Delegate0();

/// <summary>
/// 引导委托
/// </summary>
public delegate void Delegate1(params object[] parameters);
