/*
 * Folders on the device for downloaded model bundles, prefab bundles and audio, each under
 * persistentDataPath and ending with a separator, and the platform names sent to the server.
 */
using UnityEngine;
using System.IO;

public class DevicePath
{
	static string Folder (string name)
	{
		string path = Path.Combine (Application.persistentDataPath, name);
		Directory.CreateDirectory (path);
		return path + Path.DirectorySeparatorChar;
	}

	public static string GetAssetBunldeFilePath ()
	{
		return Folder ("AssetBundles");
	}

	public static string GetPrefabAssetBunldeFilePath ()
	{
		return Folder ("PrefabBundles");
	}

	public static string GetAudioFilePath ()
	{
		return Folder ("Audio");
	}

	//bundle manifest的平台名
	public static string GetRuntimePlatform ()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer ? "iOS" : "Android";
	}

	//上报服务器的平台
	public static string GetRuntimeCaller ()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android";
	}
}
