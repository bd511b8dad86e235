/*
 * Runs a two-versus-two battle screen with four toy slots: left one, left two, right one and right
 * two. Toys come from an Android scan activity or from NFC, and each is read from
 * GyroBean.GetInstance() into the first empty slot. A slot holds a property id (-1 when empty), a
 * soul power (0 when empty), a StartBattleTeamsDto in its side's list, and a dictionary of values
 * kept for the result screen. When all four powers are non-zero, the power panel opens and the
 * start button is enabled. Starting sends both side lists to BattleToyModel.StartBattle and keeps
 * the returned record id. A later scan with every slot full is passed to BattleSettlement, which
 * picks the winning side's art; InToBattle then resets everything for another round.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AssemblyCSharp;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TwoVsTwoCtr : MonoBehaviour
{
	/// <summary>
	/// Declares an entry point resolved from code linked into the player itself ("__Internal"); its
	/// two arguments name a receiving game object and a callback method.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void showNativeScanView(string gameObject, string callBackMethod);

	/// <summary>
	/// Set to 1 before a toy scan and to 2 before a settlement scan (ScanGameOver); it is public,
	/// so code outside this class can read which scan was asked for.
	/// </summary>
	public int type = -1;

	public int mScanType = -1;

	public GameObject mQRScan;

	public GameObject mScanCamera;

	public GameObject QRController;

	public GameObject mLeftOneAdd;

	public GameObject mLeftTwoAdd;

	public GameObject mRightOneAdd;

	public GameObject mRightTwoAdd;

	public GameObject mLeftOnePanel;

	public GameObject mLeftTwoPanel;

	public GameObject mRightOnePanel;

	public GameObject mRightTwoPanel;

	public GameObject mSelectPower;

	public GameObject mGameOver;

	public GameObject mWin;

	public GameObject mFailed;

	public GameObject mLeftOneBase;

	public GameObject mLeftTwoBase;

	public GameObject mRightOneBase;

	public GameObject mRightTwoBase;

	public GameObject mBattleCancas;

	private GameObject mTitleBar;

	private GameObject mBottomBar;

	/// <summary>
	/// VSToyInfo instances spawned into each slot's panel by the slot methods; they are destroyed
	/// when that slot is cancelled or when InToBattle resets the screen.
	/// </summary>
	private GameObject mLeftOneLoad;

	private GameObject mLeftTwoLoad;

	private GameObject mRightOneLoad;

	private GameObject mRightTwoLoad;

	/// <summary>
	/// TwoVsTwoResult instances spawned under mWin and mFailed by EndResultBattle and destroyed by
	/// InToBattle.
	/// </summary>
	private GameObject win;

	private GameObject failed;

	public QRCodeDecodeController e_qrController;

	/// <summary>
	/// Record id returned by StartBattle, and -1 until a start succeeds; BattleSettlement sends it
	/// with every settlement scan.
	/// </summary>
	private int mRecordId = -1;

	/// <summary>
	/// Stake shown as the gained or lost power on the result panels; it starts at 100 and is
	/// replaced only through TwoStartBattle, so it keeps the last value chosen across rounds.
	/// </summary>
	private int mPower = 100;

	private Button mBottomStartBattle;

	private Button mBottomEndBattle;

	private Button mBottomInToBattle;

	private string mClickEventName;

	/// <summary>
	/// Property id of the toy in each slot, with -1 meaning empty; GetScanData and NfcCallBack
	/// decide which slot to fill, or whether to settle, from these four values.
	/// </summary>
	public int mLeftOneProperty = -1;

	private int mLeftTwoProperty = -1;

	private int mRightOneProperty = -1;

	private int mRightTwoProperty = -1;

	/// <summary>
	/// True while the current toy came through NfcCallBack; LetfOneAddClick clears it before a
	/// camera scan.
	/// </summary>
	private bool isNfc;

	/// <summary>
	/// Soul power per slot, with 0 meaning empty; ShowPowerPanel opens the power panel only when
	/// none of the four is 0.
	/// </summary>
	private int _LeftOnePower;

	private int _LeftTwoPower;

	private int _RightOnePower;

	private int _RightTwoPower;

	/// <summary>
	/// Per-slot DTOs that are also appended to mLeftData or mRightData; the reference is kept so
	/// the matching Hide method can remove that exact object from its list.
	/// </summary>
	private StartBattleTeamsDto LeftOneToyInfo;

	private StartBattleTeamsDto LeftTwoToyInfo;

	private StartBattleTeamsDto RightOneToyInfo;

	private StartBattleTeamsDto RightTwoToyInfo;

	/// <summary>
	/// Per-slot display values written by Save and read back by EndResultBattle, ShowWinInfo and
	/// ShowFailedInfo; the key strings must match exactly on both sides, and a dictionary must be
	/// empty before Save adds to it again.
	/// </summary>
	private Dictionary<string, object> mLeftOneResult = new Dictionary<string, object>();

	private Dictionary<string, object> mLeftTwoResult = new Dictionary<string, object>();

	private Dictionary<string, object> mRightOneResult = new Dictionary<string, object>();

	private Dictionary<string, object> mRightTwoResult = new Dictionary<string, object>();

	/// <summary>
	/// Team lists handed to BattleToyModel.StartBattle; entries appear in the order the slots were
	/// filled, not in slot order.
	/// </summary>
	private List<StartBattleTeamsDto> mLeftData = new List<StartBattleTeamsDto>();

	private List<StartBattleTeamsDto> mRightData = new List<StartBattleTeamsDto>();

	private static Action<bool, ErrorBean> vb;

	/// <summary>
	/// The title bar and bottom panel are built first, so the start button exists before any NFC
	/// result can reach ShowPowerPanel.
	/// </summary>
	private void Start()
	{
		InitTopAndBottom();
		InitNFC();
	}

	private void InitNFC()
	{
		NFC();
	}

	/// <summary>
	/// Calls getNFCValue on the current Android activity, passing this object's name and the
	/// callback method name, so the tag value can be delivered back to NfcCallBack.
	/// </summary>
	private void NFC()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		androidJavaObject.Call("getNFCValue", base.gameObject.name, "NfcCallBack");
	}

	/// <summary>
	/// Ignores the "NotNfc" marker and empty ids. While any slot is empty the tag is treated as a
	/// toy joining the battle; once all four are filled, the same tag is treated as a settlement
	/// scan.
	/// </summary>
	private void NfcCallBack(string nfcId)
	{
		if (!"NotNfc".Equals(nfcId))
		{
			if (!string.IsNullOrEmpty(nfcId))
			{
				// Normalises the tag id by removing spaces and upper-casing it; for example "04 a1
				// b2" becomes "04A1B2".
				string text = nfcId.Replace(" ", string.Empty).ToUpper();
				if (mLeftOneProperty == -1 || mLeftTwoProperty == -1 || mRightOneProperty == -1 || mRightTwoProperty == -1)
				{
					BattleToyModel.BattleScan(text, true, delegate(GyroBean data, ErrorBean err)
					{
						if (data != null)
						{
							// Set before ScanFinish so that GetScanData takes its NFC branch.
							// Error codes other than the two checked below produce no message.
							isNfc = true;
							ScanFinish(data);
						}
						else if (err.errorCode == NetworkCode.ToyNotGyro)
						{
							ToolsUtils.ShowHintMessage(err.errMsg);
						}
						else if (err.errorCode == NetworkCode.ToyPlaying)
						{
							ToolsUtils.ShowHintMessage(err.errMsg);
						}
					});
				}
				else
				{
					BattleSettlement(text, true);
				}
			}
		}
	}

	/// <summary>
	/// The passed bean is not read here; GetScanData reads the toy from GyroBean.GetInstance()
	/// instead.
	/// </summary>
	private void ScanFinish(GyroBean data)
	{
		GetScanData();
	}

	private void InitTopAndBottom()
	{
		TitleBarCtr titleBarCtr = TitleBarCtr.initTitleTab(base.transform, "竞技场");
		titleBarCtr.mMainMenu.gameObject.SetActive(false);
		titleBarCtr.mMainMenuImg.gameObject.SetActive(false);
		mLeftOneAdd.SetActive(true);
		mLeftTwoAdd.SetActive(true);
		mRightOneAdd.SetActive(true);
		mRightTwoAdd.SetActive(true);
		GameObject bottomPanel = GameTools.DyNamicLoadPrefabs(base.transform, "Prefabs/BottomPanle");
		BottomPanleCtr bottom = bottomPanel.GetComponent<BottomPanleCtr>();
		mBottomStartBattle = bottom.mStartBattle;
		// The start button stays disabled until ShowPowerPanel finds all four slots filled.
		mBottomStartBattle.enabled = false;
		mBottomEndBattle = bottom.mEndBattle;
		mBottomInToBattle = bottom.mInToBattle;
		mBottomEndBattle.onClick.AddListener(delegate
		{
			BattleEnd();
		});
		mBottomStartBattle.onClick.AddListener(delegate
		{
			StartBattleClick();
		});
		bottom.mBattleExpain.onClick.AddListener(delegate
		{
			BattleExpain();
		});
		Button nfcHint = bottom.mNFCHint.GetComponent<Button>();
		nfcHint.onClick.AddListener(delegate
		{
			HintNfc();
		});
	}

	private void BattleExpain()
	{
		PlayerMusic("Sounds/button001");
		DialogAlert.Show(Resources.Load("Prefabs/SingleBtnDialog"), "双方陀螺将进行2v2对战。\n 取胜的陀螺将获得优胜奖励。");
	}

	/// <summary>
	/// Plays the click sound and returns through SceneStateCtrl, handing it the first left slot's
	/// property id, which is -1 if that slot is empty.
	/// </summary>
	private void Back()
	{
		PlayerMusic("Sounds/button001");
		SceneStateCtrl.instance.Back(mLeftOneProperty);
	}

	/// <summary>
	/// Asks the Android activity to start NFC, naming this object and "SuccessCallBack" as the
	/// receiver of the result.
	/// </summary>
	private void HintNfc()
	{
		PlayerMusic("Sounds/button001");
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		androidJavaObject.Call("StartNfc", base.gameObject.name, "SuccessCallBack");
	}

	/// <summary>
	/// Shows the game-over panel and hides the end button; the result itself arrives later through
	/// BattleSettlement, from a settlement scan or an NFC tag read with every slot full.
	/// </summary>
	private void BattleEnd()
	{
		PlayerMusic("Sounds/button001");
		mGameOver.SetActive(true);
		mBottomEndBattle.gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens the same scan activity used for adding toys, but sets type to 2 so the scan is marked
	/// as a settlement scan.
	/// </summary>
	public void ScanGameOver()
	{
		PlayerMusic("Sounds/button001");
		type = 2;
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		androidJavaObject.Call("showBattleScanActivity");
	}

	/// <summary>
	/// Records the name of the UI object selected at click time, marks the scan as a toy scan, and
	/// clears isNfc so that GetScanData treats the next result as a camera scan.
	/// </summary>
	public void LetfOneAddClick()
	{
		PlayerMusic("Sounds/button001");
		mClickEventName = EventSystem.current.currentSelectedGameObject.name;
		type = 1;
		mScanType = 3001001;
		isNfc = false;
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		androidJavaObject.Call("showBattleScanActivity");
	}

	/// <summary>
	/// Callback for the low-soul-power dialog, which reopens the scan activity so another toy can
	/// be chosen.
	/// </summary>
	private void OK()
	{
		Debug.Log("点击以后换陀螺");
		type = 1;
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		androidJavaObject.Call("showBattleScanActivity");
	}

	public void Cancle()
	{
	}

	/// <summary>
	/// Rejects a toy whose soul power is below 100 (99 is refused, 100 is accepted) and fills no
	/// slot. Otherwise it fills the first empty slot in the order left one, left two, right one,
	/// right two. Both the NFC and camera branches use the same order, and with all four slots full
	/// nothing happens.
	/// </summary>
	public void GetScanData()
	{
		if (GyroBean.GetInstance().soulPower < 100)
		{
			DialogConfirm dialogConfirm = DialogConfirm.Show(Resources.Load("Prefabs/BattleVSDialog"), "通过训练陀螺可以获得魂力哟~", "陀螺魂力不够", OK);
			dialogConfirm.ok.text = "更换陀螺";
		}
		else if (isNfc)
		{
			if (mLeftOneProperty == -1)
			{
				SetToyInfoData(1);
			}
			else if (mLeftTwoProperty == -1)
			{
				SetToyInfoData(2);
			}
			else if (mRightOneProperty == -1)
			{
				SetToyInfoData(3);
			}
			else if (mRightTwoProperty == -1)
			{
				SetToyInfoData(4);
			}
		}
		else if (mLeftOneProperty == -1)
		{
			SetToyInfoData(1);
		}
		else if (mLeftTwoProperty == -1)
		{
			SetToyInfoData(2);
		}
		else if (mRightOneProperty == -1)
		{
			SetToyInfoData(3);
		}
		else if (mRightTwoProperty == -1)
		{
			SetToyInfoData(4);
		}
	}

	/// <summary>
	/// Codes 1 to 4 map to the four slot methods, and any other value fills nothing. ShowPowerPanel
	/// runs even when the slot method rejected the toy, so the panel state is rechecked after every
	/// attempt.
	/// </summary>
	private void SetToyInfoData(int type)
	{
		if (type != 1)
		{
			if (type != 2)
			{
				switch (type)
				{
				case 3:
					RightOneInfo();
					break;
				case 4:
					RightTwoInfo();
					break;
				}
			}
			else
			{
				LeftTwoInfo();
			}
		}
		else
		{
			LeftOneInfo();
		}
		ShowPowerPanel();
	}

	/// <summary>
	/// Any empty slot (power 0) hides the panel. Otherwise the toggles are reset to the first
	/// option, the four powers are passed to SelectPower, and the start button gets its available
	/// sprite and loses the gray material set by Recovery or InToBattle.
	/// </summary>
	private void ShowPowerPanel()
	{
		if (_LeftOnePower == 0 || _LeftTwoPower == 0 || _RightOnePower == 0 || _RightTwoPower == 0)
		{
			mSelectPower.SetActive(false);
			return;
		}
		mSelectPower.SetActive(true);
		TwoVsTwoPowerCtr powerCtr = mSelectPower.GetComponent<TwoVsTwoPowerCtr>();
		powerCtr.OneHun.isOn = true;
		powerCtr.TwoHun.isOn = false;
		powerCtr.ThreeHun.isOn = false;
		powerCtr.ForeHun.isOn = false;
		powerCtr.SelectPower(_LeftOnePower, _LeftTwoPower, _RightOnePower, _RightTwoPower);
		if (mBottomStartBattle != null)
		{
			Image startImage = mBottomStartBattle.GetComponent<Image>();
			startImage.sprite = Resources.Load("UI/PK/pk_gamestrat_btn_available", typeof(Sprite)) as Sprite;
			startImage.material = null;
			mBottomStartBattle.enabled = true;
		}
	}

	/// <summary>
	/// Rejects a toy whose id equals this slot's current id. Otherwise it writes the id first and
	/// compares it with the other three slots, resetting to -1 on a match so the slot stays empty.
	/// On success it spawns the info card at offset (-12, -15), copies the GyroBean fields into the
	/// DTO, the power, the side list, the card and the saved dictionary, and wires the card's
	/// cancel button.
	/// </summary>
	private void RightTwoInfo()
	{
		if (mRightTwoProperty == GyroBean.GetInstance().propertyId)
		{
			mRightTwoProperty = -1;
			ToolsUtils.ShowHintMessage("该陀螺已经在对战列表中，请选择其他的陀螺");
			return;
		}
		mRightTwoProperty = GyroBean.GetInstance().propertyId;
		if (mRightTwoProperty == mLeftOneProperty || mRightTwoProperty == mRightOneProperty || mRightTwoProperty == mLeftTwoProperty)
		{
			mRightTwoProperty = -1;
			ToolsUtils.ShowHintMessage("该陀螺已经在对战列表中，请选择其他的陀螺");
			return;
		}
		mRightTwoAdd.SetActive(false);
		mRightTwoLoad = GameTools.ModifyTransformPrefabs(mRightTwoPanel.transform, "Prefabs/VSToyInfo", -12f, -15f);
		ResultToyInfoCtr info = mRightTwoLoad.GetComponent<ResultToyInfoCtr>();
		// Unity's bool conversion is false when the component is missing; in that case the slot
		// keeps its property id but its power stays 0, so ShowPowerPanel keeps the panel hidden.
		if (info)
		{
			RightTwoToyInfo = new StartBattleTeamsDto();
			_RightTwoPower = GyroBean.GetInstance().soulPower;
			RightTwoToyInfo.propertyId = GyroBean.GetInstance().propertyId;
			RightTwoToyInfo.userId = GyroBean.GetInstance().userId;
			mRightData.Add(RightTwoToyInfo);
			info.mNickName.text = GyroBean.GetInstance().nickName;
			// Toys with activate set show the downloaded avatar, and all others show the
			// placeholder sprite.
			if (GyroBean.GetInstance().activate)
			{
				UnityImageLoader.ImageLoader.GetInstance().Display(info.mUserAvatar, GyroBean.GetInstance().avatarUrl);
			}
			else
			{
				info.mUserAvatar.sprite = Resources.Load("UI/PK/pk_avatar_null", typeof(Sprite)) as Sprite;
			}
			UnityImageLoader.ImageLoader.GetInstance().Display(info.mToyPic, GyroBean.GetInstance().pic);
			info.mToyName.text = GyroBean.GetInstance().goodsName;
			info.mPower.text = GyroBean.GetInstance().soulPower.ToString();
			SaveRightTwoInfo();
			// The listener is added to the card just spawned, so each card carries exactly one
			// cancel handler.
			info.mCancle.onClick.AddListener(delegate
			{
				HideRightTwoToyInfo();
			});
		}
	}

	/// <summary>
	/// Same steps as RightTwoInfo for the first right slot, with the card placed at offset (-25,
	/// -15).
	/// </summary>
	private void RightOneInfo()
	{
		if (mRightOneProperty == GyroBean.GetInstance().propertyId)
		{
			mRightOneProperty = -1;
			ToolsUtils.ShowHintMessage("该陀螺已经在对战列表中，请选择其他的陀螺");
			return;
		}
		mRightOneProperty = GyroBean.GetInstance().propertyId;
		if (mRightOneProperty == mLeftOneProperty || mRightOneProperty == mLeftTwoProperty || mRightOneProperty == mRightTwoProperty)
		{
			mRightOneProperty = -1;
			ToolsUtils.ShowHintMessage("该陀螺已经在对战列表中，请选择其他的陀螺");
			return;
		}
		mRightOneAdd.SetActive(false);
		mRightOneLoad = GameTools.ModifyTransformPrefabs(mRightOnePanel.transform, "Prefabs/VSToyInfo", -25f, -15f);
		ResultToyInfoCtr info = mRightOneLoad.GetComponent<ResultToyInfoCtr>();
		if (info)
		{
			RightOneToyInfo = new StartBattleTeamsDto();
			_RightOnePower = GyroBean.GetInstance().soulPower;
			RightOneToyInfo.propertyId = GyroBean.GetInstance().propertyId;
			RightOneToyInfo.userId = GyroBean.GetInstance().userId;
			mRightData.Add(RightOneToyInfo);
			info.mNickName.text = GyroBean.GetInstance().nickName;
			if (GyroBean.GetInstance().activate)
			{
				UnityImageLoader.ImageLoader.GetInstance().Display(info.mUserAvatar, GyroBean.GetInstance().avatarUrl);
			}
			else
			{
				info.mUserAvatar.sprite = Resources.Load("UI/PK/pk_avatar_null", typeof(Sprite)) as Sprite;
			}
			UnityImageLoader.ImageLoader.GetInstance().Display(info.mToyPic, GyroBean.GetInstance().pic);
			info.mToyName.text = GyroBean.GetInstance().goodsName;
			info.mPower.text = GyroBean.GetInstance().soulPower.ToString();
			SaveRightOneInfo();
			info.mCancle.onClick.AddListener(delegate
			{
				HideRightOneToyInfo();
			});
		}
	}

	/// <summary>
	/// Same steps as RightTwoInfo for the second left slot, with the card at offset (-12, -15).
	/// </summary>
	private void LeftTwoInfo()
	{
		if (mLeftTwoProperty == GyroBean.GetInstance().propertyId)
		{
			mLeftTwoProperty = -1;
			ToolsUtils.ShowHintMessage("该陀螺已经在对战列表中，请选择其他的陀螺");
			return;
		}
		mLeftTwoProperty = GyroBean.GetInstance().propertyId;
		if (mLeftTwoProperty == mLeftOneProperty || mLeftTwoProperty == mRightOneProperty || mLeftTwoProperty == mRightTwoProperty)
		{
			mLeftTwoProperty = -1;
			ToolsUtils.ShowHintMessage("该陀螺已经在对战列表中，请选择其他的陀螺");
			return;
		}
		mLeftTwoAdd.SetActive(false);
		mLeftTwoLoad = GameTools.ModifyTransformPrefabs(mLeftTwoPanel.transform, "Prefabs/VSToyInfo", -12f, -15f);
		ResultToyInfoCtr info = mLeftTwoLoad.GetComponent<ResultToyInfoCtr>();
		if (info)
		{
			LeftTwoToyInfo = new StartBattleTeamsDto();
			_LeftTwoPower = GyroBean.GetInstance().soulPower;
			LeftTwoToyInfo.propertyId = GyroBean.GetInstance().propertyId;
			LeftTwoToyInfo.userId = GyroBean.GetInstance().userId;
			mLeftData.Add(LeftTwoToyInfo);
			info.mNickName.text = GyroBean.GetInstance().nickName;
			if (GyroBean.GetInstance().activate)
			{
				UnityImageLoader.ImageLoader.GetInstance().Display(info.mUserAvatar, GyroBean.GetInstance().avatarUrl);
			}
			else
			{
				info.mUserAvatar.sprite = Resources.Load("UI/PK/pk_avatar_null", typeof(Sprite)) as Sprite;
			}
			UnityImageLoader.ImageLoader.GetInstance().Display(info.mToyPic, GyroBean.GetInstance().pic);
			info.mToyName.text = GyroBean.GetInstance().goodsName;
			info.mPower.text = GyroBean.GetInstance().soulPower.ToString();
			SaveLeftTwoInfo();
			info.mCancle.onClick.AddListener(delegate
			{
				HideLeftTwoToyInfo();
			});
		}
	}

	/// <summary>
	/// Same steps as RightTwoInfo for the first left slot, except that the card is loaded with
	/// DyNamicLoadPrefabs and no offset.
	/// </summary>
	private void LeftOneInfo()
	{
		if (mLeftOneProperty == GyroBean.GetInstance().propertyId)
		{
			mLeftOneProperty = -1;
			ToolsUtils.ShowHintMessage("该陀螺已经在对战列表中，请选择其他的陀螺");
			return;
		}
		mLeftOneProperty = GyroBean.GetInstance().propertyId;
		if (mLeftOneProperty == mLeftTwoProperty || mLeftOneProperty == mRightOneProperty || mLeftOneProperty == mRightTwoProperty)
		{
			mLeftOneProperty = -1;
			ToolsUtils.ShowHintMessage("该陀螺已经在对战列表中，请选择其他的陀螺");
			return;
		}
		mLeftOneAdd.SetActive(false);
		mLeftOneLoad = GameTools.DyNamicLoadPrefabs(mLeftOnePanel.transform, "Prefabs/VSToyInfo");
		ResultToyInfoCtr info = mLeftOneLoad.GetComponent<ResultToyInfoCtr>();
		if (info)
		{
			LeftOneToyInfo = new StartBattleTeamsDto();
			_LeftOnePower = GyroBean.GetInstance().soulPower;
			LeftOneToyInfo.propertyId = GyroBean.GetInstance().propertyId;
			LeftOneToyInfo.userId = GyroBean.GetInstance().userId;
			mLeftData.Add(LeftOneToyInfo);
			info.mNickName.text = GyroBean.GetInstance().nickName;
			if (GyroBean.GetInstance().activate)
			{
				UnityImageLoader.ImageLoader.GetInstance().Display(info.mUserAvatar, GyroBean.GetInstance().avatarUrl);
			}
			else
			{
				info.mUserAvatar.sprite = Resources.Load("UI/PK/pk_avatar_null", typeof(Sprite)) as Sprite;
			}
			UnityImageLoader.ImageLoader.GetInstance().Display(info.mToyPic, GyroBean.GetInstance().pic);
			info.mToyName.text = GyroBean.GetInstance().goodsName;
			info.mPower.text = GyroBean.GetInstance().soulPower.ToString();
			SaveLeftOneInfo();
			info.mCancle.onClick.AddListener(delegate
			{
				HideLeftOneToyInfo();
			});
		}
	}

	private void SaveLeftOneInfo()
	{
		Save(mLeftOneResult, "LeftOneHead", "LeftOneNickName", "LeftOneWin", "LeftOneCurPower", "mLeftOneProperty", "mLeftOneActave");
	}

	/// <summary>
	/// Stores six GyroBean values under the caller's key names. Dictionary.Add throws
	/// ArgumentException for a key that is already present, which is why the Hide methods and
	/// InToBattle clear these dictionaries. The readers unbox the values with (int) and (bool)
	/// casts, which succeed only if the stored value has exactly that type.
	/// </summary>
	private void Save(Dictionary<string, object> mResult, string Head, string NickName, string Victory, string CurPower, string PropertyId, string isActave)
	{
		mResult.Add(Head, GyroBean.GetInstance().avatarUrl);
		mResult.Add(NickName, GyroBean.GetInstance().nickName);
		mResult.Add(Victory, GyroBean.GetInstance().sumVictory);
		mResult.Add(CurPower, GyroBean.GetInstance().soulPower);
		mResult.Add(PropertyId, GyroBean.GetInstance().propertyId);
		mResult.Add(isActave, GyroBean.GetInstance().activate);
	}

	private void SaveLeftTwoInfo()
	{
		Save(mLeftTwoResult, "LeftTwoHead", "LeftTwoNickName", "LeftTwoWin", "LeftTwoCurPower", "mLeftTwoProperty", "mLeftTwoActave");
	}

	private void SaveRightOneInfo()
	{
		Save(mRightOneResult, "RightOneHead", "RightOneNickName", "RightOneWin", "RightOneCurPower", "mRightOneProperty", "mRightOneActave");
	}

	private void SaveRightTwoInfo()
	{
		Save(mRightTwoResult, "RightTwoHead", "RightTwoNickName", "RightTwoWin", "RightTwoCurPower", "mRightTwoProperty", "mRightTwoActave");
	}

	/// <summary>
	/// Cancels the first left slot. Object.Destroy takes effect after the current frame, so the
	/// SetActive(false) call below still reaches the card. The method resets id and power, shows
	/// the add button, clears the saved values, hides the power panel, grays the start button and
	/// removes the slot's DTO by reference.
	/// </summary>
	private void HideLeftOneToyInfo()
	{
		if (mLeftOneLoad != null)
		{
			UnityEngine.Object.Destroy(mLeftOneLoad);
		}
		mLeftOneProperty = -1;
		_LeftOnePower = 0;
		mLeftOneLoad.SetActive(false);
		mLeftOnePanel.SetActive(true);
		mLeftOneAdd.SetActive(true);
		if (mLeftOneResult != null)
		{
			mLeftOneResult.Clear();
		}
		mSelectPower.SetActive(false);
		Recovery();
		if (mLeftData != null)
		{
			mLeftData.Remove(LeftOneToyInfo);
		}
	}

	private void HideLeftTwoToyInfo()
	{
		if (mLeftTwoLoad != null)
		{
			UnityEngine.Object.Destroy(mLeftTwoLoad);
		}
		mLeftTwoProperty = -1;
		_LeftTwoPower = 0;
		mLeftTwoLoad.SetActive(false);
		mLeftTwoPanel.SetActive(true);
		mLeftTwoAdd.SetActive(true);
		if (mLeftTwoResult != null)
		{
			mLeftTwoResult.Clear();
		}
		mSelectPower.SetActive(false);
		Recovery();
		if (mLeftData != null)
		{
			mLeftData.Remove(LeftTwoToyInfo);
		}
	}

	private void HideRightOneToyInfo()
	{
		if (mRightOneLoad != null)
		{
			UnityEngine.Object.Destroy(mRightOneLoad);
		}
		mRightOneProperty = -1;
		_RightOnePower = 0;
		mRightOneLoad.SetActive(false);
		mRightOnePanel.SetActive(true);
		mRightOneAdd.SetActive(true);
		if (mRightOneResult != null)
		{
			mRightOneResult.Clear();
		}
		mSelectPower.SetActive(false);
		Recovery();
		if (mRightData != null)
		{
			mRightData.Remove(RightOneToyInfo);
		}
	}

	private void HideRightTwoToyInfo()
	{
		if (mRightTwoLoad != null)
		{
			UnityEngine.Object.Destroy(mRightTwoLoad);
		}
		mRightTwoProperty = -1;
		_RightTwoPower = 0;
		mRightTwoLoad.SetActive(false);
		mRightTwoPanel.SetActive(true);
		mRightTwoAdd.SetActive(true);
		if (mRightTwoResult != null)
		{
			mRightTwoResult.Clear();
		}
		mSelectPower.SetActive(false);
		Recovery();
		if (mRightData != null)
		{
			mRightData.Remove(RightTwoToyInfo);
		}
	}

	/// <summary>
	/// Puts the start button back to its gray, disabled state and resets the power toggles to the
	/// first option; mPower is not changed here.
	/// </summary>
	private void Recovery()
	{
		Image startImage = mBottomStartBattle.GetComponent<Image>();
		Material material = (Material)Resources.Load("Materials/GrayGUI");
		startImage.material = material;
		mBottomStartBattle.enabled = false;
		TwoVsTwoPowerCtr powerCtr = mSelectPower.GetComponent<TwoVsTwoPowerCtr>();
		powerCtr.OneHun.isOn = true;
		powerCtr.TwoHun.isOn = false;
		powerCtr.ThreeHun.isOn = false;
		powerCtr.ForeHun.isOn = false;
	}

	/// <summary>
	/// Stores the stake used by StartBattleClick and by the result panels.
	/// </summary>
	public void TwoStartBattle(int mPower)
	{
		this.mPower = mPower;
	}

	/// <summary>
	/// Swaps the start button for the end button before the request is sent; UploadBattleRes swaps
	/// them back if the start fails. It also logs an analytics event tagged "2V2".
	/// </summary>
	private void StartBattleClick()
	{
		PlayerMusic("Sounds/button001");
		mSelectPower.SetActive(false);
		mBottomStartBattle.gameObject.SetActive(false);
		mBottomEndBattle.gameObject.SetActive(true);
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("对战类型", "2V2");
		UmengConn.UmengMutilStaticstic("Dplus_StartBattleId", dictionary);
		UploadBattleRes(mPower);
	}

	/// <summary>
	/// A returned record id other than -1 is kept for settlement. On -1, the power panel and start
	/// button come back and the server's error message is shown.
	/// </summary>
	private void UploadBattleRes(int power)
	{
		BattleToyModel.StartBattle(power, mLeftData, mRightData, delegate(int recordId, ErrorBean err)
		{
			if (recordId != -1)
			{
				mRecordId = recordId;
			}
			else
			{
				mSelectPower.SetActive(true);
				mBottomStartBattle.gameObject.SetActive(true);
				mBottomEndBattle.gameObject.SetActive(false);
				ToolsUtils.ShowHintMessage(err.errMsg);
			}
		});
	}

	/// <summary>
	/// Sends the scanned content, the NFC flag and mRecordId, which is -1 if no start succeeded;
	/// the returned propertyId identifies the winning toy. Error codes other than the three checked
	/// show nothing.
	/// </summary>
	public void BattleSettlement(string content, bool isNFC)
	{
		PlayerMusic("Sounds/button007");
		BattleToyModel.VictoryScan(content, isNFC, mRecordId, delegate(VictoryBean data, ErrorBean err)
		{
			if (data != null)
			{
				ShowBattleResult(data.propertyId);
			}
			else if (err.errorCode == NetworkCode.ToyNotGyro)
			{
				ToolsUtils.ShowHintMessage(err.errMsg);
			}
			else if (err.errorCode == NetworkCode.NotCurrentBattleToy)
			{
				ToolsUtils.ShowHintMessage(err.errMsg);
			}
			else if (err.errorCode == NetworkCode.GameOver)
			{
				ToolsUtils.ShowHintMessage(err.errMsg);
			}
		});
	}

	/// <summary>
	/// Hides the four slot panels and the game-over panel and shows the button for a new round.
	/// RemoveAllListeners runs first so that repeated settlements do not stack InToBattle handlers.
	/// </summary>
	private void ShowBattleResult(int propertyId)
	{
		mLeftOnePanel.SetActive(false);
		mLeftTwoPanel.SetActive(false);
		mRightOnePanel.SetActive(false);
		mRightTwoPanel.SetActive(false);
		mGameOver.SetActive(false);
		mBottomInToBattle.gameObject.SetActive(true);
		mBottomInToBattle.onClick.RemoveAllListeners();
		mBottomInToBattle.onClick.AddListener(delegate
		{
			InToBattle();
		});
		EndResultBattle(propertyId);
	}

	/// <summary>
	/// Fills the left team into the mWin panel and the right team into the mFailed panel, whoever
	/// won, and judges each side on its own. For example, if propertyId equals the second left
	/// toy's id, the left panel gets win art with type 0 and the right panel gets lost art with
	/// type 1; an id that matches no slot gives both panels lost art.
	/// </summary>
	private void EndResultBattle(int propertyId)
	{
		mWin.SetActive(true);
		mFailed.SetActive(true);
		win = GameTools.DyNamicLoadPrefabs(mWin.transform, "Prefabs/TwoVsTwoResult");
		TwoBattleResultCtr winResult = win.GetComponent<TwoBattleResultCtr>();
		failed = GameTools.ModifyTransformPrefabs(mFailed.transform, "Prefabs/TwoVsTwoResult", 0f, 50f);
		TwoBattleResultCtr failedResult = failed.GetComponent<TwoBattleResultCtr>();
		// These lookups throw KeyNotFoundException if any slot's saved dictionary is empty.
		int leftOnePropertyId = (int)mLeftOneResult["mLeftOneProperty"];
		int leftTwoPropertyId = (int)mLeftTwoResult["mLeftTwoProperty"];
		int rightOnePropertyId = (int)mRightOneResult["mRightOneProperty"];
		int rightTwoPropertyId = (int)mRightTwoResult["mRightTwoProperty"];
		if (leftOnePropertyId == propertyId || leftTwoPropertyId == propertyId)
		{
			winResult.mTopBg.sprite = Resources.Load("UI/PK/pk_win_2v2_1_bg", typeof(Sprite)) as Sprite;
			ShowWinInfo(winResult, 0);
		}
		else
		{
			winResult.mTopBg.sprite = Resources.Load("UI/PK/pk_lost_2v2_1_bg", typeof(Sprite)) as Sprite;
			ShowWinInfo(winResult, 1);
		}
		if (rightOnePropertyId == propertyId || rightTwoPropertyId == propertyId)
		{
			failedResult.mTopBg.sprite = Resources.Load("UI/PK/pk_win_2v2_1_bg", typeof(Sprite)) as Sprite;
			ShowFailedInfo(failedResult, 0);
		}
		else
		{
			failedResult.mTopBg.sprite = Resources.Load("UI/PK/pk_lost_2v2_1_bg", typeof(Sprite)) as Sprite;
			ShowFailedInfo(failedResult, 1);
		}
	}

	/// <summary>
	/// Fills the left team's two rows. The current power is the soul power saved before the battle,
	/// and the stake is mPower. With type 0 the rows show "+", an up icon and the win count plus
	/// one (4 saved wins display as 5); with type 1 they show "-", a down icon and the saved count
	/// unchanged.
	/// </summary>
	private void ShowWinInfo(TwoBattleResultCtr winResult, int type)
	{
		if (!winResult)
		{
			return;
		}
		bool leftOneActivated = (bool)mLeftOneResult["mLeftOneActave"];
		bool leftTwoActivated = (bool)mLeftTwoResult["mLeftTwoActave"];
		if (leftOneActivated)
		{
			UnityImageLoader.ImageLoader.GetInstance().Display(winResult.mTopAvatar, mLeftOneResult["LeftOneHead"].ToString());
		}
		else
		{
			winResult.mTopAvatar.sprite = Resources.Load("UI/PK/pk_avatar_null", typeof(Sprite)) as Sprite;
		}
		if (leftTwoActivated)
		{
			UnityImageLoader.ImageLoader.GetInstance().Display(winResult.mBottomAvatar, mLeftTwoResult["LeftTwoHead"].ToString());
		}
		else
		{
			winResult.mBottomAvatar.sprite = Resources.Load("UI/PK/pk_avatar_null", typeof(Sprite)) as Sprite;
		}
		winResult.mTopNickName.text = mLeftOneResult["LeftOneNickName"].ToString();
		winResult.mBottmNickName.text = mLeftTwoResult["LeftTwoNickName"].ToString();
		int leftOneWins = (int)mLeftOneResult["LeftOneWin"];
		int leftTwoWins = (int)mLeftTwoResult["LeftTwoWin"];
		winResult.mTopCurPower.text = mLeftOneResult["LeftOneCurPower"].ToString();
		winResult.mBottmCurPower.text = mLeftTwoResult["LeftTwoCurPower"].ToString();
		winResult.mTopPower.text = mPower.ToString();
		winResult.mBottmPower.text = mPower.ToString();
		if (type == 0)
		{
			winResult.mTopAddStatue.text = "+";
			winResult.mBottmAddStatue.text = "+";
			winResult.mTopStatue.sprite = Resources.Load("UI/PK/pk_hunli_up", typeof(Sprite)) as Sprite;
			winResult.mBottomStatue.sprite = Resources.Load("UI/PK/pk_hunli_up", typeof(Sprite)) as Sprite;
			winResult.mTopWinCount.text = (leftOneWins + 1).ToString();
			winResult.mBottmWinCount.text = (leftTwoWins + 1).ToString();
		}
		else
		{
			winResult.mTopAddStatue.text = "-";
			winResult.mBottmAddStatue.text = "-";
			winResult.mTopStatue.sprite = Resources.Load("UI/PK/pk_hunli_down", typeof(Sprite)) as Sprite;
			winResult.mBottomStatue.sprite = Resources.Load("UI/PK/pk_hunli_down", typeof(Sprite)) as Sprite;
			winResult.mTopWinCount.text = leftOneWins.ToString();
			winResult.mBottmWinCount.text = leftTwoWins.ToString();
		}
	}

	/// <summary>
	/// Mirrors ShowWinInfo for the right team, reading the right slots' saved dictionaries.
	/// </summary>
	private void ShowFailedInfo(TwoBattleResultCtr failedResult, int type)
	{
		if (!failedResult)
		{
			return;
		}
		bool rightOneActivated = (bool)mRightOneResult["mRightOneActave"];
		bool rightTwoActivated = (bool)mRightTwoResult["mRightTwoActave"];
		if (rightOneActivated)
		{
			UnityImageLoader.ImageLoader.GetInstance().Display(failedResult.mTopAvatar, mRightOneResult["RightOneHead"].ToString());
		}
		else
		{
			failedResult.mTopAvatar.sprite = Resources.Load("UI/PK/pk_avatar_null", typeof(Sprite)) as Sprite;
		}
		if (rightTwoActivated)
		{
			UnityImageLoader.ImageLoader.GetInstance().Display(failedResult.mBottomAvatar, mRightTwoResult["RightTwoHead"].ToString());
		}
		else
		{
			failedResult.mBottomAvatar.sprite = Resources.Load("UI/PK/pk_avatar_null", typeof(Sprite)) as Sprite;
		}
		failedResult.mTopNickName.text = mRightOneResult["RightOneNickName"].ToString();
		failedResult.mBottmNickName.text = mRightTwoResult["RightTwoNickName"].ToString();
		int rightOneWins = (int)mRightOneResult["RightOneWin"];
		int rightTwoWins = (int)mRightTwoResult["RightTwoWin"];
		failedResult.mTopCurPower.text = mRightOneResult["RightOneCurPower"].ToString();
		failedResult.mBottmCurPower.text = mRightTwoResult["RightTwoCurPower"].ToString();
		failedResult.mTopPower.text = mPower.ToString();
		failedResult.mBottmPower.text = mPower.ToString();
		if (type == 0)
		{
			failedResult.mTopAddStatue.text = "+";
			failedResult.mBottmAddStatue.text = "+";
			failedResult.mTopStatue.sprite = Resources.Load("UI/PK/pk_hunli_up", typeof(Sprite)) as Sprite;
			failedResult.mBottomStatue.sprite = Resources.Load("UI/PK/pk_hunli_up", typeof(Sprite)) as Sprite;
			failedResult.mTopWinCount.text = (rightOneWins + 1).ToString();
			failedResult.mBottmWinCount.text = (rightTwoWins + 1).ToString();
		}
		else
		{
			failedResult.mTopAddStatue.text = "-";
			failedResult.mBottmAddStatue.text = "-";
			failedResult.mTopStatue.sprite = Resources.Load("UI/PK/pk_hunli_down", typeof(Sprite)) as Sprite;
			failedResult.mBottomStatue.sprite = Resources.Load("UI/PK/pk_hunli_down", typeof(Sprite)) as Sprite;
			failedResult.mTopWinCount.text = rightOneWins.ToString();
			failedResult.mBottmWinCount.text = rightTwoWins.ToString();
		}
	}

	/// <summary>
	/// Resets the screen for a new round: it restores the panels and add buttons, grays and
	/// disables the start button, empties all four slots' ids, powers, saved values and team lists,
	/// destroys both result cards and the slot cards, and resets the power toggles. mRecordId is
	/// left as it is.
	/// </summary>
	private void InToBattle()
	{
		PlayerMusic("Sounds/button001");
		mWin.SetActive(false);
		mFailed.SetActive(false);
		mLeftOnePanel.SetActive(true);
		mLeftTwoPanel.SetActive(true);
		mRightOnePanel.SetActive(true);
		mRightTwoPanel.SetActive(true);
		mLeftOneAdd.SetActive(true);
		mLeftTwoAdd.SetActive(true);
		mRightOneAdd.SetActive(true);
		mRightTwoAdd.SetActive(true);
		mBottomInToBattle.gameObject.SetActive(false);
		mBottomStartBattle.gameObject.SetActive(true);
		Image startImage = mBottomStartBattle.GetComponent<Image>();
		Material material = (Material)Resources.Load("Materials/GrayGUI");
		startImage.material = material;
		mBottomStartBattle.enabled = false;
		mLeftOneProperty = -1;
		mLeftTwoProperty = -1;
		mRightOneProperty = -1;
		mRightTwoProperty = -1;
		_LeftOnePower = 0;
		_LeftTwoPower = 0;
		_RightOnePower = 0;
		_RightTwoPower = 0;
		if (mLeftOneResult != null)
		{
			mLeftOneResult.Clear();
		}
		if (mLeftTwoResult != null)
		{
			mLeftTwoResult.Clear();
		}
		if (mRightTwoResult != null)
		{
			mRightTwoResult.Clear();
		}
		if (mRightOneResult != null)
		{
			mRightOneResult.Clear();
		}
		if (mLeftData != null)
		{
			mLeftData.Clear();
		}
		if (mRightData != null)
		{
			mRightData.Clear();
		}
		if (win != null)
		{
			UnityEngine.Object.Destroy(win);
		}
		if (failed != null)
		{
			UnityEngine.Object.Destroy(failed);
		}
		Destory();
		TwoVsTwoPowerCtr powerCtr = mSelectPower.GetComponent<TwoVsTwoPowerCtr>();
		powerCtr.OneHun.isOn = true;
		powerCtr.TwoHun.isOn = false;
		powerCtr.ThreeHun.isOn = false;
		powerCtr.ForeHun.isOn = false;
	}

	/// <summary>
	/// Unity's overloaded != null is false for objects that have already been destroyed, so cards
	/// removed earlier by a Hide method are skipped.
	/// </summary>
	private void Destory()
	{
		if (mLeftOneLoad != null)
		{
			UnityEngine.Object.Destroy(mLeftOneLoad);
		}
		if (mRightOneLoad != null)
		{
			UnityEngine.Object.Destroy(mRightOneLoad);
		}
		if (mLeftTwoLoad != null)
		{
			UnityEngine.Object.Destroy(mLeftTwoLoad);
		}
		if (mRightTwoLoad != null)
		{
			UnityEngine.Object.Destroy(mRightTwoLoad);
		}
	}

	/// <summary>
	/// Loads the clip from Resources on every call and plays it through MusicPlayer.
	/// </summary>
	private void PlayerMusic(string path)
	{
		AudioClip clip = Resources.Load<AudioClip>(path);
		MusicPlayer.Play(clip, false);
	}

	/// <summary>
	/// Runs only when a QR controller is assigned. If the first left slot is filled, it asks
	/// BattleToyModel to delete the record for that property id, ignoring the reply, and then stops
	/// the device controller before the decoder.
	/// </summary>
	private void OnDestroy()
	{
		if (e_qrController != null)
		{
			Debug.Log("关闭sssss");
			if (mLeftOneProperty != -1)
			{
				BattleToyModel.DeleteRecord(mLeftOneProperty, delegate
				{
				});
			}
			e_qrController.e_DeviceController.StopWork();
			e_qrController.StopWork();
		}
	}
}
