/*
 * Keeps two share-task counters in PlayerPrefs, each of which lets its reward check succeed at
 * most twice. The watch check needs SetShareWatchTaskFinished(true) beforehand; it always clears
 * that flag afterwards and raises the count only on success. The touch-model check needs no flag
 * and raises its own count whenever it succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareUtils
{
		//观看任务是否完成
		public static string Share_WatchTaskFinished = "watchTaskFinished";
		//观看任务完成次数
		private static string Share_WatchTaskFinishedNumber = "watchTaskFinishedNumber";
		//点击模型任务完成次数
		private static string Share_TouchModelTaskFinishedNumber = "touchModelTaskFinishedNumber";


		//设置观看任务完成状态
		public static void SetShareWatchTaskFinished (bool isFinished)
		{
				// Stored as 1 or -1; an unset key reads back as -1, the same as false.
				PlayerPrefs.SetInt (Share_WatchTaskFinished, isFinished ? 1 : -1);
		}

		//设置观看任务完成次数
		private static void SetWatchTaskFinishedNumber ()
		{
				int num = PlayerPrefs.GetInt (Share_WatchTaskFinishedNumber, 0);
				PlayerPrefs.SetInt (Share_WatchTaskFinishedNumber, num + 1);
		}



		//查询状态
		public static bool CheckShareWatchTaskState ()
		{

				int task = PlayerPrefs.GetInt (ShareUtils.Share_WatchTaskFinished, -1);
				int num = PlayerPrefs.GetInt (Share_WatchTaskFinishedNumber, 0);
				// Example: flag 1 and count 1 returns true and makes the count 2; the next set
				// flag finds 2 and returns false.
				if (task == 1 && num < 2) {//判断是否完成
						SetWatchTaskFinishedNumber ();
						SetShareWatchTaskFinished (false);
						return true;	
				}
				SetShareWatchTaskFinished (false);
				return false;
		}

		//检查点击模型任务是否是第三个任务
		public static bool CheckSareTouchModelTaskState ()
		{
				int finishedCount = PlayerPrefs.GetInt (Share_TouchModelTaskFinishedNumber, 0);
				// Counts 0 and 1 pass, giving two trues; from then on it is always false.
				if (finishedCount < 2) {
						SetTouchModelTaskFinishedNumber ();	
						return true;
				}
				return false;
		}

		//设置点击模型任务完成次数
		private static void SetTouchModelTaskFinishedNumber ()
		{
				int num = PlayerPrefs.GetInt (Share_TouchModelTaskFinishedNumber, 0);
				PlayerPrefs.SetInt (Share_TouchModelTaskFinishedNumber, num + 1);
		}


		//微信是否安装
		public static bool CheckWXInstalled ()
		{
				return JumpAppTool.hasInstalledAppWithName ("com.tencent.mm");
		}

		//QQ是否安装
		public static bool CheckQQInstalled ()
		{
				return JumpAppTool.hasInstalledAppWithName ("com.tencent.mobileqq");
		}

		//调用原生分享，结果回调给callbackObject的callbackMethod
		public static void SetContentToShare (int platform, string callbackObject, string callbackMethod, string title, string text, string imageUrl, string url)
		{
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
				jo.Call ("shareContent", platform, callbackObject, callbackMethod, title, text, imageUrl, url);
		}
}
