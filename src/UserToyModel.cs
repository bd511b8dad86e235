/*
 * Wraps the request for a user's toy list. The method posts userId, page and pageSize and turns
 * the response into a single callback call. The callback gets either a list or an error bean,
 * never both.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using LitJson;

public class UserToyModel : BaseModel
{
	/// <summary>
	/// 获取玩具列表
	/// </summary>
	/// <param name="userId">用户id</param>
	/// <param name="page">当前页</param>
	/// <param name="pageSize">每页大小</param>
	/// <param name="callback">callback</param>
	public static void GetProperties(int userId, int page, int pageSize, Action<List<UserToyBean>, ErrorBean> callback) {
		Dictionary<string, object> parms = new Dictionary<string, object>();
		parms.Add("userId", userId);
		parms.Add("page", page);
		parms.Add("pageSize", pageSize);
		SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
		// The callback runs from the HTTP helper's response delegate, not before Post returns.
		http.Post("/user/getProperties", parms, delegate(SOLRIVANCommonHttp.ResultType type, JsonData jsonData)
		{
			if (type == SOLRIVANCommonHttp.ResultType.Success)
			{
				ListBean<UserToyBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<UserToyBean>>(jsonData);
				// The placeholder has only isScan set: id and productId are 0 and name and pic are
				// null, so list cells must check isScan before using those fields.
				UserToyBean toy = new UserToyBean();
				toy.isScan = true;
				// Inserting at index 0 puts the placeholder first, ahead of every server entry.
				listBean.list.Insert(0, toy);
				callback(listBean.list, null);
			}
			else if (type == SOLRIVANCommonHttp.ResultType.Failure)
			{
				ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
				callback(null, errorBean);
			}
			else
			{
				// Any result that is neither Success nor Failure is reported as code 500 with a
				// network message.
				ErrorBean errorBean = new ErrorBean(500, "网络不通");
				callback(null, errorBean);
			}
		});
	}
}
