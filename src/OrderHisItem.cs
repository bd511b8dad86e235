/*
 * Displays one order in the order list and routes a tap on it. initData uses the order's first
 * goods entry for the picture, name and price, sets the status badge and card background from
 * orderStatus, and picks the action label. It then stores the data in mData, which Click reads.
 * Click writes the panel to open into the "OrderManagerShowId" PlayerPrefs key, saves it, opens
 * the order manager, and then sends an analytics event. Status values are compared as ints against
 * C_OrderStatus members.
 */
using System.Collections.Generic;
using MisaFen.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityImageLoader;

public class OrderHisItem : ScrollItem
{
    public Text mPayStatues;
    //玩具名称
    public Text mToyName;

    //价格
    public Text mPrices;


    //物流状态
    public Text mLogisticesStatue;

    //玩具的图片
    public RawImage mToyImg;

    //卡片的BG
    public RawImage mItemBg;

    /// <summary>
    /// Receives the status badge texture loaded by SetStatues.
    /// </summary>
    public RawImage mStatueImg;

    /// <summary>
    /// Data of any other type is still stored in mData but changes nothing on screen, and Click
    /// then does nothing for it.
    /// </summary>
    public override void initData<T>(T data)
    {
        if(data is StoreOrderFormDto)
        {
            var storeOrderItemBean = data as StoreOrderFormDto;
            var storeGoodsArry = storeOrderItemBean.myOrderDetailDtos;
            // An order with a null or empty goods list keeps whatever picture, name and price the
            // item already shows.
            if (storeGoodsArry != null && storeGoodsArry.Count > 0)
            {
                // Only the first goods entry is shown, even when an order holds several.
                var storeGoodsBean = storeGoodsArry[0];
                ImageLoader.GetInstance().Display(mToyImg, storeGoodsBean.pic);
                mToyName.text = storeGoodsBean.goodsToyName;
                // The decimal price uses default ToString formatting, so its separator follows the
                // current culture.
                mPrices.text = storeGoodsBean.goodsToyPrice.ToString();
            }
            showPayStatue(storeOrderItemBean.orderStatus);
            // STATUS_1 shows a "go pay" label and STATUS_2 a "fill in address" label. Every other
            // status shows a "view order details" label.
            if (storeOrderItemBean.orderStatus == (int)C_OrderStatus.STATUS_1)
            {
                mLogisticesStatue.text = "去付款";

            }else if (storeOrderItemBean.orderStatus == (int)C_OrderStatus.STATUS_2)
            {
                mLogisticesStatue.text = "去填写地址";
            }
            else
            {
                mLogisticesStatue.text = "查看订单详情";
            }
        }

        // Click works only from this stored value, so it must be set for a tap to do anything.
        mData = data;

    }

    /// <summary>
    /// Each branch saves PlayerPrefs right after setting the key, so the value is written before
    /// the order manager opens.
    /// </summary>
    public void Click()
    {
        if(mData is StoreOrderFormDto)
        {
            var orderItem = mData as StoreOrderFormDto;
            if (orderItem.orderStatus == (int)C_OrderStatus.STATUS_1)
            {
                PlayerPrefs.SetInt("OrderManagerShowId", (int)OrderType.BuyPay);
                PlayerPrefs.Save();
                // Only this branch passes the whole order object; the other branches pass only its
                // orderCode.
                SceneStateCtrl.instance.ShowOrderManager(orderItem);
            }
            else if (orderItem.orderStatus == (int)C_OrderStatus.STATUS_2)
            {
                PlayerPrefs.SetInt("OrderManagerShowId", (int)OrderType.AddressPanel);
                PlayerPrefs.Save();
                SceneStateCtrl.instance.ShowOrderManager(orderItem.orderCode);
            }
            else if(orderItem.orderStatus == (int)C_OrderStatus.STATUS_8|| orderItem.orderStatus == (int)C_OrderStatus.STATUS_9 || orderItem.orderStatus == (int)C_OrderStatus.STATUS_10 ||orderItem.orderStatus == (int)C_OrderStatus.STATUS_11)
            {
                PlayerPrefs.SetInt("OrderManagerShowId", (int)OrderType.CancleOrder);
                PlayerPrefs.Save();
                SceneStateCtrl.instance.ShowOrderManager(orderItem.orderCode);
            }
            else
            {
                PlayerPrefs.SetInt("OrderManagerShowId", (int)OrderType.MyOrder);
                PlayerPrefs.Save();
                SceneStateCtrl.instance.ShowOrderManager(orderItem.orderCode);
            }
            // The analytics event is sent after navigation, for every order handled by the
            // branches above.
            ClickUmeng(orderItem);
        }
    }
    /// <summary>
    /// 点击我的订单统计。
    /// </summary>
    private void ClickUmeng(StoreOrderFormDto data)
    {
        Dictionary<string, object> myInfo = new Dictionary<string, object>();
        switch (data.orderStatus)
        {
            case (int)C_OrderStatus.STATUS_0:
                myInfo.Add("订单状态", "下单失败");
                break;
            case (int)C_OrderStatus.STATUS_1:
                myInfo.Add("订单状态", "待付款");
                break;
            case (int)C_OrderStatus.STATUS_2:
                myInfo.Add("订单状态", "待填写地址");
                break;
            case (int)C_OrderStatus.STATUS_3:
                myInfo.Add("订单状态", "待审核地址");
                break;
            case (int)C_OrderStatus.STATUS_4:
                myInfo.Add("订单状态", "待发货");
                break;
            case (int)C_OrderStatus.STATUS_5:
                myInfo.Add("订单状态", "已发货");
                break;
            case (int)C_OrderStatus.STATUS_6:
                myInfo.Add("订单状态", "已签收");
                break;
            case (int)C_OrderStatus.STATUS_7:
                myInfo.Add("订单状态", "已完成");
                break;
            case (int)C_OrderStatus.STATUS_8:
                myInfo.Add("订单状态", "已取消");
                break;
            case (int)C_OrderStatus.STATUS_9:
                myInfo.Add("订单状态", "已关闭");
                break;
            case (int)C_OrderStatus.STATUS_10:
                myInfo.Add("订单状态", "未发货已退款");
                break;
            case (int)C_OrderStatus.STATUS_11:
                myInfo.Add("订单状态", "发货已退款");
                break;
        }

        myInfo.Add("来源入口", "我的订单");
        UmengConn.UmengMutilStaticstic("Dplus_ClickOrderId", myInfo);
    }

