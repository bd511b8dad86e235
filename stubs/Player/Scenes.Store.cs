// The store's scenes (OrderManager, BuyToy, ProductDetail, QRPCodeH5), the prefabs of their lists,
// and the order tab of User Home, wired as the editor would.
using System;
using System.Reflection;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        static bool storeHooked;

        static partial void Store()
        {
            Prefab("Prefabs/ENTToyBuyItem", typeof(ENTToyBuyItem));
            Prefab("Prefabs/ENTToyLastItem", typeof(ENTToyLastItem));
            Prefab("Prefabs/OrderDetailItem", typeof(OrderHisItem));
            Prefab("Prefabs/AddressItem", typeof(AddressItem));
            Prefab("Prefabs/NearAddressItem", typeof(NearAddressItem));
            Prefab("Prefabs/LogisticsItem", typeof(LogisticsItem));
            Prefab("Prefabs/PayforQRCodeDialog", typeof(PayforQRCodeDialog));

            Engine.Scenes["OrderManager"] = OrderManager;
            Engine.Scenes["BuyToy"] = () =>
                Size(Canvas(typeof(ENTBuyToyCtrl), "BuyToyCtrl").GetComponentInChildren<ENTBuyToyCtrl>().scroller, 1600, 540, false);
            Engine.Scenes["ProductDetail"] = () => Canvas(typeof(ProductDetailCtrl));
            Engine.Scenes["QRPCodeH5"] = () => Canvas(typeof(QRPCodeCtrl));

            // User Home is built by other groups; its order tab holds the order list, whoever builds the rest.
            if (!Engine.Scenes.ContainsKey("UserHome"))
                Engine.Scenes["UserHome"] = () => Canvas(typeof(UserHomeCtr));
            // The flag keeps the SceneLoaded handler from being added again if Store runs more
            // than once, which would resize the order list once per added handler.
            if (!storeHooked)
            {
                storeHooked = true;
                Engine.SceneLoaded += scene =>
                {
                    // For any other scene, or when no UserHomeCtr is found, the handler returns
                    // without changing anything.
                    UserHomeCtr home = scene == "UserHome" ? UnityEngine.Object.FindObjectOfType<UserHomeCtr>() : null;
                    if (home == null)
                        return;
                    Size(home.mOrderManagerPn.GetComponent<OrderManageCtrl>().hScroller, 1300, 520, false);
                };
            }
        }

        // OrderManager: OrderControl switches between its five panels, which also point at one another.
        static void OrderManager()
        {
            OrderControl ctrl = Canvas(typeof(OrderControl)).GetComponentInChildren<OrderControl>();
            ctrl.mAddressPanel.name = "AddressPanel";
            BuyPayCtrl pay = ctrl.mBuyPay.AddComponent<BuyPayCtrl>();
            Wire(pay, "mAddressPanel", ctrl.mAddressPanel);
            Wire(pay, "mOrderCancle", ctrl.mCancleOrderPanel);
            pay.mPayforTips.SetActive(false);
            AddressCtrl address = ctrl.mAddressPanel.AddComponent<AddressCtrl>();
            Wire(address, "mOrderSuccessPanel", ctrl.mBuySuccess);
            AddressPicker picker = address.mAreaPanel.AddComponent<AddressPicker>();
            foreach (MisaFen.UI.Scroller list in new[] { picker.mProvinceScroller, picker.mCityScroller, picker.mAreaScroller })
                Size(list, 271, 300, true);
            Size(address.hScroller, 476, 300, true);
            address.hScroller.transform.SetParent(address.mAddressScroll.transform, false);
            address.mAreaPanel.SetActive(false);
            address.mAddressScroll.SetActive(false);
            Wire(ctrl.mBuySuccess.AddComponent<BuySuccessCtr>(), "orderDetail", ctrl.mOrderDetail);
            OrderDetailCtr detail = ctrl.mOrderDetail.AddComponent<OrderDetailCtr>();
            Size(detail.hScroller, 744, 400, true);
            detail.hScroller.transform.SetParent(detail.mLogisticsPanel.transform, false);
            ctrl.mCancleOrderPanel.AddComponent<CloseOrderCtr>();
            foreach (GameObject panel in new[] { ctrl.mBuyPay, ctrl.mAddressPanel, ctrl.mBuySuccess, ctrl.mOrderDetail, ctrl.mCancleOrderPanel })
                panel.SetActive(false);
        }

        // A list's viewport and direction, as laid out in the scene.
        static void Size(MisaFen.UI.Scroller list, float width, float height, bool vertical)
        {
            list._direction = vertical ? MisaFen.UI.Scroller.Arrangement.Vertical : MisaFen.UI.Scroller.Arrangement.Horizontal;
            list.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        }
    }
}
