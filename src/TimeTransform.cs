/*
 * Turns a Unix timestamp in seconds into local time text as yyyy-MM-dd HH:mm:ss.
 */
using System;

public class TimeTransform
{
		public static string ToStringTime (long unixTimeStamp)
		{ //指定时间戳是秒数
				System.DateTime bijingTime = TimeZone.CurrentTimeZone.ToLocalTime (new System.DateTime (1970, 1, 1)).AddSeconds (unixTimeStamp);
				return bijingTime.ToString ("yyyy-MM-dd HH:mm:ss");
		}
}
