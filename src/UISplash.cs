/*
 * Runs the startup splash. When the network is reachable, Start sends a version check. ShowWindow
 * starts a coroutine that changes the splash texture once per second and sets up the main menu
 * background music after the first interval. After the last texture it shows the main menu, and if
 * an account key is saved and the network is reachable, it sends a sign-in with the stored account
 * and password. On success, the callback fills GameData and requests the daily task list; for two
 * known error codes it shows a tip.
 */
using UnityEngine;
using System.Collections;

public class UISplash : UIBaseWindow
{
	public Texture[] splashs;
	private UITexture spTexture;
	/// <summary>
	/// Seconds each splash texture stays on screen.
	/// </summary>
	private float time = 1;
	public UISplash()
	{
	}
	void Start()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			Message.Send(MsgType.CG_CHECK_NEED_UPDATE, new SpObject(SpObject.ArgType.Table, "version", ConfigData.version), NetCommonCallBack.Net_CallBack_Check_Need_Update);
		}
	}
	//激活窗口
	public override void ShowWindow()
	{
		base.ShowWindow();
		StartCoroutine("WaitToClose");
	}
	//Awake后初始化窗口
	public override void InitWindowOnAwake()
	{
		windowID = WindowID.WindowID_Splash;
		InitWindowData();
		base.InitWindowOnAwake();	
		spTexture = GameUtility.FindDeepChild<UITexture>(this.gameObject, "Texture");
	}
	
	//初始化窗口数据
	public override void InitWindowData()
	{
		base.InitWindowData();
		windowData.showMode = UIWindowShowMode.HideOther;//隐藏其他界面
		windowData.windowType = UIWindowType.Normal;
	}
	
	IEnumerator WaitToClose()
	{
		float elapsed = 0;
		int splashIndex = 0;
		bool preLoad = false;
		// Index 0 is read unconditionally, so splashs needs at least one entry.
		spTexture.mainTexture = splashs[0];
		
		
		while (true)
		{
			elapsed += Time.deltaTime;
			if (elapsed > time)
			{	
				elapsed = 0;
				if (!preLoad)
				{
					preLoad = true;
					SoundManager sm = SoundManager.instance;
					sm.bgmSound.volume = 1;
					sm.bgmSound.loop = true;
					sm.bgmSound.clip = sm.GetBgmAudioClip(SoundManager.BgmType.BGM_UI_MAIN);
				}
				// With 3 textures, indexes 1 and 2 appear after the first and second intervals,
				// and the third interval breaks, so the splash lasts about splashs.Length seconds.
				if (++splashIndex > splashs.Length - 1)
				{
					break;
				}
				spTexture.mainTexture = splashs[splashIndex];
			}
			yield return 0;
		}
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainMenu);
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (CheckAutoLogin())
			{
				UIManager.ShowTip("自动登录中...");
				Message.Send(MsgType.CG_SIGN_IN, new SpObject(SpObject.ArgType.Table, new object[]{ "type"
					, 1, "account", PlayerPrefs.GetString("account"), "pwd", PlayerPrefs.GetString("password") }), Net_CallBack_SignIn);
			}
		}
	}
	private bool CheckAutoLogin()
	{
		if (PlayerPrefs.HasKey("account"))
		{
			return true;
		}
		return false;
	}
	void Net_CallBack_SignIn(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		// A TimeDelay reply is processed like a normal one; other time codes are ignored.
		if (timeCode == TimeCode.None || timeCode == TimeCode.TimeDelay)
		{
			if (response != null)
			{
				int err = response["err_code"].AsInt();
				if (err == 0) //正常
				{
					// The account is read from the request that was sent, not from the response.
					GameData.account = request["account"].AsString();
					GameData.name = response["name"].AsString();
					GameData.score = response["score"].AsInt();
					GameData.vip = response["vip"].AsInt();
					GameData.icon = response["icon"].AsInt();
					GameData.address = response["address"].AsString();
					GameData.exp = response["exp"].AsInt();
					GameData.birthday = response["birth"].AsString();
					GameData.downFlag = response["down_flag"].AsInt();
					GameData.isLoginOK = true;
					UIManager.GetInstance().GetGameWindowScript<UIMainMenu>(WindowID.WindowID_MainMenu).UpdateWindow(true);
					Umeng.GA.ProfileSignIn(GameData.account);
					// The sign-in callback is removed here only after the success tip finishes; on
					// error replies it stays registered until HideWindowDirectly removes it.
					UIManager.ShowTip("登录成功！", delegate(){
						Message.RemoveProtocolCallback(MsgType.CG_SIGN_IN, Net_CallBack_SignIn);
					});
					Message.Send(MsgType.CG_GET_DAILY_TASK_LIST, new SpObject(SpObject.ArgType.Table, "account", GameData.account), NetCommonCallBack.Net_CallBack_GetDailyTask);
				}
				else if (err == 1)
				{
					UIManager.ShowTip("账号不存在！");
				}
				else if (err == 2)
				{
					UIManager.ShowTip("密码错误！");
				}
			}
		}
	}

	public override void HideWindowDirectly() {
		base.HideWindowDirectly();
		Message.RemoveProtocolCallback(MsgType.CG_SIGN_IN, Net_CallBack_SignIn);
		Destroy(this.gameObject);
	}
}
