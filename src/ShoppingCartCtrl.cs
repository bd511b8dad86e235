using AssemblyCSharp;
using MisaFen.UI;
using System.Collections.Generic;
using UnityEngine;

public class OrderParamBean : BaseBean
{
    public int storeGoodsToyId;
    public int goodsAmount;
}

public class PayParamBean : BaseBean
{
    public string appid;
    public string partnerid;
    public string prepayid;
    public string package;
    public string noncestr;
    public string timestamp;
    public string sign;
    public string code_url;
}

public class ShoppingCartCtrl : MonoBehaviour
{
    public Scroller mScroller;
	void Start ()
    {
        TitleBarCtr.initTitleTab(transform, "购物车");
    }
    void Update ()
    {

	}


    /// <summary>
    /// 创建清精灵的订单号
    /// </summary>
    public void CreadOrderCode() {
        OrderParamBean groupBean = new OrderParamBean();
        groupBean.storeGoodsToyId = 1;
        groupBean.goodsAmount = 1;
        List<OrderParamBean> storeGoodsList = new List<OrderParamBean>();
        storeGoodsList.Add(groupBean);

#if UNITY_ANDROID
        PayModel.CreateOrder(100,-1, 0.01M, storeGoodsList, (string orderCode, ErrorBean error) =>
        {
            Debug.Log("orderCode==" + orderCode);
        });
#endif
    }

    /// <summary>
    /// 支付
    /// </summary>
    public void Pay() {
        PayModel.GetWechatPaymentOrder(100, "a2945c4588f34c04a634fa9ecfab809f", "APP", (PayParamBean resultData, ErrorBean error) => {
            if (resultData != null)
            {
                Debug.Log("appid:" + resultData.appid + ",partnerd:" + resultData.partnerid + ",prepayid:" + resultData.prepayid + ",noncestr:" + resultData.noncestr + ",timestamp:" + resultData.timestamp + ",package:" + resultData.package + ",sign:" + resultData.sign);

#if UNITY_ANDROID
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

                jo.Call("payByWx", new object[] { resultData.appid, resultData.partnerid, resultData.prepayid, resultData.noncestr, resultData.timestamp, resultData.package, resultData.sign });
#endif

            }
        });
    }
}
