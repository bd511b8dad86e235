/*
 * Maps deep-link URLs to the scene names used by AppGlobal and splits off an optional query string
 * into a dictionary of string values.
 */
using System;
using System.Collections.Generic;

public class URLParse {
    public static Dictionary<String, String> URLDictionary() {
        Dictionary<String, String> dic = new Dictionary<String, String>();
        dic.Add("/home/open", "Main");
		dic.Add("/brandZone/detail", "Main_IP");
        dic.Add("/video/album/open", "Movie");
        dic.Add("/video/album/video/play", "Movie");
		dic.Add ("/scan", "QRScanScene");
		dic.Add ("/dailySign","SignIn");
        dic.Add("/user/completeReg", "UserHome");
        dic.Add("/video", "ENTZone_0");
        dic.Add("/game", "ENTZone_2");
        dic.Add("/default", "Main");
        return dic;
    }

    public static void GetSceneName(String urlString , out String sceneNmae, out Dictionary<String, object> paramDic) {
        // The defaults are set first, so every early return yields Main with an empty parameter
        // dictionary.
        sceneNmae = "Main";

        Dictionary<String, object> dic = new Dictionary<String, object>();
        paramDic = dic;

        // The first 16 characters are treated as a fixed prefix and cut off; the rest before any
        // '?' is the lookup path.
        if (string.IsNullOrEmpty(urlString) || urlString.Length<16) {
            return;
        }

        String[] urlArrary = urlString.Split('?');
        // A URL with more than one '?' matches neither branch and keeps Main with no parameters.
        if (urlArrary.Length == 1)
        {
            String subString = urlArrary[0];
            String path = subString.Substring(16, subString.Length - 16);
            URLParse.URLDictionary().TryGetValue(path, out sceneNmae);
            // TryGetValue sets the out value to null on a miss, so unknown paths fall back to
            // Main.
            if (sceneNmae == null) {
                sceneNmae = "Main";
            }
        }
        else if (urlArrary.Length == 2)
        {
            String subString = urlArrary[0];
            String paramString = urlArrary[1];
            // Example: 16 prefix characters followed by /game?pId=3 give the path /game, the scene
            // ENTZone_2 and {pId:"3"}.
            String path = subString.Substring(16, subString.Length - 16);
            URLParse.URLDictionary().TryGetValue(path, out sceneNmae);
            if (sceneNmae == null)
            {
                sceneNmae = "Main";
            }
            paramDic = GetParamDic(paramString);
        }
    }

    public static Dictionary<String, object> GetParamDic(String paramString) {
        Dictionary<String, object> paramDic = new Dictionary<String, object>();

        String[] arrary = paramString.Split('&');
        foreach (String kv in arrary) {
            String[] paramArray = kv.Split('=');
            // Pairs without exactly one '=', like a=b=c or a name with no value, are dropped.
            if (paramArray.Length == 2)
            {
                paramDic.Add(paramArray[0], paramArray[1]);
            }
        }
        return paramDic;
    }
}
