using UnityEngine;

public class URLParseTest : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		//拿到url, 判断字符串
		var url = "misafen://router/home/open";

        if (url == "misafen://router/home/open")
		{
			Debug.Log("字符串相同");
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
