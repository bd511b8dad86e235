/*
 * Drives the QR scan screen. On start it reads one-shot PlayerPrefs flags, then either re-scans a
 * saved code through Scan or asks the current Android activity to open its native scanner in
 * "closeAR" or "openAR" mode. Native code answers through RecieveScanContentFromNative with QR
 * text, which goes to the server and then to SolveScanResult, or through RecieveToyImageFromNative
 * with a base64 photo, which is uploaded for AR recognition. m_resultBean keeps the last returned
 * result so the button handlers can use its code, ids and picture. Paths that stay on this screen
 * reopen the scanner through showNativeScan and reset time.
 */
using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityImageLoader;
using DG.Tweening;

using AssemblyCSharp;
using LitJson;

public class QRCodeManager : MonoBehaviour
{

    /// <summary>
    /// Values of QRScanBean.type that SolveScanResult switches on; any other value matches no case,
    /// so only the analytics event is sent, with no attributes.
    /// </summary>
    private const int SCAN_UNKNOW_CONTENT = -1;
    private const int SCAN_P_CODE = 1;
    private const int SCAN_T_CODE = 2;
    private const int SCAN_TOP_V_CODE = 3;
    private const int SCAN_BOTTON_V_CODE = 4;
    private const int SCAN_OLD_PRODUCT_CODE = 5;

    public Image ActiveToyImage;
    public Image ActiveResultImage;
    public Image ActiveSuccessImage;

    public Canvas m_CanvasIOS;
    public Canvas Active_Toy_Canvas;
    public Canvas VTop_Canvas;
    public Canvas VBottom_Canvas;
    public Canvas Active_Success_Canvas;
	public Canvas Active_Result_Canvas;

	public Canvas Toy_Recongnition_Canvas;

    /// <summary>
    /// Set by Scan only when a response carries a result, so it keeps the last non-null result
    /// across scans; the T-code handlers and the buttons read it.
    /// </summary>
    private QRCodeResultBean m_resultBean = null;
    public Text QueryText;

    public Text ResultText;

    /// <summary>
    /// The CompleteInfoAlert instance created by ActiveToyButtonClick; CloseAlert destroys it.
    /// </summary>
    private GameObject m_infoAlert;

    /// <summary>
    /// "__Internal" binds these entry points to native code linked into the app binary, as Unity
    /// does for iOS plugins; each call takes the receiving GameObject name and the callback method
    /// name.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void showNativeScanView(string gameObject, string callBackMethod);
    [DllImport("__Internal")]
    private static extern void takePicture(string gameObject, string callBackMethod);

	/// <summary>
	/// Seconds accumulated each frame in Update; set back to 0 each time the scanner is reopened or
	/// a dialog is shown.
	/// </summary>
	private float time;

	private bool ARMode;
    private bool isDoingAR;

	/// <summary>
	/// True while a Scan request is pending; RecieveToyImageFromNative drops photos during that
	/// time so a QR lookup and an AR upload never run together.
	/// </summary>
	private bool isDoingQR;

    //从MainScene启动AR模式时， 切换到扫描界面默认打开AR摄像头
	//除此之外，其他任何情况传入参数"closeAR"，使摄像头仅扫描二维码
	private bool mCloseAR;

    /// <summary>
    /// Set when the GotoScanFromAccount flag was 1; BackNextScene then pops to main instead of
    /// going back one scene.
    /// </summary>
    private bool isFromAccountScene;

    /// <summary>
    /// Each PlayerPrefs flag read here is reset to 0 right after reading, so it only affects this
    /// one visit to the scene.
    /// </summary>
    void Start()
    {
        // For example, KeyEnableQRScanOnly = 1 opens the native scanner in "closeAR" mode for this
        // visit only.
        if(PlayerPrefs.GetInt("KeyEnableQRScanOnly") == 1)
        {
            mCloseAR = true;
            PlayerPrefs.SetInt("KeyEnableQRScanOnly", 0);
        }

        int isFromAccountScene = PlayerPrefs.GetInt ("GotoScanFromAccount");
        if (isFromAccountScene == 1) 
        {
            this.isFromAccountScene = true;
            mCloseAR = true;
            PlayerPrefs.SetInt ("GotoScanFromAccount", 0);
        }


        // When this flag is 1, the stored content is scanned directly and the native scanner is
        // not opened; ActiveToyButtonClick stores the toy code under the same
        // KeyScanQRCodeConetent key.
        int needReset = PlayerPrefs.GetInt("KeyScanSceneNeedReset");
        PlayerPrefs.SetInt("KeyScanSceneNeedReset", 0);

        string scanContent = PlayerPrefs.GetString ("KeyScanQRCodeConetent");


        if (needReset == 1) 
        {
            mCloseAR = true;
            Scan(scanContent);
        }

        if (needReset != 1)
        {
            // Calls ShowScanActivity on the current Unity Android activity with the mode string,
            // the same call showNativeScan makes.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			string mod = mCloseAR ? "closeAR" : "openAR";
            jo.Call("ShowScanActivity", mod);
        }
    }


