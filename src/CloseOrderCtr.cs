/*
 * Shows the detail of a cancelled order. SetOrderCode stores the code, and Start then fetches that
 * order and fills in the first item's price, picture and name. The code has to be set before this
 * object's Start runs, because the request is made only once, from Start.
 */
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

public class CloseOrderCtr : MonoBehaviour {
    public Image mToyHead;
    public Text mToyName, mPrice;
    private string mOrderCode;

    public void SetOrderCode(string orderCode) {
        mOrderCode = orderCode;
    }
	// Use this for initialization
	void Start () {
        InitTitleBar();
        GetCancleOrder();
	}
    void InitTitleBar()
    {
        TitleBarCtr.initTitleTab(transform, "订单详情");
        RightTitleBarCtrl.initTitleTab(transform);
    }
    void GetCancleOrder()
    {
        int userId = PlayerPrefs.GetInt("userId", -1);
        OrderModel.GetOrderDetail(userId, mOrderCode,
                (GetOrderDetailBean bean, ErrorBean err) =>
                {
                    if (bean != null)
                    {
                        // Only the first goods line is shown; when orderInfo or its list is
                        // missing, the fields keep whatever they held.
                        if (bean.orderInfo != null && bean.orderInfo.myOrderDetailDtos != null)
                        {
                            StoreGoodsDto goods = bean.orderInfo.myOrderDetailDtos[0];
                            mPrice.text = goods.goodsToyPrice + "";
                            UnityImageLoader.ImageLoader.GetInstance().Display(mToyHead, goods.pic);
                            mToyName.text = goods.goodsToyName + "";
                        }
                    }
                    else
                    {
                        // On failure only the user-does-not-exist code shows a hint; other errors
                        // leave the screen unchanged.
                        if (err.errorCode == NetworkCode.UserNOtExist)
                        {
                            ToolsUtils.ShowHintMessage(err.errMsg);
                        }
                    }
                });
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
