/*
 * Builds the JSON envelope sent for each POST and computes the lowercase hex MD5 digests used for
 * its sign field.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Security.Cryptography;
using System.Text;

namespace AssemblyCSharp
{
    public class SOLRIVANCommonParams
    {
        public SOLRIVANCommonParams()
        {
        }

        public static Dictionary<string, object> getBodyParamsWithSignValue(string signValue, Dictionary<string, object> dataDic)
        {
            // Example: data {pageNo:1, sessionId:s} gives {channel, client:{caller:android},
            // data:{pageNo:1, sessionId:s}, sign, versionCode, id:100, sessionId:s}; the channel
            // is empty when GetAppChannel was never saved.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            Dictionary<string, string> caller = new Dictionary<string, string>(); 
			caller.Add ("caller", "android");
            string channel = PlayerPrefs.GetString("GetAppChannel",string.Empty);
            Debug.Log("获取渠道" + channel);
            dic.Add("channel", channel);
			dic.Add ("client", caller);
            dic.Add("data", dataDic);
            dic.Add("sign", signValue);
            dic.Add("versionCode", BuildSetting.GetVersionCode());
            dic.Add("id", 100);

            // The session id is copied to the top level of the envelope and also stays inside
            // data.
            if (dataDic.ContainsKey("sessionId")) {
                dic.Add("sessionId", dataDic["sessionId"]);
            }
            return dic;
        }


		public static void SetCommonParams(Dictionary<string,string> commonDic)
        {
        }

        /// <summary>
        /// Hashes the UTF-8 bytes with MD5 and writes each of the 16 bytes as two lowercase hex
        /// digits, giving 32 characters.
        /// </summary>
        public static string MD5FromString(string text)
        {
            MD5 md5 = MD5.Create();
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
            byte[] hash = md5.ComputeHash(bytes);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
