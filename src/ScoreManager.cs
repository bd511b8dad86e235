/*
 * Keeps the slicing score. setScore adds to it, clamps it at zero, shows it, saves it under the
 * score preference and shakes the monster-tagged object. GameEndState reads the saved score back
 * onto the TPoint text and clears this object's own text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour { 
	public Text mScoreTxt;
	public Sprite[] mSprite;

	private int mScore;
	private GameObject mMonster;
	private GameObject mTpoint;
	private bool mGameIsRun;

	void Start () {
		mScore = 0;	// reset the score first of all
		PlayerPrefs.SetInt ("score", mScore);	// and the saved one, which GameEndState shows
		mTpoint = GameObject.FindWithTag ("TPoint");

		GetComponent<Text> ().text = string.Empty;
	}

	private void setScore(int points){
		this.gameObject.SetActive (true);	// 开启分数组件成功显示 --> 统计分数
		mScore += points;
		// Adding -5 to a score of 3 leaves 0, not -2.
		mScore = mScore < 0 ? 0 : mScore;	// 不能为负数
		mScoreTxt.text = "命中：+" + mScore;

		PlayerPrefs.SetInt ("score", mScore);
		PlayerPrefs.Save ();

		mMonster = GameObject.FindWithTag ("monster");	// 寻找腹黑怪物添加相机震动
		// Each call adds another CameraShake component to the monster.
		mMonster.AddComponent<CameraShake>().startShake(true);
	}
	/// <summary>
	/// Games the end state.设置游戏结束状态代表
	/// </summary>
	/// <param name="gameIsRun">If set to <c>true</c> gameIsRun.</param>

	public void GameEndState(bool gameIsRun){
		this.mGameIsRun = gameIsRun;
		int savedScore = PlayerPrefs.GetInt ("score", 0); // 查看数据表是否有值，如果有替换，如果没有返回0，表明第一次游戏的情况保留正确。
		mTpoint.GetComponent<Text> ().text = "命中：" + savedScore;

		GetComponent<Text> ().text = string.Empty;
	}

	void Update () {

	}
}
