/*
 * 网络日志：Message 用来打印收到的请求和回复。
 */
using UnityEngine;

public class Util
{
	static public void Log (string str)
	{
		Debug.Log (str);
	}

	/// <summary>
	/// Writes the object's ToString form to the Unity console.
	/// </summary>
	static public void DumpObject (SpObject obj)
	{
		Debug.Log (obj.ToString ());
	}
}