    /// <summary>
    /// Each handled status sets two textures: the badge, through SetStatues, and the card
    /// background. STATUS_0 and STATUS_8 to STATUS_11 get the closed badge and frame, while
    /// STATUS_1 to STATUS_7 use the normal frame. STATUS_3 and STATUS_4 share a badge, as do
    /// STATUS_6 and STATUS_7. An unlisted status leaves both textures as they were.
    /// </summary>
    private void showPayStatue(int statues)
    {
        switch (statues)
        {
            case (int)C_OrderStatus.STATUS_0: SetStatues("UI/MyOrder/user_order_closestate");
                mItemBg.texture = Resources.Load("UI/MyOrder/user_order_closeframe", typeof(Texture)) as Texture;
                break;
            case (int)C_OrderStatus.STATUS_1: SetStatues("UI/MyOrder/user_order_paystate");
                mItemBg.texture = Resources.Load("UI/MyOrder/user_order_frame", typeof(Texture)) as Texture;
                break;
            case (int)C_OrderStatus.STATUS_2: SetStatues("UI/MyOrder/user_order_adressstate");
                mItemBg.texture = Resources.Load("UI/MyOrder/user_order_frame", typeof(Texture)) as Texture;
                break;
            case (int)C_OrderStatus.STATUS_3:  SetStatues("UI/MyOrder/user_order_deliverystate");
                mItemBg.texture = Resources.Load("UI/MyOrder/user_order_frame", typeof(Texture)) as Texture;
                break;
            case (int)C_OrderStatus.STATUS_4: SetStatues("UI/MyOrder/user_order_deliverystate");
                mItemBg.texture = Resources.Load("UI/MyOrder/user_order_frame", typeof(Texture)) as Texture;
                break;
            case (int)C_OrderStatus.STATUS_5: SetStatues("UI/MyOrder/user_order_shouhuostate");
                mItemBg.texture = Resources.Load("UI/MyOrder/user_order_frame", typeof(Texture)) as Texture;
                break;
            case (int)C_OrderStatus.STATUS_6: SetStatues("UI/MyOrder/user_order_qianshoustate");
                mItemBg.texture = Resources.Load("UI/MyOrder/user_order_frame", typeof(Texture)) as Texture;
                break;
            case (int)C_OrderStatus.STATUS_7: SetStatues("UI/MyOrder/user_order_qianshoustate");
                mItemBg.texture = Resources.Load("UI/MyOrder/user_order_frame", typeof(Texture)) as Texture;
                break;
            case (int)C_OrderStatus.STATUS_8:
            case (int)C_OrderStatus.STATUS_9:
            case (int)C_OrderStatus.STATUS_10:
            case (int)C_OrderStatus.STATUS_11:
                SetStatues("UI/MyOrder/user_order_closestate");
                mItemBg.texture = Resources.Load("UI/MyOrder/user_order_closeframe", typeof(Texture)) as Texture;
                break;
        }
    }

    private void SetStatues(string str)
    {
        // Resources.Load returns null for a missing path, and the as-cast keeps it null, so the
        // badge texture then becomes null.
        mStatueImg.texture = Resources.Load(str, typeof(Texture)) as Texture;
    }
}
