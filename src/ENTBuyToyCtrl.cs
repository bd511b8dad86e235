/*
 * Drives a toy purchase list screen. Start sets up the title bar, reads the ipId and skuId passed
 * with the current scene, and then fetches the toy list and hands it to the adapter. When the
 * fetched list is not empty, a blank bean flagged last is appended so the scroller ends with a
 * last item, and the placeholder image is hidden. Button and item callbacks log analytics events,
 * store an index in PlayerPrefs and then switch scenes through SceneStateCtrl.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;
using AssemblyCSharp;
using System.Collections.Generic;

public class ENTBuyToyCtrl : MonoBehaviour
{
	public IrregularScroller scroller;
	public Button mMoreButton;

	ENTBuyToyAdapter mAdapter;
	int ipId;
	int skuId;

	public Image mPanel;
	public Image mPlaceholderImage;
	public RectTransform mMainCanvas;

	void Start ()
	{
		TitleBarCtr.initTitleTab( mMainCanvas.transform , "" );
		// SetupData must run before LoadData, because it creates the adapter and fills the ipId
		// and skuId that the request uses. If the scene type is not BuyToy, both ids stay 0.
		SetupData ();

		LoadData ();

		// Shows the more button only while the scroller reports that it has not reached the end.
		scroller.OnScrollToEnd = delegate(bool end) {
			mMoreButton.gameObject.SetActive(!end);
		};
	}

	void Update ()
	{
	}

	/// <summary>初始化数据</summary>
	void SetupData ()
	{
		mAdapter = new ENTBuyToyAdapter (scroller);

		var data = SceneStateCtrl.instance.getCurrentSceneData () as Dictionary<string,object>;
		var type = (int)data ["type"];
		var subData = data ["data"] as Dictionary<string,object>;
		
		if (type == (int)SceneState.BuyToy) {
			PlayerPrefs.SetInt("ENTZoneIndex", (int)ENTZoneIndexType.MTMyOrder);
			ipId = (int)subData ["ipId"];
			skuId = (int)subData ["skuId"];
			if(subData.ContainsKey("ipName")){
				mIpName = (string)subData["ipName"];
			}
			if(subData.ContainsKey("skuName")){
				mSkuName = (string)subData["skuName"];
			}
		}
	}

	/// <summary>加载数据主体</summary>
	void LoadData ()
	{
		ENTToyModel.GetToyListByIp (ipId, skuId, delegate(List<ENTToyBean> listBean, ErrorBean errorBean) {
			// On a null or empty list nothing changes, so the placeholder stays visible.
			if (listBean != null && listBean.Count > 0) {
				mPlaceholderImage.gameObject.SetActive(false);
				ENTToyBean toyBean = new ENTToyBean();
				toyBean.last = true;
				listBean.Insert(listBean.Count,toyBean);
				mAdapter.setData (listBean);
				if (scroller != null) {
					scroller.SetAdapter (mAdapter);
				}
			}
		});
	}

	public void MoreButtonClick ()
	{
		ShowZone ();		
	}

	public void ToyLastItemCallback ()
	{
		ShowZone ();	
	}
	private string mIpName;
	private string mSkuName;
	public void GoTaobao (ENTToyBean bean)
	{
		Dictionary<string,object> dict_data = new Dictionary<string, object>();
		dict_data.Add("来源入口","品牌商店");
		UmengConn.UmengMutilStaticstic("Dplus_ClickToyDetailsId",dict_data);
		SceneStateCtrl.instance.ShowProductDetail (bean.id);
	}

	public void GoOrder (ENTToyBean bean)
	{
		Dictionary<string,object> dict_data = new Dictionary<string, object>();
		dict_data.Add("来源入口","其他直接购买");
		dict_data.Add("是否列表第一个玩具",bean.first?"是":"否");
		dict_data.Add("相关IP",mIpName);
		dict_data.Add("相关SKU",mSkuName);
		UmengConn.UmengMutilStaticstic("Dplus_BuyToyId",dict_data);

		PlayerPrefs.SetInt ("OrderManagerShowId", (int)OrderType.BuyPay);
		PlayerPrefs.Save ();
		SceneStateCtrl.instance.ShowOrderManager (bean.id);
	}

	/// <summary>跳转到品牌商店主界面</summary>
	void ShowZone ()
	{
		Dictionary<string,object> dict_data = new Dictionary<string, object>();
		dict_data.Add("Dplus_EnterMallColumnId","查看更多");
		UmengConn.UmengMutilStaticstic("Dplus_EnterMallColumnId",dict_data);

		PlayerPrefs.SetInt ("ENTZoneIndex", (int)ENTZoneIndexType.MTMyOrder);
		SceneStateCtrl.instance.ShowENTZone (null);	
	}
}
