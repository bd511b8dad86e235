using System.Collections.Generic;

/// <summary>
/// AR识别返回的数据
/// </summary>
public class ARListBean<T> : BaseBean
{
    /// <summary>
    /// 流水id,提交多个结果时需要此id
    /// </summary>
    /// <value>The pid.</value>
    public string pid { get; set; }
    public bool isForceStop { get; set; }
    public List<T> list { get; set; }
    /// <summary>
    /// 总数
    /// </summary>
    /// <value>The count.</value>
    public int count { get; set; }
}

public class ARResultBean : BaseBean
{
    /// <summary>
    /// 产品id
    /// </summary>
    /// <value>The product identifier.</value>
    public int productId { get; set; }
    public string name { get; set; }
    /// <summary>
    /// 款型id
    /// </summary>
    /// <value>The goods identifier.</value>
    public int goodsId { get; set; }
    /// <summary>
    /// 识别率或概率值
    /// </summary>
    public double prob { get; set; }
    /// <summary>
    /// sku图片
    /// </summary>
    /// <value>The sku pic.</value>
    public string skuPic { get; set; }
}
