/*
 * Pop-up that shows one reward at a time and queues the rest. PushReward shows a reward at once
 * when curMsg is null and queues it otherwise. Pressing OK hands the current reward to the reward
 * window's fly animation and fades the box out. The fade-out callback then shows the next queued
 * reward or hides the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGainBox : UIBaseWindow {
	UISprite rIcon;
	UILabel rNumber;
	UILabel lSrc;

	Transform targetTrans;
	GainBoxMsg curMsg;

	Queue<GainBoxMsg> msgQueue = new Queue<GainBoxMsg>();

	public override void ShowWindow ()
	{
		base.ShowWindow ();
	}

	public override void InitWindowOnAwake ()
	{
		InitWindowData ();
		
		base.InitWindowOnAwake ();
		
		rIcon = GameUtility.FindDeepChild<UISprite> (gameObject, "reward/sprite");
		rNumber = GameUtility.FindDeepChild<UILabel> (gameObject, "reward/number/value");
		lSrc = GameUtility.FindDeepChild<UILabel> (gameObject, "src");
		
		UIEventListener.Get (GameUtility.FindDeepChild(gameObject,"btnOK").gameObject).onClick = (go) => {
			UIManager manager = UIManager.GetInstance();
			manager.ShowWindow(WindowID.WindowID_Reward);
			// The reward flies from the icon's world position toward the anchor chosen in Init.
			manager.GetGameWindowScript<UIReward>(WindowID.WindowID_Reward).Generate(rIcon.transform.position,targetTrans.localPosition,curMsg.number,curMsg.tarNum,curMsg.type);
			FadeInOutUtility.FadeOut(GameUtility.FindDeepChild(gameObject,"root").gameObject,OnGainBoxPullBack);
		};
	}

	void OnGainBoxPullBack(){
		if(msgQueue.Count != 0){
			Init (msgQueue.Dequeue());
			StartCoroutine ("ReOpen");
		}else{
			curMsg = null;
			UIManager.GetInstance ().HideWindow (WindowID.WindowID_GainBox);
		}
	}

	IEnumerator ReOpen(){
		yield return null;
		FadeInOutUtility.FadeIn(GameUtility.FindDeepChild(gameObject,"root").gameObject);
	}

	public override void InitWindowData ()
	{
		base.InitWindowData ();
		
		windowData.windowType = UIWindowType.PopUp;
		windowData.showMode = UIWindowShowMode.DoNothing;
	}

	void Init(GainBoxMsg gbMsg){
		curMsg = gbMsg;
		if(curMsg.type == 1){
			rIcon.spriteName = "xing";
			targetTrans = GameUtility.FindDeepChild (gameObject, "scorePoint");
		}else if(curMsg.type == 2){
			rIcon.spriteName = "jingyan";
			targetTrans = GameUtility.FindDeepChild (gameObject, "expPoint");
		}
		rNumber.text = curMsg.number.ToString ();
		lSrc.text = curMsg.src;
	}

	public void PushReward(string src,int type,int number,bool showDelay = false){
		// With showDelay set, the reward is queued even when nothing is on screen, so that
		// CheckUnshowMsg can show it later.
		if(curMsg != null || showDelay){
			if(msgQueue.Count != 0){
				GainBoxMsg next = msgQueue.Peek();
				// Only the head of the queue is merged. A same-type reward adds its number to the
				// head's number and tarNum and keeps the head's src. A different type goes to the
				// tail, even if a later entry has the same type.
				if(next.type == type){
					next.number += number;
					next.tarNum += number;
				}else{
					msgQueue.Enqueue (new GainBoxMsg(src,type,number));
				}
			}else{
				msgQueue.Enqueue(new GainBoxMsg(src,type,number));
			}
		}else{
			Init(new GainBoxMsg(src,type,number));
			FadeInOutUtility.FadeIn(GameUtility.FindDeepChild(gameObject,"root").gameObject);
		}
	}
	//检查是否有未显示的奖励提示
	public void CheckUnshowMsg(){
		if (msgQueue.Count != 0) {
			Init(msgQueue.Dequeue());
			FadeInOutUtility.FadeIn(GameUtility.FindDeepChild(gameObject,"root").gameObject);
		} else {
			UIManager.GetInstance().HideWindow(WindowID.WindowID_GainBox);
		}
	}

	class GainBoxMsg{
		public string src;
		public int type;
		public int number;
		public int tarNum;

		public GainBoxMsg(string src,int type, int number){
			this.src = src;
			this.type = type;
			this.number = number;
			// tarNum starts from the current GameData.score and is passed to the reward window as
			// its target count.
			this.tarNum = GameData.score;
		}
	}
}
