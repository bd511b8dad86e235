/*
 * Runs the app's main page: a scrolling list of product IPs, each IP's SKU list, and a 3D model
 * for the selected SKU, plus AR scan mode, guide-state tracking, payment and share prompts, and
 * navigation to other scenes. Start wires lambdas into the child list controllers, resolves a user
 * id (stored or via setup), fetches the product list and restores the last IP and SKU from
 * PlayerPrefs. Selecting a SKU loads its model from a local prefab table, an already stored asset
 * bundle, or a fresh download, and always finishes in InitModel. The controllers share mIPInfo,
 * mSkuInfo, mSkuModel, mIsVariant, mFirstEntry and mIsARMode, and handlers that read mIPInfo or
 * mSkuInfo assume a product list has loaded and a SKU has been chosen.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using AssemblyCSharp;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

using cn.sharesdk.unity3d;

using Hashtable = System.Collections.Hashtable;

public partial class MainPageCtrl : MonoBehaviour {

	/// <summary>
	/// Maps a SKU code to an asset bundle name; SKUs listed here load their model by this name
	/// instead of going through ABVersionManager.
	/// </summary>
	private Dictionary<string,string> mPrefabData = new Dictionary<string, string > ();
	public Image headImage;
	public Image mGuideModelClick;
	public Text mNickName;
	public Text mGoldCount;
	public MainPKRankCtrl mPKRankCtrl;
	public IPListZoomCtrl mIPListZoomCtrl;
	public IPListCtrl mIPListCtrl;
	public MainActionCtrl mActionCtrl;
	//当前设备的所有的IP产品
	private ToyIPBean mToyIPBean;
	public SKUListCtrl mSKUListCtrl;
	/// <summary>
	/// The selected SKU; null until the first SelectedSku call, which sets it before any model load
	/// starts.
	/// </summary>
	private Goods mSkuInfo;
	private Product mIPInfo;
	/// <summary>
	/// The instantiated model of the current SKU; InitModel destroys and replaces it, and panels
	/// hide or show it as they cover the view.
	/// </summary>
	private GameObject mSkuModel;
	public GameObject mUserPanel;
	public GameObject mRightPanel;
	public GameObject mButtonPanel;
	public GameObject m_camera;
	/// <summary>
	/// True while the page was opened by returning from an AR scan; StopARMode clears it, and
	/// ShowPayTipsDialog shows nothing while it is set.
	/// </summary>
	private bool mIsARMode;
	public ABLoadProgressCtrl mABLoadingProgress;
	private AssetBundleDownloader mAbDownloader;
	/// <summary>
	/// Whether the shown model is the variant asset, whose name ends in "_b"; ClickPicModel toggles
	/// it and stores it under KeyIsVariant.
	/// </summary>
	private bool mIsVariant;
	public ParticleSystem mParticle;
	private AudioDownloader mAudioDownloader;
	private AudioSource mAudioSource;
	/// <summary>
	/// True until the first new SKU selection completes; only that first selection honours the
	/// stored KeyIsVariant flag.
	/// </summary>
	private bool mFirstEntry;
	public AudioSource mABLoadingAudioSource;
	public GameObject mLoadingPanel;
	public AssetBundleLoaderMgr mABLoadManager;

	private RecommandDialogAlert mRecommandDialog;
	private ARPredictToyView mPreditctView;
	public Button mNotThisToyButton;
	public Canvas mMainCanvas;
	/// <summary>
	/// The pid from the stored AR result list, sent with the correction in SelectResultToy.
	/// </summary>
	private string mPid;

	/// <summary>
	/// Set by the first Click3DModel; only the second and later clicks save the model-click guide
	/// state.
	/// </summary>
	private bool mClick3DModelAgain;

	/// <summary>
	/// Counts model touches for the share prompt in SetTouchTimes.
	/// </summary>
	private int mTouchTimes;
	public ShareSDK ssdk;

	/// <summary>
	/// Called once from Start; Dictionary.Add throws on a duplicate key, so a second call on the
	/// same instance would throw.
	/// </summary>
	private void InitPrefabData(){
		mPrefabData.Add ("5641", "xxq_hbzj_gtq");
	}

	/// <summary>
	/// True only when a SKU is selected and its code is in mPrefabData; Start also hands this
	/// method to mABLoadManager, so the check runs against whatever SKU is current at load time.
	/// </summary>
	private bool UserPrefabData(){
		if (mSkuInfo != null && mPrefabData.ContainsKey (mSkuInfo.code)) {
			return true;
		}
		return false;
	}



	private void HidendLoading(){
		mLoadingPanel.SetActive (false);
	}



	/// <summary>
	/// Calls the Android activity's initJPush through JNI before Start runs.
	/// </summary>
	void Awake(){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call ("initJPush");
	}

	// Use this for initialization
	void Start () {
		// Turns off all Unity logging, so every Debug.Log and Debug.LogError below prints nothing.
		Debug.unityLogger.logEnabled = false;

		// The loading panel stays up for 0.6 s after Start before HidendLoading hides it.
		Invoke ("HidendLoading", 0.6f);
		mFirstEntry = true;
		InitPrefabData ();
		//创建网络连接
		AppGlobal.Instance.SetUpNetworkService ();
		mAudioSource = gameObject.GetComponent<AudioSource> ();

		mABLoadingAudioSource.clip = Resources.Load<AudioClip> ("Sounds/button006");



		//音频下载管理器
		mAudioDownloader = AudioDownloader.instance ();
		//处理AR扫码返回逻辑
		int arModeInt = PlayerPrefs.GetInt ("KeyMainStartARMode");
		//0为正常流程  1为AR绑定返回流程
		bool arMode = arModeInt == 1 ? true : false;
		// KeyMainStartARMode is 1 only when coming back from the AR binding flow; it is reset to 0
		// so the next launch takes the normal path.
		if (arMode) {
			Debug.Log ("开启AR模式");
			StartARMode ();
			mIsARMode = true;
			PlayerPrefs.SetInt ("KeyMainStartARMode", 0);
		}
		// The "not this toy" button appears only in the AR return flow; StopARMode hides it again.
		mNotThisToyButton.gameObject.SetActive(arMode);

		//关闭玩法解释  特效播放
		mParticle.Stop ();

		//IP SKU 模型下载管理器
		mAbDownloader = AssetBundleDownloader.instance ();

		// A delegate rather than a value, so the load manager evaluates it for the SKU current at
		// each load.
		mABLoadManager.usePrefabData = UserPrefabData;

		//显示SKU的SKU列表
		mSKUListCtrl.showSkuList = (bool show)=>{

			// Showing the SKU list hides the action and PK rank panels; hiding it brings them
			// back, the PK rank one only for IPs with sports.
			if(mIPInfo.hasSports){
				mPKRankCtrl.SetShow(!show);
			}else {
				mPKRankCtrl.SetShow(false);
			}
			mActionCtrl.SetShow(!show);
			mSKUListCtrl.SetShow(show);
			
		};

		// Ignores a reselection of the same SKU id. A new SKU cancels any pending download, drops
		// the old model, stores KeySkuId, then loads by one of three paths: the prefab table, a
		// bundle already stored locally, or a download.
		mSKUListCtrl.SelectedSku = (Goods sku)=>{
			Debug.LogError("666:选择sku");
			if (mSkuInfo == null || sku.id != mSkuInfo.id) {
				
				//重新选择SKU的时候,取消上次的下载
				mAbDownloader.Cancel ();
				Destroy (mSkuModel);
				mIsVariant = false;

				mSkuInfo = sku;
				PlayerPrefs.SetInt ("KeySkuId", mSkuInfo.id);
				//0代表正常  1代表变异
				bool isVariant = Convert.ToBoolean(PlayerPrefs.GetInt ("KeyIsVariant"));//0 ,1
				// The stored variant flag is read first and then cleared on every selection after
				// the first, so only the restored first SKU can reopen as a variant. Example:
				// KeyIsVariant is 1 at launch, so the first SKU loads its "_b" asset; picking
				// another SKU resets the flag to 0 and loads the plain asset.
				if (!mFirstEntry) {
					PlayerPrefs.SetInt ("KeyIsVariant", 0);
				}

				// Prefab-table path: no progress bar, the bundle name comes from mPrefabData and
				// the asset name is the same unless the variant applies.
				if (UserPrefabData ()) {
					mABLoadingProgress.gameObject.SetActive (false);
					mParticle.Play ();
					string abName = mPrefabData[mSkuInfo.code];
					string assetName = abName;

					// The variant is used only on first entry with the stored flag set and an IP
					// without sports; for the table entry "xxq_hbzj_gtq" the asset name becomes
					// "xxq_hbzj_gtq_b".
					if (mFirstEntry && isVariant && !mIPInfo.hasSports) {
						assetName = abName + "_b";
						mIsVariant = true;
					}
					mABLoadingAudioSource.Play ();

					// Loads asset assetName from bundle abName; the callback instantiates it and
					// stops the particle effect and loading sound started above.
					mABLoadManager.LoadAssetBundle (abName, assetName, (UnityEngine.Object ob) => {
						
						InitModel (ob);
						mParticle.Stop ();
						mABLoadingAudioSource.Stop ();
					});
				} else {
					//版本控制继续模型下载
					SkuVersion version = ABVersionManager.instance.getVersionWithSkuId (sku.id);
					//判断本地是否存在模型文件

					if (ABVersionManager.instance.existBundelWithSkuId (sku.id)) {

						// Local-bundle path: the version's skuName names both bundle and asset,
						// with the same "_b" rule for the asset.
						string assetName = version.skuName;
						if (mFirstEntry && isVariant && !mIPInfo.hasSports) {
							assetName = version.skuName + "_b";
							mIsVariant = true;
						}

						mABLoadingProgress.gameObject.SetActive (false);
						mParticle.Play ();
						Destroy (mSkuModel);
						mABLoadingAudioSource.Play ();
						//为了防止 热更新  热发AB包后  手机端会重新下载  可能会出现本地路径和热加载路径不一致
						mABLoadManager.LoadAssetBundle (version.skuName, assetName, (UnityEngine.Object ob) => {
							InitModel (ob);
							mParticle.Stop ();
							mABLoadingAudioSource.Stop ();
						});
							
					} else {
						//需要实时下载
						mABLoadingProgress.gameObject.SetActive (true);
						// Known version but no stored bundle: GUIDE_MODELISLOADING is set to -1
						// while loading, and InitModel sets it to 1 once a model is created.
						if (version != null) {
							PlayerPrefs.SetInt (GuideCtrl.GUIDE_MODELISLOADING, -1);
							string abName = version.skuName;
							// The "_b" suffix goes only on the asset name passed to
							// LoadAssetBundle; the download and the bundle itself are still keyed
							// by skuName.
							if (mFirstEntry && isVariant && !mIPInfo.hasSports) {
								abName = version.skuName + "_b";
								mIsVariant = true;
							}
							// Downloads the bundle, with progress feeding the progress bar; on
							// failure the bar and particles stop and no model is created.
							mAbDownloader.Get (version.downloadUrl, version.skuName, (byte[] data, bool isSucced, string filePath) => {
								mABLoadingProgress.gameObject.SetActive (false);
								if (isSucced) {
									
									MusicPlayer.Play (Resources.Load<AudioClip> ("Sounds/button004"));
									mParticle.Play ();
									mABLoadingAudioSource.Play ();
									mABLoadManager.LoadAssetBundle (version.skuName, abName, (UnityEngine.Object ob) => {
										InitModel (ob);
										mParticle.Stop ();
										mABLoadingAudioSource.Stop ();
									});
								} else {
									mParticle.Stop ();
								}
							}, (float progress) => {
								mABLoadingProgress.SetProgress (progress);
							});
						} else {
							// No version info yet: the version list is fetched, the SKU is looked
							// up again, and if it is still missing the progress bar is hidden with
							// no model loaded.
							PlayerPrefs.SetInt (GuideCtrl.GUIDE_MODELISLOADING, -1);
							//版本号信息没有
							ABVersionManager.instance.GetAssetBundlVersion ((SkuVersionList list, List<SkuVersion> oldList, List<SkuVersion> newList, ErrorBean err) => {

								//list  代表所有的版本信息 oldList 需要删除的旧版本信息  newList 需要更新的版本信息
								SkuVersion newVersion = ABVersionManager.instance.getVersionWithSkuId (sku.id);
								if (newVersion != null) {
									// This completion path loads the model without reading
									// isSucced.
									mAbDownloader.Get (newVersion.downloadUrl, newVersion.skuName, (byte[] data, bool isSucced, string filePath) => {
										MusicPlayer.Play (Resources.Load<AudioClip> ("Sounds/button004"));
												
										mABLoadingProgress.gameObject.SetActive (false);
										mParticle.Play ();
										string abName = newVersion.skuName;
										if (mFirstEntry && isVariant && !mIPInfo.hasSports) {
											abName = newVersion.skuName + "_b";
											mIsVariant = true;
										}
										mABLoadingAudioSource.Play ();
										mABLoadManager.LoadAssetBundle (newVersion.skuName, abName, (UnityEngine.Object ob) => {
											InitModel (ob);
											mParticle.Stop ();
											mABLoadingAudioSource.Stop ();
										});

									}, (float progress) => {
											mABLoadingProgress.SetProgress(progress);
									});
								} else {
									mABLoadingProgress.gameObject.SetActive (false);
								}
							});
						}
					}
				}
				// Cleared after the first new selection whatever path it took, so later selections
				// never restore the stored variant.
				mFirstEntry = false;
				
			}
		};




		//IP放大层返回按钮点击
		mIPListZoomCtrl.ZoomPanelHide = ()=>{
			// Back from the zoomed IP panel: restores the list, action panel, PK panel (sports IPs
			// only) and model, and marks the IP-list guide as seen.
			mIPListCtrl.gameObject.SetActive(true);
			mPKRankCtrl.SetShow(mIPInfo.hasSports);
			mActionCtrl.SetShow(true);
			if (mSkuModel != null) {
				mSkuModel.SetActive (true);
			}
			GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_IPShOWLIST);
			PlayerPrefs.SetInt (GuideCtrl.GUIDE_IPLIST_ISSHOW, -1);
		};

		// An IP picked in the zoomed panel leaves AR mode first, then acts once the panel has
		// hidden: the same IP just restores the views, a new IP becomes mIPInfo with its SKU list
		// reset to index 0 and the action and PK panels hidden.
		mIPListZoomCtrl.SelectedIP = (Product ipInfo,int index)=>{
			mSKUListCtrl.SetBuyBtHightlight(ipInfo.isHightlightBuy);
			mActionCtrl.SetBattleShow(false);
			if (mIsARMode) {
				StopARMode();
			}
			mIPListZoomCtrl.SetShow(false, ()=> {
				mIPListCtrl.gameObject.SetActive(true);
				if (mIPInfo.id == ipInfo.id) {
					mPKRankCtrl.SetShow(mIPInfo.hasSports);
					mActionCtrl.SetShow(true);
					//选择相同IP 只有true和false 之前无SKE显示操作  而现在有SKU显示  所以要添加一个显示
					if (mSkuModel != null) {
						mSkuModel.SetActive (true);
					}

				} else {
					mIPInfo = ipInfo;
					mIPListCtrl.SelectedIP (mIPInfo);
					mSKUListCtrl.ValueChange (mIPInfo);
					mSKUListCtrl.SelectedSkuIndex (0);
					mSKUListCtrl.SetShow (true);
					mPKRankCtrl.SetShow (false);
					mActionCtrl.SetShow (false);

					//保存IP id 和 SKU id
					PlayerPrefs.SetInt ("KeyIPId", mIPInfo.id);
				}
				mAudioSource.Stop ();
				// The slogan clip is assigned and played without checking isSucced.
				mAudioDownloader.Get (mIPInfo.ipSloganSound, (AudioClip clip, bool isSucced, string url) => {
					mAudioSource.clip = clip;
					mAudioSource.Play ();
				});

			});
			GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_IPShOWLIST);
			PlayerPrefs.SetInt (GuideCtrl.GUIDE_IPLIST_ISSHOW, -1);
			UmengStatistics ("点击IP栏");
		};


		//当前IP显示
		mIPListCtrl.ShowIP = (Product ipInfo,int index)=>{
			// Unlike SelectedIP, this sets mIPInfo and KeyIPId at once and then refreshes the SKU
			// list after the zoom panel hides, starting from SKU index 0.
			mIPInfo = ipInfo;
			mSKUListCtrl.SetBuyBtHightlight(ipInfo.isHightlightBuy);
			MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button002"));

			//保存IP id 和 SKU id
			PlayerPrefs.SetInt ("KeyIPId", mIPInfo.id);

			mActionCtrl.SetBattleShow(ipInfo.hasSports);

			mIPListZoomCtrl.SetShow(false, ()=> {
				mIPListCtrl.gameObject.SetActive(true);
				mSKUListCtrl.ValueChange(ipInfo);
				mSKUListCtrl.SelectedSkuIndex(0);
				mSKUListCtrl.SetShow(true);
				mPKRankCtrl.SetShow(false);
				mActionCtrl.SetShow(false);
			});
			mAudioSource.Stop();

			mAudioDownloader.Get(mIPInfo.ipSloganSound,(AudioClip clip,bool isSucced,string url) =>{
				mAudioSource.clip = clip;
				mAudioSource.Play();
			});

			UmengStatistics("选择IP");
		};


		//IP SKU 选择按钮被点击
		mIPListCtrl.ClickIP = (Product ipInfo,int index)=>{
			
			// Marks the IP guides; the guide voice plays only while GUIDE_TYPE_IPShOWLIST is still
			// unset (default -1).
			GuideCtrl.SaveGuideState(GuideCtrl.GUIDE_TYPE_IP);
			GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_IPLIST_ISSHOW);
			if (PlayerPrefs.GetInt (GuideCtrl.GUIDE_TYPE_IPShOWLIST, -1) == -1) {
				MusicPlayer.Play (Resources.Load<AudioClip> ("Sounds/NewerGuide/GuideClickIP3"));
			}
			// Opens the zoom panel with the full product list and the current IP, then hides the
			// list, SKU, action and PK panels, the model and the buy button.
			mIPListZoomCtrl.SetShow (true, () => {
				mIPListZoomCtrl.LoadData (mToyIPBean, mIPInfo);

				mIPListCtrl.gameObject.SetActive (false);
				mSKUListCtrl.SetShow (false);
				mActionCtrl.SetShow (false);
				mPKRankCtrl.SetShow (false);

				if (mSkuModel != null) {
					mSkuModel.SetActive (false);
				}
				mSKUListCtrl.SetBuyBtHidden (true);
			});

			UmengStatistics("点击IP栏");

		};

		//从本地读取 如果no 就调用 setup 接口
		SetSessionAndUserId ();
		//先判断userId 是否于服务器一致 然后进行逻辑处理
		InitSetUp((int userId)=>{
			Debug.Log("JPush用户注册成功 :setup调用");

			// Defaults to null, so the device registration is bound to the account only when an id
			// was stored earlier.
			string resistId = PlayerPrefs.GetString("KeyJpushRegistrationId",null);
			Debug.Log("JPush用户注册成功 :setup调用:userId="+userId+",registrationId="+(resistId==null));
			if (resistId != null) {
				AccountBindRegIdModel.AccountBindRegId(userId,resistId);
			}

			GetUserInfo();

			//加载PK排行榜数据
			mPKRankCtrl.LoadData(userId);

			// UserNOtExist resets the stored userId to -1, so InitSetUp runs setup again on the
			// next start.
			ToyIPModel.GetProductIpList(userId, (ToyIPBean data, ErrorBean err)=>{
				if(err!=null){
					if(err.errorCode==NetworkCode.UserNOtExist){
						PlayerPrefs.SetInt ("userId", -1);
					}
				}
				if (data != null) {
					mToyIPBean = data;
					//取出IP id  用于默认第一次显示选择的IP
					int ipId= PlayerPrefs.GetInt("KeyIPId",0);
					mIPListCtrl.LoadData(mToyIPBean);
					int seletedIpIndex=0;
					int seletedSkuIndex=0;
					for(int i=0;i<mToyIPBean.list.Count;i++){
						Product product= mToyIPBean.list[i];
						if(product.id==ipId){
							int skuId=PlayerPrefs.GetInt("KeySkuId");
							for(int j=0;j<product.skuList.Count;j++){
								Goods sku=product.skuList[j];
								if(sku.id==skuId){
									seletedSkuIndex=j;
									break;
								}
							}
							seletedIpIndex=i;
							break;
						}

					}
					mIPInfo = mToyIPBean.list[seletedIpIndex];
					mIPListCtrl.ScrollerTo(seletedIpIndex);
					//IP入场音效
					mAudioSource.Stop();
					mAudioDownloader.Get(mIPInfo.ipSloganSound,(AudioClip clip,bool isSucced,string url)=>{
						mAudioSource.clip = clip;
						mAudioSource.Play();
					});

					mSKUListCtrl.ValueChange(mToyIPBean.list[seletedIpIndex]);
					mSKUListCtrl.SelectedSkuIndex(seletedSkuIndex);

					mActionCtrl.SetShow(true);
					mActionCtrl.SetBattleShow(mIPInfo.hasSports);
					mPKRankCtrl.SetShow(mIPInfo.hasSports);
					mSKUListCtrl.SetBuyBtHightlight(mIPInfo.isHightlightBuy);
					// Reads mSkuInfo, so it relies on a SKU having been selected by this point.
					mSKUListCtrl.SetBuyBtHidden(!mSkuInfo.hasToy);

				} else {
					Debug.Log("获取IP失败");
				}
			});
		},()=>{});

		//监听模型移动
		NotificationCenter.DefaultCenter().AddObserver(this, "PicSliderMove");
		// Each notification name matches a handler method below with the same name.
		NotificationCenter.DefaultCenter().AddObserver(this, "PicSliderMoveStart");
		NotificationCenter.DefaultCenter().AddObserver(this, "PicSliderMoveEnd");
		NotificationCenter.DefaultCenter().AddObserver(this, "ClickPicModel");
		NotificationCenter.DefaultCenter().AddObserver(this, "Click3DModel");


		//开始AB包下载队列操作
		AssetBundleDownLoadQueue.Init ();
		// Both the share prompt and the pending-payment check run 1 s after Start.
		Invoke ("CheckShowShareDialog", 1f);
		Invoke ("CheckShowPayTipsDialog", 1f);

	}

	/// <summary>
	/// Coroutine that waits waitTime seconds and then runs the share-prompt check.
	/// </summary>
	IEnumerator WaitAndPrint(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		CheckShowShareDialog();
	}

	//检查显示付款中弹窗
	private void CheckShowPayTipsDialog() {
		// Falls back to -1 when no user id is stored.
		int userId = PlayerPrefs.GetInt("userId", -1);
		OrderModel.GetSceneWarn(userId, (SceneWarnBean sceneWarnBean, ErrorBean error) => {
			if (sceneWarnBean != null) {
				ShowPayTipsDialog(sceneWarnBean);
			}
		});
	}

	/// <summary>
	/// Indexes the first order detail, so the order info must list at least one. Nothing is shown
	/// when that picture is null or empty, or in AR mode. Type 1 is an address reminder; type 2 a
	/// payment reminder limited to once an hour.
	/// </summary>
	private void ShowPayTipsDialog(SceneWarnBean sceneWarnBean) {
		int type = sceneWarnBean.orderInfo.warnType;
		//获取付款实体信息
		OrderTipsInfo orderTipsInfo = sceneWarnBean.orderInfo;
		string pic = orderTipsInfo.myOrderDetailDtos [0].pic;
		if (pic == null || string.Empty.Equals (pic)) {
			return;
		}
		//如果是AR扫描状态下  则不显示弹窗
		if (mIsARMode) {
			return;
		}
		switch (type) {
		//1为填写地址引导 
		case 1:
			MusicPlayer.Play (Resources.Load<AudioClip> ("Sounds/Location/AddAdressTips"));
			new SceneWarnDialog ().InitDialogAlert (Resources.Load ("Prefabs/SceneWarnDialog"), 1, pic, sceneWarnBean);
			UmengConn.UmengSingleStatistic ("Dplus_AddressReminderId");
			break;

		//2为支付 订单催促提示
		case 2:
			
			// Milliseconds since the Unix epoch, cast to int because PlayerPrefs stores ints.
			TimeSpan sinceEpoch = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
			long millis = Convert.ToInt64(sinceEpoch.TotalMilliseconds);
			int nowTime = (int)millis;

			// With no stored time the default is now, so the difference is 0 and the timer alone
			// does not re-enable the dialog.
			int lastShow = PlayerPrefs.GetInt (BuyPayCtrl.ShowNoPayDialogTime,nowTime);
			//超过时间阈值刷新为可显示状态
			if (nowTime - lastShow > 1000 * 60 * 60) {
				// More than 1000 * 60 * 60 = 3,600,000 ms, one hour, since the last showing makes
				// the dialog available again.
				PlayerPrefs.SetInt (BuyPayCtrl.ShowNoPayDialog, 1);
			}
			//弹出对话框状态
			if (PlayerPrefs.GetInt (BuyPayCtrl.ShowNoPayDialog, -1) == 1) {
				MusicPlayer.Play (Resources.Load<AudioClip> ("Sounds/Pay/NoPayTips"));
				new SceneWarnDialog ().InitDialogAlert (Resources.Load ("Prefabs/SceneWarnDialog"),2, pic, sceneWarnBean);
				//-1为无法弹出状态 1为可弹出状态
				PlayerPrefs.SetInt (BuyPayCtrl.ShowNoPayDialog, -1);
				// Stores this showing's time so the next one-hour window starts now.
				PlayerPrefs.SetInt (BuyPayCtrl.ShowNoPayDialogTime, nowTime);
				UmengConn.UmengSingleStatistic ("Dplus_PaymentReminderId");
			} else {//不弹出
				return;
			}
			break;

		}
	}


	/// <summary>
	/// Runs only when no user is stored: reads the app channel and stored legacy data from the
	/// Android activity, saves the channel, and keeps the old userId and sessionId only when both
	/// are non-empty; int.Parse throws if userId is not numeric.
	/// </summary>
	private void InitSDK (bool isUserDataNull ){
		if (isUserDataNull) {
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

			//获取缓存数据
			string jsonStr = jo.Call<string>("getOldSharePreference");
			string channel =jo.Call<string>("GetChannel");
			Debug.Log("渠道数据获取成功"+channel);
			PlayerPrefs.SetString("GetAppChannel",channel);
			PlayerPrefs.Save();
			LitJson.JsonData jsonObj = JsonDb.Parse(jsonStr);
			//缓存安装老用户数据
			string userId= jsonObj ["userId"].ToString();
			string sessionId = jsonObj ["sessionId"].ToString ();

			if(!string.IsNullOrEmpty(userId) && !string.IsNullOrEmpty(sessionId)){
				PlayerPrefs.SetInt("userId",int.Parse(userId));
				PlayerPrefs.SetString("sessionId",sessionId);
				PlayerPrefs.Save();
			}
		} 
	}

	//开始AR模式
	private void StartARMode(){
		// Hides the user and right panels and the model, shows the AR button panel and creates the
		// scan camera; an AR result jumps to that IP and SKU without a confirmation dialog.
		mUserPanel.SetActive (false);
		mRightPanel.SetActive (false);
		mButtonPanel.SetActive (true);
		if (mSkuModel != null) {
			mSkuModel.SetActive (false);
		}

		m_camera = Instantiate (Resources.Load ("Prefabs/CameraPrefab")) as GameObject;
		m_camera.GetComponent<ARCodeManager> ().mARResultCallBack = (int productId, int goodsId) => ScrollIPSKU (productId, goodsId, false);
		Transform tran = m_camera.GetComponent<Transform> ();
		tran.localPosition=new Vector3(0,0,-96f);
	}

	//停止AR
	private void StopARMode(){
		// Reverses StartARMode. Many navigation handlers call it unconditionally; outside AR mode
		// it only reasserts the normal panels, and the camera is destroyed only when its device
		// controller exists.
		mUserPanel.SetActive (true);
		mRightPanel.SetActive (true);
		if (mSkuModel != null) {
			mSkuModel.SetActive (true);
		}	
		mButtonPanel.SetActive (false);
		PlayerPrefs.SetInt ("KeyMainStartARMode", 0);
		mIsARMode = false;
		mNotThisToyButton.gameObject.SetActive(false);
		if (m_camera != null) {
			ARCodeManager mac = m_camera.GetComponent<ARCodeManager> ();
			if (mac.m_qrController.e_DeviceController != null) {
				mac.m_qrController.e_DeviceController.StopWork ();
                UnityEngine.Object.DestroyObject(this.m_camera);
			}
		}
	}

	//AR模式主界面按钮点击
	public void MainButtonClick(){
		// Leaves AR mode and stays on the main page.
		StopARMode ();
	}

	//停止AR
	public void BackButtonClick(){
		// Stops the scanner and opens the scan scene, leaving the panels as they are, unlike
		// StopARMode.
		PlayerPrefs.SetInt ("KeyMainStartARMode", 0);

		if (m_camera != null) {
			ARCodeManager mac = m_camera.GetComponent<ARCodeManager> ();
			if (mac.m_qrController.e_DeviceController != null) {
				mac.m_qrController.e_DeviceController.StopWork ();
				UnityEngine.Object.DestroyObject(this.m_camera);
			}
		}
		LoadScanScene ();
	}

	/// <summary>
	/// Always drops the old model first; a null object leaves no model and leaves
	/// GUIDE_MODELISLOADING unchanged.
	/// </summary>
	private void InitModel(UnityEngine.Object ob){
		Destroy (mSkuModel);
		if (ob != null) {
			mSkuModel =Instantiate (ob)as GameObject;
			PlayerPrefs.SetInt (GuideCtrl.GUIDE_MODELISLOADING, 1);
		}
	}

	// Update is called once per frame
	void Update () {

	}

	void OnDestroy(){
		// Cancels any bundle download started here so it does not go on after the page is gone.
		mAbDownloader.Cancel ();
	}

	/// <summary>
	/// Each touch counts toward the share prompt. While particles play, meaning a model load is
	/// running, the click does nothing else. For IPs without sports it swaps between plain and
	/// variant assets. Example: mIsVariant false with bundle X loads X_b and stores 1; the next
	/// click loads X and stores 0.
	/// </summary>
	void ClickPicModel(Notification sender){
		SetTouchTimes ();
	Debug.LogError("666:点击模型");
		if(!mParticle.isPlaying){
			//播放变异动画
			if (!mIPInfo.hasSports) {
				string abName = null;
				string assetName = null;
				if (mPrefabData.ContainsKey (mSkuInfo.code)) {
					abName = mPrefabData[mSkuInfo.code];
				}else {
					SkuVersion version = ABVersionManager.instance.getVersionWithSkuId (mSkuInfo.id);
					abName = version.skuName;
				}

				if (!mIsVariant) {
					assetName = abName + "_b";
				} else{
					assetName = abName;
				}
				mIsVariant = !mIsVariant;

				//保存变异信息
				PlayerPrefs.SetInt ("KeyIsVariant", mIsVariant ? 1 : 0);
				mParticle.Play ();
				Destroy (mSkuModel);
				mABLoadingAudioSource.Play ();
				// The model-click guide state is saved only once the swapped model has loaded.
				mABLoadManager.LoadAssetBundle (abName, assetName, (UnityEngine.Object ob) => {

					if (!mIPInfo.hasSports) {
						GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_MODELClICK);
					}
						
					InitModel (ob);
					mParticle.Stop ();
					mABLoadingAudioSource.Stop ();
				});	

			}
			UmengStatistics("点击玩具");			
				
		}			
	}

	void Click3DModel(Notification sender){
		SetTouchTimes ();

		Debug.Log("点击3D模型");
		UmengStatistics("点击玩具");

		// IPs with sports never record the model-click guide here.
		if (!mIPInfo.hasSports) {
			if (mClick3DModelAgain) {
				GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_MODELClICK);
			} else {
				mClick3DModelAgain = true;
			}
		}
	}


	/// <summary>
	/// Handler for PicSliderMove; it only logs.
	/// </summary>
	void PicSliderMove(Notification sender){
		Debug.Log("Move");
	}

	//在家长助手首页中，点击签到按钮进入到（会员签到-即签到）页面；
	public void LoadSignIn(){
		UmengConn.UmengSingleStatistic ("Dplus_ToCheckId");
		SceneStateCtrl.instance.ShowSignInPage (null);
	}

	private void PicSliderMoveStart(Notification sender){
		MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button002"));
		// Starting a rotation records the rotate guide and an analytics event.
		GuideCtrl.SaveGuideState(GuideCtrl.GUIDE_TYPE_MODELROTATE);
		UmengStatistics("旋转玩具");
	}

	private void PicSliderMoveEnd(Notification sender){

		Debug.Log("MoveEnd");
		SetTouchTimes ();
	}

	public void LoadUserHomePage () {
		//选中项默认是我的试课
		PlayerPrefs.SetInt("UserHomeTab",2);
		PlayerPrefs.Save();
		SceneStateCtrl.instance.ShowUserHomePage(null);
	}


	public void LoadENTZone(){
		UmengConn.UmengSingleStatistic ("Dplus_OtherContentId");
		PlayerPrefs.SetInt ("ENTZoneIndex", 0);
		SceneStateCtrl.instance.ShowENTZone (null);
		GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_ENT);
	}

	/// <summary>
	/// Builds the payload the movie page reads: type 0, exist, then either "data" parsed from the
	/// IP video URL or the IP name. LoadToyVideo (type 1, SKU) and LoadGamePlay (type 2, IP info)
	/// use the same layout, with ENTZoneIndex matching type.
	/// </summary>
	public void LoadMoive(){
		StopARMode ();
		Dictionary<string,object> dict = new Dictionary<string, object>();
		bool exist = mIPInfo.hasVideo;
		if(exist){
			Dictionary<string,object> map= ToolsUtils.ParseUrl(mIPInfo.videoUrl);
			dict.Add("data",map);
		}
		dict.Add ("type", 0);
		dict.Add ("exist",exist);

		if(!exist){
			dict.Add("ipName",mIPInfo.name);
		}
		PlayerPrefs.SetInt ("ENTZoneIndex", 0);
		SceneStateCtrl.instance.ShowMoviePage(dict);
		GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_VIEDO);
		UmengStatistics("点击动画");
	}

	/// <summary>
	/// Opens the same battle scene and guide state as LoadBattle; only the analytics label differs.
	/// </summary>
	public void ClickPKRank(){
		StopARMode ();
		SceneStateCtrl.instance.ShowBattleScene(null);
		GuideCtrl.SaveGuideState(GuideCtrl.GUIDE_TYPE_PK);
		UmengStatistics("点击排行榜");
	}


	public void LoadBattle(){
		StopARMode ();
		SceneStateCtrl.instance.ShowBattleScene(null);
		GuideCtrl.SaveGuideState(GuideCtrl.GUIDE_TYPE_PK);
		UmengStatistics("点击对战");
	}

	//扫描
	public void LoadScanScene(){
		UmengConn.UmengSingleStatistic ("Dplus_ClickSweepId");
		SceneStateCtrl.instance.ShowScanScene (null);
	}

	public void LoadToyVideo(){
		StopARMode ();

		Dictionary<string,object> dict = new Dictionary<string, object>();

		// Uses the selected SKU's play video, so mSkuInfo must be set.
		bool exist = mSkuInfo.hasPlayVideo;
		if(exist){
			Dictionary<string,object> map= ToolsUtils.ParseUrl(mSkuInfo.playVideo);
			dict.Add("data",map);
		}
		dict.Add ("type", 1);
		dict.Add ("exist",exist);

		if(!exist){
			dict.Add("ipName",mSkuInfo.name);
		}

		PlayerPrefs.SetInt ("ENTZoneIndex", 1);
		SceneStateCtrl.instance.ShowPlayMovie(dict);
		GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_PLAYVIDEO);
		UmengStatistics("点击玩法");
	}

	public void LoadGamePlay(){
		StopARMode ();
		Dictionary<string,object> dict = new Dictionary<string, object>();
		bool exist =  mIPInfo.hasGame;
		if(exist){
			// Passes the IP's info object unparsed, unlike the two video pages.
			dict.Add("data",mIPInfo.info);
		}
		dict.Add ("type", 2);
		dict.Add ("exist",exist);

		if(!exist){
			dict.Add("ipName",mIPInfo.name);
		}

		PlayerPrefs.SetInt ("ENTZoneIndex", 2);
		SceneStateCtrl.instance.ShowH5Game (dict);
		GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_GAME);
		UmengStatistics("点击游戏");
	}

	public void LoadBuyToy(){
		StopARMode ();
		// Passes IP and SKU ids and names, with the BuyToy scene value as type.
		Dictionary<string,object> dict = new Dictionary<string, object>();

		Dictionary<string,object> map = new Dictionary<string, object>();
		map.Add ("ipId",mIPInfo.id);
		map.Add ("ipName", mIPInfo.name);
		map.Add ("skuId",mSkuInfo.id);
		map.Add ("skuName", mSkuInfo.name);

		dict.Add ("data", map);
		dict.Add ("type", (int)SceneState.BuyToy);
		SceneStateCtrl.instance.ShowBuyToy (dict);
		GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_SHOP);
		UmengStatistics("点击商店");
	}

	/// <summary>
	/// GetInt defaults to 0 here, so a missing id counts as no user; legacy data is migrated only
	/// when both id and session are absent.
	/// </summary>
	private void SetSessionAndUserId(){
		int userId = PlayerPrefs.GetInt ("userId");
		string sessionId = PlayerPrefs.GetString ("sessionId");
		bool sessionNull = userId <= 0 && string.IsNullOrEmpty(sessionId);
		InitSDK(sessionNull);
	}

	public void GetUserInfo(){
		AccountManager.Instance.GetUserInfo(PlayerPrefs.GetInt("userId",-1),(UserInfo userInfo) => {
			if(userInfo!=null){
				mNickName.text = userInfo.nickName;
				string imageUrl = userInfo.avatarUrl;
				//加载头像文件
				UnityImageLoader.ImageLoader.GetInstance().Display(headImage,imageUrl);
				// Gold is read from AccountManager's stored userInfo, not from the callback
				// argument.
				mGoldCount.text = AccountManager.Instance.userInfo.goldCoins.ToString();
			}

		});
	}

	//userId为-1 走 Setup逻辑  否则走获取用户信息
	public void InitSetUp(System.Action<int> succedCallBack , System.Action failCallBack){
		// Setup runs only when no userId is stored (default -1); otherwise the stored id goes
		// straight to succedCallBack.
		int userId = PlayerPrefs.GetInt("userId",-1);
		if(userId==-1){
			// A case-sensitive prefix check: 2 when the OS string starts with "ios", otherwise 1.
			int deviceType = SystemInfo.operatingSystem.StartsWith ("ios")?2:1;//1:安卓,2:ios
			string osVersion = SystemInfo.operatingSystem;
			string deviceUID = SystemInfo.deviceUniqueIdentifier;//获取设备ID
			string deviceName = SystemInfo.deviceModel;//获取设备型号
			string[] osVersionArr = null;
			if(!String.IsNullOrEmpty(osVersion)){
				// The part before the first '/' is sent as the OS version; an empty OS string
				// sends a fixed fallback instead.
				osVersionArr = osVersion.Split ('/');
			}
			AccountManager.Instance.SetUp(deviceType,osVersionArr==null?"111111":osVersionArr[0],deviceUID,deviceName,(SetUpBean success) => {
				if(success!=null){
					succedCallBack.Invoke(success.userId);
				}else{
					failCallBack.Invoke();
				}
			});
		}else{
			succedCallBack.Invoke(userId);
		}

	}
	//关闭玩具信息
	public void NotToyClick(){
		Debug.Log("不是这个玩具");
	}

	//关闭预判断
	public void NotThisToyClick(){
		// Builds the prediction dialog from the stored AR result list.
		SetupPreditctView ();
	}


	/// <summary>
	/// Needs SetupPreditctView to have run, since it dismisses the dialog built there; sends a
	/// correction under mPid, then jumps to the chosen toy after a confirmation dialog.
	/// </summary>
	public void SelectResultToy(ARResultBean bean){
		MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/ErrorCorrectionRightNowToModify"));
		mRecommandDialog.Dismiss ();
		mPreditctView.Dismiss ();
		//上传矫正数据
		QRScanModel.AdjustPredict(mPid, bean.name, (ErrorBean errorBean) => {
		});
		//跳转到扫码界面
		ScrollIPSKU(bean.productId,bean.goodsId,true);

	}

	public void OtherClickFromPredict(){
		mRecommandDialog.Dismiss ();
		mPreditctView.Dismiss ();
		// Dismisses the prediction dialog; after the message is confirmed it leaves AR mode and
		// opens the scan scene.
		DialogAlert.Show (Resources.Load("Prefabs/SingleBtnDialog"),
			mMainCanvas.GetComponent<Transform>(),
			"哎呀，那我们再试试其他玩具吧！",
			1f,new DialogAlert.Delegate( ()=>{
				StopARMode ();
				//跳转到扫码界面
				JumpToScan();
			}));
	}


	public void JumpToScan(){
		SceneStateCtrl.instance.ShowScanScene (null);
	}

	/// <summary>
	/// Finds IP and SKU indexes with the same search as Start, falling back to 0; with showDialog
	/// the update waits until the confirmation dialog calls back.
	/// </summary>
	private void ScrollIPSKU(int productId,int goodsId,bool showDialog){
		int seletedIpIndex=0;
		int seletedSkuIndex=0;
		for(int i=0;i<mToyIPBean.list.Count;i++){
			Product product= mToyIPBean.list[i];
			if(product.id==productId){
				for(int j=0;j<product.skuList.Count;j++){
					Goods sku=product.skuList[j];
					if(sku.id==goodsId){
						seletedSkuIndex=j;
						break;
					}
				}
				seletedIpIndex=i;
				break;
			}
		}

		if (showDialog) {
			MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/ENTZoneGameSound"));
			DialogAlert.Show (Resources.Load("Prefabs/SingleBtnDialog"),
				mMainCanvas.GetComponent<Transform>(),
				"收到，小天马马上改正喔！",
				1f,new DialogAlert.Delegate( ()=>{
					UpdateIPSKU(productId,goodsId, seletedIpIndex, seletedSkuIndex);
				}));	
		}else{
			UpdateIPSKU(productId,goodsId, seletedIpIndex, seletedSkuIndex);
		}
	}

	/// <summary>
	/// Stores the requested ids, then points mIPInfo, the IP list and the SKU list at the resolved
	/// indexes.
	/// </summary>
	private void UpdateIPSKU(int productId,int goodsId,int seletedIpIndex,int seletedSkuIndex){
		//保存数据
		PlayerPrefs.SetInt("KeyIPId",productId);
		PlayerPrefs.SetInt ("KeySkuId", goodsId);
		mIPInfo = mToyIPBean.list[seletedIpIndex];
		mIPListCtrl.ScrollerTo(seletedIpIndex);
		//加载话题页面
		mActionCtrl.SetBattleShow(mIPInfo.hasSports);
		mSKUListCtrl.ValueChange(mToyIPBean.list[seletedIpIndex]);
		mSKUListCtrl.SelectedSkuIndex(seletedSkuIndex);
	}
	//创建预测试界面
	private void SetupPreditctView(){
		// Reads the AR result JSON stored under KeyMainARListBean; a null result leaves mPid
		// unchanged.
		string jsonStr = PlayerPrefs.GetString ("KeyMainARListBean");
		ARListBean<ARResultBean> arListBean  = SOLRIVANJsonUtils.DeserializeWithString<ARListBean<ARResultBean>> (jsonStr);
		//构建提示框
		mRecommandDialog = new RecommandDialogAlert ();
		mRecommandDialog.InitDialogAlertWithCanvas (Resources.Load ("Prefabs/ARShowToyView"), string.Empty, string.Empty,mMainCanvas);

		mPreditctView = mRecommandDialog.contentGameObject.GetComponent<ARPredictToyView> ();
		mPreditctView.mARResultList = arListBean;
		if(arListBean!=null){
			mPid = arListBean.pid;
		}
	}


	/// <summary>
	/// Sends one analytics event tagged with the action and the current IP and SKU names, so both
	/// must be set.
	/// </summary>
	private void UmengStatistics(string actionName){
		Dictionary<string,object> dict = new Dictionary<string, object>();
		dict.Add ("动作", actionName);
		dict.Add ("对应IP", mIPInfo.name);
		dict.Add ("对应SKU", mSkuInfo.name);
		UmengConn.UmengMutilStaticstic ("Dplus_ToyRelatedId", dict);
	}

	public void onPOISearchDone(string addresses){
		Debug.Log ("获取到附近："+addresses);
	}

	//购买按钮被点击
	public void BuyProduct(){
		StopARMode ();
		Dictionary<string,object> dict = new Dictionary<string, object>();
		// The source entry reflects whether the IP's buy button is highlighted.
		if(mIPInfo.isHightlightBuy){
			dict.Add ("来源入口", "首页推荐");
		}else{
			dict.Add ("来源入口", "首页一般");
		}
		dict.Add ("相关IP", mIPInfo.name);
		dict.Add ("相关SKU", mSkuInfo.name);
		UmengConn.UmengMutilStaticstic ("Dplus_BuyToyId",dict);
		// Tells the order manager to open its BuyPay view for this SKU's toyId.
		PlayerPrefs.SetInt ("OrderManagerShowId", (int)OrderType.BuyPay);
		PlayerPrefs.Save ();
		SceneStateCtrl.instance.ShowOrderManager(mSkuInfo.toyId);
	}

	public void Pay(){
		// Requests a payment order from PayModel and, when one comes back, hands its fields to the
		// Android activity's payByWx.
		PayModel.GetWechatPaymentOrder(100, "04c5ec96a75940ddb5bc90bad4cf4438", "APP",(PayParamBean resultData, ErrorBean error) => {
			if(resultData!=null){
				Debug.Log("appid:"+resultData.appid+",partnerd:"+resultData.partnerid+","
					+"prepayid:"+resultData.prepayid+",noncestr:"+resultData.noncestr+","
					+"timestamp:"+resultData.timestamp+",package:"+resultData.package+",sign:"+resultData.sign);
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("payByWx",resultData.appid,resultData.partnerid,resultData.prepayid,resultData.noncestr, resultData.timestamp, resultData.package, resultData.sign);
			}
		});
	}

	//判断点击次数
	private void SetTouchTimes(){
		// The prompt fires only when the count reaches exactly 10 and the task check passes, which
		// resets it; if the check fails the count runs past 10 and later touches never match
		// again.
		mTouchTimes++;

		if (mTouchTimes == 10) {
			
			bool isTouchTimes = ShareUtils.CheckSareTouchModelTaskState ();
			if (isTouchTimes) {
				ShowShareDialog ();
				mTouchTimes = 0;

			}
		}
	}

	private void CheckShowShareDialog(){

		// When the watch-video share task is due, a voice prompt plays and the share sheet opens 5
		// s later.
		bool isShowRun = ShareUtils.CheckShareWatchTaskState ();

		if (isShowRun) {
			MusicPlayer.Play (Resources.Load<AudioClip> ("Sounds/Share/ShareByWatchVideo"));
			StartCoroutine (WaitForShare(5f));
			Dictionary<string, object> dict = new Dictionary<string, object> ();
			dict.Add ("分享弹窗","看动画");
			UmengConn.UmengMutilStaticstic ("Dplus_ShareReminderId", dict);
		}
	}

	private void ShowShareDialog(){
		// Same sequence as CheckShowShareDialog, with the play-toy voice and analytics label.
		MusicPlayer.Play (Resources.Load<AudioClip> ("Sounds/Share/ShareByPlayToy"));
		StartCoroutine (WaitForShare(5f));
		Dictionary<string, object> dict = new Dictionary<string, object> ();
		dict.Add ("分享弹窗","玩玩具");
		UmengConn.UmengMutilStaticstic ("Dplus_ShareReminderId", dict);
	}
	/// <summary>
	/// Waits waitTime seconds so the voice prompt can play before ShareContent opens.
	/// </summary>
	IEnumerator WaitForShare(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		ShareContent ();
	}

	/// <summary>
	/// Logs the share outcome, then records an analytics event for QQ, WeChat, QZone and WeChat
	/// Moments whatever the outcome; other platforms are not recorded.
	/// </summary>
	void ShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		//分享成功
		if (state == ResponseState.Success)
		{
			Debug.Log("分享的结果：成功"+MiniJSON.jsonEncode(result));
			print("share result :");
			print(MiniJSON.jsonEncode(result));
		}
		//分享失败
		else if (state == ResponseState.Fail)
		{
			Debug.Log("分享的结果：失败 fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
			print ("fail! throwable stack = " + result ["stack"] + "; error msg = " + result ["msg"]);
		}
		//分支取消
		else if (state == ResponseState.Cancel)
		{
			Debug.Log("分享的结果：取消 cancel !");
			print ("cancel !");
		}
		Dictionary<string, object> dict = new Dictionary<string, object> ();
		switch (type) {
		case PlatformType.QQ:
			dict.Add ("分享目标", "QQ");
			UmengConn.UmengMutilStaticstic ("Dplus_ClickShareId", dict);
			break;
		case PlatformType.WeChat:
			dict.Add ("对战类型", "微信");
			UmengConn.UmengMutilStaticstic ("Dplus_ClickShareId", dict);
			break;
		case PlatformType.QZone:
			dict.Add ("对战类型", "QQ空间");
			UmengConn.UmengMutilStaticstic ("Dplus_ClickShareId", dict);
			break;
		case PlatformType.WeChatMoments:
			dict.Add ("对战类型", "微信朋友圈");
			UmengConn.UmengMutilStaticstic ("Dplus_ClickShareId", dict);
			break;
		}
	}
}
