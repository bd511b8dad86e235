/*
 * Instance-based wrapper over SOLRIVANNetworkRequestManager that adds the stored session id to
 * request parameters and turns the raw reply into a ResultType and JsonData for the caller.
 * Replies whose state.code is 200 pass on only their data node. The three session error codes also
 * make AppGlobal run its session recovery, and no-network results show AppGlobal's network alert.
 * Post keeps the caller's callback in tempAction until the response arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using System.Text;
using System.Security.Cryptography;

namespace AssemblyCSharp
{
    public class SOLRIVANCommonHttp
    {
        public System.Action<ResultType, JsonData> tempAction;

        private static int SessionIdMissing = 5001001;
        private static int SessionIdExpire = 5001002;
        private static int SeesionIdIsNull = 5001003;

        public enum ResultType
        {
            NoNetwork,
            Success,
            Failure,
        }

        public SOLRIVANCommonHttp()
        {

        }

        public void Post(string url , Dictionary<string, object> parmas, Action<ResultType, JsonData> action)
        {
            //组合sessionId
            Dictionary<string, object> sp = null;
            // Copies the caller's dictionary, so adding sessionId never changes it; a sessionId
            // already supplied wins over the stored one.
            if (parmas == null)
                sp = new Dictionary<string, object>();
            else
                sp = new Dictionary<string, object>(parmas);

            if (!sp.ContainsKey("sessionId"))
            {
                string sessionId = PlayerPrefs.GetString("sessionId");
                if (sessionId != null && sessionId != string.Empty)
                    sp.Add("sessionId", sessionId);
            }

            tempAction = action;
            foreach (KeyValuePair<string,object> kv in sp)
            {
                Debug.Log("key=" + kv.Key + "  value= " + (kv.Key == "sessionId" ? "***" : kv.Value));
            }
            SOLRIVANNetworkRequestManager.PostRequest(url, sp, CommonPostCallBack);
        }

        private void CommonPostCallBack(SOLRIVANNetworkRequestManager.ResultType type , string responeText)
        {
            Debug.Log(responeText);
            if (type == SOLRIVANNetworkRequestManager.ResultType.NoNetwork)
            {
                GameObject app = AppGlobal.Instance.gameObject;
                // SendMessage calls the method by name on the components of AppGlobal's
                // GameObject, so this name must match the method in AppGlobal.
                app.SendMessage("NetworkErrorAlert");
                // The plain text converts implicitly into a string JsonData.
                tempAction(ResultType.NoNetwork, responeText);
                return;
            }

            if (type == SOLRIVANNetworkRequestManager.ResultType.Failure)
            {
                //网络请求失败
                JsonData result = new JsonData(responeText);
                tempAction(ResultType.Failure, result);
            }
            else if (type == SOLRIVANNetworkRequestManager.ResultType.Success)
            {
                JsonData reply = JsonMapper.ToObject(responeText);
                JsonData state = reply["state"];
                JsonData scode = state["code"];

                // Example: {"state":{"code":200},"data":{...}} gives Success with the data node;
                // code 5001002 triggers session recovery and then gives Failure with the whole
                // reply.
                JsonData data = reply["data"];
                //网络请求成功
                if (scode.IsInt && scode.ToString() == "200")
                {
                    tempAction(ResultType.Success, data);
                }
                else if ((int)scode == SessionIdMissing || (int)scode == SessionIdExpire || (int)scode == SeesionIdIsNull)
                {
                    GameObject app = AppGlobal.Instance.gameObject;
                    app.SendMessage("SessionIdExpectionAlert");
                    tempAction(ResultType.Failure, reply);
                }
                else
                {
                    tempAction(ResultType.Failure, reply);
                }
            }
        }

        public static void UploadImage(string url , byte[] b, Action<ResultType, JsonData> callBack)
        {
            Dictionary<string, object> sp = new Dictionary<string, object>();
            string sessionId = PlayerPrefs.GetString("sessionId");
            if (sessionId != null && sessionId != string.Empty)
                sp.Add("sessionId", sessionId);

            // Unlike Post, there is no network check or session recovery here: any non-200 code,
            // session errors included, is a plain Failure with the whole reply.
            SOLRIVANNetworkRequestManager.UploadFile(url,sp,b,(string responeText) => {
                JsonData reply = JsonMapper.ToObject(responeText);
                JsonData state = reply["state"];
                JsonData scode = state["code"];
                JsonData data = reply["data"];
                //网络请求成功
                if (scode.IsInt && scode.ToString() == "200")
                {
                    callBack(ResultType.Success, data);
                }
                else
                {
                    callBack(ResultType.Failure, reply);
                }
            });
        }
    }
}
