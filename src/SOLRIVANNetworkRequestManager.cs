/*
 * Sends HTTP requests as coroutines hosted on the SOLRIVANTool singleton, so callbacks run on
 * Unity's main thread once the legacy WWW request finishes. The POST and upload paths put the
 * production base address in front of the path. POST bodies are signed: the simple-typed
 * parameters are sorted and joined with fixed prefix and suffix text, then hashed with MD5, and
 * the digest is sent with the parameters in the envelope from SOLRIVANCommonParams. Results are
 * reported as NoNetwork, Success or Failure with the raw response text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding.Serialization.JsonFx;
using System.Text;
using System;
using AssemblyCSharp;
using UnityEngine.Networking;
using System.Linq;
using LitJson;

public class SOLRIVANNetworkRequestManager
{
    public delegate void HttpCallBack(ResultType type, string responeText);
    public enum ResultType
    {
        NoNetwork,
        Success,
        Failure,
    }

    public HttpCallBack httpCallBack;

    public static void PostRequest(string url, Dictionary<string, object> parmas, HttpCallBack callBack)
    {
        // A new manager is made per request, so concurrent requests share no state.
        SOLRIVANNetworkRequestManager request = CreateManager();
        string fullUrl = SOLRIVANServerAddressManager.GetServerAddress(EnvType.ProductionEnv) + url;
        SOLRIVANTool.Instance.StartCoroutine(request.PostData(fullUrl, parmas, callBack));
    }

    /// <summary>
    /// The url is used as given, without the base address, and no network check is made.
    /// </summary>
    public static void GetRequest(string url , HttpCallBack callBack) {
        SOLRIVANNetworkRequestManager request = CreateManager();
        SOLRIVANTool.Instance.StartCoroutine(request.GetData(url, callBack));
    }

    IEnumerator PostData(string url, Dictionary<string, object> parmas, HttpCallBack callBack)
    {
        // This only checks that the device has some network; an unreachable server still ends as
        // Failure after the request.
        if (SOLRIVANTool.IsNetWorkOK)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers["Content-Type"] = "application/json";

            // The signature covers parmas as passed in, which through SOLRIVANCommonHttp.Post
            // already includes sessionId, so sessionId is part of the signed text.
            string signText = GenerateStringWithBussinessParams(parmas);
            string signValue = SOLRIVANCommonParams.MD5FromString(signText);
            Dictionary<string, object> bodyDic = SOLRIVANCommonParams.getBodyParamsWithSignValue(signValue, parmas);
            string jsonString = LitJson.JsonMapper.ToJson(bodyDic);

            byte[] body = System.Text.Encoding.UTF8.GetBytes(jsonString);
            WWW www = new WWW(url, body, headers);
            yield return www;

            string responeText = www.text;
            Debug.Log("请求地址：" + www.url);
            Debug.Log("响应内容:" + responeText);

            // Success only means the transfer had no error; SOLRIVANCommonHttp checks the
            // application-level state code later.
            if (www.isDone && www.error == null)
            {
                callBack(ResultType.Success, responeText);
            }
            else {
                callBack(ResultType.Failure, responeText);
            }
        }
        else {
            callBack(ResultType.NoNetwork, "没有网络");
        }
    }

    IEnumerator GetData(string url , HttpCallBack callBack)
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Content-Type"] = "application/x-www-form-urlencoded";
        WWW www = new WWW(url);
        yield return www;

        if (www.isDone && www.error == null)
        {
            callBack(ResultType.Success, www.text);
        }
        else
        {
            callBack(ResultType.Failure, www.text);
        }
    }

    public static void UploadFile(string url, Dictionary<string, object> parmas, byte[] b, Action<string> callBack) {
        SOLRIVANNetworkRequestManager request = CreateManager();
        string fullUrl = SOLRIVANServerAddressManager.GetServerAddress(EnvType.ProductionEnv) + url;
        SOLRIVANTool.Instance.StartCoroutine(request.Upload(fullUrl, parmas,b, (string text) =>
        {
            callBack(text);
        }));
    }

    IEnumerator Upload(string url, Dictionary<string, object> parmas, byte[] b, Action<string> callBack)
    {
        // The session id travels as a sid cookie rather than in the body; the image is sent as the
        // multipart field file, named AR, with an image/jpg type.
        string sid = parmas["sessionId"] as string;
        WWWForm form = new WWWForm();
        form.AddBinaryData("file", b, "AR", "image/jpg");
        var headers = form.headers;
        headers.Add("Cookie", "sid=" + sid);
        WWW www = new WWW(url, form.data,headers);
        yield return www;
        string responeText = www.text;
        Debug.Log("请求地址：" + www.url);
        Debug.Log("响应内容:" + responeText);
        // The text is passed on whatever the transfer outcome, leaving all checks to the caller's
        // JSON parsing.
        callBack(responeText);
    }

    private static SOLRIVANNetworkRequestManager CreateManager() {
        SOLRIVANNetworkRequestManager request = new SOLRIVANNetworkRequestManager();
        return request;
    }

    static string GenerateStringWithBussinessParams(Dictionary<string, object> parmas)
    {
        //排序 接口字段

            if (parmas == null) {
                return "androidYOUR_SIGN_SALT";
            }
            // Works on a copy, so removing filtered keys leaves the caller's dictionary unchanged.
            Dictionary<string, object> contactToMd5Paeams = new Dictionary<string, object>(parmas);
            List<string> willRemovekeys = new List<string>();
            foreach (KeyValuePair<string, object> dic in parmas) {
                Type type = dic.Value.GetType();
                // Values of other types, such as nested dictionaries or lists, are left out of the
                // signature but still go into the body.
                if (type == typeof(int) ||
                    type == typeof(short) ||
                    type == typeof(int) ||
                    type == typeof(long) ||
                    type == typeof(Enum) ||
                    type == typeof(string) ||
                    type == typeof(bool) ||
                    type == typeof(float) ||
                    type == typeof(double) ||
                    type == typeof(decimal)
                    )
                {
                }
                else {
                Debug.Log("filter key is:" + dic.Key);
                    willRemovekeys.Add(dic.Key);
                }
            }

            foreach (var removeKey in willRemovekeys) {
                contactToMd5Paeams.Remove(removeKey);
            }

            // Keys are ordered with the default string comparer before joining, so the signature
            // does not depend on insertion order.
            var dicSort = from objDic in contactToMd5Paeams orderby objDic.Key select objDic;
            
            StringBuilder sb = new StringBuilder();
        	// Example: {b:1, a:"x", flag:true, tags:[...]} gives android, then a=xb=1flag=true,
        	// then the fixed suffix; tags is filtered out.
        	sb.Append ("android");
            foreach (KeyValuePair<string, object> item in dicSort)
            {
                sb.Append(item.Key+"");
                sb.Append("=");
                string value = item.Value.ToString();
                // bool.ToString gives True or False, so the value is rewritten in lowercase here.
                if (item.Value is bool)
                {
                    bool b = (bool)item.Value;
                    value = b ? "true" : "false";
                }
                sb.Append(value);
            }
            sb.Append("YOUR_SIGN_SALT");
            string final = sb.ToString();
            return final;
    }
}
