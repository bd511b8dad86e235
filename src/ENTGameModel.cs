/*
 * Builds game center list data from the network and from the user's game history.
 * GetGameTopicsAndHistoryList chains two requests: it first loads the topic list, then up to two
 * history entries, and returns the topics with the history placed in front under a blank header
 * bean flagged isRecent. GetGameTopicsList flattens each topic into an optional IP header bean
 * followed by that topic's games. The combined call does not pass errors on from either step; it
 * reports a null error in both of its branches.
 */
using System.Collections.Generic;
using AssemblyCSharp;
using UnityEngine;

public class ENTGameModel : BaseModel
{
	/// <summary>获取游戏中心游戏及主题列表</summary>
	public static void GetGameTopicsAndHistoryList (int userId, int page, int pageSize, System.Action<List<ENTGameDtoBean>,ErrorBean> callback)
	{
		GetGameTopicsList (page, pageSize, delegate(List<ENTGameDtoBean> gameTopicList, ErrorBean gameTopicErrorBean) {
	        
			List<ENTGameDtoBean> tempList = new List<ENTGameDtoBean> ();
			if (gameTopicList != null) {
				tempList.AddRange (gameTopicList);
			}
						
			// Requests page 1 with size 2, and GetGameHistoryList also caps its result at two
			// entries.
			GetGameHistoryList (userId, 1, 2, delegate(List<ENTGameDtoBean> gameHistoryList, ErrorBean gameHistoryErrorBean) {
				if (gameHistoryList != null) {
					// With two history games, the final order is the recent header, history 1,
					// history 2, then the topic entries.
					tempList.InsertRange (0, gameHistoryList);
					ENTGameDtoBean gameDtoBean = new ENTGameDtoBean ();
					gameDtoBean.name = string.Empty;
					PicsBean picsBean = new PicsBean ();
					gameDtoBean.pics = picsBean;
					gameDtoBean.isRecent = true;
					tempList.Insert (0, gameDtoBean);
							
					callback (tempList, null);
				} else {
					callback (tempList, null);
				}
			});
		});
	}

	/// <summary>获取游戏中心游戏及主题list，请求游戏中心接口</summary>
	public static void GetGameTopicsList (int page, int pageSize, System.Action<List<ENTGameDtoBean>,ErrorBean> callback)
	{
		Dictionary<string, object> paras = new Dictionary<string, object> ();
		paras.Add ("page", page);
		paras.Add ("pageSize", pageSize);

		SOLRIVANCommonHttp solriVanCommonHttp = new SOLRIVANCommonHttp();
		solriVanCommonHttp.Post ("/game/getGameTopics", paras, delegate(SOLRIVANCommonHttp.ResultType type, LitJson.JsonData jsonData) {
			if (type == SOLRIVANCommonHttp.ResultType.Success) { 
				ListBean<ENTGamelistBean> listBean = SOLRIVANJsonUtils.Deserialize <ListBean<ENTGamelistBean>> (jsonData);
				List<ENTGameDtoBean> gameList = new List<ENTGameDtoBean> ();
				foreach (ENTGamelistBean gameListBean in listBean.list) {
					// A non-empty ipLogo gives the topic its own header bean, whose url is the
					// topic's default game.
					if (gameListBean.ipLogo.Length > 0) {
						ENTGameDtoBean ipGameDtoBean = new ENTGameDtoBean ();
						ipGameDtoBean.isIP = true;
						ipGameDtoBean.id = gameListBean.id;
						ipGameDtoBean.name = gameListBean.name;
						PicsBean ipPicsBean = new PicsBean ();
						ipPicsBean.url = gameListBean.ipLogo;
						ipGameDtoBean.pics = ipPicsBean;
						ipGameDtoBean.defGamePic = gameListBean.defGamePic;
						ipGameDtoBean.isH5 = gameListBean.isH5;
						ipGameDtoBean.url = gameListBean.ipDefGame;
						gameList.Add (ipGameDtoBean);
					}
					foreach(ENTGameDtoBean gameBean in gameListBean.games){
						gameList.Add(gameBean);
					}
				}
				callback(gameList,null);
			} else if (type == SOLRIVANCommonHttp.ResultType.Failure) { 
				ErrorBean err = SOLRIVANNetworkErrorManager.CreateErrorBean (jsonData);
				callback(null,err);
			} else {
				// Any result that is neither Success nor Failure is reported as error 500.
				ErrorBean err = new ErrorBean (500, "网络不通");
				callback(null,err);
			}
		});
	}

	/// <summary>获取游戏中心历史游戏列表</summary>
	public static void GetGameHistoryList (int userId, int page, int pageSize, System.Action<List<ENTGameDtoBean>,ErrorBean> callback)
	{
		GameHistoryModel.GetGameHistory (userId, page, pageSize, delegate(List<ENTGameBean> listBean, ErrorBean errorBean) {
			if (listBean != null && listBean.Count > 0) {
				List<ENTGameDtoBean> gameDtoList = new List<ENTGameDtoBean> ();
				int count;
				// Keeps at most the first two history entries, so five entries yield two and one
				// entry yields one.
				if (listBean.Count >= 2) {
					count = 2;
				} else {
					count = listBean.Count;
				}
				for (int i = 0; i < count; i++) {
					ENTGameDtoBean gameDtoBean = new ENTGameDtoBean ();
					gameDtoBean.id = listBean [i].id;
					gameDtoBean.name = listBean [i].name;
					PicsBean picBean = new PicsBean ();
					// The picture url is the history entry's url joined directly with its def
					// field.
					picBean.url = listBean [i].pics.url + listBean [i].pics.def;
					gameDtoBean.pics = picBean;
					gameDtoBean.url = listBean[i].url;
					gameDtoBean.isRecommand = listBean[i].isRecommend;
					// isHistroy is the opposite of isRecommend, so each entry is marked as exactly
					// one of the two.
					gameDtoBean.isHistroy = !listBean[i].isRecommend;
					gameDtoBean.isH5 = listBean[i].isH5;
					gameDtoBean.readyDownloadPic = listBean[i].readyDownloadPic;
					gameDtoBean.packageName = listBean[i].packageName;
					gameDtoList.Add (gameDtoBean);
				}
				callback (gameDtoList, null);
			} else {
				// An empty or failed history is reported as null with no error, and the combined
				// call treats that as having no history.
				callback (null, null);
				Debug.Log ("游戏历史为空");
			}
		});
	}
}
