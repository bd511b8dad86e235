/*
 * Runs a start countdown. startCountDown shows this object and starts Prepare, which swaps the
 * image once a second and at the end hides this object and messages the Timer-tagged object and
 * VELVENO_TouchSlicer to begin.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CountdownCtrol : MonoBehaviour {
	public Image countDown;
	private GameObject mTimer;
	private GameObject mStartMove;

	private bool run;

	// Use this for initialization
	void Start () {
		mTimer = GameObject.FindWithTag ("Timer");
		mStartMove = GameObject.Find ("VELVENO_TouchSlicer");
	}
	
	// Update is called once per frame
	void Update () {
		if (run) {
		
		}
	}

	IEnumerator Prepare(){
		Sprite[] sprites = Resources.LoadAll<Sprite>("UI/DeavaGame");
		for (int i = 0; i < sprites.Length; i++) {
			// Sprites are shown from index 4 down to 0, so UI/DeavaGame needs at least five
			// sprites.
			countDown.sprite = sprites [4 - i];
			yield return new WaitForSeconds (1);
			// i reaches 4 after the fifth one-second wait.
			if(i >= 4){
				// 隐藏掉本脚本物体
				this.gameObject.SetActive(false);
				// 给timer脚本电泳传递消息
				mTimer.SendMessage("RunTimers",1);
				// 开始游戏执行
				mStartMove.SendMessage("StartMove",true);
			}
		}
	}
	public void startCountDown(bool b){
		run = b;
		this.gameObject.SetActive (true);
		StartCoroutine (Prepare ());
	}
}
