/*
 * Shows one order's details and its logistics trace. At Start the order code is taken from a
 * StoreOrderFormDto in the scene data, or else from an earlier SetData call, and the detail is
 * then requested. ShowLogistics fills the trace list and picks a status picture and title from the
 * first entry after reversing the list. ShowOrderDetail then fills in the first item, contact,
 * phone and address. A failed request leaves the screen unchanged, apart from a hint when the user
 * does not exist.
 */
using System.Collections.Generic;
using MisaFen.UI;
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

public class OrderDetailCtr : MonoBehaviour {
    private enum PayStatus{
        orderFailed = 0,
        obligation,    //待付款
        toFillAddress, //待填写地址
        pendingAddress,//待发货
		delivered,//已发货
        shipped,      //运输中
        haveBeenReceived,//已签收
        completed,//订单完成
        cancelled,  //已取消
		closed //已关闭
	}

    private string mOrderCode;
    public Scroller hScroller;

    public Image mStaueImg;
    public Image mToyImage;
    public Text mContact, mPhone, mAddress;
    public Text mToyName, mPrices, mTitle;

    public GameObject mLogisticsPanel, mEmptyLogistics;
    private LogisticsAdapter adapter = new LogisticsAdapter();
	// Use this for initialization
	void Start () {
        // A non-empty order code in the scene data overwrites what SetData stored; any other scene
        // data leaves the stored code in place.
        StoreOrderFormDto orderForm = SceneStateCtrl.instance.getCurrentSceneData() as StoreOrderFormDto;
        if (orderForm != null && !string.IsNullOrEmpty(orderForm.orderCode))
        {
            mOrderCode = orderForm.orderCode;
        }

        InitTitleBar();
        GetOrderDetailData();
	}
    void InitTitleBar() {
        TitleBarCtr.initTitleTab(transform, "订单详情");
        RightTitleBarCtrl.initTitleTab(transform);
    }
	// Update is called once per frame
	void Update () {
		
	}
    void GetOrderDetailData(){
        int userId = PlayerPrefs.GetInt("userId", -1);
        OrderModel.GetOrderDetail(userId, mOrderCode,
        (GetOrderDetailBean data, ErrorBean err) =>
        {
            if (data != null)
            {
                ShowLogistics(data);
            }
            else
            {
                if (err.errorCode == NetworkCode.UserNOtExist)
                {
                    ToolsUtils.ShowHintMessage(err.errMsg);
                }
            }
        });
    }


    void ShowLogistics(GetOrderDetailBean data) {
        // Both hasLogistics and a non-null list are needed to show the trace; otherwise the
        // empty-logistics view is shown, and the order detail is filled in either way.
        if (data.hasLogistics && data.logistics != null)
        {
            mLogisticsPanel.SetActive(true);
            mEmptyLogistics.SetActive(false);
            List<LogisticsTraceDto> traces = data.logistics;
            // Reverse works in place on the list from the response, so afterwards traces[0] is the
            // last entry the server sent, and the status check below uses it.
            traces.Reverse();
            adapter.setData(traces);
            if (hScroller != null)
            {
                hScroller.SetAdapter(adapter);
            }
            if (traces != null)
            {
                LogisticsTraceDto mLogistics = traces[0];
                // The scan type chooses the status sprite; only "发件" and "签收" also set the title,
                // and a type matching none of the four leaves both sprite and title unchanged.
                if ("收件".Equals(mLogistics.scanType))
                {
                    mStaueImg.sprite = Resources.Load("UI/MyOrder/order_address_yunshu", typeof(Sprite)) as Sprite;
                }
                else if ("发件".Equals(mLogistics.scanType))
                {
                    mStaueImg.sprite = Resources.Load("UI/MyOrder/order_address_fahuo", typeof(Sprite)) as Sprite;
                    mTitle.text = "小天马已经出发啦，玩具包裹很快到家";
                }
                else if ("派件".Equals(mLogistics.scanType))
                {
                    mStaueImg.sprite = Resources.Load("UI/MyOrder/order_address_paisong", typeof(Sprite)) as Sprite;
                }
                else if ("签收".Equals(mLogistics.scanType))
                {
                    mStaueImg.sprite = Resources.Load("UI/MyOrder/order_address_qianshou", typeof(Sprite)) as Sprite;
                    mTitle.text = "又有新玩具了，真开心!";
                }
            }
        }
        else
        {
            mLogisticsPanel.SetActive(false);
            mEmptyLogistics.SetActive(true);
        }
        ShowOrderDetail(data);
    }

    void ShowOrderDetail(GetOrderDetailBean data) {
        StoreOrderFormDto mOrderFormDto = data.orderInfo;
        if (mOrderFormDto != null) {
            List<StoreGoodsDto> storeGoods = mOrderFormDto.myOrderDetailDtos;
            // Item fields are filled only when at least one goods line exists; contact, phone and
            // address are filled regardless.
            if (storeGoods != null && storeGoods.Count > 0)
            {
                StoreGoodsDto mGoodsDto = storeGoods[0];
                UnityImageLoader.ImageLoader.GetInstance().Display(mToyImage, mGoodsDto.pic);
                mToyName.text = mGoodsDto.goodsToyName;
                mPrices.text = (mGoodsDto.goodsToyPrice).ToString();
            }
            mContact.text = mOrderFormDto.contact;
            mPhone.text = mOrderFormDto.phone;
            // Province, city, district and detail are joined with no separators; a null part adds
            // nothing to the string.
            mAddress.text = mOrderFormDto.province + mOrderFormDto.city+mOrderFormDto.district+mOrderFormDto.addressDetail;
        }
    }

    /// <summary>
    /// Takes effect only when called before Start, which reads mOrderCode once to make the request,
    /// and only when the scene data carries no order code.
    /// </summary>
    public void SetData(string orderCode) {
        mOrderCode = orderCode;
    }
}
