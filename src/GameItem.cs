/*
 * Sets up one game entry's button. If the game is installed, the button opens the app through the
 * Android activity's OpenApp and, for a logged-in account, may complete daily task 5. Otherwise it
 * opens a download link or shows a development notice.
 */
using UnityEngine;
using System;

public class GameItem : MonoBehaviour {
	GameObject btn;

	public void Init(ConfigData.CGameItem gi,bool Installed){
		btn = GameUtility.FindDeepChild(gameObject,"btn").gameObject;
		if(Installed){
			btn.GetComponent<UIButton>().isEnabled = true;
			GameUtility.FindDeepChild<UILabel>(btn,"Label").text = "启动游戏";
			UIEventListener.Get(btn).onClick = (go)=>{
				if (GameData.isLoginOK) {
					// The last launch is stored per account and game id as
					// "dayOfYear-secondsOfDay". The task completes when there is no record, when
					// this launch is more than 300 seconds after the last one, or when over a day
					// has passed.
					string result = PlayerPrefs.GetString (GameData.account + "lastRunTime" + gi.gid, string.Empty);
					int day = DateTime.Now.DayOfYear;
					int now = (int)DateTime.Now.TimeOfDay.TotalSeconds;
					//parse
					if (string.IsNullOrEmpty (result)) {
						PlayerPrefs.SetString (GameData.account + "lastRunTime" + gi.gid, day + "-" + now);
						GameData.CompleteDailyTask (5);
					} else {
						string[] dt = result.Split ('-');
						int lastDay = int.Parse (dt [0]);
						int lastRunTime = int.Parse (dt [1]);
						if (lastDay == day) {
							if (now - lastRunTime > 300) {
								PlayerPrefs.SetString (GameData.account + "lastRunTime" + gi.gid, day + "-" + now);
								GameData.CompleteDailyTask (5);
							}
						} else if (day - lastDay == 1) {
							// Counts the seconds across midnight: a last launch at 86300 and now
							// at 100 gives 86400-86300+100 = 200, which is under 300, so nothing
							// is recorded.
							if (24 * 3600 - lastRunTime + now > 300) {
								PlayerPrefs.SetString (GameData.account + "lastRunTime" + gi.gid, day + "-" + now);
								GameData.CompleteDailyTask (5);
							}
						} else {
							PlayerPrefs.SetString (GameData.account + "lastRunTime" + gi.gid, day + "-" + now);
							GameData.CompleteDailyTask (5);
						}
					}
				}
				AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
				activity.Call("OpenApp",gi.pkgName);
			};
		}else{
			GameUtility.FindDeepChild<UILabel>(btn,"Label").text = "游戏下载";
			string url = gi.androidUrl;
			// An empty download URL has no link to open, so the button shows a notice instead.
			if (url == string.Empty) {
				UIEventListener.Get (btn).onClick = (go) => {
					UIManager.ShowTip ("产品正在开发中，敬请期待！");
				};
			} else {
				UIEventListener.Get (btn).onClick = (go) => {
					Umeng.Analytics.Event ("click_game_download", new System.Collections.Generic.Dictionary<string, string> {
						{
							"游戏名称",
							gi.name
						}
					});
					GameData.CompleteOnceTask (gi.gid);
					Application.OpenURL (url);
				};
			}
		}
	}
}
