using System;
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class StoreOrderFormDto : BaseBean
{
    /// <summary>
    /// 订单编号
    /// </summary>
    public string orderCode;

    /// <summary>
    /// 订单总价格
    /// </summary>
    public decimal totalPrice;

    /// <summary>
    /// 商品总数
    /// </summary>
    public int amount;
    /// <summary>
    /// 支付状态
    /// </summary>
    public int payStatus;
    /// <summary>
    /// 订单状态
    /// </summary>
    public int orderStatus;

    /// <summary>
    /// 下单时间
    /// </summary>
    public Int64 buyTime;

    /// <summary>
    /// 商品列表
    /// </summary>
    public List<StoreGoodsDto> myOrderDetailDtos;

    /// <summary>
    /// 省
    /// </summary>
    public string province;
    /// <summary>
    /// 市
    /// </summary>
    public string city;
    /// <summary>
    /// 区
    /// </summary>
    public string district;
    /// <summary>
    /// 详细地址
    /// </summary>
    public string addressDetail;
    /// <summary>
    /// 手机号
    /// </summary>
    public string phone;
    /// <summary>
    /// 收件人
    /// </summary>
    public string contact;
}
