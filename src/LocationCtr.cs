/*
 * Holds a lazily created static instance and a cached handle to the current Android activity.
 */
using UnityEngine;

public class LocationCtr : MonoBehaviour
{
	private static LocationCtr instance = null;

	public static LocationCtr GetInstance ()
	{
		if (instance == null) {
			instance = new GameObject ("LocationCtr").AddComponent<LocationCtr> ();
		}
		return instance;
	}

	void Start ()
	{
	}

	void Update ()
	{
	}

	static AndroidJavaObject jo;

	/// <summary>
	/// The first access reads UnityPlayer's currentActivity static field, and later accesses reuse
	/// that cached object.
	/// </summary>
	static AndroidJavaObject JO {
		get {
			if (jo == null) {
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			}
			return jo;
		}
	}
}
