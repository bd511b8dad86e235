/*
 * A singleton created lazily that registers Weixin with HandyShare once, in its constructor, and
 * then sends image files to a chat or to moments, always with the title "title".
 */
using UnityEngine;

namespace Misafen
{
	public class SocialShare
	{
		private static SocialShare _instance = null;
		private SocialShare()
		{
			HandyShare.RegisterPlatform(HandyShare.RegisterPlatformType.Weixin, "YOUR_WEIXIN_APP_ID");
		}

		public static SocialShare Instance()
		{
			// Registration only happens here, so share calls must go through Instance().
			if (_instance == null) { _instance = new SocialShare(); }

			return _instance;
		}

		public void ShareImageToWeixin(string imageFilePath)
		{
			ShareImage(HandyShare.ShareTo.Weixin, imageFilePath);
		}

		public void ShareImageToWeixinMoments(string imageFilePath)
		{
			ShareImage(HandyShare.ShareTo.WeixinTimeline, imageFilePath);
		}


		public void ShareImage(HandyShare.ShareTo shareTo, string imageFilePath)
		{
			HandyShare.ShareImage(shareTo, imageFilePath, "title");
		}
	}
}
