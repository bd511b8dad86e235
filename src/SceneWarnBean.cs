/*
 * Response wrapper for order tip details: order code, total price, amount, buy time, ordered goods
 * and a warning type.
 */
using System;
using System.Collections.Generic;
using LitJson;

[Serializable]
public class SceneWarnBean : BaseBean
{
    public OrderTipsInfo orderInfo;
}

[Serializable]
public class OrderTipsInfo : BaseBean
{
    public string orderCode;
    public decimal totalPrice;
    public int amount;
    public long buyTime;
    public List<StoreGoodsDto> myOrderDetailDtos;

    public int warnType;
}
