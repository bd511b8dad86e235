/*
 * Drives a main-menu window whose building buttons sit on a content panel that swings along a
 * circular arc as the user drags one finger sideways, while two sky layers scroll endlessly behind
 * it. Update turns touch movement into offsetX. FixedUpdate then moves and tilts content along the
 * arc, eases it back when it passes its edge and raises onRotate so labels and sub-buttons are
 * turned back upright. InitWindowOnAwake must run before Start, because Start reads content and
 * limitZ; it finds the child objects, builds a Building for each expandable button and wires every
 * click handler. Clicking an expandable building collapses all others through HideSubButtons and
 * spreads its own sub-buttons, and StartIncreaseScore runs a coroutine that counts the credit
 * label up to a new total.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIMainMenu : UIBaseWindow
{
	/// <summary>
	/// normalAtlas supplies the UIAtlas given to building sprites when they are collapsed;
	/// customAtlas supplies the one for the selected building.
	/// </summary>
	public GameObject normalAtlas;
	public GameObject customAtlas;
	Material customMat;

	/// <summary>
	/// Normalized fraction of the screen; InitWindowOnAwake multiplies it by the camera's pixel
	/// size to fill inputBounds.
	/// </summary>
	Rect paramInputBounds = new Rect(0,0,1,1);
	Rect inputBounds;

	float pixelWidth, pixelHeight;

    /// <summary>
    /// Multiplies the horizontal drag axis in Update before the result is clamped to plus or minus
    /// limitedSpeed.
    /// </summary>
    float thetaSpeed = 4;
    float limitX;
    float limitZ;
    /// <summary>
    /// Centre of the arc that content follows; only its y is used, as radius |−5| = 5, and the
    /// mountains rotate about this point.
    /// </summary>
    Vector3 anchorPoint = new Vector3(0f, -5f, 0f);
    /// <summary>
    /// Horizontal displacement set from touch input in Update and consumed by FixedUpdate; zero
    /// means content is not re-posed.
    /// </summary>
    float offsetX;
    float b = 0.1936f;
    float smooth = 2f;
    /// <summary>
    /// Overwritten in Start with limitX × 0.06, so this starting value is replaced once Start runs
    /// its branch.
    /// </summary>
    float limitedSpeed = 0.5f;

	/// <summary>
	/// Wrap threshold for the sky layers in local x; InitWindowOnAwake multiplies it by skyFlowDir,
	/// so it becomes −1845 when the sky flows left.
	/// </summary>
	float skyMaxX = 1845f;
	float flowSpeed;
	float minfSpeed = 0.01f, maxfSpeed = 0.15f;
	/// <summary>
	/// +1 scrolls the sky right and −1 left; chosen at random in InitWindowOnAwake.
	/// </summary>
	int skyFlowDir = 1;
	
    /// <summary>
    /// Maps each expandable main button to the Building holding its four sub-button slots; every
    /// key gets OnSubableBdClicked as its click handler.
    /// </summary>
    Dictionary<GameObject, Building> subableBds = new Dictionary<GameObject, Building>();
    List<GameObject> buttons = new List<GameObject>();
    /// <summary>
    /// Shared payload for the analytics events, cleared before each send.
    /// </summary>
    Dictionary<string, string> attributes = new Dictionary<string, string>();

	private delegate void VoinFunction();

	/// <summary>
	/// Raised after content is re-posed; subscribers zero the world rotation of labels and
	/// sub-buttons so they stay level while content tilts.
	/// </summary>
	event VoinFunction onRotate;
	event VoinFunction onLateUpdate;
	GameObject btnTop, btnGCar, btnEBoy, btnShop, btnAR, btnMiracle, btnDHelper, btnArena, btnScan, btnGameRoom,btnCinema,btnJumpRabbit,btnHunter;
	GameObject eboyLight;
	UISprite eboySprite;
	/// <summary>
	/// Main button of the expanded building, or null; the deferred egg-boy callback reads it when
	/// its tween ends.
	/// </summary>
	GameObject selectedBD;

    Transform skyBG1;
	Transform skyBG2;
	Transform content;
	Transform mountains;

	GameObject bg;
	UISprite headIcon;
	UISprite noneIcon;
	UILabel lblLevel, lblPlayerName;
	UILabel credit;
	TweenPosition tpCredit;
	List<Transform> noRotateObjs = new List<Transform>();
	
	/// <summary>
	/// World y of content when Start runs, the top of the arc: at x = 0 GetYposByX returns exactly
	/// this value.
	/// </summary>
	float contentStartY;
	public UIMainMenu () : base()
	{

	}

    void Start()
    {
        // Runs once. Example at a 16:9 screen: limitZ ≈ 2.5544 × 1.778 + 0.1936 ≈ 4.735°, so
        // limitX = 5 × sin(4.735°) ≈ 0.413 and limitedSpeed ≈ 0.413 × 0.06 ≈ 0.025.
        if (limitX == 0)
        {
            contentStartY = content.position.y;
            limitX = Mathf.Abs(anchorPoint.y) * Mathf.Sin(limitZ * Mathf.Deg2Rad);
			limitedSpeed = limitX * 3f * 0.02f;
		}
	}
    void FixedUpdate()
    {
        float limitSign;
        float tarPos;
        float x = limitX;
        // Candidate x after this step's drag; the left bound reaches 0.5 further than the right,
        // so content can travel from −(limitX + 0.5) to limitX.
        float wPosX = Mathf.Clamp(content.position.x - offsetX, -x - 0.5f, x);

        // On the left the bound is widened by the same 0.5, so both sides share the rule tarPos =
        // ±(bound − 0.05).
        if (wPosX < 0)
        {
            x += 0.5f;
            limitSign = -1;
        }
        else
        {
            limitSign = 1;
        }

        // Resting edge just inside the bound, e.g. limitX 0.413 gives 0.363 on the right and
        // −0.863 on the left.
        tarPos = limitSign * (x - 0.05f);

        // Both sign branches give wEuZ = −asin(wPosX / 5) in degrees; e.g. wPosX 0.3 gives about
        // −3.44° and y = −5 + √(25 − 0.09) + contentStartY ≈ contentStartY − 0.009, which keeps
        // content tangent to the circle.
        if (offsetX != 0)
        {
            float wEuZ = -limitSign * GetEulerZByX(limitSign * wPosX);
            content.eulerAngles = new Vector3(0, 0, wEuZ);
            content.position = new Vector3(wPosX, GetYposByX(wPosX), 0);
            if (onRotate != null) onRotate();
        }

        // True once content lies beyond tarPos on the outward side; the pending drag is cancelled
        // and content eases back by a fraction dt × smooth × 1.618 per step, a spring-back at the
        // edges.
        if ((wPosX - tarPos) * limitSign > 0)
        {
            offsetX = 0;
            wPosX = Mathf.Lerp(wPosX, tarPos, Mathf.Clamp01(Time.fixedDeltaTime * smooth * 1.618f));
            float wEuZ = -limitSign * GetEulerZByX(limitSign * wPosX);
            content.eulerAngles = new Vector3(0, 0, wEuZ);
            content.position = new Vector3(wPosX, GetYposByX(wPosX), 0);
            onRotate();
        }
        else
        {
            // Inside the range the mountain layer turns about the same anchor, by 2 degrees per
            // unit of offsetX.
            mountains.RotateAround(anchorPoint, Vector3.forward, offsetX * 2f);
        }
    }
    float GetRealZ()
    {
        return content.eulerAngles.z > 90 ? content.eulerAngles.z - 360 : content.eulerAngles.z;
    }
    void LateUpdate()
    {
        SkyFlow();
        if (onLateUpdate != null) onLateUpdate();
    }


    void Update()
    {
        // Only a single moving touch drags. The Mouse X delta is negated, scaled and clamped, and
        // offsetX approaches it fast (factor dt × 20); otherwise offsetX decays toward 0 at dt ×
        // 2.
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved) {
                var speed = -Input.GetAxis("Mouse X") * thetaSpeed * Time.deltaTime;
				speed = Mathf.Clamp(speed, -limitedSpeed, limitedSpeed);
                offsetX = Mathf.Lerp(offsetX, speed, Mathf.Clamp01(Time.deltaTime * smooth*10f));
        }
        else {
            offsetX = Mathf.Lerp(offsetX, 0, Mathf.Clamp01(Time.deltaTime * smooth));
		}

		// Escape is also what the Android back button reports in Unity, so back asks for
		// confirmation before quitting.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			UIManager.ShowMsgBox("你确定退出应用吗？", () => Application.Quit());
		}
	}

	/// <summary>
	/// The two sky images move together and leapfrog: when one passes skyMaxX in the flow direction
	/// it is placed 2046 units behind the other. With skyFlowDir −1 the threshold is already
	/// negative, which is why the &lt; tests are used there.
	/// </summary>
	void SkyFlow(){
		skyBG1.Translate (Vector3.right * skyFlowDir * flowSpeed * Time.deltaTime);
		skyBG2.Translate (Vector3.right * skyFlowDir * flowSpeed * Time.deltaTime);

		if (skyFlowDir == 1) {
			if(skyBG1.localPosition.x > skyMaxX){
				skyBG1.localPosition = skyBG2.localPosition - 2046 * Vector3.right;
			}else if(skyBG2.localPosition.x > skyMaxX){
				skyBG2.localPosition = skyBG1.localPosition - 2046 * Vector3.right;
			}
		} else {
			if(skyBG1.localPosition.x < skyMaxX){
				skyBG1.localPosition = skyBG2.localPosition + 2046 * Vector3.right;
			}else if(skyBG2.localPosition.x < skyMaxX){
				skyBG2.localPosition = skyBG1.localPosition + 2046 * Vector3.right;
			}
		}
	}

    float GetXposByZ(float z)
    {
        return Mathf.Abs(anchorPoint.y) * Mathf.Sin(z * Mathf.Deg2Rad);
    }
    float GetYposByZ(float z)
    {
        return -Mathf.Abs(anchorPoint.y) * (1 - Mathf.Cos(z * Mathf.Deg2Rad)) + contentStartY;
    }
    float GetEulerZByX(float x)
    {
        return Mathf.Asin(x / -anchorPoint.y) * Mathf.Rad2Deg;
    }
    float GetYposByX(float x)
    {
        return anchorPoint.y + Mathf.Sqrt(anchorPoint.y * anchorPoint.y - x * x) + contentStartY;
    }

    public override void ShowWindow()
    {
        base.ShowWindow();
        UpdateWindow();
    }

    public override void InitWindowOnAwake()
    {
		windowID = WindowID.WindowID_MainMenu;

		InitWindowData();
		base.InitWindowOnAwake();
		SoundManager.instance.bgmSound.Play();
		noRotateObjs.Clear();

		// Integer Random.Range excludes its upper bound, so it returns −1 or 0 and the direction
		// is +1 or −1 with equal odds.
		skyFlowDir = Random.Range(-1, 1)==0?1:-1;
		flowSpeed = Random.Range (minfSpeed, maxfSpeed);
		skyMaxX *= skyFlowDir;
		Camera cam = UIManager.GetInstance().transform.parent.GetComponentInChildren<Camera>();
		pixelWidth = cam.pixelWidth;
		pixelHeight = cam.pixelHeight;
		inputBounds.x = pixelWidth * paramInputBounds.x;
		inputBounds.y = pixelHeight * paramInputBounds.y;
		inputBounds.width = pixelWidth * paramInputBounds.width; 
		inputBounds.height = pixelHeight * paramInputBounds.height; 
		// The arc's half-angle in degrees grows linearly with aspect ratio, so wider screens allow
		// more sideways travel; Start turns it into limitX.
		limitZ = 2.5544f * (pixelWidth / pixelHeight) + b;

		// Both clouds share the sky's direction and speed but start at different random offsets,
		// one in 0–449 and one in 450–899.
		GameUtility.FindDeepChild<Cloud>(gameObject, "flowcloud/fcloud1").Init (skyFlowDir, flowSpeed, Random.Range(0, 450));
		GameUtility.FindDeepChild<Cloud>(gameObject, "flowcloud/fcloud2").Init (skyFlowDir, flowSpeed,  Random.Range(450, 900));

		content = GameUtility.FindDeepChild(gameObject, "content");
		bg = GameUtility.FindDeepChild(gameObject, "bgcollider").gameObject;
		btnTop = GameUtility.FindDeepChild(gameObject, "content/top/btn").gameObject;

		btnShop = GameUtility.FindDeepChild(gameObject, "content/shop/btn").gameObject;

		btnGCar = GameUtility.FindDeepChild(gameObject, "content/godcar/btn").gameObject;

		btnAR = GameUtility.FindDeepChild(gameObject, "content/ar/btn").gameObject;

		btnEBoy = GameUtility.FindDeepChild(gameObject, "content/eggboy/btn").gameObject;
        eboySprite = btnEBoy.GetComponent<UISprite>();

		btnDHelper = GameUtility.FindDeepChild(gameObject, "content/helpdragon/btn").gameObject;

		btnMiracle = GameUtility.FindDeepChild(gameObject, "content/miraclepark/btn").gameObject;

		btnArena = GameUtility.FindDeepChild(gameObject, "content/arena/btn").gameObject;

		btnScan = GameUtility.FindDeepChild(gameObject, "content/scan/btn").gameObject;

        skyBG1 = GameUtility.FindDeepChild(gameObject, "sky/bg1");
		skyBG2 = GameUtility.FindDeepChild(gameObject, "sky/bg2");
		btnGameRoom = GameUtility.FindDeepChild(gameObject,"content/gameroom/btn").gameObject;
		btnCinema = GameUtility.FindDeepChild (gameObject, "content/cinema/btn").gameObject;
		btnJumpRabbit = GameUtility.FindDeepChild (gameObject, "content/jumprabbit/btn").gameObject;
		btnHunter = GameUtility.FindDeepChild (gameObject, "content/hunter/btn").gameObject;
		headIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "UserInfo/Icon/sprite");
		lblLevel = GameUtility.FindDeepChild<UILabel>(gameObject, "UserInfo/landn/level/value");
		lblPlayerName = GameUtility.FindDeepChild<UILabel>(gameObject, "UserInfo/landn/name/value");
		credit = GameUtility.FindDeepChild<UILabel>(gameObject, "credit/bg/value");
		tpCredit = GameUtility.FindDeepChild<TweenPosition>(gameObject, "credit");
		noneIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "UserInfo/Icon/default");
		mountains = GameUtility.FindDeepChild (gameObject, "mountains");

        eboyLight = GameUtility.FindDeepChild(btnEBoy, "light").gameObject;
		// Toggles background-music mute and swaps the icon on the second UISprite found under the
		// button.
		UIEventListener.Get (GameUtility.FindDeepChild (gameObject, "btnsound/btn").gameObject).onClick = (go) => {
			var audio = SoundManager.instance.bgmSound;
			audio.mute = !audio.mute;
			go.GetComponentsInChildren<UISprite> ()[1].spriteName = audio.mute ? "sound_off" : "sound_on";
		};
		// InitTweenFrom unsubscribes itself, so the credit's resting position is captured only
		// once, on the widget's first change.
		tpCredit.GetComponent<UIWidget>().onChange += InitTweenFrom;

        var products = ConfigData.instance.productsConfig;

		// Each expandable button is keyed to a Building built from its parent and named after a
		// fixed productsConfig entry; ToBuilding looks up the product id from that name.
		subableBds.Add (btnTop, Building.ToBuilding(btnTop.transform.parent.gameObject, products[9].name));
		subableBds.Add (btnEBoy, Building.ToBuilding(btnEBoy.transform.parent.gameObject, products[5].name));
		subableBds.Add (btnGCar, Building.ToBuilding(btnGCar.transform.parent.gameObject, products[1].name));
		subableBds.Add (btnMiracle, Building.ToBuilding(btnMiracle.transform.parent.gameObject, products[2].name));
		subableBds.Add (btnDHelper, Building.ToBuilding(btnDHelper.transform.parent.gameObject, products[4].name));
		subableBds.Add (btnAR, Building.ToBuilding(btnAR.transform.parent.gameObject, products[3].name));

		subableBds.Add (btnJumpRabbit, Building.ToBuilding(btnJumpRabbit.transform.parent.gameObject, products[11].name));
		subableBds.Add (btnHunter, Building.ToBuilding(btnHunter.transform.parent.gameObject, products[12].name));

		customMat = customAtlas.GetComponent<UIAtlas> ().spriteMaterial;

		// All thirteen menu buttons, expandable or not; used here only to collect their desc
		// labels for KeepTitleEuler.
		buttons.Add (btnTop);
		buttons.Add (btnEBoy);
		buttons.Add (btnGCar);
		buttons.Add (btnMiracle);
		buttons.Add (btnDHelper);
		buttons.Add (btnAR);
		buttons.Add (btnArena);
		buttons.Add (btnShop);
		buttons.Add (btnGameRoom);
		buttons.Add (btnScan);
		buttons.Add (btnCinema);
		buttons.Add (btnJumpRabbit);
		buttons.Add (btnHunter);

		foreach (var item in buttons) {
			noRotateObjs.Add(GameUtility.FindDeepChild (item.transform.parent.gameObject, "desc"));
		}

		onRotate += KeepTitleEuler;

		List<Building> bdList = new List<Building>(subableBds.Values);
		for (int i = 0; i < bdList.Count; i++) {
			Building bd = bdList [i];
			// ToBuilding always fills four slots, nulls included, so indices 0 to 3 exist. Each
			// present sub-button's second TweenScale restarts from the beginning on press and
			// plays in reverse on release.
			for (int b = 0; b < 4; b++) {
				if (bd.buttons [b] != null) {
					// bd is declared inside the loop body, so every handler built in this
					// iteration captures its own building.
					UIEventListener.Get (bd.buttons [b]).onPress = (go, isPress) => {
						var ts = go.GetComponents<TweenScale> ();
						if (isPress) {
							ts [1].PlayForward ();
							ts [1].ResetToBeginning ();
							ts [1].PlayForward ();
						} else {
							ts [1].PlayReverse ();
						}
					};
				}
			}

			// Product id 3 sends all four sub-buttons to the AR window, each with a different
			// first FillContent argument.
			if (bd.pid == 3) {
				UIEventListener.Get (bd.buttons [0]).onClick = (go) => {
					UIManager.GetInstance ().ShowWindow (WindowID.WindowID_AR, null);
					UIManager.GetInstance ().GetGameWindowScript<UIAR> (WindowID.WindowID_AR).FillContent (10 , 0);
				};
				UIEventListener.Get (bd.buttons [1]).onClick = (go) => {
					UIManager.GetInstance ().ShowWindow (WindowID.WindowID_AR, null);
					UIManager.GetInstance ().GetGameWindowScript<UIAR> (WindowID.WindowID_AR).FillContent (2, 0);
				};
				UIEventListener.Get (bd.buttons [2]).onClick = (go) => {
					UIManager.GetInstance ().ShowWindow (WindowID.WindowID_AR, null);
					UIManager.GetInstance ().GetGameWindowScript<UIAR> (WindowID.WindowID_AR).FillContent (5, 0);
				};
				UIEventListener.Get (bd.buttons [3]).onClick = (go) => {
					UIManager.GetInstance ().ShowWindow (WindowID.WindowID_AR, null);
					UIManager.GetInstance ().GetGameWindowScript<UIAR> (WindowID.WindowID_AR).FillContent (1, 0);
				};
			} else {
				// For other buildings slot 0 opens the introduction, slot 1 the animation window
				// and slot 2 the game window; slot 3 gets no click handler.
				if (bd.buttons [0] != null) {
					UIEventListener.Get (bd.buttons [0]).onClick = (go) => {
						UIManager.GetInstance ().ShowWindow (WindowID.WindowID_Introduction, null);
						UIManager.GetInstance ().GetGameWindowScript<UIIntroduction> (WindowID.WindowID_Introduction).FillContent (bd.pid);
					};
				}
				if (bd.buttons [1] != null) {
					UIEventListener.Get (bd.buttons [1]).onClick = (go) => {
						UIManager.GetInstance ().ShowWindow (WindowID.WindowID_Anim, null);
                        // The last playback is stored per product as two integers joined by '&';
                        // both are parsed and passed on, and −1, −1 is sent when the key is
                        // absent.
                        var key = bd.pid + "lastVideoPlay";
                        if (PlayerPrefs.HasKey(key))
                        {
                            var last = PlayerPrefs.GetString(key).Split('&');
                            UIManager.GetInstance().GetGameWindowScript<UIAnim>(WindowID.WindowID_Anim).FillContent(bd.pid,
                                int.Parse(last[0]), int.Parse(last[1]), false);
                        }
                        else
                        {
                            UIManager.GetInstance().GetGameWindowScript<UIAnim>(WindowID.WindowID_Anim).FillContent(bd.pid, -1, -1, false);
                        }
					};
                    
				}
				if (bd.buttons [2] != null) {
					UIEventListener.Get (bd.buttons [2]).onClick = (go) => {
						UIManager.GetInstance ().ShowWindow (WindowID.WindowID_Game, null);
						UIManager.GetInstance ().GetGameWindowScript<UIGame> (WindowID.WindowID_Game).FillContent (bd.pid);
					};
				}
			}

		}
		UIEventListener.Get(headIcon.parent.gameObject).onClick = OnUserInfoClick;
		UIEventListener.Get (GameUtility.FindDeepChild(gameObject, "UserInfo/landn").gameObject).onClick = OnUserInfoClick;
		// Scan and Arena are plain buttons: they collapse any open building, open the arena window
		// for a fixed product index and log that product's name.
		UIEventListener.Get(btnScan).onClick = (go) =>{
			var id = 6;
			HideSubButtons();
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Arena, null);
			UIManager.GetInstance().GetGameWindowScript<UIArena>(WindowID.WindowID_Arena).FillContent(id);

			attributes.Clear ();
			attributes ["产品名称"] = ConfigData.instance.productsConfig[id].name;
			Umeng.Analytics.Event ("click_product", attributes);
		};
		// All expandable main buttons share one handler, which finds its Building through
		// subableBds.
		foreach(var elem in subableBds.Keys){
			UIEventListener.Get(elem).onClick = OnSubableBdClicked;
		}

		UIEventListener.Get(btnShop).onClick = (go) =>{ 
			HideSubButtons ();
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop, null);
		};
		// A click on the background collider collapses whatever building is open.
		UIEventListener.Get(bg).onClick = (go) =>{ HideSubButtons (); };
		UIEventListener.Get(btnArena).onClick = (go) =>{ 
			var id = 9;
			HideSubButtons ();
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Arena, null);
			UIManager.GetInstance().GetGameWindowScript<UIArena>(WindowID.WindowID_Arena).FillContent(id);

			attributes.Clear ();
			attributes ["产品名称"] = ConfigData.instance.productsConfig [id].name;
			Umeng.Analytics.Event ("click_product", attributes);
		};

		UIEventListener.Get (btnGameRoom).onClick = (go) => {
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_WebView, null);
			UIManager.GetInstance().GetGameWindowScript<UIWebView>(WindowID.WindowID_WebView).InsertWebView("http://gameroom.example/k/page");
		};

		UIEventListener.Get (btnCinema).onClick = (go) => {
			UIManager.GetInstance ().ShowWindow(WindowID.WindowID_Cinema,null);
		};
    }


	void InitTweenFrom(){
		// Records where the credit widget rests, the position that HideWindowDirectly and
		// IncreaseScore return it to.
		tpCredit.from = tpCredit.transform.localPosition;
		tpCredit.GetComponent<UIWidget> ().onChange -= InitTweenFrom;
	}

	void OnUserInfoClick(GameObject go){
		// Logged-in users go to the user centre, everyone else to the access window.
		if (GameData.isLoginOK) {
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_UserCenter, null);	
		} else {
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Access, null);	
		}
	}

	#region 按钮

    /// <summary>
    /// 隐藏子按钮
    /// </summary>
    public bool HideSubButtons(GameObject clickObj = null)
    {
        // Collapses every building: sub-buttons are pulled back and its sprite returns to white on
        // the normal atlas. KeepBtnEuler is removed and then added, so each building stays
        // subscribed exactly once.
        selectedBD = null;
        
        foreach(var bd in subableBds.Values)
        {
            bd.PullBack();
            onRotate -= bd.KeepBtnEuler;
            onRotate += bd.KeepBtnEuler;
            var cmpt = bd.gameObject.GetComponentInChildren<UISprite>();
            cmpt.color = new Color(1, 1, 1);
            cmpt.atlas = normalAtlas.GetComponent<UIAtlas>();
        }

		// Returns true only when the egg-boy button itself was clicked. Otherwise its first scale
		// tween and light pulse are restarted. Nothing is restarted if that first tween is still
		// enabled. If the second tween is enabled, the restart waits for it to finish and is
		// skipped if egg-boy was selected in the meantime.
		if (clickObj != btnEBoy) {
			var btnScales = btnEBoy.GetComponents<TweenScale>();
			if (btnScales [0].enabled) {
				return false;
			}
			if (btnScales [1].enabled) {
				btnScales [1].SetOnFinished (() => {
					if (selectedBD != btnEBoy) {
						btnScales [0].PlayForward ();
						btnScales [0].ResetToBeginning ();
						btnScales [0].PlayForward ();
						var tas = eboyLight.GetComponent<TweenAlpha> ();
						eboyLight.SetActive (true);
						tas.PlayForward ();
						tas.ResetToBeginning ();
						tas.PlayForward ();
					}
				});
			} else {
				btnScales [0].PlayForward ();
				btnScales [0].ResetToBeginning ();
				btnScales [0].PlayForward ();
				var tas = eboyLight.GetComponent<TweenAlpha> ();
				eboyLight.SetActive (true);
				tas.PlayForward ();
				tas.ResetToBeginning ();
				tas.PlayForward ();
			}
			return false;
		}
		return true;
    }

    /// <summary>
    /// 可展开按钮的点击事件
    /// </summary>
    /// <param name="go"></param>
    void OnSubableBdClicked(GameObject go)
    {
        Building selBD = subableBds[go];
        var isButtonsHide = HideSubButtons(go);
        
        // Only the egg-boy button gets here: its first scale tween is stopped, the second plays
        // from the current scale and its light is hidden.
        if (isButtonsHide) {
            var ts = go.GetComponents<TweenScale>();
            ts[0].enabled = false;
            ts[1].SetStartToCurrentValue();
            ts[1].ResetToBeginning();
            ts[1].PlayForward();
            eboyLight.SetActive(false);
        }
		// Logging, spreading and highlighting run for every building, after all others have been
		// collapsed.
		attributes.Clear ();
		attributes ["产品名称"] = selBD.pName;
		Umeng.Analytics.Event ("click_product", attributes);
		selBD.Spread();
		// Remove-then-add leaves a single KeepBtnEuler subscription for this building.
		onRotate -= selBD.KeepBtnEuler;
		onRotate += selBD.KeepBtnEuler;
        var bdSpirte = go.GetComponent<UISprite>();
        bdSpirte.atlas = customAtlas.GetComponent<UIAtlas>();
        bdSpirte.color = new Color(0.08f, 1, 1);
        // Set last, so a pending egg-boy finish callback sees the new selection.
        selectedBD = go;
    }
    #endregion

    public override void InitWindowData()
	{
		base.InitWindowData();
		windowData.showMode = UIWindowShowMode.HideOther;
		windowData.windowType = UIWindowType.Normal;
		useShowEfeect = true;
	}

    public void KeepTitleEuler()
    {
        // Zeroes the world rotation of each desc label so it stays level while content tilts; null
        // entries are skipped.
        for (int i = 0; i < noRotateObjs.Count; i++)
        {
            if (noRotateObjs[i] == null) continue;
            noRotateObjs[i].eulerAngles = Vector3.zero;
        }        
    }

    public void UpdateWindow(bool immediately = false)
    {
        // Stopping the counter first keeps a running IncreaseScore from overwriting the label set
        // below.
        StopCoroutine("IncreaseScore");
        scoreIncreaseTime = 0;
        if (GameData.isLoginOK){
            headIcon.gameObject.SetActive(true);
            // Avatar sprites are numbered from 1, so icon 0 selects the sprite ending in 1.
            headIcon.spriteName = "X_touxiang" + (GameData.icon + 1);
            noneIcon.gameObject.SetActive(false);
            lblLevel.text = GameData.level.ToString();
            lblPlayerName.text = GameData.name;
           
            // When not immediate, the credit label is left as it is and the gain-box window is
            // opened to check pending messages.
            if(immediately){
                credit.text = GameData.score.ToString();
            }else{
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_GainBox, null);
                UIManager.GetInstance().GetGameWindowScript<UIGainBox>(WindowID.WindowID_GainBox).CheckUnshowMsg(); 
            }
        }
        else{
            lblLevel.text = "0";
            lblPlayerName.text = "未登录";
            credit.text = "0";
            headIcon.gameObject.SetActive(false);
            noneIcon.gameObject.SetActive(true);
        }
    }

	public override void HideWindowDirectly()
	{
		// Snaps to a final state: no pending drag, credit showing the stored score, tween stopped
		// and the label back at its captured resting position.
		offsetX = 0;
		credit.text = GameData.score.ToString();
		tpCredit.enabled = false;
		tpCredit.transform.localPosition = tpCredit.from;
		base.HideWindowDirectly();
	}

	float scoreIncreaseTime = 0;
	public void StartIncreaseScore(float iTime, int targetNum)
	{
		// Unity cannot start a coroutine on an inactive object, so the target is written directly
		// instead.
		if(!gameObject.activeSelf){
			credit.text = targetNum.ToString();
			return;
		}
		// Keeps the longer of the new duration and the time still left on a running count.
		if(iTime >= scoreIncreaseTime){
		    scoreIncreaseTime = iTime;
		}

		// Raises the credit 10 units for the duration of the count; IncreaseScore puts it back
		// when done.
		tpCredit.to = tpCredit.transform.localPosition + 10 * Vector3.up;
		tpCredit.enabled = true;
		tpCredit.ResetToBeginning();
		tpCredit.PlayForward();
		// The string form lets StopCoroutine("IncreaseScore") end a running count before a new one
		// starts from the label's current value.
		StopCoroutine("IncreaseScore");
		StartCoroutine("IncreaseScore",targetNum);
	}

	IEnumerator IncreaseScore(int tarNum)
	{
		// Starts from whatever the label shows, so its text must parse as an integer.
		int showCredit = int.Parse(credit.text);
		int initCredit = showCredit;
		float fullTime = scoreIncreaseTime;
		while(scoreIncreaseTime>0){
			// Linear count from initCredit to tarNum over fullTime seconds; e.g. from 100 to 200
			// over 2 s, with 0.5 s left it shows 100 + 0.75 × 100 = 175. A zero duration skips the
			// loop.
			showCredit = (int)((1-scoreIncreaseTime/fullTime)*(tarNum-initCredit)) + initCredit;
			scoreIncreaseTime -= Time.deltaTime;
			credit.text = showCredit.ToString();

			yield return null;
		}

		// Writes the exact target, which the truncating cast may not have reached, and returns the
		// credit to its resting position.
		credit.text = tarNum.ToString();
		tpCredit.enabled = false;
		tpCredit.transform.localPosition = tpCredit.from;
	}

    private class Building{
        /// <summary>
        /// One expandable product building: its object, product name and id, and up to four
        /// sub-buttons found at btn/sbtn1 to btn/sbtn4.
        /// </summary>
        public GameObject gameObject;
        public string pName;
        public int pid;
        public List<GameObject> buttons = new List<GameObject>();
        public static Building ToBuilding(GameObject go, string productName){
            var bd = new Building();
            bd.pName = productName;
            bd.pid = ConfigData.instance.pidDic[productName];
            bd.gameObject = go;
            // Always adds four entries, null where a child is missing, which is what lets callers
            // index 0 to 3.
            for (int i = 1; i <= 4; i++)
            {
                var btnTmp = GameUtility.FindDeepChild(go, "btn/sbtn" + i);
                bd.buttons.Add(btnTmp == null ? null : btnTmp.gameObject);
            }
            return bd;
        }

        public void Spread(){
            foreach(var b in buttons){
                if (b == null)
                {
                    continue;
                }
                // Colliders are re-enabled, then the alpha tween and first scale tween restart;
                // PlayForward before ResetToBeginning sets the forward direction so the reset goes
                // to the start values.
                b.GetComponent<Collider>().enabled = true;
                var ta = b.GetComponent<TweenAlpha>();
                ta.PlayForward();
                ta.ResetToBeginning();
                ta.PlayForward();
                var ts = b.GetComponents<TweenScale>()[0];
                ts.PlayForward();
                ts.ResetToBeginning();
                ts.PlayForward();
            }   
        }

        public void PullBack(){
            foreach (var b in buttons)
            {
                if (b == null)
                {
                    continue;
                }
                // Sub-buttons stay active so their reversed tweens can play, while disabled
                // colliders keep them from taking clicks while hidden.
                b.SetActive(true);
                b.GetComponent<Collider>().enabled = false;
                var ta = b.GetComponent<TweenAlpha>();
                ta.PlayReverse();
                var ts = b.GetComponents<TweenScale>()[0];
                ts.PlayReverse();
            }
        }

        public void HideButtons(){
            foreach (var b in buttons)
            {
                if (b == null)
                {
                    continue;
                }
                b.SetActive(false);
            }
        }

        //保持按钮角度
        public void KeepBtnEuler()
        {
            // Called through onRotate; null slots are skipped.
            for (int i = 0; i < buttons.Count; i++)
            {
                if (buttons[i] == null) continue;
                buttons[i].transform.eulerAngles = Vector3.zero;
            }
        }
    }
}
