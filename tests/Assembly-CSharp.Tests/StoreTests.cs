// The store: Main's SKU bar and buy button, the BuyToy and ProductDetail scenes, the OrderManager panels (pay,
// address, success, detail, cancelled), my orders in User Home and the scanned page; against the server stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class StoreTests
    {
        /// <summary>
        /// Root path of the pay panel; the pay-panel lookups below append a child name to it, so it
        /// must keep its trailing slash. Where a test needs the panel object itself, it calls
        /// TrimEnd('/') on it.
        /// </summary>
        const string Pay = "Canvas/OrderControl/mBuyPay/";
        const string Addr = "Canvas/OrderControl/AddressPanel/";
        const string Detail = "Canvas/OrderControl/mOrderDetail/";

        /// <summary>
        /// Returns null when nothing active is found at the path. Otherwise it reads the label's
        /// text, and falls back to an InputField when the object has no Text component. Callers can
        /// therefore compare either kind of field with the same helper.
        /// </summary>
        static string TextOf(string path)
        {
            GameObject go = GameObject.Find(path);
            return go == null ? null : go.GetComponents<Text>().Length > 0 ? go.GetComponent<Text>().text : go.GetComponent<InputField>().text;
        }

        /// <summary>
        /// GameObject.Find returns only active objects, so this reports whether the object is
        /// currently shown, not whether it exists in the scene.
        /// </summary>
        static bool Active(string path)
        {
            return GameObject.Find(path) != null;
        }

        static void Do(string command)
        {
            // Each command is a string such as "send <object> <method> [arg]", "type <field>
            // <text>" or "tap <object>", run through Player.Commands.
            Player.Commands.Run(command);
        }

        static bool Wait(Func<bool> condition)
        {
            // Passes the condition to Engine.RunUntil with 20f as the limit. Every caller wraps
            // the result in Assert.True, so a condition that never holds fails the test instead of
            // hanging it.
            return Engine.RunUntil(condition, 20f);
        }

        static int UserId
        {
            // Reads the signed-in user's id from the "userId" preference, so it is only meaningful
            // after App.StartSignedIn.
            get { return PlayerPrefs.GetInt("userId"); }
        }

        static Server.Order Order(string code)
        {
            return App.Server.Orders.First(o => o.OrderCode == code);
        }

        static bool Hinted(string hint)
        {
            // A hint counts only if some DialogAlert's content text equals it exactly; a partial
            // match does not count.
            return UnityEngine.Object.FindObjectsOfType<DialogAlert>().Any(d => d.texContent.text == hint);
        }

        // A signed-in device whose next scene is opened as the app opens it, with its data.
        static void Open(Action show, string scene)
        {
            App.StartSignedIn("Main");
            show();
            Assert.True(Wait(() => Engine.ActiveScene == scene));
        }

        static string NewOrder(int toyId = 501)
        {
            // The code starts as null and is set only by the CreateOrder callback, so waiting for
            // non-null means waiting for the server reply.
            string code = null;
            // Creates an unpaid order for one unit of a single toy, passing -1 and 0m for the two
            // middle arguments. Later tests read status 1 for such an order.
            PayModel.CreateOrder(UserId, -1, 0m, new List<OrderParamBean> { new OrderParamBean { storeGoodsToyId = toyId, goodsAmount = 1 } }, (c, e) => code = c);
            Assert.True(Wait(() => code != null));
            return code;
        }

        static void OpenPanel(int showId, object data)
        {
            // The preference is set before ShowOrderManager because the OrderManager scene picks
            // its panel from it. In these tests 0 is pay, 1 is address, 2 is success, 3 is detail,
            // and 4 is the value read after opening a cancelled order.
            PlayerPrefs.SetInt("OrderManagerShowId", showId);
            SceneStateCtrl.instance.ShowOrderManager(data);
            Assert.True(Wait(() => Engine.ActiveScene == "OrderManager"));
        }

        static void BuyToy(int toyId)
        {
            // Opens the pay panel (show id 0) for a toy id rather than an existing order, which is
            // the fresh-purchase path.
            Open(() => { PlayerPrefs.SetInt("OrderManagerShowId", 0); SceneStateCtrl.instance.ShowOrderManager(toyId); }, "OrderManager");
            // The total-money field is empty until the toy's price arrives, so a non-empty total
            // marks the pay panel as loaded.
            Assert.True(Wait(() => !string.IsNullOrEmpty(TextOf(Pay + "mTotalMoney"))));
        }

        [Fact]
        public void SkuBarPicksASkuOpensAndBuysIt()
        {
            App.StartSignedIn("Main");
            // On start, the Main scene stores the first SKU, 1001, under KeySkuId. Waiting for it
            // ensures the SKU bar has been filled before any click.
            Assert.True(Wait(() => PlayerPrefs.GetInt("KeySkuId", -1) == 1001));
            const string bar = "Canvas/MainPageCtr/mSKUListCtrl/";
            Assert.Equal("小天马·粉精灵", TextOf(bar + "mScroller/_content/Item01/nameTitle"));
            // Clicking the second item makes 1002 the selected SKU and shows its name in the
            // selected-SKU slot.
            Do("send " + bar + "mScroller/_content/Item01 OnClick");
            Assert.Equal("小天马·粉精灵", TextOf(bar + "mSelectedSkuName"));
            Assert.Equal(1002, PlayerPrefs.GetInt("KeySkuId"));
            Assert.True(Wait(() => Active(bar + "mBuyBt")));

            // Tapping the selected SKU hides the buy button at once, but the selected-SKU group
            // only after some frames, hence the wait on the second check only.
            Do("send mSKUListCtrl clickSelecteSku");
            Assert.False(Active(bar + "mBuyBt"));
            Assert.True(Wait(() => !Active(bar + "mSelectedSkuGo")));

            // BuyProduct opens the pay panel for the selected SKU's toy. No cancel button is
            // shown, because there is no existing order to cancel yet.
            Do("send MainPageCtr BuyProduct");
            Assert.True(Wait(() => Engine.ActiveScene == "OrderManager" && TextOf(Pay + "mToyName") == "小天马·粉精灵公仔"));
            Assert.False(Active(Pay + "mCancle"));
        }

        [Fact]
        public void BuyToyListsTheIpsToysAndBuysFromACard()
        {
            // The sub dictionary is the IP and SKU choice passed as "data", with "type" 3. After
            // loading, ENTZoneIndex holds 3.
            var sub = new Dictionary<string, object> { ["ipId"] = 2, ["ipName"] = "烈焰陀螺", ["skuId"] = 0, ["skuName"] = "" };
            Open(() => SceneStateCtrl.instance.ShowBuyToy(new Dictionary<string, object> { ["data"] = sub, ["type"] = 3 }), "BuyToy");
            // For this IP the list has two buyable cards and one trailing "last" card, and the
            // placeholder image is hidden because the list is not empty.
            Assert.True(Wait(() => UnityEngine.Object.FindObjectsOfType<ENTToyLastItem>().Length == 1));
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<ENTToyBuyItem>().Length);
            Assert.False(Active("Canvas/BuyToyCtrl/mPlaceholderImage"));
            Assert.Equal(3, PlayerPrefs.GetInt("ENTZoneIndex"));

            // Clicking the second card carries that card's toy id, 504, as the OrderManager scene
            // data.
            Do("send Canvas/BuyToyCtrl/scroller/_content/Item01 Click");
            Assert.True(Wait(() => Engine.ActiveScene == "OrderManager" && TextOf(Pay + "mToyName") == "寒冰陀螺套装"));
            Assert.Equal(504, SceneStateCtrl.instance.getCurrentSceneData());
        }

        [Fact]
        public void BuyToyMoreGoesToTheZonesToyTab()
        {
            var sub = new Dictionary<string, object> { ["ipId"] = 1, ["skuId"] = 1001 };
            Open(() => SceneStateCtrl.instance.ShowBuyToy(new Dictionary<string, object> { ["data"] = sub, ["type"] = 3 }), "BuyToy");
            Assert.True(Wait(() => UnityEngine.Object.FindObjectsOfType<ENTToyLastItem>().Length == 1));
            // ENTZoneIndex is reset to 0 first, so reading 3 afterwards proves the click wrote it
            // rather than the earlier load.
            PlayerPrefs.SetInt("ENTZoneIndex", 0);
            // With ipId 1, the second card leads to the ENTZone scene instead of a purchase.
            Do("send Canvas/BuyToyCtrl/scroller/_content/Item01 Click");
            Assert.True(Wait(() => Engine.ActiveScene == "ENTZone"));
            Assert.Equal(3, PlayerPrefs.GetInt("ENTZoneIndex"));
        }

        [Fact]
        public void ProductDetailShowsTheToyAndItsPageSwitchesToysAndBuys()
        {
            var sub = new Dictionary<string, object> { ["ipId"] = 1, ["skuId"] = 1001 };
            Open(() => SceneStateCtrl.instance.ShowBuyToy(new Dictionary<string, object> { ["data"] = sub, ["type"] = 3 }), "BuyToy");
            Assert.True(Wait(() => GameObject.Find("Canvas/BuyToyCtrl/scroller/_content/Item00") != null));
            // IconClick on the first card opens ProductDetail for toy 501, whose price label reads
            // "59.9元".
            Do("send Canvas/BuyToyCtrl/scroller/_content/Item00 IconClick");
            Assert.True(Wait(() => Engine.ActiveScene == "ProductDetail" && TextOf("Canvas/ProductDetailCtrl/mPriceText") == "59.9元"));
            // The web view URL is the server base URL plus getToyDetailById with the toy id. The
            // test also checks that the Android plugin received a setInsets call with these exact
            // numbers.
            Assert.EndsWith("/web/toy/getToyDetailById?toyId=501", UniWebView.LastUrl);
            Assert.StartsWith(App.Server.Url, UniWebView.LastUrl);
            Assert.Contains(AndroidJavaObject.Calls, c => c.StartsWith("uniwebview.WebViewPlugin.setInsets(WebView, 1930, 10, 165, 30)"));

            // A buyToy message from the page switches the scene to toy 503. This reloads the URL
            // with toyId=503 and updates the price label to "89.0元".
            Do("send WebView ReceivedMessage misafen://buyToy?goodId=503");
            Assert.True(Wait(() => TextOf("Canvas/ProductDetailCtrl/mPriceText") == "89.0元"));
            Assert.EndsWith("toyId=503", UniWebView.LastUrl);

            // BuyButtonClick consumes the productDetailToySkuName preference and deletes it, so
            // the key is absent once the pay panel shows.
            PlayerPrefs.SetString("productDetailToySkuName", "烈焰陀螺");
            Do("send ProductDetailCtrl BuyButtonClick");
            Assert.True(Wait(() => Engine.ActiveScene == "OrderManager" && TextOf(Pay + "mToyName") == "烈焰陀螺套装"));
            Assert.False(PlayerPrefs.HasKey("productDetailToySkuName"));
        }

        [Fact]
        public void ProductDetailMoreLinkGoesToTheZone()
        {
            Open(() => SceneStateCtrl.instance.ShowProductDetail(502), "ProductDetail");
            Assert.True(Wait(() => UniWebView.LastUrl.EndsWith("toyId=502")));
            // The page's moreButtonClick message goes to ENTZone with zone index 3, the same zone
            // index the BuyToy list sets.
            Do("send WebView ReceivedMessage misafen://moreButtonClick");
            Assert.True(Wait(() => Engine.ActiveScene == "ENTZone"));
            Assert.Equal(3, PlayerPrefs.GetInt("ENTZoneIndex"));
        }

        [Fact]
        public void PayWithoutWeChatShowsTheQrCodeAndWaitsUntilThePaymentArrives()
        {
            BuyToy(501);
            Assert.Equal("59.9", TextOf(Pay + "mTotalMoney"));
            // Pay first asks the Android side whether WeChat is installed. Its answer comes back
            // to mBuyPay's CheckWXAppInstalledResult.
            Do("send mBuyPay Pay");
            // In this setup the order is paid by QR code: the server order is created with status
            // 1 and PayType "NATIVE".
            Assert.True(Wait(() => GameObject.Find("PayforQRCodeDialog(Clone)") != null));
            Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith("checkHasWX(mBuyPay, CheckWXAppInstalledResult)"));
            Server.Order order = App.Server.Orders.Last(o => o.UserId == UserId);
            Assert.Equal(1, order.OrderStatus);
            Assert.Equal("NATIVE", order.PayType);
            Assert.Equal("59.9", TextOf("Canvas/PayforQRCodeDialog(Clone)/money"));
            Assert.Equal("1", TextOf("Canvas/PayforQRCodeDialog(Clone)/number"));
            // The QR texture is 190 pixels wide and has both dark and light pixels, so an
            // all-blank image would fail.
            var qr = (Texture2D)GameObject.Find("PayforQRCodeDialog(Clone)").GetComponent<PayforQRCodeDialog>().mQRCode.texture;
            Assert.Equal(190, qr.width);
            Assert.Contains(qr.GetPixels(), p => p.r < 0.5f);
            Assert.Contains(qr.GetPixels(), p => p.r > 0.5f);

            // After six seconds with no payment, the address panel has not appeared and the
            // order's PayStatus is still 0. Nothing advances the flow before the server records
            // the payment.
            Engine.Run(6f);
            Assert.False(Active(Addr.TrimEnd('/')));
            Assert.Equal(0, order.PayStatus);

            App.Server.MarkOrderPaid(order.OrderCode);
            Assert.True(Wait(() => Active(Addr + "mNameField")));
            Assert.False(Active("PayforQRCodeDialog(Clone)"));
            Assert.False(Active(Pay.TrimEnd('/')));
        }

        [Fact]
        public void WeChatPayResultsOpenTheAddressOrTheParentTipButAnUnpaidOrderGetsNoAddress()
        {
            BuyToy(502);
            Do("send mBuyPay Pay");
            // A non-empty PrepayId shows the order was created for WeChat pay, not the QR path.
            Assert.True(Wait(() => App.Server.Orders.Any(o => o.UserId == UserId && o.PrepayId != "")));
            string code = App.Server.Orders.Last(o => o.UserId == UserId).OrderCode;
            // A response of -2 shows the parent-pay tip and stores ParentPay = 1. HintPayforTips
            // then hides the tip.
            Do("send mBuyPay OnPayResp -2");
            Assert.True(Active(Pay + "mPayforTips"));
            Assert.Equal(1, PlayerPrefs.GetInt("ParentPay"));
            Do("send mBuyPay HintPayforTips");
            Assert.False(Active(Pay + "mPayforTips"));

            // A success response (0) opens the address panel from the client's side alone, even
            // though the server still has the order unpaid.
            Do("send mBuyPay OnPayResp 0");
            Assert.True(Wait(() => Active(Addr + "mNameField")));
            Do("type mNameField 李四");
            Do("type mContactField 13900000000");
            Do("type mDetailAddressField 西湖路8号");
            // Opening the area picker without choosing fills the location with the first province,
            // city and district the picker lists.
            Do("send AddressPanel ShowAreaScroll");
            Assert.True(Wait(() => TextOf(Addr + "mLocationAddress") == "北京市北京市东城区"));
            // The server refuses the address for the unpaid order. The app shows a hint, and the
            // order keeps status 1 and an empty contact.
            Do("send AddressPanel confirmAddress");
            Assert.True(Wait(() => Hinted("订单还没有支付")));
            Assert.Equal(1, Order(code).OrderStatus);
            Assert.Equal("", Order(code).Contact);
        }

        // A returning buyer with a saved default address, on the address panel of a paid order.
        static string PaidOrderWithADefaultAddress()
        {
            App.StartSignedIn("Main");
            bool added = false;
            // The argument order is userId, then 1, then city, district, province, detail, phone
            // and name. The region therefore appears in a different order here than in the order
            // and address fields checked later.
            AddressModel.addReceivingAddress(UserId, 1, "广州市", "天河区", "广东省", "体育西路1号", "13700000000", "王五", (b, e) => added = b.flat);
            Assert.True(Wait(() => added));
            string code = NewOrder(501);
            App.Server.MarkOrderPaid(code);
            // Opening panel 1 with the paid order's code loads the address panel, which prefills
            // from the saved default address; the name field reading "王五" marks that.
            OpenPanel(1, code);
            Assert.True(Wait(() => TextOf(Addr + "mNameField") == "王五"));
            return code;
        }

        [Fact]
        public void TheDefaultAddressConfirmedAsItIsKeepsItsRegion()
        {
            string code = PaidOrderWithADefaultAddress();
            // Confirming with the prefilled fields untouched must still store province, city and
            // district in their proper fields on both the order and the saved address.
            Do("send AddressPanel confirmAddress");
            Assert.True(Wait(() => Active("Canvas/OrderControl/mBuySuccess")));
            Server.Address saved = App.Server.Addresses.Single(a => a.UserId == UserId);
            Assert.Equal(new[] { "广东省", "广州市", "天河区", "广东省", "广州市", "天河区" },
                new[] { Order(code).Province, Order(code).City, Order(code).District, saved.Province, saved.City, saved.District });
        }

        [Fact]
        public void AddressIsPrefilledPickedFromNearbyAndTheAreaListsThenConfirmed()
        {
            string code = PaidOrderWithADefaultAddress();
            Assert.Equal("13700000000", TextOf(Addr + "mContactField"));
            Assert.Equal("广东省广州市天河区", TextOf(Addr + "mLocationAddress"));
            Assert.Equal("体育西路1号", TextOf(Addr + "mDetailAddressField"));
            // The panel asks the Android side for location data, and the answer comes back to
            // AddressPanel's GetAddressData.
            Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith("GetLocationData(AddressPanel, GetAddressData)"));

            // The JSON array stands for that answer. The location label takes the first entry's
            // region at once, and each entry becomes a row in the nearby-address list.
            Do("send AddressPanel GetAddressData [{\"province\":\"浙江省\",\"city\":\"杭州市\",\"district\":\"西湖区\",\"address\":\"文三路90号\"},{\"province\":\"浙江省\",\"city\":\"杭州市\",\"district\":\"西湖区\",\"address\":\"文二路5号\"}]");
            Assert.Equal("浙江省杭州市西湖区", TextOf(Addr + "mLocationAddress"));
            Assert.True(Wait(() => TextOf(Addr + "mAddressScroll/hScroller/_content/Item01/mNearAddressName") == "文二路5号"));
            // Picking the second nearby row copies its street into the detail field and closes the
            // nearby list.
            Do("send " + Addr + "mAddressScroll/hScroller/_content/Item01 click");
            Assert.Equal("文二路5号", TextOf(Addr + "mDetailAddressField"));
            Assert.False(Active(Addr + "mAddressScroll"));

            Do("send AddressPanel ShowAreaScroll");
            const string area = Addr + "mAreaPanel/";
            Assert.True(Wait(() => TextOf(area + "mProvinceScroller/_content/Item01/mName") == "广东省"));
            // Choosing a province fills the city list for it.
            Do("send " + area + "mProvinceScroller/_content/Item01 OnClick");
            Assert.Equal("深圳市", TextOf(area + "mCityScroller/_content/Item01/mName"));
            // Choosing this city closes the picker at once, so the location ends at province and
            // city with no district.
            Do("send " + area + "mCityScroller/_content/Item02 OnClick");
            Assert.Equal("广东省东莞市", TextOf(Addr + "mLocationAddress"));
            Assert.False(Active(area.TrimEnd('/')));
            Do("send AddressPanel ShowAreaScroll");
            // Choosing this city keeps the picker open for a district; the district click then
            // closes it with all three parts.
            Do("send " + area + "mCityScroller/_content/Item01 OnClick");
            Assert.True(Active(area.TrimEnd('/')));
            Do("send " + area + "mAreaScroller/_content/Item01 OnClick");
            Assert.Equal("广东省深圳市南山区", TextOf(Addr + "mLocationAddress"));
            Assert.False(Active(area.TrimEnd('/')));

            // A successful confirm moves the order from status 2 (paid) to 3 and saves the chosen
            // district and detail.
            Do("send AddressPanel confirmAddress");
            Assert.True(Wait(() => Active("Canvas/OrderControl/mBuySuccess")));
            Assert.Equal(3, Order(code).OrderStatus);
            Assert.Equal("南山区", Order(code).District);
            Assert.Equal("文二路5号", Order(code).AddressDetail);

            // The detail panel joins region and street into one address line. With no logistics
            // yet, it shows the empty-logistics view and hides the logistics list.
            Do("send mBuySuccess LookOrderDetail");
            Assert.True(Wait(() => TextOf(Detail + "mContact") == "王五"));
            Assert.Equal("13700000000", TextOf(Detail + "mPhone"));
            Assert.Equal("广东省深圳市南山区文二路5号", TextOf(Detail + "mAddress"));
            Assert.Equal("小天马·蓝精灵公仔", TextOf(Detail + "mToyName"));
            Assert.True(Active(Detail + "mEmptyLogistics"));
            Assert.False(Active(Detail + "mLogisticsPanel"));
        }

        /// <summary>
        /// Each row leaves exactly one field empty and expects that field's hint. A phone of a
        /// single space counts as empty, and the last row leaves the region empty by skipping the
        /// picker.
        /// </summary>
        [Theory]
        [InlineData("", "138", "路1号", true, "联系人不能为空")]
        [InlineData("张三", " ", "路1号", true, "联系电话不能为空")]
        [InlineData("张三", "138", "", true, "详细地址不能为空")]
        [InlineData("张三", "138", "路1号", false, "所在地区不能为空")]
        public void AddressChecksRefuseAnEmptyField(string name, string phone, string detail, bool pickArea, string hint)
        {
            App.StartSignedIn("Main");
            string code = NewOrder(501);
            App.Server.MarkOrderPaid(code);
            OpenPanel(1, code);
            // This user has no saved address, so the panel first shows the no-default hint and the
            // fields start blank.
            Assert.True(Wait(() => Hinted("还没有默认收货地址")));
            Do("type mNameField " + name);
            Do("type mContactField " + phone);
            Do("type mDetailAddressField " + detail);
            if (pickArea)
            {
                Do("send AddressPanel ShowAreaScroll");
                Assert.True(Wait(() => TextOf(Addr + "mLocationAddress") != ""));
            }
            Do("send AddressPanel confirmAddress");
            // One second of engine time is enough for the check to show its hint, since no server
            // reply is awaited.
            Engine.Run(1f);
            Assert.True(Hinted(hint));
            // A refused confirm leaves the paid order at status 2.
            Assert.Equal(2, Order(code).OrderStatus);
        }

        [Fact]
        public void BuySuccessGoesBackToTheZonesToys()
        {
            App.StartSignedIn("Main");
            // Panel 2 needs no order data. Its GoToysShop button opens ENTZone with the index set
            // to ENTZoneIndexType.MTMyOrder.
            OpenPanel(2, null);
            Assert.True(Wait(() => Active("Canvas/OrderControl/mBuySuccess")));
            Do("send mBuySuccess GoToysShop");
            Assert.True(Wait(() => Engine.ActiveScene == "ENTZone"));
            Assert.Equal((int)ENTZoneIndexType.MTMyOrder, PlayerPrefs.GetInt("ENTZoneIndex"));
        }

        [Fact]
        public void OrderDetailShowsTheLogisticsNewestFirst()
        {
            App.StartSignedIn("Main");
            string code = NewOrder(503);
            App.Server.MarkOrderPaid(code);
            lock (App.Server.Sync)
            {
                Order(code).City = "杭州市";
                Order(code).OrderStatus = 6;
            }
            OpenPanel(3, code);
            const string rows = Detail + "mLogisticsPanel/hScroller/_content/";
            // Four logistics rows are shown newest first: the top row is the signed-for entry and
            // the fourth is the pick-up entry.
            Assert.True(Wait(() => Active(rows + "Item03")));
            Assert.Equal("又有新玩具了，真开心!", TextOf(Detail + "mTitle"));
            Assert.StartsWith("[示例商店]快件已签收", TextOf(rows + "Item00/mDesc"));
            Assert.Equal("[示例商店]快件已被揽收", TextOf(rows + "Item03/mDesc"));
            // Each row splits its timestamp into a yyyy-MM-dd date and an HH:mm:ss time. The
            // newest row's description uses font size 28.
            Assert.Matches(@"^\d{4}-\d\d-\d\d$", TextOf(rows + "Item00/mDate"));
            Assert.Matches(@"^\d\d:\d\d:\d\d$", TextOf(rows + "Item00/mTime"));
            Assert.Equal(28, GameObject.Find(rows + "Item00/mDesc").GetComponent<Text>().fontSize);
            Assert.False(Active(Detail + "mEmptyLogistics"));
            Assert.Equal("烈焰陀螺套装", TextOf(Detail + "mToyName"));
        }

        [Fact]
        public void MyOrdersShowEachStatusAndOpenTheMatchingPanel()
        {
            App.StartSignedIn("Main");
            // The three orders are created in this order, so the cards list them newest first: the
            // cancelled order first, then the paid one, then the unpaid one.
            string unpaid = NewOrder(501), paid = NewOrder(502), cancelled = NewOrder(503);
            App.Server.MarkOrderPaid(paid);
            // Status 8 is the cancelled state, the same value CancleOrder produces later.
            Order(cancelled).OrderStatus = 8;
            // Tab 6 opens My Orders directly when User Home loads.
            PlayerPrefs.SetInt("UserHomeTab", 6);
            SceneStateCtrl.instance.ShowUserHomePage(null);
            const string cards = "Canvas/UserHomeCtr/mOrderManagerPn/hScroller/_content/";
            Assert.True(Wait(() => Active(cards + "Item02")));
            // Each card's status label follows the order state: detail for cancelled, fill-address
            // for paid, and pay for unpaid. The unpaid toy 501 shows price 59.9.
            Assert.Equal(new[] { "查看订单详情", "去填写地址", "去付款" }, new[] { 0, 1, 2 }.Select(i => TextOf(cards + "Item0" + i + "/mLogisticesStatue")));
            Assert.Equal("烈焰陀螺套装", TextOf(cards + "Item00/mToyName"));
            Assert.Equal("59.9", TextOf(cards + "Item02/mPrices"));

            // An unpaid order opens the pay panel with a cancel button. The scene data is the
            // order's StoreOrderFormDto rather than a toy id.
            Do("send " + cards + "Item02 Click");
            Assert.True(Wait(() => TextOf(Pay + "mToyName") == "小天马·蓝精灵公仔"));
            Assert.True(Active(Pay + "mCancle"));
            Assert.Equal(unpaid, ((StoreOrderFormDto)SceneStateCtrl.instance.getCurrentSceneData()).orderCode);

            SceneStateCtrl.instance.ShowUserHomePage(null);
            Assert.True(Wait(() => Engine.ActiveScene == "UserHome" && Active(cards + "Item01")));
            // A paid order opens the address panel, with OrderManagerShowId set to 1.
            Do("send " + cards + "Item01 Click");
            Assert.True(Wait(() => Engine.ActiveScene == "OrderManager" && Active(Addr + "mNameField")));
            Assert.Equal(1, PlayerPrefs.GetInt("OrderManagerShowId"));

            SceneStateCtrl.instance.ShowUserHomePage(null);
            Assert.True(Wait(() => Engine.ActiveScene == "UserHome" && Active(cards + "Item00")));
            // A cancelled order opens the cancelled-order panel, with OrderManagerShowId set to 4.
            Do("send " + cards + "Item00 Click");
            Assert.True(Wait(() => Engine.ActiveScene == "OrderManager" && TextOf("Canvas/OrderControl/mCancleOrderPanel/mToyName") == "烈焰陀螺套装"));
            Assert.Equal(4, PlayerPrefs.GetInt("OrderManagerShowId"));
        }

        [Fact]
        public void NoOrdersShowsTheEmptyPanelWhoseButtonGoesShopping()
        {
            App.StartSignedIn("Main");
            // With tab 1, the orders panel is not built until mOrderManager is tapped, which the
            // first wait checks.
            PlayerPrefs.SetInt("UserHomeTab", 1);
            SceneStateCtrl.instance.ShowUserHomePage(null);
            Assert.True(Wait(() => Engine.ActiveScene == "UserHome" && GameObject.Find("Canvas/UserHomeCtr/mOrderManagerPn") == null));
            Do("tap mOrderManager");
            const string empty = "Canvas/UserHomeCtr/mOrderManagerPn/UserInfoEmptyPanle(Clone)/";
            // A user with no orders gets the empty panel. Its button leads to ENTZone with zone
            // index 3.
            Assert.True(Wait(() => TextOf(empty + "mContent") == "还没有购买过玩具喔"));
            Assert.Equal("去购买新奇玩具", TextOf(empty + "mBtnTitle"));
            Do("tap " + empty + "mGoToy");
            Assert.True(Wait(() => Engine.ActiveScene == "ENTZone"));
            Assert.Equal(3, PlayerPrefs.GetInt("ENTZoneIndex"));
        }

        [Fact]
        public void MyOrdersWithoutNetworkShowTheEmptyPanel()
        {
            App.StartSignedIn("Main");
            PlayerPrefs.SetInt("UserHomeTab", 1);
            SceneStateCtrl.instance.ShowUserHomePage(null);
            Assert.True(Wait(() => Engine.ActiveScene == "UserHome"));
            // Reachability is cut only after User Home has loaded, so the tap on mOrderManager
            // runs without network. The same empty panel is shown as for a user with no orders.
            UnityEngine.Application.internetReachability = NetworkReachability.NotReachable;
            Do("tap mOrderManager");
            Assert.True(Wait(() => TextOf("Canvas/UserHomeCtr/mOrderManagerPn/UserInfoEmptyPanle(Clone)/mContent") == "还没有购买过玩具喔"));
        }

        [Fact]
        public void CancellingAnUnpaidOrderShowsItClosedAndAPaidOneCannotBeCancelled()
        {
            App.StartSignedIn("Main");
            string code = NewOrder(502), other = NewOrder(501);
            OrderHistoryBean pending = null;
            // Both new orders are unpaid, so the pending list holds both, and each entry can be
            // handed to the pay panel as its data.
            OrderModel.GetPendingPayOrderList(UserId, (b, e) => pending = b);
            Assert.True(Wait(() => pending != null));
            Assert.Equal(2, pending.count);
            OpenPanel(0, pending.list.First(o => o.orderCode == code));
            Assert.True(Wait(() => TextOf(Pay + "mToyName") == "小天马·粉精灵公仔"));
            // Cancelling an unpaid order sets it to status 8 and replaces the pay panel with the
            // cancelled-order panel, titled with the order-detail title.
            Do("send mBuyPay CancleOrder");
            Assert.True(Wait(() => TextOf("Canvas/OrderControl/mCancleOrderPanel/mPrice") == "59.9"));
            Assert.Equal(8, Order(code).OrderStatus);
            Assert.Equal("订单详情", TextOf("Canvas/OrderControl/mCancleOrderPanel/TitleBar(Clone)/mTitle"));

            OpenPanel(0, pending.list.First(o => o.orderCode == other));
            Assert.True(Wait(() => TextOf(Pay + "mToyName") == "小天马·蓝精灵公仔"));
            // The order is paid on the server after its pay panel has opened. The cancel is
            // refused by the server's current state, and the order stays at status 2.
            App.Server.MarkOrderPaid(other);
            Do("send mBuyPay CancleOrder");
            Assert.True(Wait(() => Hinted("订单当前状态不能取消")));
            Assert.Equal(2, Order(other).OrderStatus);
        }

        [Fact]
        public void PendingOrderReminderOpensThePayPanelWithTheOrdersTotal()
        {
            App.StartSignedIn("Main");
            string code = NewOrder(503);
            SceneWarnBean warn = null;
            // A single unpaid order makes the scene warning report warnType 2. The warning bean
            // itself can be handed to the pay panel as its data.
            OrderModel.GetSceneWarn(UserId, (b, e) => warn = b);
            Assert.True(Wait(() => warn != null));
            Assert.Equal(2, warn.orderInfo.warnType);
            OpenPanel(0, warn);
            Assert.True(Wait(() => TextOf(Pay + "mToyName") == "烈焰陀螺套装"));
            Assert.Equal("89.0", TextOf(Pay + "mTotalMoney"));
            Assert.True(Active(Pay + "mCancle"));
            // Paying from the reminder reuses the existing order: the user still has one order,
            // and that order now carries PayType "NATIVE".
            Do("send mBuyPay Pay");
            Assert.True(Wait(() => GameObject.Find("PayforQRCodeDialog(Clone)") != null));
            Assert.Equal(1, App.Server.Orders.Count(o => o.UserId == UserId));
            Assert.Equal("NATIVE", Order(code).PayType);
        }

        [Fact]
        public void ScannedPageOpensAGameItsStoreOrAnH5Game()
        {
            Open(() => SceneStateCtrl.instance.ShowQRPCodeScene(App.Server.Url + "/web/qr/1"), "QRPCodeH5");
            Assert.True(Wait(() => UniWebView.LastUrl == App.Server.Url + "/web/qr/1"));
            // The game-open route opens the decoded url parameter, whether it arrives
            // percent-encoded or plain.
            Do("send WebView ReceivedMessage misafen://router/game/open?packageName=com.toy.game&url=http%3A%2F%2F127.0.0.1%2Fg.apk&pic=p&name=n&gameId=3");
            Assert.Equal("http://127.0.0.1/g.apk", Application.OpenedUrls.Last());
            Do("send WebView ReceivedMessage misafen://router/game/open?packageName=com.toy.game&url=http://127.0.0.1/g2.apk&pic=p&name=n&gameId=3");
            Assert.Equal("http://127.0.0.1/g2.apk", Application.OpenedUrls.Last());

            // The h5 route opens the H5Game scene instead of an external link, and the scene is
            // still active half a second later.
            Do("send WebView ReceivedMessage misafen://router/game/h5/open?packageName=&url=http%3A%2F%2F127.0.0.1%2Fh5&pic=p&name=%E6%B8%B8%E6%88%8F&gameId=7");
            Assert.True(Wait(() => Engine.ActiveScene == "H5Game"));
            Engine.Run(0.5f);
            Assert.Equal("H5Game", Engine.ActiveScene);
        }

        [Fact]
        public void AddressBookCallsKeepOneDefault()
        {
            App.StartSignedIn("Main");
            var done = new List<object>();
            // With no address saved yet, this call reports error 5002003. The check is made once
            // the second call has also answered.
            AddressModel.getUserDefaultAress(UserId, (d, e) => done.Add(e));
            Assert.True(Wait(() => done.Count == 1));
            // The second argument selects default (1) or not (2). Only the later address added
            // with 1 becomes the default.
            AddressModel.addReceivingAddress(UserId, 2, "北京市", "海淀区", "北京市", "中关村1号", "13600000000", "赵六", (b, e) => done.Add(b));
            Assert.True(Wait(() => done.Count == 2));
            Assert.Equal(5002003, ((ErrorBean)done[0]).errorCode);
            AddressModel.addReceivingAddress(UserId, 1, "杭州市", "西湖区", "浙江省", "文三路1号", "13500000000", "钱七", (b, e) => done.Add(b));
            Assert.True(Wait(() => done.Count == 3));
            bool updated = false;
            // The update rewrites the default address in place: the list still counts two, the
            // default now has the new street, and exactly one entry is marked default.
            AddressModel.updateReceivingAddress(UserId, 1, "杭州市", "上城区", "浙江省", "河坊街2号", "13500000000", "钱七", (b, e) => updated = b);
            Assert.True(Wait(() => updated));
            UserReceivingAddressDtoBean list = null;
            UserReceivingAddressData def = null;
            AddressModel.getAddressListByUserId(UserId, (b, e) => list = b);
            AddressModel.getUserDefaultAress(UserId, (d, e) => def = d);
            Assert.True(Wait(() => list != null && def != null));
            Assert.Equal(2, list.count);
            Assert.Equal("河坊街2号", def.address);
            Assert.Equal(1, list.list.Count(a => a.isDefault == 1));
        }

        [Fact]
        public void CartAgreementAndWarningCalls()
        {
            App.StartSignedIn("Main");
            var errors = new List<ErrorBean>();
            bool added = false;
            string agree = null;
            // Toy 503 goes into the cart with quantity 2. An unknown toy id, 999, fails with error
            // 50016001, and the service agreement text comes back non-empty.
            StoreModel.AddToCartWithUserId(UserId, 503, 2, (ok, e) => added = ok);
            StoreModel.AddToCartWithUserId(UserId, 999, 1, (ok, e) => errors.Add(e));
            StoreModel.GetServiceAgree((s, e) => agree = s);
            Assert.True(Wait(() => added && errors.Count == 1 && agree != null));
            Assert.Equal(50016001, errors[0].errorCode);
            Assert.Equal(2, App.Server.FindUser(UserId).Cart[503]);
            Assert.NotEqual("", agree);

            // Creating an order for toy 503 removes that toy from the cart.
            string code = NewOrder(503);
            Assert.False(App.Server.FindUser(UserId).Cart.ContainsKey(503));
            StoreOrderFormDto payWarn = null;
            OrderPayHintBean addressWarn = null;
            // The pay warning returns the user's unpaid order. Once the order is paid, the address
            // warning returns the same order at status 2.
            OrderModel.GetPayOrderWarn(UserId, (b, e) => payWarn = b);
            Assert.True(Wait(() => payWarn != null));
            Assert.Equal(code, payWarn.orderCode);
            App.Server.MarkOrderPaid(code);
            OrderModel.FillOrderAddressWarn(UserId, (b, e) => addressWarn = b);
            Assert.True(Wait(() => addressWarn != null));
            Assert.Equal(code, addressWarn.orderInfo.orderCode);
            Assert.Equal(2, addressWarn.orderInfo.orderStatus);
        }
    }
}