	void Update()
	{
		time += Time.deltaTime;
	}

    /// <summary>
    /// Called by native code with the decoded QR text; null or empty text is ignored and nothing
    /// else happens.
    /// </summary>
    public void RecieveScanContentFromNative(string qrCode)
    {
        
        if(!string.IsNullOrEmpty(qrCode))
            this.Scan(qrCode);
    }

	/// <summary>
	/// Decodes the base64 photo and uploads it for recognition unless a QR lookup is pending.
	/// </summary>
	public void RecieveToyImageFromNative(string bytesString){
		if (isDoingQR == true) {
			return;
		}

		// The recognition overlay stays up until the upload callback hides it or the scene
		// changes.
		Toy_Recongnition_Canvas.gameObject.SetActive (true);

		byte[] data  = Convert.FromBase64String (bytesString);



        QRScanModel.UploadARImage(data, (ARListBean<ARResultBean> listBean,
                                         string dataString,
                                         ErrorBean errorBean)=> {

            // There are three outcomes. A forced stop shows ARError over m_CanvasIOS with a retry
            // button. A non-empty list stores the first match's ids and the full response, then
            // pops to main. An empty list or an error hides the overlay and reopens the scanner.
            isDoingAR = false;
            if(errorBean == null){
                if(listBean.isForceStop){

                    GameObject prefab = Resources.Load("Prefabs/ARError") as GameObject;
                    GameObject go = Instantiate(prefab);
                    Transform tf = go.transform;
                    ARError error = go.GetComponent<ARError>();

                    error.action = (Button bt) => {

                        Debug.Log("继续尝试");
                        Destroy(go);
                        Toy_Recongnition_Canvas.gameObject.SetActive(false);
                        showNativeScan();

                        time = 0;

                    };

                    // LoadImage resizes the texture to the decoded image, and the sprite takes the
                    // 299×299 area from its bottom-left corner.
                    Texture2D texture = new Texture2D(Screen.width, Screen.height);
                    texture.LoadImage(data);

                    error.SetImage(Sprite.Create(texture, new Rect(0.0f, 0.0f, 299, 299), new Vector2(0.5f, 0.5f)));

                    tf.SetParent(m_CanvasIOS.gameObject.transform);
                    tf.localPosition = Vector3.zero;
                    tf.localScale = Vector3.one;

                    // The AR-mode flag is set on this forced-stop path as well as on a successful
                    // match.
                    PlayerPrefs.SetInt("KeyMainStartARMode", 1);

                }else if(listBean.list.Count > 0){

                    UmengConn.UmengSingleStatistic("Dplus_ARScanId");

                    ARResultBean resultBean = listBean.list[0];

                    PlayerPrefs.SetInt("KeyMainStartARMode", 1);
                    PlayerPrefs.SetInt("KeyIPId", resultBean.productId);
                    PlayerPrefs.SetInt("KeySkuId", resultBean.goodsId);
                    PlayerPrefs.SetString("KeyMainARListBean", dataString);

                    SceneStateCtrl.instance.PopToMain();

                    UmengConn.UmengSingleStatistic("Dplus_ARScanId");

                }else{
					Toy_Recongnition_Canvas.gameObject.SetActive(false);
                    showNativeScan();

					time = 0;
                }

            }else{
				Toy_Recongnition_Canvas.gameObject.SetActive(false);
                showNativeScan();

				time = 0;
            }

        });

        // This runs right after the upload starts, not in its callback, so photo.jpg in the
        // persistent data path is overwritten on every accepted photo.
        File.WriteAllBytes(Application.persistentDataPath + "/photo.jpg", data);
    }


