/*
 * Fetches the content related to one item of a given kind. It posts the kind's number and the item
 * id, then passes the parsed RelatedContentBean or an error to the caller.
 */
using System;
using System.Collections.Generic;
using LitJson;
using AssemblyCSharp;

public class RelatedContentModel:BaseModel
{
    public enum contentType
    {
        contentAnimationType = 1,
        contentPlayingType = 2,
        contentGameType = 3,
        contentToyType = 4
    }

    public static void ListRelContent(contentType contentType, int contentId, Action<RelatedContentBean, ErrorBean> callback)
    {
        //Action<RelatedContentBean, ErrorBean> callback	专题相关内容集合  错误信息
        Dictionary<string, object> param = new Dictionary<string, object>();

        // Each enum member maps to its own value (animation 1 through toy 4). A value cast into
        // the enum from outside that range falls through every branch and is sent as 1, e.g.
        // (contentType)7 becomes 1.
        int typeInt = 1;
        if (contentType == RelatedContentModel.contentType.contentAnimationType)
        {
            typeInt = 1;
        }
        else if (contentType == RelatedContentModel.contentType.contentPlayingType)
        {
            typeInt = 2;
        }
        else if (contentType == RelatedContentModel.contentType.contentGameType)
        {
            typeInt = 3;
        }
        else if (contentType == RelatedContentModel.contentType.contentToyType)
        {
            typeInt = 4;
        }

        param.Add("contentType", typeInt);
        param.Add("contentId", contentId);
        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/tag/listRelContent", param, (type, jsonData) =>
        {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                RelatedContentBean re = SOLRIVANJsonUtils.Deserialize<RelatedContentBean>(jsonData);
                // If a successful response deserializes to null, both callback arguments are null,
                // so callers must handle a null bean that comes with no error.
                if (re != null)
                {
                    callback(re, null);
                }
                else {
                    callback(null, null);
                }
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, error);
            }
            else
            {
                // Results that are neither Success nor Failure are reported as a locally built
                // error with code 500.
                ErrorBean error = new ErrorBean(500, "网络不通");
                callback(null, error);
            }
        });
    }
}
