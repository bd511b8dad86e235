/*
 * Runs the buy-and-pay screen for a single toy. It is given either a goods id, from which it
 * fetches toy details and builds a one-item order list, or an existing unpaid order. On Pay it
 * creates an order if none exists, asks the Android activity whether WeChat is installed, and then
 * requests a WeChat payment order in APP form or in NATIVE form, which is paid by QR code. Answers
 * come back through Unity messages sent by name to this GameObject (CheckWXAppInstalledResult,
 * OnPayResp) and through model callbacks. mOrderCode is the shared state: once it is set, Pay
 * reuses it, payment polling needs it, and a successful payment hands it to the address panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using AssemblyCSharp;

/// <summary>
/// buy pay ctrl.
/// </summary>
public class BuyPayCtrl : MonoBehaviour
{
    public GameObject mAddressPanel, mOrderCancle, mPayforTips;
    int mGoodsId = 0;
    public Text mTotalMoney;
    public Text mToyName;
    public Image mPayforByWX, mToyImage;
    public Button mCancle;

    /// <summary>
    /// Amount shown on screen, sent to order creation and shown in the QR dialog; it comes from the
    /// fetched toy price or from the order passed to SetGoodsId.
    /// </summary>
    private decimal mPrices;
    private List<OrderParamBean> storeGoodsList;
    private string mOrderCode;
    GameObject mDialog;
    /// <summary>
    /// PlayerPrefs key names; PayByWX writes 1 under ShowNoPayDialog when a payment request starts.
    /// </summary>
    public static string ShowNoPayDialog = "showNoPayDialogInMain";
    public static string ShowNoPayDialogTime = "showNoPayDialogInMainTime";
    OrderFlowAdapter adapter = new OrderFlowAdapter();
    private int userId = -1;
    /// <summary>
    /// Guards Pay against repeated taps: it is set on the first accepted tap and cleared one second
    /// after a payment order answer arrives.
    /// </summary>
    bool mShowDialog = false;
    PayforQRCodeDialog mPayforDialog;
    private int child;

    // Use this for initialization
    void Start()
    {
        // Falls back to -1 when no user is stored; CheckPayOrder makes no request for any id below
        // 1.
        userId = PlayerPrefs.GetInt("userId", -1);
        child = 0;
        InitToolBar();
        InitListData();
        // mGoodsId stays 0 unless SetGoodsId received an int, so a screen opened for an existing
        // order keeps the details set by showGoodsInfo and skips this fetch.
        if (mGoodsId > 0)
        {
            GetGoodsDetail();
        }
        // A ParentPay value of 1 selects the parent pay-button sprite and voice prompt; any other
        // value, including the -1 default, selects the child versions. OnPayResp switches this
        // value to 1 after a cancelled payment.
        int parentPay = PlayerPrefs.GetInt("ParentPay", -1);
        if (parentPay == 1)
        {
            mPayforByWX.overrideSprite = Resources.Load("UI/WXPay/order_shoppay_btn", typeof(Sprite)) as Sprite; ;
            SetSounds("Sounds/Pay/PayParent");
        }
        else
        {
            mPayforByWX.overrideSprite = Resources.Load("UI/WXPay/order_shoppays_btn", typeof(Sprite)) as Sprite; ;
            SetSounds("Sounds/Pay/PayChild");
        }

    }

    void InitToolBar()
    {
        TitleBarCtr.initTitleTab(transform, "购买付款");
        RightTitleBarCtrl.initTitleTab(transform);
    }

    void InitListData()
    {
    }

    public void GoodsData()
    {
    }

    void GetGoodsDetail()
    {
        StoreModel.GetToyDetailWithGoodsId(
        mGoodsId,
        (StoreToyDetailBean data, ErrorBean err) =>
        {
            if (data != null)
            {
                ToyDetailDto toyDetailDto = data.detail;
                mToyName.text = toyDetailDto.name + "";
                UnityImageLoader.ImageLoader.GetInstance().Display(mToyImage, toyDetailDto.pics.url + toyDetailDto.pics.def);
                mPrices = toyDetailDto.price;
                mTotalMoney.text = toyDetailDto.price + "";

                // The order is built as a single line for the fetched toy with amount 1; Pay later
                // passes this list together with mPrices to order creation.
                OrderParamBean orderParamBean = new OrderParamBean();
                orderParamBean.storeGoodsToyId = mGoodsId;
                orderParamBean.goodsAmount = 1;
                storeGoodsList = new List<OrderParamBean>();
                storeGoodsList.Add(orderParamBean);
            }
        });

    }

    //	商品价格和id组成的
    void CreadOrderCode(decimal price, List<OrderParamBean> storeGoodsList)
    {
        PayModel.CreateOrder(
        userId, -1, price, storeGoodsList,
        (string orderCode, ErrorBean error) =>
        {
            Debug.Log("订单号：orderCode==" + orderCode);
            // Only a non-null order code continues the flow: it is stored so later taps on Pay
            // skip creation, and then the WeChat check starts.
            if (orderCode != null)
            {
                mOrderCode = orderCode;
                CheckWXAppInstalled();
            }
        });
    }

    void CheckWXAppInstalled()
    {
        // Calls checkHasWX on the current Android activity with this GameObject's name and a
        // method name, so the answer comes back as a Unity message to CheckWXAppInstalledResult;
        // this only works in an Android player whose activity provides that method.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("checkHasWX", gameObject.name, "CheckWXAppInstalledResult");
    }

    public void CheckWXAppInstalledResult(string resultCode)
    {
        Debug.Log("检查是否安装了微信：" + resultCode);
        // "1" means installed and leads to an APP payment; any other string, including an empty
        // one, leads to a NATIVE QR-code payment.
        if ("1".Equals(resultCode))
        {
            Debug.Log("检查是否安装了微信：已安装");
            PayByWX(true);
        }
        else
        {
            PayByWX(false);
            Debug.Log("检查是否安装了微信：未安装");
        }

    }

    public void Pay()
    {

        // 友盟统计
        Dictionary<string, object> paramMap = new Dictionary<string, object>();
        // The analytics event is sent on every tap, before the mShowDialog guard, so taps that the
        // guard blocks are still counted.
        int parentPay = PlayerPrefs.GetInt("ParentPay", -1);
        if (parentPay == 1)
        {
            paramMap.Add("支付用户", "父母");
            UmengConn.UmengMutilStaticstic("Dplus_ClickPayId", paramMap);
        }
        else
        {
            paramMap.Add("支付用户", "儿童");
            UmengConn.UmengMutilStaticstic("Dplus_ClickPayId", paramMap);
        }


        if (mShowDialog)
        {
            return;
        }
        mShowDialog = true;
        // An order code that already exists, whether created earlier or passed in through
        // SetGoodsId, goes straight to the WeChat check; otherwise a new order is created first,
        // and its callback continues to that check.
        if (!string.IsNullOrEmpty(mOrderCode))
        {
            CheckWXAppInstalled();
        }
        else
        {
            CreadOrderCode(mPrices, storeGoodsList);
        }
    }


    void GoToAddressPanel()
    {
        if (mOrderCode != null)
        {
            // The address panel receives the current order code while this screen hides itself;
            // with a null code nothing changes.
            mAddressPanel.SetActive(true);
            mAddressPanel.GetComponent<AddressCtrl>().setOrderCode(mOrderCode);
            this.gameObject.SetActive(false);
        }
    }

    void PayByWX(bool isWXAppInstalled)
    {
        if (mOrderCode == null)
        {
            Debug.Log("订单号为空：orderCode==" + mOrderCode);
        }
        else
        {
            PlayerPrefs.SetInt(ShowNoPayDialog, 1); //支付中，添加标记             

            PayModel.GetWechatPaymentOrder(
            userId, mOrderCode, isWXAppInstalled ? "APP" : "NATIVE",
            (PayParamBean resultData, ErrorBean error) =>
            {
                if (!isWXAppInstalled)
                {
                    // Without the app, the returned code_url is shown in a QR dialog together with
                    // the price, and order-status polling begins at once.
                    mPayforDialog = new PayforQRCodeDialog();
                    mDialog = mPayforDialog.InitDialogAlert(Resources.Load("Prefabs/PayforQRCodeDialog"), resultData.code_url, mPrices + "", "1");
                    CheckPayOrder();
                    StartCoroutine(WaitForSetShowFalse(1f));
                }
                else
                {
                    // With the app, the payment fields are forwarded to the activity's payByWx,
                    // which reports back through OnPayResp on this GameObject; a null result skips
                    // the call.
                    StartCoroutine(WaitForSetShowFalse(1f));
                    if (resultData != null)
                    {
                        Debug.Log("gameObjName===" + gameObject.name);
                        Debug.Log("gameObjName===" + gameObject.name);
                        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                        jo.Call("payByWx", gameObject.name, "OnPayResp", resultData.appid, resultData.partnerid, resultData.prepayid, resultData.noncestr, resultData.timestamp, resultData.package, resultData.sign);
                    }
                }

            });
        }
    }

    IEnumerator WaitForSetShowFalse(float waitTime)
    {
        // Both payment paths pass one second, so Pay is accepted again one second after the
        // payment order answer arrives.
        yield return new WaitForSeconds(waitTime);
        mShowDialog = false;
    }

    void CheckPayOrder()
    {
        // Polls only with a user id of 1 or more and a non-empty order code; otherwise no request
        // is made and the polling chain ends.
        if (userId >= 1 && mOrderCode != null && !string.Empty.Equals(mOrderCode))
        {
            PayModel.CheckPayOrder(
            userId, mOrderCode,
            (bool isPay, ErrorBean error) =>
            {
                // An unpaid answer schedules another check after two seconds, and this repeats
                // until the order is reported paid; the QR dialog is then hidden and the address
                // panel opens.
                if (!isPay)
                {
                    StartCoroutine(WaitForCheckAgain(2f));
                }
                else
                {
                    if (mDialog != null)
                    {
                        mDialog.SetActive(false);                        
                    }
                    this.GoToAddressPanel();
                }
            });
        }
    }
     
    IEnumerator WaitForCheckAgain(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        CheckPayOrder();
    }
    /// <summary>
    /// Accepts three kinds of input. A SceneWarnBean or StoreOrderFormDto carries an existing
    /// order: it sets mOrderCode, shows the first goods line and shows the cancel button. An int is
    /// a goods id: it hides the cancel button and lets Start fetch the details. Any other type
    /// changes nothing.
    /// </summary>
    public void SetGoodsId(object data)
    {
        if (data is SceneWarnBean)
        {
            SceneWarnBean warnBean = (SceneWarnBean)data;
            if (warnBean != null)
            {
                OrderTipsInfo orderInfo = warnBean.orderInfo;
                if (orderInfo != null)
                {
                    mOrderCode = orderInfo.orderCode;
                    // Only the first goods line is shown, so the list must hold at least one item.
                    StoreGoodsDto goods = orderInfo.myOrderDetailDtos[0];
                    showGoodsInfo(goods, orderInfo.totalPrice);
                }
            }
            mCancle.gameObject.SetActive(true);
        }
        else if (data is int)
        {
            mGoodsId = (int)data;
            mCancle.gameObject.SetActive(false);
        }
        else if (data is StoreOrderFormDto)
        {
            StoreOrderFormDto storeOrderFormDto = (StoreOrderFormDto)data;
            if (storeOrderFormDto != null)
            {
                mOrderCode = storeOrderFormDto.orderCode;
                StoreGoodsDto goods = storeOrderFormDto.myOrderDetailDtos[0];
                // Unlike the warning path, which uses the order's totalPrice, this path shows and
                // stores the first item's goodsToyPrice.
                showGoodsInfo(goods, goods.goodsToyPrice);
            }
            mCancle.gameObject.SetActive(true);
        }
    }
    void showGoodsInfo(StoreGoodsDto bean, decimal totalPrice)
    {
        if (bean != null)
        {
            mToyName.text = bean.goodsToyName + "";
            UnityImageLoader.ImageLoader.GetInstance().Display(mToyImage, bean.pic + "");
            mPrices = totalPrice;
            mTotalMoney.text = totalPrice + "";
        }
    }

#region 微信回调

    /// <summary>
    /// 调用微信 支付的方法返回
    /// </summary>
    /// <param name="code">code (0支付成功,-1支付失败,-2取消支付)</param>
    private void OnPayResp(string code)
    {
        Debug.Log("支付结果：" + code);       
        int parentPay = PlayerPrefs.GetInt("ParentPay", -1);
        // The code arrives from the Android side as a string; int.Parse throws on non-numeric
        // text, and values other than 0, -1 and -2 do nothing.
        switch (int.Parse(code))
        {
            // 0 is success: the completion event is logged by payer type and the address panel
            // opens with the order code.
            case 0:
                Dictionary<string, object> paramMap = new Dictionary<string, object>();
                if (parentPay == 1)
                {
                    paramMap.Add("支付用户", "父母");
                    UmengConn.UmengMutilStaticstic("Dplus_PaymentCompletedId", paramMap);
                }
                else
                {
                    paramMap.Add("支付用户", "儿童");
                    UmengConn.UmengMutilStaticstic("Dplus_PaymentCompletedId", paramMap);
                }

                GoToAddressPanel();
                break;
            case -1:
                SetSounds("Sounds/Pay/PayNotSuccess");
                break;
            case -2:
                // On -2 (cancelled), and only when mPayforTips is set, the tips are shown,
                // ParentPay is set to 1 and saved, and the parent button sprite is applied, so the
                // next attempt runs as a parent payment.
                if (mPayforTips != null)
                {
                    mPayforTips.gameObject.SetActive(true);
                    SetSounds("Sounds/Pay/PayNotSuccess");
                    PlayerPrefs.SetInt("ParentPay", 1);
                    PlayerPrefs.Save();
                    mPayforByWX.overrideSprite = Resources.Load("UI/WXPay/order_shoppay_btn", typeof(Sprite)) as Sprite;
                }
                break;
            default:
                break;
        }
    }

#endregion

    void SetSounds(string path)
    {
        AudioClip audio = Resources.Load<AudioClip>(path);
        MusicPlayer.Play(audio, false);
    }

    /// <summary>
    /// 去操作儿童支付的提示
    /// </summary>
    public void HintPayforTips()
    {
        if (mPayforTips != null)
        {
            mPayforTips.gameObject.SetActive(false);
        }
    }

    public void CancleOrder()
    {
        // Reads the stored id again into a local variable that hides the userId field.
        int userId = PlayerPrefs.GetInt("userId", -1);
        OrderModel.CancleOrder(userId, mOrderCode, (cancelled, err) =>
        {
            if (cancelled)
            {
                // On success the cancel panel is shown with the order code while this screen hides
                // itself.
                mOrderCancle.SetActive(true);
                this.gameObject.SetActive(false);
                CloseOrderCtr closeOrder = mOrderCancle.GetComponent<CloseOrderCtr>();
                closeOrder.SetOrderCode(mOrderCode);
            }
            else
            {
                // Only error code 50016003 shows a hint; any other failure leaves the screen
                // unchanged.
                if (err.errorCode == 50016003)
                {
                    ToolsUtils.ShowHintMessage(err.errMsg);
                }
            }
        });
    }
}
