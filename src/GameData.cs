/*负责萌娃本身在游戏里的数据
 * （徽章，星星，经验等等）
*/
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Process-wide player state held in static fields. It is filled after login and read by task
/// reporting, and the level and threshold fields are derived each time exp is assigned.
/// </summary>
public class GameData
{
    public static bool isLoginOK = false;
    public static string account;
    public static string name;
    public static int vip;
    public static int icon;
    public static int score;
    public static string birthday;
    public static string address;
    public static int downFlag;
    public static int nextLvExp;
    /// <summary>
    /// lastExp and nextLvExp are the thresholds around the current exp, and only the exp setter
    /// sets them.
    /// </summary>
    public static int lastExp;

    public static int level = 0;
    private static int _exp;

    public static bool isVip
    {
        // Derived from level, matching the level 10 check that sends the add_vip event.
        get { return level >= 10; }
    }

    public static Dictionary<int, int> taskCnt = new Dictionary<int, int>();

    public static int exp
    {
        get { return _exp; }
        set
        {
            // Each assignment recomputes level and thresholds through GetLevelByExp, so the config
            // must be loaded first; with the earlier table, exp 150 sets level 3, lastExp 100 and
            // nextLvExp 300.
            var levels = ConfigData.instance.GetLevelByExp(value);
            // While level is still 0, the first assignment only sets the fields, so no level
            // change is reported for it.
            if (level != 0 && level != levels[1].level)
            {
                Umeng.GA.SetUserLevel(levels[1].level);
                if (levels[1].level == 10)
                {
                    Umeng.Analytics.Event("add_vip");
                }
            }
            level = levels[1].level;
            nextLvExp = levels[1].exp;
            lastExp = levels[0].exp;
            _exp = value;
        }
    }

    public static void CompleteDailyTask(int id)
    {
        if (isLoginOK)
        {
            // The request is sent only while the stored count for this task is below its
            // configured maximum; taskCnt must already hold an entry for id.
            if (taskCnt[id] < ConfigData.instance.dailyTaskConfig[id].maxCnt)
            {
                Message.Send(MsgType.CG_UPDATE_DAILY_TASK_DATA,
                    new SpObject(SpObject.ArgType.Table, new object[] { "account", account, "id", id }),
                    NetCommonCallBack.Net_CallBack_UpdateDailyTaskData);
            }
        }
    }

    public static void CompleteOnceTask(int id)
    {
        // Each one-time task owns bit id-1 of downFlag; for id 3 the mask is 4, and the request is
        // sent only while that bit is clear.
        if (isLoginOK && ((downFlag & (int)Mathf.Pow(2, id - 1)) == 0))
        {
            Message.Send(MsgType.CG_SET_DOWN_FLAG,
                new SpObject(SpObject.ArgType.Table, new object[] { "account", account, "appid", id }),
                NetCommonCallBack.Net_CallBack_Set_Down_Flag);
        }
    }
}
