/*
 * 公共的网络回调：每日任务、下载标记和版本检查的回复写入 GameData，完成的任务把奖励放进奖励框。
 */
using UnityEngine;

public class NetCommonCallBack
{
	//每日任务列表：配置里的每个任务先记为0次，再填入服务器记录的次数
	static public void Net_CallBack_GetDailyTask (TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		// On a delay or a timeout nothing changes, so the counts keep their last values.
		if (timeCode == TimeCode.Success && response != null) {
			// Every configured task is reset to 0 first, so a task missing from the reply reads 0
			// rather than a stale count.
			foreach (int id in ConfigData.instance.dailyTaskConfig.Keys) {
				GameData.taskCnt [id] = 0;
			}
			foreach (SpObject task in response ["task_list"].AsArray ()) {
				GameData.taskCnt [task ["id"].AsInt ()] = task ["cnt"].AsInt ();
			}
		}
	}

	//完成一次每日任务
	static public void Net_CallBack_UpdateDailyTaskData (TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		// The task id comes from the request. An id that is not in dailyTaskConfig throws after
		// the count has already been written.
		if (timeCode == TimeCode.Success && response != null && response ["ok"].AsBoolean ()) {
			GameData.taskCnt [request ["id"].AsInt ()] = response ["cnt"].AsInt ();
			GiveReward (ConfigData.instance.dailyTaskConfig [request ["id"].AsInt ()]);
		}
	}

	//游戏下载标记
	static public void Net_CallBack_Set_Down_Flag (TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.Success && response != null && response ["ok"].AsBoolean ()) {
			GameData.downFlag = response ["down_flag"].AsInt ();
			GiveReward (ConfigData.instance.onceTaskConfig [request ["appid"].AsInt ()]);
		}
	}

	//任务奖励：积分和经验按是否VIP计入，放进奖励框，主菜单下次更新时显示
	static void GiveReward (ConfigData.CTaskReward reward)
	{
		// Score and experience come together from either the VIP column or the normal column. Type
		// 1 is pushed with the score and type 2 with the experience.
		int score = GameData.isVip ? reward.vScore : reward.nScore;
		int exp = GameData.isVip ? reward.vExp : reward.nExp;
		GameData.score += score;
		GameData.exp += exp;
		// Getting the script creates the gain box from its prefab if needed, but leaves it
		// inactive.
		UIGainBox gainBox = UIManager.GetInstance ().GetGameWindowScript<UIGainBox> (WindowID.WindowID_GainBox);
		gainBox.PushReward (reward.name, 1, score, true);
		gainBox.PushReward (reward.name, 2, exp, true);
	}

	//版本检查
	static public void Net_CallBack_Check_Need_Update (TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.Success && response != null) {
			if (response ["need_update"].AsBoolean ()) {
				Util.Log ("有新版本：" + response ["version"].AsString ());
			} else {
				Util.Log ("已是最新版本");
			}
		}
	}
}
