/*
 * Posts a play record for a user and game to /user/playGame and turns the three result types into
 * a callback error: null on success, an ErrorBean built from the response on failure, otherwise a
 * local 500 error.
 */
using UnityEngine;
using AssemblyCSharp;
using System.Collections.Generic;
using LitJson;

public class GameModel : MonoBehaviour {
    public static void RecordGameWithUserId(int userId, int gameId, System.Action<ErrorBean> callback) {
        Dictionary<string, object> parameter = new Dictionary<string, object>();
        parameter.Add("userId", userId);
        parameter.Add("gameId", gameId);
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/user/playGame", parameter, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success) {
                callback(null);
            } else if (type == SOLRIVANCommonHttp.ResultType.Failure) {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(error);
            } else {
                ErrorBean error = new ErrorBean(500, "网络不通");
                callback(error);
            }
        });
    }
}

/// <summary>
/// Payload that ReportData serializes to JSON as seconds and gameId.
/// </summary>
public class UserGameBehavior {
    public int seconds { get; set; }
    public long gameId { get; set; }
}
