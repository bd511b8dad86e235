/*
 * Starts the CountdownCtrol on obj once, when this object's Start runs.
 */
using UnityEngine;

public class TimeCtrol : MonoBehaviour {

	public GameObject obj;	// 倒计时框

	// Use this for initialization
	void Start () {

		obj.GetComponent<CountdownCtrol> ().startCountDown (true);	// 开启倒计时

	}
	
	// Update is called once per frame
	void Update () {
	}
}
