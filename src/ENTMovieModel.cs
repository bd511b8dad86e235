/*
 * Builds video album list data and records video views over HTTP. GetAlbumPlayAndHistoryList first
 * loads the album playlist, then up to two movie history entries, and returns the albums with the
 * history placed in front under a blank header bean flagged isRecent. GetAlbumPlaylist turns each
 * playlist that has an IP logo into a header bean, whose id, name and sets are parsed from the
 * playlist's ipDefContent url, followed by that playlist's albums. RecordVideoWithUserId posts one
 * watch record and returns the server's watch sequence id.
 */
using System.Collections.Generic;
using AssemblyCSharp;
using UnityEngine;

public class ENTMovieModel : BaseModel
{
	/// <summary>获取节目单（含最近播放视频和推荐节目）</summary>
	public static void GetAlbumPlayAndHistoryList (int userId, int page, int pageSize, System.Action<List<ENTVideoAlbumDtoBean>,ErrorBean> callback)
	{
		GetAlbumPlaylist (page, pageSize, delegate(List<ENTVideoAlbumDtoBean> albumPlayList, ErrorBean albumPlayErrorBean) {
	        
			List<ENTVideoAlbumDtoBean> tempList = new List<ENTVideoAlbumDtoBean> ();
			if (albumPlayList != null) {
				tempList.AddRange (albumPlayList);
			}
						
			// Calls back with a null error in both branches. If the playlist request failed, the
			// result holds only any history entries, or is an empty list.
			GetAlbumHistoryList (userId, 1, 2, delegate(List<ENTVideoAlbumDtoBean> albumHistoryList, ErrorBean albumHistoryErrorBean) {
				if (albumHistoryList != null) {
					// With two history entries, the order becomes the recent header, history 1,
					// history 2, then the playlist albums.
					tempList.InsertRange (0, albumHistoryList);
					ENTVideoAlbumDtoBean albumDtoBean = new ENTVideoAlbumDtoBean ();
					albumDtoBean.name = string.Empty;
					PicsBean picsBean = new PicsBean ();
					albumDtoBean.pics = picsBean;
					albumDtoBean.isRecent = true;
					tempList.Insert (0, albumDtoBean);
							
					callback (tempList, null);
				} else {
					callback (tempList, null);
				}
			});
		});
	}

	/// <summary>获取节目单，包括IP信息，请求视频中心接口</summary>
	public static void GetAlbumPlaylist (int page, int pageSize, System.Action<List<ENTVideoAlbumDtoBean>,ErrorBean> callback)
	{
		Dictionary<string, object> paras = new Dictionary<string, object> ();
		paras.Add ("page", page);
		paras.Add ("pageSize", pageSize);

		SOLRIVANCommonHttp solriVanCommonHttp = new SOLRIVANCommonHttp();
		solriVanCommonHttp.Post ("/video/getAlbumPlaylist", paras, delegate(SOLRIVANCommonHttp.ResultType type, LitJson.JsonData jsonData) {
			if (type == SOLRIVANCommonHttp.ResultType.Success) {
				ListBean<ENTPlaylistBean> listBean = SOLRIVANJsonUtils.Deserialize <ListBean<ENTPlaylistBean>> (jsonData);
				List<ENTVideoAlbumDtoBean> albumlist = new List<ENTVideoAlbumDtoBean> ();
				foreach (ENTPlaylistBean entPlayListBean in listBean.list) {
					if (entPlayListBean.ipLogo.Length > 0) {
						// ipDefContent is parsed as a url whose albumid, albumname and sets values
						// fill the header bean.
						Dictionary<string,object> ipLogoDict = ToolsUtils.ParseUrl(entPlayListBean.ipDefContent);
						ENTVideoAlbumDtoBean ipAlbumDtoBean = new ENTVideoAlbumDtoBean ();
						ipAlbumDtoBean.isIP = true;
						int albumid = 0;
						// A value that does not parse leaves the id at 0, and the same holds for
						// sets below.
						int.TryParse((string)ipLogoDict["albumid"],out albumid);
						ipAlbumDtoBean.id = albumid;
						ipAlbumDtoBean.name = (string)ipLogoDict["albumname"];
						int sets = 0;
						int.TryParse((string)ipLogoDict["sets"],out sets);
						ipAlbumDtoBean.sets = sets;
						PicsBean ipPicsBean = new PicsBean ();
						ipPicsBean.url = entPlayListBean.ipLogo;
						ipAlbumDtoBean.pics = ipPicsBean;
						ipAlbumDtoBean.defAlbumPic = entPlayListBean.defAlbumPic;
						albumlist.Add (ipAlbumDtoBean);
					}
					foreach(ENTVideoAlbumDtoBean albumBean in entPlayListBean.albums){
						albumlist.Add(albumBean);
					}
				}
				callback(albumlist,null);
			} else if (type == SOLRIVANCommonHttp.ResultType.Failure) { 
				ErrorBean err = SOLRIVANNetworkErrorManager.CreateErrorBean (jsonData);
				callback(null,err);
			} else {
				ErrorBean err = new ErrorBean (500, "网络不通");
				callback(null,err);
			}
		});
	}

