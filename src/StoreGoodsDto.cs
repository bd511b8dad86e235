using UnityEngine;
[System.Serializable]
public class StoreGoodsDto : BaseBean
{
    /// <summary>
    /// 商品列表图
    /// </summary>
    public string pic;
    /// <summary>
    /// 购买商品的数量
    /// </summary>
    public int goodsToyAmount;

    /// <summary>
    /// 商品价格 
    /// </summary>
    public decimal goodsToyPrice;
    /// <summary>
    /// 购买商品的名称 
    /// </summary>
    public string goodsToyName;
}