    /// <summary>
    /// Reopens the native scanner, using mCloseAR to choose the mode.
    /// </summary>
    void showNativeScan()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		string mod = mCloseAR ? "closeAR" : "openAR";
        jo.Call("ShowScanActivity", mod);
    }

    /// <summary>
    /// isDoingQR covers the request. Null data reopens the scanner; otherwise the result, when
    /// present, is cached in m_resultBean before dispatch.
    /// </summary>
    public void Scan(string content)
    {

		isDoingQR = true;
		QRScanModel.Scan(content, (QRScanBean data, ErrorBean err) => {
			isDoingQR = false;
			if (data != null) {

				if(data.result != null){
					m_resultBean = data.result;
				}

				this.SolveScanResult(data);

			}else{
				showNativeScan();

				time = 0;
			}

		});


	}

    /// <summary>
    /// dic collects analytics attributes: the code kind and, where the result carries one, the
    /// product or goods name; a T code that fails validation adds none.
    /// </summary>
    void SolveScanResult(QRScanBean data)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        switch (data.type)
        {
            case SCAN_UNKNOW_CONTENT:
                //unKown type
                DisableAllCanvansGameObject();
                m_CanvasIOS.gameObject.SetActive(true);
                // For unknown content every canvas is hidden except m_CanvasIOS, which hosts the
                // dialog; closing the dialog reopens the scanner through OnCloseDialog.
                DialogAlert.Show(Resources.Load("Prefabs/SingleBtnDialog"), "请扫描玩具相关的二维码", this.OnCloseDialog);
                time = 0;
                isDoingQR = false;
                break;
            case SCAN_P_CODE:
                dic.Add("二维码码类型", "P码");
                dic.Add("P码产品", data.result.productName);
                SolvePCode(data);
                break;
            case SCAN_T_CODE:
                if (data.result.isValidate)
                {
                    dic.Add("二维码码类型", data.result.activate ? "T码-已绑定玩具" : "T码-新玩具");
                    dic.Add("T码商品", data.result.goodsName);
                }
                SolveTCode(data);
                break;
            case SCAN_TOP_V_CODE:
                dic.Add("二维码码类型", "上层V码");
                SolveTopVCode(data);
                break;
            case SCAN_BOTTON_V_CODE:
                dic.Add("二维码码类型", "下层V码");
                SolveBottonVCode(data);
                break;
            case SCAN_OLD_PRODUCT_CODE:
                dic.Add("二维码码类型", "其他二维码");
                SolveOldCode(data);
                break;
        }
        UmengConn.UmengMutilStaticstic("Dplus_SweepCodeId", dic);
    }

    private void OnCloseDialog()
    {
        showNativeScan();
    }

    void SolveOldCode(QRScanBean data)
    {
        if (data != null && data.result != null)
        {
            // A null or empty url falls back to a fixed address; either way the page opens in the
            // web view scene.
            string url = string.IsNullOrEmpty(data.result.url) ? "http://www.toyportal.example" : data.result.url;
            SceneStateCtrl.instance.ShowQRPCodeScene(url);
        }
    }

    void SolveBottonVCode(QRScanBean data)
    {
        DisableAllCanvansGameObject();
        VBottom_Canvas.gameObject.SetActive(true);

        // firstTime is divided by 1000 and truncated before formatting, so 1500000000000 is passed
        // as 1500000000.
        string theTime = TimeTransform.ToStringTime((long)(data.result.firstTime / 1000.0));

        QueryText.text = "该防伪码已经被查询过了，第一次查询的时间是" + theTime + "\n如果你首次查询时间与上述时间不符，请留意该产品可能是假冒产品";
    }

    void SolveTopVCode(QRScanBean data)
    {
        DisableAllCanvansGameObject();
        VTop_Canvas.gameObject.SetActive(true);
    }

    /// <summary>
    /// Invalid codes show a dialog and reopen the scanner on close. Codes activated by another user
    /// show the owner's nickname and picture. The current user's own code goes to main if
    /// hasBundle, else to the "LoginedSelect" account page. Codes not yet activated show the
    /// activation canvas.
    /// </summary>
    void SolveTCode(QRScanBean data)
    {
        if (!data.result.isValidate)
        {
            m_CanvasIOS.gameObject.SetActive(true);
            DialogAlert.Show(Resources.Load("Prefabs/SingleBtnDialog"), "二维码不合法", this.OnCloseDialog);
            isDoingQR = false;
            this.time = 0;
        }
        else
        {
            DisableAllCanvansGameObject();
            if (data.result.activate)
            {

                // The stored userId defaults to -1 when absent and is compared with the owner id
                // from the result.
                if (data.result.userId != PlayerPrefs.GetInt("userId", -1))
                {
                    this.Active_Result_Canvas.gameObject.SetActive(true);
                    // m_resultBean was set by Scan from this same response just before dispatch.
                    string nickName = m_resultBean.nickName;
                    ResultText.text = "<color=white>该物品已经被激活, 它</color>" +
                        "\n<color=white>属于【" + nickName + "】</color>" +
                        " \n<color=white>你可以直接在小天马</color>" +
                        "\n<color=white>这里买回家哦!</color>";
                    ImageLoader.GetInstance().Display(ActiveResultImage, m_resultBean.pic);
                }
                else
                {
                    if (data.result.hasBundle)
                    {
                        this.GoBackMainScene();
                    }
                    else
                    {

                        SceneStateCtrl.instance.ShowAccountManagerScene("LoginedSelect");
                    }
                }
            }
            else
            {
                //未激活
                this.Active_Toy_Canvas.gameObject.SetActive(true);
                ImageLoader.GetInstance().Display(ActiveToyImage, m_resultBean.pic);
            }

        }


    }

	/// <summary>
	/// Stores the product id only when a result came back, then returns to main in every case.
	/// </summary>
	void SolvePCode(QRScanBean data){
		if (data.result != null) {

            PlayerPrefs.SetInt("KeyIPId", data.result.productId);
		}
        SceneStateCtrl.instance.PopToMain();
	}


    /// <summary>
    /// Writes the ids only when a result is cached; PopToMain runs either way.
    /// </summary>
    public void GoBackMainScene()
    {
        if (this.m_resultBean != null)
        {
            PlayerPrefs.SetInt("KeyIPId", m_resultBean.productId);
            PlayerPrefs.SetInt("KeySkuId", m_resultBean.goodsId);
        }
        SceneStateCtrl.instance.PopToMain();                        
    }

    public void BackNextScene()
    {
        if (isFromAccountScene) 
        {
            SceneStateCtrl.instance.PopToMain ();
        } 
        else 
        {
            SceneStateCtrl.instance.Back (null);
        }

    }

    /// <summary>
    /// Hides every canvas, including m_CanvasIOS and the recognition overlay; handlers call this
    /// first and then enable the one canvas they need.
    /// </summary>
    void DisableAllCanvansGameObject()
    {
        this.Active_Toy_Canvas.gameObject.SetActive(false);
        this.VTop_Canvas.gameObject.SetActive(false);
        this.VBottom_Canvas.gameObject.SetActive(false);
        this.Active_Success_Canvas.gameObject.SetActive(false);
		this.Active_Result_Canvas.gameObject.SetActive(false);
        this.m_CanvasIOS.gameObject.SetActive(false);
		this.Toy_Recongnition_Canvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// Official users activate at once with the cached code, and the success canvas replaces the
    /// activation canvas only when no error comes back. Other users have the code saved under
    /// KeyScanQRCodeConetent and get the CompleteInfoAlert over the activation canvas.
    /// </summary>
    public void ActiveToyButtonClick()
    {
        int userId = PlayerPrefs.GetInt("userId");
        UserInfo userInfo = AccountManager.Instance.userInfo;
        if (userInfo.isOfficial)
        {
            QRScanModel.ActiveToy(m_resultBean.code, userId, (bool result, int propertyId, ErrorBean bean) =>
                   {
                       if (bean == null)
                       {
                           Active_Toy_Canvas.gameObject.SetActive(false);
                           Active_Success_Canvas.gameObject.SetActive(true);
                           ImageLoader.GetInstance().Display(ActiveSuccessImage, m_resultBean.pic);
                       }
                   });

        }
        else
        {
            PlayerPrefs.SetString("KeyScanQRCodeConetent", m_resultBean.code);

            UnityEngine.Object prefab  = Resources.Load("Prefabs/CompleteInfoAlert");
            this.m_infoAlert = Instantiate(prefab) as GameObject;

            Transform tf = this.m_infoAlert.transform;
            tf.SetParent(Active_Toy_Canvas.gameObject.transform);

            tf.localPosition = Vector3.zero;
            // The alert starts at scale 0 with zero sizeDelta, then the tween grows it to full
            // scale over 0.5 seconds.
            tf.localScale = Vector3.zero;
            tf.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

            tf.DOScale(new Vector3(1, 1, 1), 0.5f).SetLoops(1, LoopType.Yoyo);
        }
    }

    public void BuyButtonClick()
    {
		Dictionary<string,object> dic = new Dictionary<string,object>();
		dic.Add("来源入口", "扫T码");
		UmengConn.UmengMutilStaticstic("Dplus_ClickToyDetailsId",dic);

        // The order screen type is saved before ShowOrderManager is called with the cached toy id.
        PlayerPrefs.SetInt("OrderManagerShowId", (int)OrderType.BuyPay);
        PlayerPrefs.Save();
        SceneStateCtrl.instance.ShowOrderManager(this.m_resultBean.toyId);
    }

    /// <summary>
    /// Clears the shown result and reopens the scanner for another code.
    /// </summary>
    public void NextButtonClick()
    {
        this.DisableAllCanvansGameObject();
        this.showNativeScan();
    }

    public void CompleteInfoClick()
    {
        // Saves RegistOrComplete = 2 before opening the account scene in its complete-info mode.
        PlayerPrefs.SetInt("RegistOrComplete", 2);
        PlayerPrefs.Save();
        SceneStateCtrl.instance.ShowAccountManagerScene("CompleteAccountInfo_QRScanScene");
    }

    public void LoginClick()
    {
        SceneStateCtrl.instance.ShowAccountManagerScene("LoginOtherAccount_QRScanScene");
    }

    public void CloseAlert()
    {
        DestroyObject(this.m_infoAlert);
    }
}
