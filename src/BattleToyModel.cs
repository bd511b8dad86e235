/*
 * Static wrappers around the offline-battle HTTP endpoints. Each method builds a string-keyed
 * parameter dictionary, posts it to its own path through a new HTTP helper instance, and in the
 * response lambda either reads single JSON fields or deserializes the JSON into a bean before
 * calling the caller's callback. On Failure the callback gets an ErrorBean built from the
 * response, with -1, null or false in the data slots. Only BuySoulPower also answers other result
 * types. The record id returned by StartBattle is what VictoryScan sends back under the key
 * recordId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MisaFen.UI;
using AssemblyCSharp;


public class BattleToyModel : BaseModel 
{
	public BattleToyModel()
	{
	}

    /// <summary>
    /// Reads IPId from the same response that is deserialized into the toy list. On Failure, -1 is
    /// passed for IPId. Result types other than Success and Failure leave the callback uncalled.
    /// </summary>
    public static void GetBattleToys(int userId , Action<int, ListBean<BattleToyBean>, ErrorBean> callback)
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("userId", userId);
        SOLRIVANCommonHttp instance = new SOLRIVANCommonHttp(); 
		instance.Post("/offLineBattle/getBattleToys", param, (type, jsonData) => {
			if(type == SOLRIVANCommonHttp.ResultType.Success){
				int ipId = (int)jsonData["IPId"];
				ListBean<BattleToyBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<BattleToyBean>>(jsonData);
				callback(ipId, listBean, null);
			}else if(type == SOLRIVANCommonHttp.ResultType.Failure){
				ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
				callback(-1, null, errorBean);
			}
		});
	}

	/// <summary>
	/// 扫描设备，获取设备信息
	/// </summary>
	/// <param name="qrCode">QR code.</param>
	/// <param name="isNFC">If set to <c>true</c> is NFC.</param>
	/// <param name="callback">Callback.</param>
	public static void BattleScan(string qrCode, bool isNFC, System.Action<GyroBean, ErrorBean> callback)
    {
        // On success, the scanned data is deserialized and copied into the GyroBean singleton
        // before the callback runs, so the shared instance already holds the toy info when the
        // caller sees the model.
        Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("content", qrCode);
		param.Add("isnfc", isNFC);
		SOLRIVANCommonHttp instance = new SOLRIVANCommonHttp ();
		instance.Post ("/offLineBattle/battleScan", param, (type, jsonData) => {
			if(type == SOLRIVANCommonHttp.ResultType.Success)
			{
				GyroBean model = SOLRIVANJsonUtils.Deserialize<GyroBean>(jsonData);
				GyroBean.GetInstance().CopyToyInfo(model);

				callback(model, null);
			}else if(type == SOLRIVANCommonHttp.ResultType.Failure){
				ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
				callback(null, errorBean);
			}
		});
	}

	/// <summary>
	/// 一局战斗开始
	/// </summary>
    public static void StartBattle<T>(int soulPower, List<T> aTeam, List<T> bTeam, System.Action<int, ErrorBean> callback) where T : IBattleTeam
    {
        // The team lists are added to the parameters as objects, and their encoding is left to the
        // HTTP helper. The only constraint the code places on the element type is IBattleTeam.
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("soulPower", soulPower);
        param.Add("ATeams", aTeam);
        param.Add("BTeams", bTeam);
		SOLRIVANCommonHttp instance = new SOLRIVANCommonHttp ();
		instance.Post ("/offLineBattle/startBattle", param, (type, jsonData) => 
		{
			if(type == SOLRIVANCommonHttp.ResultType.Success){
				// The server's recordId comes back as the battle id. On failure it is -1, so
				// callers can use a negative id to tell that no battle was started.
				int battleId = (int)jsonData["recordId"];
				callback(battleId, null);
			}
			else if(type == SOLRIVANCommonHttp.ResultType.Failure){
				ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
				callback(-1, errorBean);
			}
		});
    }

	/// <summary>
	/// 一局战斗结束
	/// </summary>
	public static void VictoryScan(string qrCode, bool isNFC, int battleId , System.Action<VictoryBean, ErrorBean> callback){
		// battleId is sent under the key recordId, the same field StartBattle reads from its
		// response, so the id from StartBattle must be passed through unchanged.
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add ("content", qrCode);
		param.Add ("recordId", battleId);
		param.Add("isnfc", isNFC);
		SOLRIVANCommonHttp instance = new SOLRIVANCommonHttp ();
		instance.Post("/offLineBattle/victoryScan", param, (type, jsonData) => {
			if(type == SOLRIVANCommonHttp.ResultType.Success){
				VictoryBean victory = SOLRIVANJsonUtils.Deserialize<VictoryBean>(jsonData);
				callback(victory, null);
			}else if(type == SOLRIVANCommonHttp.ResultType.Failure){
				ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
				callback(null, errorBean);
			}
		});
	}

	/// <summary>
	/// 直接购买灵力
	/// </summary>
	/// <param name="userId">User identifier.</param>
	/// <param name="goldCoins">贩卖的价格</param>
	/// <param name="propertyId">设备ID.</param>
    public static void BuySoulPower(int userId, int goldCoins, int propertyId, System.Action<int, ErrorBean> callback)
	{
		// Sends the price and device id and returns the new soul power value from the response.
		// Unlike the other methods here, any result that is neither Success nor Failure still
		// calls the callback, with -1 and a locally built error with code 500.
		Dictionary<string, object> param = new Dictionary<string, object> ();
		param.Add ("userId", userId);
		param.Add ("goldCoins", goldCoins);
		param.Add ("propertyId", propertyId);
		SOLRIVANCommonHttp instance = new SOLRIVANCommonHttp ();
		instance.Post("/offLineBattle/buySoulpower", param, (type, jsonData) => {
			if(type == SOLRIVANCommonHttp.ResultType.Success){
				int newSoulPower = (int)jsonData["newSoulPower"];
				callback(newSoulPower, null);
			}
			else if(type == SOLRIVANCommonHttp.ResultType.Failure){
				ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
				callback(-1, errorBean);
			}
			else{
				ErrorBean errorBean = new ErrorBean(500, "网络不通");
				callback(-1, errorBean);
			}
		});
    }

	/// <summary>
	/// 体感 PK 练习模式
	/// </summary>
	public static void GyroPractice(int userId, int propertyId, System.Action<long, ErrorBean> callback)
	{
		// Reads endTime as a long, which is why the callback takes a long. On failure, -1 is
		// passed with the error.
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("userId", userId);
		param.Add("propertyId", propertyId);
		SOLRIVANCommonHttp instance = new SOLRIVANCommonHttp ();
		instance.Post("/offLineBattle/practice", param, (type, jsonData) => {
			if(type == SOLRIVANCommonHttp.ResultType.Success){
				long exitTime = (long)jsonData["endTime"];
				callback(exitTime, null);
			}
			else if(type == SOLRIVANCommonHttp.ResultType.Failure){
				ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
				callback(-1, errorBean);
			}
		});

	}

    /// <summary>
    /// 获取地区信息
    /// </summary>
    public static void GetRegionInfo(int userId, Action<int, string, ErrorBean> callback)
    {
        // Returns the region code and name read directly from the JSON. On Failure the callback
        // runs first and the error message is logged afterwards.
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("userId", userId);
        SOLRIVANCommonHttp instance = new SOLRIVANCommonHttp();
        instance.Post("/offLineBattle/getRegion", param, (type, jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success)            
            {
                int regionCode = (int)jsonData["regionCode"];
                string regionName = (string)jsonData["regionName"];
                callback(regionCode, regionName, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(-1, null, errorBean);
                Debug.Log("获取地区信息error==" + errorBean.errMsg);
            }
        });
    }

    /// <summary>
    /// 获取体感Pk地域排行榜数据
    /// </summary>
    public static void GetTopList(int region, int userId, Action<int, ListBean<BattleRankBean>, ErrorBean> callback)
    {
        // Reads myRanking from the same response that is deserialized into the rank list, so both
        // come from one request. They are passed to the callback together, with -1 and null on
        // failure.
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("userId", userId);
        param.Add("region", region);
        SOLRIVANCommonHttp instance = new SOLRIVANCommonHttp();
        instance.Post("/offLineBattle/getTopList", param, (type, jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                int myRanking = (int)jsonData["myRanking"];
                ListBean<BattleRankBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<BattleRankBean>>(jsonData);
                callback(myRanking, listBean, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(-1, null, errorBean);
            }
        });
    }

    /// <summary>
    /// 获取体感Pk同城的排行榜数据
    /// </summary>
    public static void GetMyList(int userId, int region, Action<ListBean<BattleRankBean>, ErrorBean> callback)
    {
        // Takes (userId, region), the reverse of GetTopList's (region, userId). Both send the same
        // two keys, to a different path.
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("userId", userId);
        param.Add("region", region);
        SOLRIVANCommonHttp instance = new SOLRIVANCommonHttp();
        instance.Post("/offLineBattle/getMyList", param, (type, jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                ListBean<BattleRankBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<BattleRankBean>>(jsonData);
                callback(listBean, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, errorBean);
            }
        });
    }

	/// <summary>
	/// 删除记录数
	/// </summary>
	/// <param name="propertyId">游戏道具ID</param>
	public static void DeleteRecord(int  propertyId , Action<bool , ErrorBean> callBack)
	{
		// The callback's bool is the server's results field on success and false on failure. The
		// ErrorBean is therefore the only way to tell a failed request from a server reply of
		// false.
		Dictionary<string ,object > param = new Dictionary<string, object>();
		param.Add("propertyId" , propertyId);

		SOLRIVANCommonHttp instance = new SOLRIVANCommonHttp();

		instance.Post("/offLineBattle/deleteRecord" , param , (type,jsonData)=>{
			if(type == SOLRIVANCommonHttp.ResultType.Success){
				bool results = (bool)jsonData["results"];
				callBack(results , null);
			}
			else if(type == SOLRIVANCommonHttp.ResultType.Failure){
				ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
				callBack(false , errorBean);
			}
		});
	}

}
