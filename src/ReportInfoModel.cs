/*
 * Sends a user behaviour report to the server: the report kind as a number, the user id and the
 * caller's JSON text. It answers with the server's success flag or an error.
 */
using System;
using System.Collections.Generic;
using LitJson;
using AssemblyCSharp;

public class ReportInfoModel : BaseModel
{
    public enum ReportType
    {
        ReportAnimationType = 1,
        ReportGameType = 2,
        ReportAlbumType = 3
    }

    public static void ReportUserBehavior(ReportType reportType, string jsonString, int userId, Action<bool, ErrorBean> callback)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("userId", userId);
        // Maps animation, game and album to 1, 2 and 3; any other value cast into the enum is sent
        // as 1.
        int typeInt = 1;
        if (reportType == ReportType.ReportAnimationType) {
            typeInt = 1;
        } else if (reportType == ReportType.ReportGameType) {
            typeInt = 2;
        } else if (reportType == ReportType.ReportAlbumType) {
            typeInt = 3;
        }
        param.Add("type", typeInt);
        // The report travels as one string field, so the caller must serialize it before the call.
        param.Add("reportData", jsonString);

        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/app/report", param, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                // The flag comes from the response's "succ" key, so a Success result can still
                // yield false with no error.
                bool success = (bool)jsonData["succ"];
                callback(success, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(false, error);
            }
            else
            {
                ErrorBean error = new ErrorBean(500, "网络不通");
                callback(false, error);
            }
        });
    }
}
