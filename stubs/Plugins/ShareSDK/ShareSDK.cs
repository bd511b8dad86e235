// Stand-in for the ShareSDK plugin (cn.sharesdk.unity3d): the share component, share content, platforms and results; sharing is the phone's native side.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    /// <summary>
    /// These members take their declaration-order numbers, so (int)platform sends 0 to 4 to the
    /// native side; ShareSDK's own PlatformType pins each platform to its fixed numeric platform ID
    /// instead.
    /// </summary>
    public enum PlatformType
    {
        Unknown,
        QQ,
        QZone,
        WeChat,
        WeChatMoments
    }

    public enum ResponseState
    {
        Begin = 0,
        Success = 1,
        Fail = 2,
        Cancel = 3
    }

    public class ShareContent
    {
        readonly Hashtable fields = new Hashtable();

        public void SetText(string text)
        {
            fields["text"] = text;
        }

        public void SetTitle(string title)
        {
            fields["title"] = title;
        }

        public void SetTitleUrl(string url)
        {
            fields["titleUrl"] = url;
        }

        public void SetUrl(string url)
        {
            fields["url"] = url;
        }

        public void SetImageUrl(string url)
        {
            fields["imageUrl"] = url;
        }

        public void SetImagePath(string path)
        {
            fields["imagePath"] = path;
        }

        public void SetShareType(int type)
        {
            fields["shareType"] = type;
        }

        public Hashtable GetContent()
        {
            return fields;
        }
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler shareHandler;
        static AndroidJavaClass utils;
        int lastReqID;

        static AndroidJavaClass Native
        {
            get { return utils ?? (utils = new AndroidJavaClass("cn.sharesdk.unity3d.ShareSDKUtils")); }
        }

        // Shares to one platform; without the platform's app on the phone the share fails at once.
        public int ShareContent(PlatformType platform, ShareContent content)
        {
            int reqID = ++lastReqID;
            if (!Native.CallStatic<bool>("isClientValid", (int)platform))
            {
                Answer(reqID, ResponseState.Fail, platform, new Hashtable { { "msg", "The " + platform + " client is not installed." }, { "stack", "" } });
                return reqID;
            }
            Native.CallStatic("shareContent", reqID, (int)platform, MiniJSON.jsonEncode(content.GetContent()), gameObject.name);
            return reqID;
        }

        // Opens the phone's platform menu; when the native side hands back no choice, the menu was closed: a cancel.
        public int ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y)
        {
            int reqID = ++lastReqID;
            var list = new ArrayList();
            foreach (PlatformType p in platforms ?? new PlatformType[0])
                list.Add((int)p);
            int chosen = Native.CallStatic<int>("showPlatformList", reqID, MiniJSON.jsonEncode(list), MiniJSON.jsonEncode(content.GetContent()), x, y, gameObject.name);
            if (chosen == 0)
                Answer(reqID, ResponseState.Cancel, PlatformType.Unknown, new Hashtable());
            return reqID;
        }

        // The native side's answer, as JSON: {"reqID":1,"status":1,"platform":3,"res":{...}}.
        public void _Callback(string data)
        {
            var answer = MiniJSON.jsonDecode(data) as Hashtable;
            if (answer == null)
                return;
            Answer(System.Convert.ToInt32(answer["reqID"]), (ResponseState)System.Convert.ToInt32(answer["status"]),
                (PlatformType)System.Convert.ToInt32(answer["platform"]), answer["res"] as Hashtable ?? new Hashtable());
        }

        void Answer(int reqID, ResponseState state, PlatformType platform, Hashtable data)
        {
            if (shareHandler != null)
                shareHandler(reqID, state, platform, data);
        }
    }
}
