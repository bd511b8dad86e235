/*
 * Counts down timeAvailable seconds once RunTimers arrives and shows what is left as minutes,
 * seconds and hundredths. When the time reaches zero it messages the score and slicer objects to
 * end the game. Before RunTimers, curTime is 0, so the full 00:30:00 is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

	public Text guiTimer;
	public float timeAvailable = 30.0f;	// 切耐久时间

	private float startTime;
	private float curTime;
	private bool showTimeLeft = true;
	private float showTime;
	private bool timeEnd;
	private string curStrTime = string.Empty;

	private bool run;
	private bool pause;

	private GameObject mGameEnd;
	private GameObject mPoints;

	public void RunTimers(int i){
	//启动倒计时器、3秒倒数计时 时间戳 到目前的时间差
		run = true;
		startTime = Time.time;
	}

	public void pauseTimer(bool b){
		pause = b;
	}

	void Start () {

		mGameEnd = GameObject.Find("VELVENO_TouchSlicer");
		mPoints = GameObject.Find("Canvas/points");

	}

	void Update () {
	
		if (pause) {
			// Moving startTime forward by each paused frame keeps paused time out of the elapsed
			// count.
			startTime = startTime + Time.deltaTime;
		
			return;
		}

		if(run){
			curTime = Time.time - startTime;
		}

		if (showTimeLeft) {
			showTime = timeAvailable - curTime;
			
			// Once time runs out the end messages go out and the timer stops updating.
			if(showTime <= 0){
				showTime = 0.0f;
				timeEnd = true;
			}
		}
		
			int mins = (int) showTime / 60;
			int s = (int) showTime % 60;
			// For 75.456 s: 75/60 gives 1 minute, 75%60 gives 15 seconds and 7545%100 gives 45,
			// shown as 01:15:45.
			int fraction = (int) (showTime * 100) % 100;

			curStrTime = string.Format("{0:00}:{1:00}:{2:00}",mins,s,fraction);

			guiTimer.text = "时间 : " + curStrTime;

		if (timeEnd) { 
			//当时间到了 切换吐司的提示 并且结束切西瓜 计算分数等 旋转头像
			mPoints.GetComponent<ScoreManager>().SendMessage("GameEndState",true);
			mGameEnd.GetComponent<VELVENOTouchSlicer>().SendMessage("GameEnd",true);
			enabled = false;
		}
		
	}
}
