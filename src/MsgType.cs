/*
 * String constants naming requests such as sign-up, sign-in, profile changes, daily tasks, a down
 * flag and an update check; they are static but not readonly.
 */
using UnityEngine;

public class MsgType
{
	public static string CG_SIGN_UP = "signup";
	public static string CG_CHANGE_ICON = "change_icon";
	public static string CG_SIGN_IN = "signin";
	public static string CG_CHANGE_NAME = "change_name";
	public static string CG_CHANGE_BIRTHDAY = "change_birth";
	public static string CG_CHANGE_ADDRESS = "change_address";
	public static string CG_GET_DAILY_TASK_LIST = "get_daily_task_list";
	public static string CG_UPDATE_DAILY_TASK_DATA = "update_daily_task_data";
	public static string CG_SET_DOWN_FLAG = "set_down_flag";
	public static string CG_CHECK_NEED_UPDATE = "check_need_update";
}
