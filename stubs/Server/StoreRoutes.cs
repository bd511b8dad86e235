// Stand-in for the app's server: the store (toy detail, cart, orders and their states), WeChat
// pay and the address book. Payment stays unpaid: only a test may call MarkOrderPaid.
//
// orderStatus: 1 unpaid, 2 paid and waiting for an address, 3 address under review, 4 waiting for
// shipping, 5 shipped, 6 signed for, 7 done, 8 cancelled, 9 closed, 10/11 refunded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
    public partial class AppServer
    {
        void AddStoreRoutes()
        {
            Add("/store/getToyDetail", GetToyDetail, false);
            Add("/store/getServiceAgree", GetServiceAgree, false);
            Add("/Store/addToCart", AddToCart, true);
            Add("/store/createOrder", CreateOrder, true);
            Add("/store/checkPayOrder", CheckPayOrder, true);
            Add("/pay/wechatPaymentOrder", WechatPaymentOrder, true);
            Add("/store/getMyOrder", GetMyOrder, true);
            Add("/store/getPendingPayOrderList", GetPendingPayOrderList, true);
            Add("/store/getOrderDetail", GetOrderDetail, true);
            Add("/store/cancelOrder", CancelOrder, true);
            Add("/store/confirmOrderAddress", ConfirmOrderAddress, true);
            Add("/store/fillOrderAddressWarn", FillOrderAddressWarn, true);
            Add("/store/getPayOrderWarn", GetPayOrderWarn, true);
            Add("/store/getSceneWarn", GetSceneWarn, true);
            Add("/user/addReceivingAddress", AddReceivingAddress, true);
            Add("/user/updateReceivingAddress", UpdateReceivingAddress, true);
            Add("/user/getAddressListByUserId", GetAddressList, true);
            Add("/user/getUserDefaultAress", GetDefaultAddress, true);
        }

        ToyInfo Toy(int toyId)
        {
            ToyInfo toy = Catalog.Toys.FirstOrDefault(t => t.Id == toyId);
            if (toy == null)
            {
                throw new ApiError(50016001, "商品不存在");
            }
            return toy;
        }

        Order OwnOrder(Call call, int notFoundCode)
        {
            string orderCode = call.Str("orderCode");
            Order order = Orders.FirstOrDefault(o => o.OrderCode == orderCode && o.UserId == call.User.UserId);
            if (order == null)
            {
                throw new ApiError(notFoundCode, "订单不存在");
            }
            return order;
        }

        static decimal Money(decimal value)
        {
            return Math.Round(value, 2) + 0.00m;
        }

        // StoreGoodsDto
        static JsonObject GoodsJson(OrderItem item)
        {
            return new JsonObject
            {
                ["pic"] = item.Pic,
                ["goodsToyAmount"] = item.Amount,
                ["goodsToyPrice"] = Money(item.Price),
                ["goodsToyName"] = item.Name,
            };
        }

        static JsonArray GoodsList(Order order)
        {
            if (order.Items.Count == 0)
            {
                return new JsonArray(GoodsJson(new OrderItem()));
            }
            return ToJsonArray(order.Items.Select(i => (JsonNode)GoodsJson(i)));
        }

        // StoreOrderFormDto; an empty Order gives the blank form that "no order" answers carry.
        static JsonObject OrderJson(Order order)
        {
            return new JsonObject
            {
                ["orderCode"] = order.OrderCode,
                ["totalPrice"] = Money(order.TotalPrice),
                ["amount"] = order.Items.Sum(i => i.Amount),
                ["payStatus"] = order.PayStatus,
                ["orderStatus"] = order.OrderStatus,
                ["buyTime"] = order.BuyTime,
                ["myOrderDetailDtos"] = GoodsList(order),
                ["province"] = order.Province,
                ["city"] = order.City,
                ["district"] = order.District,
                ["addressDetail"] = order.AddressDetail,
                ["phone"] = order.Phone,
                ["contact"] = order.Contact,
            };
        }

        List<Order> OrdersOf(User user)
        {
            return Orders.Where(o => o.UserId == user.UserId).OrderByDescending(o => o.BuyTime).ThenByDescending(o => o.OrderCode).ToList();
        }

        JsonNode GetToyDetail(Call call)
        {
            ToyInfo toy = Toy(call.Int("storeGoodsId"));
            JsonObject detail = new JsonObject
            {
                ["id"] = toy.Id,
                ["name"] = toy.Name,
                ["pics"] = call.Pics("toy_" + toy.Id),
                ["price"] = Money(toy.Price),
            };
            return new JsonObject { ["detail"] = detail };
        }

        JsonNode GetServiceAgree(Call call)
        {
            return new JsonObject { ["str"] = Catalog.Bootstrap.ServiceAgree };
        }

        JsonNode AddToCart(Call call)
        {
            ToyInfo toy = Toy(call.Int("storeGoodsId"));
            int amount = Math.Max(call.Int("goodsAmount", 1), 1);
            int had;
            call.User.Cart.TryGetValue(toy.Id, out had);
            call.User.Cart[toy.Id] = had + amount;
            return new JsonObject();
        }

        // The price is the catalogue's; the client's totalPrice is not trusted.
        JsonNode CreateOrder(Call call)
        {
            Order order = new Order();
            order.UserId = call.User.UserId;
            foreach (JsonNode node in call.List("storeGoodsList"))
            {
                JsonObject line = node as JsonObject;
                if (line == null)
                {
                    continue;
                }
                Call lineCall = new Call { Data = line };
                ToyInfo toy = Toy(lineCall.Int("storeGoodsToyId"));
                order.Items.Add(new OrderItem
                {
                    ToyId = toy.Id,
                    Name = toy.Name,
                    Pic = call.Img("toy_" + toy.Id),
                    Amount = Math.Max(lineCall.Int("goodsAmount", 1), 1),
                    Price = toy.Price,
                });
            }
            if (order.Items.Count == 0)
            {
                throw new ApiError(50016002, "订单里没有商品");
            }
            order.TotalPrice = order.Items.Sum(i => i.Price * i.Amount);
            order.OrderCode = "SO" + DateTime.Now.ToString("yyyyMMdd") + (NextOrderNo++).ToString("D6");
            order.OrderStatus = 1;
            order.PayStatus = 0;
            order.BuyTime = NowMs();
            Address address = Addresses.FirstOrDefault(a => a.Id == call.Int("receivingAddressId", -1) && a.UserId == order.UserId);
            if (address != null)
            {
                CopyAddress(address, order);
            }
            Orders.Add(order);
            foreach (OrderItem item in order.Items)
            {
                call.User.Cart.Remove(item.ToyId);
            }
            return new JsonObject { ["orderCode"] = order.OrderCode };
        }

        JsonNode CheckPayOrder(Call call)
        {
            Order order = OwnOrder(call, 50016004);
            return new JsonObject { ["ispay"] = order.PayStatus == 1 };
        }

        // Prepay fields for the WeChat side; nothing here pays the order.
        JsonNode WechatPaymentOrder(Call call)
        {
            Order order = OwnOrder(call, 50016004);
            if (order.OrderStatus != 1)
            {
                throw new ApiError(50016003, "订单当前状态不能支付");
            }
            string nonce = Guid.NewGuid().ToString("N");
            string timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
            order.PayType = call.Str("payType");
            // The prepay id is made here from a random GUID, whereas WeChat Pay issues a real
            // prepay id only in answer to a unified order request sent to its servers.
            order.PrepayId = "wx" + nonce.Substring(0, 28);
            string package = "Sign=WXPay";
            // The sign is an uppercased MD5 of the prepay id, nonce, timestamp and package joined
            // together. WeChat Pay's app sign is computed differently: it covers the sorted
            // key=value pairs of appid, partnerid, prepayid, package, noncestr and timestamp
            // together with the merchant key. So a real WeChat client would not accept these
            // fields.
            string sign = Md5(System.Text.Encoding.UTF8.GetBytes(order.PrepayId + nonce + timestamp + package)).ToUpperInvariant();
            return new JsonObject
            {
                ["appid"] = "wx0000000000000000",
                ["partnerid"] = "1900000000",
                ["prepayid"] = order.PrepayId,
                ["package"] = package,
                ["noncestr"] = nonce,
                ["timestamp"] = timestamp,
                ["sign"] = sign,
                ["code_url"] = "weixin://wxpay/bizpayurl?pr=" + order.OrderCode,
            };
        }

        JsonNode GetMyOrder(Call call)
        {
            return Paged(OrdersOf(call.User).Select(o => (JsonNode)OrderJson(o)), call.Int("pageNo", 1), call.Int("pageSize", 0));
        }

        JsonNode GetPendingPayOrderList(Call call)
        {
            return ListOf(OrdersOf(call.User).Where(o => o.OrderStatus == 1).Select(o => (JsonNode)OrderJson(o)));
        }

        // Logistics appear once the order is shipped (5) and end with 签收 when signed for (6, 7).
        JsonNode GetOrderDetail(Call call)
        {
            Order order = OwnOrder(call, 5002003);
            JsonArray logistics = new JsonArray();
            if (order.OrderStatus >= 5 && order.OrderStatus <= 7)
            {
                string[] types = order.OrderStatus == 5 ? new[] { "收件", "发件", "派件" } : new[] { "收件", "发件", "派件", "签收" };
                string[] descs = { "快件已被揽收", "快件已从深圳转运中心发出", "快递员正在派送", "快件已签收，签收人：" + order.Contact };
                DateTime start = DateTimeOffset.FromUnixTimeMilliseconds(order.BuyTime).LocalDateTime;
                for (int i = 0; i < types.Length; i++)
                {
                    logistics.Add(new JsonObject
                    {
                        ["billCode"] = "SF" + order.OrderCode.Substring(2),
                        ["contacts"] = "快递员小王",
                        ["contactsTel"] = "13800000000",
                        ["desc"] = descs[i],
                        ["scanCity"] = i < 2 ? "深圳市" : order.City,
                        ["scanDate"] = start.AddHours(12 * (i + 1)).ToString("yyyy-MM-dd HH:mm:ss"),
                        ["scanSite"] = i < 2 ? "深圳转运中心" : order.District,
                        ["scanType"] = types[i],
                        ["remark1"] = "",
                    });
                }
            }
            return new JsonObject
            {
                ["orderInfo"] = OrderJson(order),
                ["hasLogistics"] = logistics.Count > 0,
                ["logistics"] = logistics,
            };
        }

        JsonNode CancelOrder(Call call)
        {
            Order order = OwnOrder(call, 50016004);
            if (order.OrderStatus != 1)
            {
                throw new ApiError(50016003, "订单当前状态不能取消");
            }
            order.OrderStatus = 8;
            return new JsonObject { ["flag"] = true };
        }

        // Puts the address on a paid order and keeps it in the address book as the default.
        JsonNode ConfirmOrderAddress(Call call)
        {
            Order order = OwnOrder(call, 50016004);
            if (order.PayStatus != 1 || order.OrderStatus != 2)
            {
                throw new ApiError(50016003, order.PayStatus != 1 ? "订单还没有支付" : "订单已经填写过地址");
            }
            if (call.Str("contact") == "" || call.Str("phone") == "" || call.Str("address") == "")
            {
                throw new ApiError(5002009, "收货信息不完整");
            }
            Address address = Addresses.FirstOrDefault(a => a.Id == call.Int("id", -1) && a.UserId == call.User.UserId);
            if (address == null)
            {
                address = new Address { Id = NextAddressId++, UserId = call.User.UserId, CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
                Addresses.Add(address);
            }
            ReadAddress(call, address);
            MakeDefault(address);
            CopyAddress(address, order);
            order.OrderStatus = 3;
            return new JsonObject { ["flag"] = true };
        }

        JsonNode FillOrderAddressWarn(Call call)
        {
            Order order = OrdersOf(call.User).FirstOrDefault(o => o.OrderStatus == 2) ?? new Order();
            return new JsonObject { ["orderInfo"] = OrderJson(order) };
        }

        JsonNode GetPayOrderWarn(Call call)
        {
            return OrderJson(OrdersOf(call.User).FirstOrDefault(o => o.OrderStatus == 1) ?? new Order());
        }

        // warnType 2: an order waits for payment; 1: a paid order waits for its address; 0: nothing
        // (then myOrderDetailDtos holds one blank entry, whose empty pic the app skips).
        JsonNode GetSceneWarn(Call call)
        {
            List<Order> orders = OrdersOf(call.User);
            Order order = orders.FirstOrDefault(o => o.OrderStatus == 1);
            int warnType = 2;
            if (order == null)
            {
                order = orders.FirstOrDefault(o => o.OrderStatus == 2);
                warnType = 1;
            }
            if (order == null)
            {
                order = new Order();
                warnType = 0;
            }
            JsonObject info = new JsonObject
            {
                ["orderCode"] = order.OrderCode,
                ["totalPrice"] = Money(order.TotalPrice),
                ["amount"] = order.Items.Sum(i => i.Amount),
                ["buyTime"] = order.BuyTime,
                ["myOrderDetailDtos"] = GoodsList(order),
                ["warnType"] = warnType,
            };
            return new JsonObject { ["orderInfo"] = info };
        }

        static void CopyAddress(Address address, Order order)
        {
            order.Province = address.Province;
            order.City = address.City;
            order.District = address.District;
            order.AddressDetail = address.Detail;
            order.Phone = address.Phone;
            order.Contact = address.Contact;
        }

        static void ReadAddress(Call call, Address address)
        {
            address.Province = call.Str("province");
            address.City = call.Str("city");
            address.District = call.Str("district");
            address.Detail = call.Str("address");
            address.Phone = call.Str("phone");
            address.Contact = call.Str("contact");
        }

        void MakeDefault(Address address)
        {
            foreach (Address other in Addresses.Where(a => a.UserId == address.UserId))
            {
                other.IsDefault = 2;
            }
            address.IsDefault = 1;
        }

        // UserReceivingAddressData
        static JsonObject AddressJson(Address address)
        {
            return new JsonObject
            {
                ["id"] = address.Id,
                ["userId"] = address.UserId,
                ["isDefault"] = address.IsDefault,
                ["city"] = address.City,
                ["district"] = address.District,
                ["province"] = address.Province,
                ["address"] = address.Detail,
                ["phone"] = address.Phone,
                ["contact"] = address.Contact,
                ["createTime"] = address.CreateTime,
            };
        }

        JsonNode AddReceivingAddress(Call call)
        {
            Address address = new Address { Id = NextAddressId++, UserId = call.User.UserId, IsDefault = 2, CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            ReadAddress(call, address);
            bool first = !Addresses.Any(a => a.UserId == address.UserId);
            Addresses.Add(address);
            if (first || call.Int("isDefault") == 1)
            {
                MakeDefault(address);
            }
            return new JsonObject { ["flat"] = true, ["curid"] = address.Id };
        }

        // No address id is sent: the default address is the one changed (made if there is none).
        JsonNode UpdateReceivingAddress(Call call)
        {
            Address address = Addresses.FirstOrDefault(a => a.UserId == call.User.UserId && a.IsDefault == 1);
            if (address == null)
            {
                return AddReceivingAddress(call);
            }
            ReadAddress(call, address);
            if (call.Int("isDefault", 1) == 2 && Addresses.Count(a => a.UserId == call.User.UserId) > 1)
            {
                address.IsDefault = 2;
            }
            return new JsonObject { ["flat"] = true };
        }

        JsonNode GetAddressList(Call call)
        {
            return ListOf(Addresses.Where(a => a.UserId == call.User.UserId).Select(a => (JsonNode)AddressJson(a)));
        }

        JsonNode GetDefaultAddress(Call call)
        {
            Address address = Addresses.FirstOrDefault(a => a.UserId == call.User.UserId && a.IsDefault == 1);
            if (address == null)
            {
                throw new ApiError(5002003, "还没有默认收货地址");
            }
            return AddressJson(address);
        }
    }
}
