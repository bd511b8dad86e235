/*
 * Opens a product's store item on Android. ShopJump reads the item id and URL from ConfigData by
 * product index and falls back to a browser.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class PlatformTools
{

		[DllImport("__Internal")]
		private static extern string getIPv6(string mHost,string mPort);
		
		[DllImport("__Internal")]
		private static extern void openShop(string type,string url);
	
		public static string GetIPv6(string mHost,string mPort)
		{
			return mHost+"&&ipv4";
		}
		
		public static void OpenShop(string type,string url){
		}
	
		public static void ShopJump(int pid)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");		
			
			string itemId=ConfigData.instance.productsConfig[pid].pShopItem.id;
			string uri=ConfigData.instance.productsConfig[pid].pShopItem.url;
				
			// TryAccessShopItem is a Java method on the current activity; any false result opens
			// the URL instead.
			bool r=jo.Call<bool>("TryAccessShopItem",itemId);
			if( r != true)
				Application.OpenURL(uri);
		}
}