	/// <summary>获取动画历史纪录</summary>
	public static void GetAlbumHistoryList (int userId, int page, int pageSize, System.Action<List<ENTVideoAlbumDtoBean>,ErrorBean> callback)
	{
		MovieHistoryModel.GetMovieHistory (userId, page, pageSize, delegate(List<MovieHistoryBean> listBean, ErrorBean errorBean) {
			if (listBean != null && listBean.Count > 0) {
				List<ENTVideoAlbumDtoBean> albumDtoList = new List<ENTVideoAlbumDtoBean> ();
				int count;
				// Caps the history at two entries.
				if (listBean.Count >= 2) {
					count = 2;
				} else {
					count = listBean.Count;
				}
				for (int i = 0; i < count; i++) {
					ENTVideoAlbumDtoBean albumDtoBean = new ENTVideoAlbumDtoBean ();
					albumDtoBean.id = listBean [i].albumId;
					albumDtoBean.name = listBean [i].name;
					PicsBean picBean = new PicsBean ();
					picBean.url = listBean [i].cover;
					albumDtoBean.pics = picBean;
					// Each history entry is marked as either history or recommended, never both.
					albumDtoBean.isHistroy = !listBean[i].isRecommend;
					albumDtoBean.isRecommand = listBean[i].isRecommend;
					albumDtoList.Add (albumDtoBean);
				}
				callback (albumDtoList, null);
			} else {
				// An empty or failed history yields null with no error.
				callback (null, null);
				Debug.Log ("动画历史记录数据为空");
			}
		});
	}

	/// <summary>视频查看数据的存储</summary>
	public static void RecordVideoWithUserId (int userId, int albumId, int setsNo, System.Action<long,ErrorBean> callback)
	{
		Dictionary<string, object> paras = new Dictionary<string, object> ();
		paras.Add ("userId", userId);
		paras.Add ("albumId", albumId);
		// The value sent is setsNo plus one in both branches: 0 becomes 1 and 4 becomes 5.
		paras.Add ("setsNo", (setsNo == 0) ? 1 : (setsNo + 1));

		SOLRIVANCommonHttp solriVanCommonHttp = new SOLRIVANCommonHttp();
		solriVanCommonHttp.Post ("/user/watchVideo", paras, delegate(SOLRIVANCommonHttp.ResultType type, LitJson.JsonData jsonData) {
			if (type == SOLRIVANCommonHttp.ResultType.Success) {
				// Reads watchSeqId from the response as a long; on failure the callback gets 0
				// together with an error.
				long watchSeqId = (long)jsonData ["watchSeqId"];
				callback (watchSeqId, null);
			} else if (type == SOLRIVANCommonHttp.ResultType.Failure) { 
				ErrorBean err = SOLRIVANNetworkErrorManager.CreateErrorBean (jsonData);
				callback (0, err);
			} else {
				// Any other result type is reported as error 500.
				ErrorBean err = new ErrorBean (500, "网络不通");
				callback (0, err);
			}
		});
	}
}
