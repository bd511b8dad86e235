/*
 * Runs a one-versus-one arena screen with a left and a right toy slot. A slot is filled either by
 * an NFC id arriving in NfcCallBack or by a camera scan that ends in GetScanData. SetData copies
 * the scanned toy's values from the GyroBean singleton into the slot's id, power, team list and
 * snapshot dictionary. Once both powers are set, the power panel and start button appear, and the
 * start click uploads both teams to get a record id. While both slots are filled, a further NFC id
 * is treated as the winner's scan. That scan settles the battle and builds a result card for each
 * side from the saved snapshots. InToBattle clears every slot for the next round.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Runtime.InteropServices;

public class OneVsOneCtr : MonoBehaviour {
	public GameObject mLeftScan;
	public GameObject mRightScan;

	public GameObject mSelectPower;
	public GameObject mWin;
	public GameObject mFailed;

	public GameObject mQRScan;
	public GameObject mScanCamera;
	public GameObject mAddLeftToy;
	public GameObject mAddRightToy;
	public GameObject QRController;
	public GameObject mGameOver;
	public GameObject BattleCanvas;

	public QRCodeDecodeController e_qrController;

	/// <summary>
	/// Property id of the toy in each slot, where -1 means empty. NfcCallBack relies on these two
	/// values to choose between filling a slot and settling the battle.
	/// </summary>
	public int mLeftProperty = -1;
	private int mRightProperty = -1;
	/// <summary>
	/// Team lists sent to BattleToyModel.StartBattle. SetData adds one entry per slot, and the hide
	/// and reset methods clear them.
	/// </summary>
	private List<StartBattleTeamsDto> mLeftToyInfo = new List<StartBattleTeamsDto>();
	private List<StartBattleTeamsDto> mRightToyInfo = new List<StartBattleTeamsDto>();

	private GyroBean mData;
	private string mClickEventName;

	/// <summary>
	/// Set to 1 before scans that add a toy and to 2 before the game-over scan.
	/// </summary>
	public int type = -1;
	/// <summary>
	/// Record id returned by the battle upload. It stays -1 until a battle starts and is passed to
	/// VictoryScan when settling.
	/// </summary>
	public int mRecordId = -1;

	public int mOneScanType = -1;
	/// <summary>
	/// Stake chosen through StartBattle. The result cards add it to the winner's power and subtract
	/// it from the loser's.
	/// </summary>
	private int mPower = 100;
	/// <summary>
	/// Soul power of each slotted toy, with 0 meaning the slot is empty. ShowVSUserInfo shows the
	/// power panel only when both values are nonzero.
	/// </summary>
	int _leftPower;
	int _rightPower;
	public int mAddCount;

	/// <summary>
	/// Snapshots of each slot's GyroBean values, keyed by side-prefixed names and read back when
	/// results are shown. Because Add throws on a duplicate key, a snapshot must be cleared before
	/// its slot is filled again.
	/// </summary>
	private Dictionary<string,object> mLeftInfo = new Dictionary<string,object>(); 
	private Dictionary<string,object> mRightInfo = new Dictionary<string,object>(); 

	private bool isNfc;
	private bool isOneAdd;

	private GameObject win;
	private GameObject failed;
	private GameObject mLeftLoad;
	private GameObject mRightLoad;

	private Button mBottomStartBattle;
	private Button mBottomEndBattle;
	private Button mBottomInToBattle;

	[DllImport ("__Internal", EntryPoint = "showNativeScanView")]
	private static extern void showNativeScanView(string gameObject,string callBackMethod);

	// Use this for initialization
	void Start () {
		// The bottom panel must be built before Recovery, StartBattle or any listener touches
		// mBottomStartBattle.
		initTitleTab ();
		initBottom ();

		if (PlayerPrefs.GetInt ("NFCToggle",1) == 1) {
		}

		PlayerMusic("Sounds/Battle/Battle_line_toy");
		InitNFC ();
	}

	private void InitNFC(){
			NFC ();
	}

	//NFC
	private void  NFC(){
		// Looks up the current activity on each call and gives getNFCValue this object's name and
		// NfcCallBack as the callback method name.
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject javaObject = jc.GetStatic<AndroidJavaObject>("currentActivity");

		javaObject.Call ("getNFCValue", new object[]{ this.gameObject.name, "NfcCallBack" });
	}

	/// <summary>
	/// Ignores "NotNfc" and empty ids. Spaces are stripped and letters upper-cased, so "04 a1 b2"
	/// becomes "04A1B2". While either slot is empty the id is looked up as a toy to add. Once both
	/// are filled, it is sent as the winner scan instead.
	/// </summary>
	void NfcCallBack(string nfcId){
		if ("NotNfc".Equals (nfcId)) {
			return;
		}

		if (!string.IsNullOrEmpty (nfcId)) {
			string pid = nfcId.Replace (" ", string.Empty).ToUpper();
			if (mLeftProperty == -1 || mRightProperty == -1) {
				// On success the NFC flag is set before ScanFinish. On failure, only the
				// not-a-gyro and already-playing codes show a hint, and other errors are silent.
				BattleToyModel.BattleScan (pid,true,( data,err)=>{
					if(data !=null){
						isNfc = true;
						ScanFinish(data);
					}else{
						if(err.errorCode == NetworkCode.ToyNotGyro){
							ToolsUtils.ShowHintMessage(err.errMsg);
						}else if(err.errorCode == NetworkCode.ToyPlaying){
							ToolsUtils.ShowHintMessage(err.errMsg);
						}
					}
				});
			} else {
				BattleSettlement(pid,true);
			}
		}
	}

	void ScanFinish(GyroBean data){
		GetScanData (data);
	}

	private void initBottom(){
		// The start button begins disabled and is enabled only by ShowVSUserInfo or StartBattle.
		GameObject load = GameTools.DyNamicLoadPrefabs (this.transform, "Prefabs/BottomPanle");
		BottomPanleCtr bottom = load.GetComponent<BottomPanleCtr> ();

		mBottomStartBattle = bottom.mStartBattle;
		mBottomStartBattle.enabled = false;
		mBottomEndBattle = bottom.mEndBattle;
		mBottomInToBattle = bottom.mInToBattle;

		// These listeners are added once. Each one reads fields such as mRecordId at click time,
		// not at registration.
		mBottomEndBattle.onClick.AddListener (() => {
			BattleEnd(mRecordId);
		});

		mBottomStartBattle.onClick.AddListener (()=>{
			StartBattleClick();
		});

		bottom.mBattleExpain.onClick.AddListener (()=>{
			BattleExpain();
		});

		Button NFCHint = bottom.mNFCHint.GetComponent<Button> ();

		NFCHint.onClick.AddListener (()=>{
			HintNfc();
		});
	}

	void BattleExpain(){
		PlayerMusic("Sounds/button001");
		DialogAlert.Show (Resources.Load ("Prefabs/SingleBtnDialog"), "双方陀螺将进行1v1对战。\n 取胜的陀螺将获得优胜奖励。");
	}

	void HintNfc(){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call ("StartNfc",new object[]{this.gameObject.name,"SuccessCallBack"});
	}

	private void initTitleTab(){
		TitleBarCtr titleBar = TitleBarCtr.initTitleTab (this.transform, "竞技场");
		titleBar.mMainMenu.gameObject.SetActive (false);
		titleBar.mMainMenuImg.gameObject.SetActive (false);
	}

	/// <summary>
	/// Passes the left slot's property id, or -1 when it is empty, to the scene controller.
	/// </summary>
	private void Back(){
		PlayerMusic("Sounds/button001");
		SceneStateCtrl.instance.Back (mLeftProperty);
	}

	private void BackPanel(){
	}

	/// <summary>
	/// Remembers which button started the scan and marks the next scan as a camera scan, not NFC.
	/// It then opens the Android battle scan activity.
	/// </summary>
	public void ScanAddToy(){
		PlayerMusic("Sounds/button001");
		mClickEventName = EventSystem.current.currentSelectedGameObject.name;
		type = 1;
		isNfc = false;
		mOneScanType = 3001002;
		AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call ("showBattleScanActivity");
	}

	/// <summary>
	/// Empties the left slot by resetting its id and power, showing the add prompt again,
	/// destroying its toy card, and clearing its snapshot and team entry. It then hides the power
	/// panel and greys the start button through Recovery.
	/// </summary>
	private void HideLeftToyInfo(){
		mLeftProperty = -1;
		_leftPower = 0;
		mLeftScan.SetActive (true);
		mAddLeftToy.SetActive (true);
		if (mLeftLoad != null) {
			Destroy (mLeftLoad);
		}

		if (mLeftInfo != null) {
			mLeftInfo.Clear ();
		}

		mSelectPower.SetActive (false);
		Recovery ();

		if (mLeftToyInfo != null) {
			mLeftToyInfo.Clear ();
		}
	}

	/// <summary>
	/// Same steps as HideLeftToyInfo, applied to the right slot's fields.
	/// </summary>
	private void HideRightToyInfo(){
		mRightProperty = -1;
		mRightScan.SetActive (true);
		_rightPower = 0;
		mAddRightToy.SetActive (true);
		if (mRightLoad != null) {
			Destroy (mRightLoad);
		}

		if (mRightInfo != null) {
			mRightInfo.Clear ();
		}

		mSelectPower.SetActive (false);
		Recovery ();

		if (mRightToyInfo != null) {
			mRightToyInfo.Clear ();
		}
	}

	/// <summary>
	/// Returns the start button to its grey, disabled look and resets the power toggles so only the
	/// first one is on.
	/// </summary>
	void Recovery(){
		Image imageBg = mBottomStartBattle.GetComponent<Image> ();
		Material material = (Material)Resources.Load ("Materials/GrayGUI");
		imageBg.material = material;
		mBottomStartBattle.enabled = false;

		PowerCtr power = mSelectPower.GetComponent<PowerCtr> ();
		power.OneHun.isOn = true;
		power.TwoHun.isOn = false;
		power.ThreeHun.isOn = false;
		power.ForeHun.isOn = false;
	}

	//开始战斗
	public void StartBattle(int mPower) {
		// Stores the chosen stake and switches the start button to its available sprite with no
		// grey material.
		this.mPower = mPower;
		if (mBottomStartBattle != null) {
			Image imageBg = mBottomStartBattle.GetComponent<Image> ();
			imageBg.sprite = Resources.Load("UI/PK/pk_gamestrat_btn_available",typeof(Sprite)) as Sprite;
			imageBg.material = null;
			mBottomStartBattle.enabled = true;
		}
	}

	/// <summary>
	/// Swaps the start button for the end button before the upload. UploadBattleRes swaps them back
	/// if the upload fails.
	/// </summary>
	void StartBattleClick() {
		PlayerMusic("Sounds/button001");
		mSelectPower.SetActive (false);
		mBottomStartBattle.gameObject.SetActive (false);
		mBottomEndBattle.gameObject.SetActive (true);

		Dictionary<string, object> dic = new Dictionary<string, object> ();
		dic.Add ("对战类型", "1V1");
		UmengConn.UmengMutilStaticstic("Dplus_StartBattleId",dic);

		UploadBattleRes ();
	}

	private void UploadBattleRes(){

		// A recordId of -1 means failure, so the power panel and start button come back and the
		// error is shown. Any other value is kept for the later VictoryScan.
		BattleToyModel.StartBattle<StartBattleTeamsDto> (mPower, mLeftToyInfo, mRightToyInfo, (recordId,err)=>{
			if (recordId != -1) {
				mRecordId = recordId;
			} else {
				mSelectPower.SetActive (true);
				mBottomStartBattle.gameObject.SetActive (true);
				mBottomEndBattle.gameObject.SetActive (false);
				ToolsUtils.ShowHintMessage (err.errMsg);
			}
		});
	}

	private void BattleEnd(int recordId) {
		PlayerMusic("Sounds/button001");
		mGameOver.SetActive (true);
		mBottomEndBattle.gameObject.SetActive (false);
	}

	public void ScanGameOver(){
		PlayerMusic("Sounds/button001");
		// Marks the scan as the game-over scan before opening the same scan activity used for
		// adding toys.
		type = 2;
		AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call ("showBattleScanActivity");
	}

	/// <summary>
	/// Reads from GyroBean.GetInstance() rather than from data. A soul power of 99 is refused with
	/// a dialog whose OK reopens the scan, while 100 passes. The first empty slot is filled, left
	/// before right, and nothing happens when both are full. The NFC and camera branches behave the
	/// same way.
	/// </summary>
	public void GetScanData(GyroBean data){
		if (GyroBean.GetInstance ().soulPower < 100) {
			DialogConfirm dialog = DialogConfirm.Show (Resources.Load("Prefabs/BattleVSDialog"),"通过训练陀螺可以获得魂力哟~", "陀螺魂力不够", OK);
			dialog.ok.text = "更换陀螺";
			return;
		}

		if (isNfc) {
			if (mLeftProperty == -1) {
				SetData(1);
			} else if (mRightProperty == -1) {
				SetData(2);
			}
		} else {
			if (mLeftProperty == -1) {
				SetData(1);
			} else if (mRightProperty == -1) {
				SetData(2);
			}
		}
	}

	void OK(){
		type = 1;
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call ("showBattleScanActivity");
	}

	void Cancle(){
	}

	/// <summary>
	/// Fills slot 1 (left) or slot 2 (right) from the singleton. Re-scanning the toy already in
	/// this slot is refused. A new id is stored first and then compared with the other slot, so if
	/// left is 12 and 12 is scanned for the right, right is set to 12, matches, and is reset to -1.
	/// </summary>
	void SetData(int type){
		if (type == 1) {
			if (mLeftProperty == GyroBean.GetInstance ().propertyId) {
				ToolsUtils.ShowHintMessage ("该陀螺已经在对战列表中，请选择其他的陀螺");
				return;
			}
			mLeftProperty = GyroBean.GetInstance ().propertyId;
			if (mLeftProperty == mRightProperty) {
				mLeftProperty = -1;
				ToolsUtils.ShowHintMessage ("该陀螺已经在对战列表中，请选择其他的陀螺");
				return;
			}
			mAddLeftToy.SetActive (false);
			// Shows the toy card under the slot, and the card's cancel button empties the slot
			// again.
			mLeftLoad = GameTools.DyNamicLoadPrefabs(mLeftScan.transform,"Prefabs/ScanResultToyInfo");
			ResultToyInfoCtr info = mLeftLoad.GetComponent<ResultToyInfoCtr>();
			if (info != null) {
				StartBattleTeamsDto teams = new StartBattleTeamsDto ();
				_leftPower = GyroBean.GetInstance ().soulPower;

				teams.propertyId = GyroBean.GetInstance ().propertyId;
				teams.userId = GyroBean.GetInstance ().userId;
				mLeftToyInfo.Add (teams);
				info.mNickName.text = GyroBean.GetInstance ().nickName;

				// Players who are not activated get the placeholder avatar instead of a downloaded
				// image.
				if(GyroBean.GetInstance ().activate){
					UnityImageLoader.ImageLoader.GetInstance().Display(info.mUserAvatar,GyroBean.GetInstance().avatarUrl);
				}else{
					info.mUserAvatar.sprite = Resources.Load("UI/PK/pk_avatar_null",typeof(Sprite)) as Sprite;
				}

				UnityImageLoader.ImageLoader.GetInstance().Display(info.mToyPic,GyroBean.GetInstance().pic);
				info.mToyName.text = GyroBean.GetInstance ().goodsName;
				info.mPower.text = GyroBean.GetInstance ().soulPower.ToString ();
				SaveLeftInfo ();

				info.mCancle.onClick.AddListener (()=>{
					HideLeftToyInfo();
				});
			}
		} else if (type == 2){
			if (mRightProperty == GyroBean.GetInstance ().propertyId) {
				ToolsUtils.ShowHintMessage ("该陀螺已经在对战列表中，请选择其他的陀螺");
				return;
			}
			mRightProperty = GyroBean.GetInstance ().propertyId;
			if (mLeftProperty == mRightProperty) {
				mRightProperty = -1;
				ToolsUtils.ShowHintMessage ("该陀螺已经在对战列表中，请选择其他的陀螺");
				return;
			}
			mAddRightToy.SetActive (false);
			mRightLoad = GameTools.DyNamicLoadPrefabs(mRightScan.transform,"Prefabs/ScanResultToyInfo");
			ResultToyInfoCtr info = mRightLoad.GetComponent<ResultToyInfoCtr>();
			if (info != null) {
				StartBattleTeamsDto teams = new StartBattleTeamsDto ();
				_rightPower = GyroBean.GetInstance ().soulPower;
				teams.propertyId = GyroBean.GetInstance ().propertyId;
				teams.userId = GyroBean.GetInstance ().userId;
				mRightToyInfo.Add (teams);
				info.mNickName.text = GyroBean.GetInstance ().nickName;


				if(GyroBean.GetInstance ().activate){
					UnityImageLoader.ImageLoader.GetInstance().Display(info.mUserAvatar,GyroBean.GetInstance().avatarUrl);
				}else{
					info.mUserAvatar.sprite = Resources.Load("UI/PK/pk_avatar_null",typeof(Sprite)) as Sprite;
				}

				UnityImageLoader.ImageLoader.GetInstance().Display(info.mToyPic,GyroBean.GetInstance().pic);
				info.mToyName.text = GyroBean.GetInstance ().goodsName;
				info.mPower.text = GyroBean.GetInstance ().soulPower.ToString ();

				SaveRightInfo ();

				info.mCancle.onClick.AddListener (()=>{
					HideRightToyInfo();
				});
			}
		}
		// Runs after either slot is filled. The panel appears only after both powers are set.
		ShowVSUserInfo(_leftPower,_rightPower);
	}

	/// <summary>
	/// Because Dictionary.Add throws on an existing key, this only works after the left snapshot
	/// has been cleared since the slot was last filled.
	/// </summary>
	private void SaveLeftInfo(){
		mLeftInfo.Add ("LeftInfoNickName",GyroBean.GetInstance ().nickName);
		mLeftInfo.Add ("LeftInfoWin",GyroBean.GetInstance().sumVictory);
		mLeftInfo.Add ("LeftInfoToyName",GyroBean.GetInstance ().goodsName);
		mLeftInfo.Add ("LeftInfoAvatar",GyroBean.GetInstance().avatarUrl);
		mLeftInfo.Add ("LeftInfoCurPower",GyroBean.GetInstance().soulPower);
		mLeftInfo.Add ("LeftInfoToyPic",GyroBean.GetInstance().pic);
		mLeftInfo.Add ("LeftInfoPropertyId",GyroBean.GetInstance().propertyId);
		mLeftInfo.Add ("LeftInfoActivate",GyroBean.GetInstance().activate);
	}

	private void SaveRightInfo(){
		mRightInfo.Add ("RightInfoNickName",GyroBean.GetInstance ().nickName);
		mRightInfo.Add ("RightInfoWin",GyroBean.GetInstance().sumVictory);
		mRightInfo.Add ("RightInfoToyName",GyroBean.GetInstance ().goodsName);
		mRightInfo.Add ("RightInfoAvatar",GyroBean.GetInstance().avatarUrl);
		mRightInfo.Add ("RightInfoCurPower",GyroBean.GetInstance().soulPower);
		mRightInfo.Add ("RightInfoToyPic",GyroBean.GetInstance().pic);
		mRightInfo.Add ("RightInfoPropertyId",GyroBean.GetInstance().propertyId);
		mRightInfo.Add ("RightInfoActivate",GyroBean.GetInstance().activate);
	}

	/// <summary>
	/// The parameters hide the fields of the same name. If either power is 0, the panel stays
	/// hidden. Otherwise the panel receives both powers and the start button is enabled.
	/// </summary>
	void ShowVSUserInfo(int _leftPower,int _rightPower){
		if (_leftPower == 0 || _rightPower == 0) {
			mSelectPower.SetActive (false);
		} else {
			mSelectPower.SetActive (true);
			PowerCtr power = mSelectPower.GetComponent<PowerCtr> ();
			power.SelectPower (_leftPower, _rightPower);

			if (mBottomStartBattle != null) {
				Image imageBg = mBottomStartBattle.GetComponent<Image> ();
				imageBg.sprite = Resources.Load("UI/PK/pk_gamestrat_btn_available",typeof(Sprite)) as Sprite;
				imageBg.material = null;
				mBottomStartBattle.enabled = true;
			}
		}
	}

	public void BattleSettlement(string content,bool isNfc) {
		// Sends the scanned winner id together with the current record id. On success, the result
		// is shown for the returned property id, and only three error codes show a hint.
		BattleToyModel.VictoryScan (content, isNfc, mRecordId, (data, err)=>{
			if(data != null){
				ShowBattleResult(data.propertyId);
			} else {
				if(err.errorCode == NetworkCode.ToyNotGyro){
					ToolsUtils.ShowHintMessage(err.errMsg);
				}else if(err.errorCode == NetworkCode.NotCurrentBattleToy){
					ToolsUtils.ShowHintMessage(err.errMsg);
				}else if(err.errorCode == NetworkCode.GameOver){
					ToolsUtils.ShowHintMessage(err.errMsg);
				}
			}
		});
	}

	void ShowBattleResult(int propertyId){
		mLeftScan.SetActive (false);
		mRightScan.SetActive (false);
		mGameOver.SetActive (false);
		mBottomInToBattle.gameObject.SetActive (true);
		// Old listeners are removed first so that repeated results do not stack extra InToBattle
		// calls.
		mBottomInToBattle.onClick.RemoveAllListeners ();
		mBottomInToBattle.onClick.AddListener (()=>{
			InToBattle();
		});
		PlayerMusic("Sounds/button007");
		EndResultBattle (propertyId);
	}

	/// <summary>
	/// Both panels load the same settlement prefab. mWin always holds the left player's card and
	/// mFailed the right's, whoever won. Each side shows as won only if its saved id equals the
	/// winner id, so both show as lost when neither matches. The (int) unboxing needs both
	/// snapshots filled, or the lookup throws.
	/// </summary>
	void EndResultBattle(int propertyId){
		mWin.SetActive (true);
		mFailed.SetActive (true);
		win = GameTools.DyNamicLoadPrefabs (mWin.transform, "Prefabs/BattleSettlement");
		OneVsOneResult winResult = win.GetComponent<OneVsOneResult> ();
		failed = GameTools.DyNamicLoadPrefabs (mFailed.transform, "Prefabs/BattleSettlement");
		OneVsOneResult failResult = failed.GetComponent<OneVsOneResult> ();
		int leftPropertyId = (int)mLeftInfo ["LeftInfoPropertyId"];
		int rightPropertyId = (int)mRightInfo ["RightInfoPropertyId"];

		if (leftPropertyId == propertyId) {
			Image mWinBg = mWin.GetComponent<Image> ();
			mWinBg.sprite = Resources.Load("UI/PK/pk_win_1v1_bg",typeof(Sprite)) as Sprite;
			this.ShowLeftWin (winResult, 0);
		} else {
			Image mWinBg = mWin.GetComponent<Image> ();
			mWinBg.sprite = Resources.Load("UI/PK/pk_lost_1v1_bg",typeof(Sprite)) as Sprite;
			this.ShowLeftWin (winResult, 1);
		}

		if (rightPropertyId == propertyId) {
			Image failBg = mFailed.GetComponent<Image> ();
			failBg.sprite =Resources.Load("UI/PK/pk_win_1v1_bg",typeof(Sprite)) as Sprite;
			this.ShowRightWin (failResult, 0);
		} else {
			Image failBg = mFailed.GetComponent<Image> ();
			failBg.sprite =Resources.Load("UI/PK/pk_lost_1v1_bg",typeof(Sprite)) as Sprite;
			this.ShowRightWin (failResult, 1);
		}
	}

	/// <summary>
	/// A type of 0 means the toy won: the total is current plus stake and the victories shown rise
	/// by one. Otherwise the total is current minus stake and the victories are unchanged. For
	/// example, with current 300, stake 100 and 4 wins, a win shows 400 and 5, and a loss shows 200
	/// and 4.
	/// </summary>
	void ShowLeftWin(OneVsOneResult winResult,int type){
		if (winResult != null) {
			winResult.mNickName.text = mLeftInfo ["LeftInfoNickName"].ToString ();
			int sumVictory = (int)mLeftInfo ["LeftInfoWin"];
			winResult.mToyName.text = mLeftInfo ["LeftInfoToyName"].ToString ();
			winResult.mToyPower.text = mLeftInfo ["LeftInfoCurPower"].ToString ();
			winResult.mAddPower.text = mPower.ToString();

			int addPower = mPower;
			int currPower = (int)mLeftInfo ["LeftInfoCurPower"];
			if (type == 0) {
				winResult.TotalPower.text = (addPower + currPower).ToString ();
				winResult.mAdd.text = "+";
				winResult.mStatue.sprite = Resources.Load ("UI/PK/pk_hunli_up", typeof(Sprite)) as Sprite;
				winResult.mGains.text = (sumVictory + 1).ToString ();
			} else {
				winResult.mAdd.text = "-";
				winResult.mStatue.sprite = Resources.Load("UI/PK/pk_hunli_down",typeof(Sprite)) as Sprite;
				winResult.TotalPower.text = (currPower - addPower).ToString();
				winResult.mGains.text = sumVictory.ToString ();
			}

			bool activate = (bool)mLeftInfo["LeftInfoActivate"];

			if (activate) {
				UnityImageLoader.ImageLoader.GetInstance().Display(winResult.mHeadIcon,mLeftInfo["LeftInfoAvatar"].ToString());
			} else {
				winResult.mHeadIcon.sprite = Resources.Load ("UI/PK/pk_avatar_null", typeof(Sprite)) as Sprite;
			}

			UnityImageLoader.ImageLoader.GetInstance().Display(winResult.mToyImg,mLeftInfo["LeftInfoToyPic"].ToString());
		}
	}

	/// <summary>
	/// Applies the ShowLeftWin rules to the right snapshot.
	/// </summary>
	void ShowRightWin(OneVsOneResult winResult,int type){
		if (winResult != null) {
			winResult.mNickName.text = mRightInfo ["RightInfoNickName"].ToString ();
			int sumVictory = (int)mRightInfo ["RightInfoWin"];
			winResult.mToyName.text = mRightInfo ["RightInfoToyName"].ToString ();
			winResult.mToyPower.text = mRightInfo ["RightInfoCurPower"].ToString ();
			winResult.mAddPower.text = mPower.ToString ();

			int addPower = mPower;
			int currPower = (int)mRightInfo ["RightInfoCurPower"];
			if (type == 0) {
				winResult.TotalPower.text = (addPower + currPower).ToString ();
				winResult.mStatue.sprite = Resources.Load("UI/PK/pk_hunli_up",typeof(Sprite)) as Sprite;
				winResult.mAdd.text = "+";
				winResult.mGains.text = (sumVictory + 1).ToString ();
			} else {
				winResult.mAdd.text = "-";
				winResult.mStatue.sprite = Resources.Load ("UI/PK/pk_hunli_down", typeof(Sprite)) as Sprite;
				winResult.TotalPower.text = (currPower - addPower).ToString ();
				winResult.mGains.text = sumVictory.ToString ();
			}

			bool activate = (bool)mRightInfo["RightInfoActivate"];

			if (activate) {
				UnityImageLoader.ImageLoader.GetInstance().Display(winResult.mHeadIcon,mRightInfo["RightInfoAvatar"].ToString());
			} else {
				winResult.mHeadIcon.sprite = Resources.Load ("UI/PK/pk_avatar_null", typeof(Sprite)) as Sprite;
			}

			UnityImageLoader.ImageLoader.GetInstance().Display(winResult.mToyImg,mRightInfo["RightInfoToyPic"].ToString());
		}
	}

	/// <summary>
	/// Resets the screen for a new round. Both slots become empty with add prompts, all team lists
	/// and snapshots are cleared, and result and toy cards are destroyed. The start button returns
	/// to grey and disabled, while mRecordId is left to be replaced by the next upload.
	/// </summary>
	private void InToBattle(){
		PlayerMusic("Sounds/button001");
		mWin.SetActive (false);
		mFailed.SetActive (false);
		mLeftScan.SetActive (true);
		mRightScan.SetActive (true);
		mAddLeftToy.SetActive (true);
		mAddRightToy.SetActive (true);
		mBottomInToBattle.gameObject.SetActive (false);
		mBottomStartBattle.gameObject.SetActive (true);

		mLeftProperty = -1;
		mRightProperty = -1;
		_leftPower = 0;
		_rightPower = 0;
		if (mLeftToyInfo != null) {
			mLeftToyInfo.Clear ();
		}

		if (mRightToyInfo != null) {
			mRightToyInfo.Clear ();
		}

		if (mLeftInfo != null) {
			mLeftInfo.Clear ();
		}

		if (mRightInfo != null) {
			mRightInfo.Clear ();
		}

		if (win != null) {
			Destroy (win);
		}

		if (failed != null) {
			Destroy (failed);
		}

		if (mLeftLoad != null) {
			Destroy (mLeftLoad);
		}

		if (mRightLoad != null) {
			Destroy (mRightLoad);
		}
		Recovery ();
	}

	private void PlayerMusic(string path){
		// Loads the clip from Resources on each call before handing it to MusicPlayer.
		MusicPlayer.Play(Resources.Load<AudioClip>(path),false);
	}

	private static Action<bool,ErrorBean> ul;

	void OnDestroy(){
		// Cleanup runs only when a QR controller is assigned. In that case a filled left slot's
		// record is deleted, and both the device controller and the QR controller are stopped.
		if (e_qrController != null) {
			Debug.Log ("关闭swwwwwww");
			if(mLeftProperty != -1){
				BattleToyModel.DeleteRecord (mLeftProperty, (isDelete,err)=>{
					
				});
			}
			e_qrController.e_DeviceController.StopWork ();
			e_qrController.StopWork ();
		}
	}
}
