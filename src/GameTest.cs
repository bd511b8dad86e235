/*
 * Asks the Android activity for location data by passing it this object's name and the method name
 * AddressMsg. AddressMsg then logs each entry of the JSON string list it receives.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;

public class GameTest : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	private static AndroidJavaObject jo = null;
	private static AndroidJavaObject JO
	{
		get {
			// The activity is looked up only on first access, and later calls reuse the cached
			// Java object.
			if (jo == null) {
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				jo = jc.GetStatic<AndroidJavaObject>  ("currentActivity");
			}
			return jo;
		}
	}

	public void getAddress()
	{
		if (Application.platform.Equals (RuntimePlatform.Android)) {
			JO.Call ("GetLocationData",new object[]{this.gameObject.name,"AddressMsg"});
		}else if (Application.platform.Equals (RuntimePlatform.IPhonePlayer)) {

		}
	}

	public void AddressMsg(string msg) {
		Debug.Log ("unity 数据" + msg);

		// The two sentinel replies return before parsing. Any other reply must be a JSON array of
		// strings, or JsonMapper cannot build the list.
		if ("locationFail".Equals (msg)) {
			return;
		}

		if ("nodata".Equals (msg)) {
			return;
		}

		List<string> strlist = JsonMapper.ToObject<List<string>> (msg);
		foreach (string str in strlist) {
			Debug.Log ("6666666666" + str);
		}
	}
		
	public void Back(){
		SceneStateCtrl.instance.Back (null);
	}
}
