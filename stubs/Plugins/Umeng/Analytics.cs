// Stand-in for the Umeng analytics plugin (Umeng.Analytics and Umeng.GA): each call goes to the phone's native analytics agent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        static AndroidJavaClass agent;

        /// <summary>
        /// Arguments reach MobclickAgent as given, with no Android context first, and attribute
        /// maps arrive as one "{k=v, ...}" string; Umeng's plugin passes the activity context on
        /// event calls and sends maps as a Java HashMap.
        /// </summary>
        protected static void Native(string method, params object[] args)
        {
            if (agent == null)
                agent = new AndroidJavaClass("com.umeng.analytics.MobclickAgent");
            agent.CallStatic(method, args);
        }

        static string Map(Dictionary<string, string> attributes)
        {
            return attributes == null ? null : "{" + string.Join(", ", attributes.Select(p => p.Key + "=" + p.Value)) + "}";
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Native("startWithAppKeyAndChannelId", appKey, channelId);
        }

        public static void Event(string eventId)
        {
            Native("onEvent", eventId);
        }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            Native("onEvent", eventId, Map(attributes));
        }

        public static void EventBegin(string eventId)
        {
            Native("onEventBegin", eventId);
        }

        public static void EventEnd(string eventId)
        {
            Native("onEventEnd", eventId);
        }

        public static void EventBeginWithPrimarykeyAndAttributes(string eventId, string primaryKey, Dictionary<string, string> attributes)
        {
            Native("onKVEventBegin", eventId, primaryKey, Map(attributes));
        }

        public static void EventEndWithPrimarykey(string eventId, string primaryKey)
        {
            Native("onKVEventEnd", eventId, primaryKey);
        }
    }

    public class GA : Analytics
    {
        public static void SetUserLevel(int level)
        {
            Native("setPlayerLevel", level);
        }

        public static void ProfileSignIn(string userId)
        {
            Native("onProfileSignIn", userId);
        }

        public static void ProfileSignOff()
        {
            Native("onProfileSignOff");
        }
    }
}
