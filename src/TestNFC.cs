/*
 * Polls the static getValue method on the UnityPlayer Java class every frame and shows the result
 * in t; once a non-empty value arrives, the calls stop.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestNFC : MonoBehaviour {

	public Text t;
	private AndroidJavaObject jo = null;
	private AndroidJavaClass pluginTutorialActivityJavaClass = null;
	private string value;
	// Use this for initialization
	void Start () {
		// Attaches the current thread to the Java VM before the Java class is created.
		AndroidJNI.AttachCurrentThread();
		pluginTutorialActivityJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	}
	
	// Update is called once per frame
	void Update () {
		if(string.IsNullOrEmpty(value))
		{
			value = pluginTutorialActivityJavaClass.CallStatic<string>("getValue");
			t.text = value;
		}
	}
}
