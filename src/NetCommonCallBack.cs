/*
 * 公共的网络回调：每日任务、下载标记和版本检查的回复写入 GameData。
 */
using UnityEngine;

public class NetCommonCallBack
{
	//每日任务列表：配置里的每个任务先记为0次，再填入服务器记录的次数
	static public void Net_CallBack_GetDailyTask (TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.Success && response != null) {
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
		if (timeCode == TimeCode.Success && response != null && response ["ok"].AsBoolean ()) {
			GameData.taskCnt [request ["id"].AsInt ()] = response ["cnt"].AsInt ();
		}
	}

	//游戏下载标记
	static public void Net_CallBack_Set_Down_Flag (TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.Success && response != null && response ["ok"].AsBoolean ()) {
			GameData.downFlag = response ["down_flag"].AsInt ();
		}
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
