using UnityEngine;

/// <summary>
/// 扫码数据返回
/// </summary>
public class QRCodeResultBean : BaseBean
{
    /// <summary>
    /// id码
    /// </summary>
    /// <value>The code.</value>
    public string code { get; set; }
    /// <summary>
    /// true表示该二维码有效
    /// </summary>
    /// <value><c>true</c> if is validate; otherwise, <c>false</c>.</value>
    public bool isValidate { get; set; }
    /// <summary>
    /// 是否激活
    /// </summary>
    /// <value><c>true</c> if activate; otherwise, <c>false</c>.</value>
    public bool activate { get; set; }
    //返回值为空,意味着该二维码激活时未经过正常登录
    /// <summary>
    /// 激活用户id
    /// </summary>
    /// <value>The user identifier.</value>
    public int userId { get; set; }
    /// <summary>
    /// 激活用户登录名
    /// </summary>
    /// <value>The name of the user.</value>
    public string userName { get; set; }
    /// 激活用户绑定手机
    public string account { get; set; }
    /// <summary>
    /// 激活用户昵称
    /// </summary>
    /// <value>The name of the nick.</value>
    public string nickName { get; set; }
    /// <summary>
    /// 激活所在公司
    /// </summary>
    /// <value>The name of the company.</value>
    public string companyName { get; set; }
    /// <summary>
    /// 激活时IP
    /// </summary>
    /// <value>The name of the product.</value>
    public string productName { get; set; }
    /// <summary>
    /// 激活时IP所属产品线
    /// </summary>
    /// <value>The name of the goods.</value>
    public string goodsName { get; set; }
    /// <summary>
    /// 激活时的款型id
    /// </summary>
    /// <value>The goods identifier.</value>
    public int goodsId { get; set; }
    /// <summary>
    /// 激活时的款型图片
    /// </summary>
    /// <value>The pic.</value>
    public string pic { get; set; }
    /// <summary>
    /// 购买链接
    /// </summary>
    /// <value>The purchase URL.</value>
    public string purchaseUrl { get; set; }
    /// <summary>
    /// 二维码图片地址
    /// </summary>
    /// <value>The URL.</value>
    public string url { get; set; }
    /// <summary>
    /// 是否是首次激活
    /// </summary>
    /// <value><c>true</c> if is first; otherwise, <c>false</c>.</value>
    public bool isFirst { get; set; }
    /// <summary>
    /// 首次激活时间
    /// </summary>
    /// <value>The first time.</value>
    public long firstTime { get; set; }
    /// <summary>
    /// 激活总共次数
    /// </summary>
    /// <value>The validate times.</value>
    public int validateTimes { get; set; }

    /// <summary>
    /// 绑定产品ID
    /// </summary>
    /// <value>The product identifier.</value>
    public int productId { get; set; }
    /// <summary>
    /// 属性ID
    /// </summary>
    /// <value>The property identifier.</value>
    public int propertyId { get; set; }
    /// <summary>
    /// 来源URL  路由视频URL
    /// </summary>
    /// <value>The source URL.</value>
    public string sourceUrl { get; set; }
    /// <summary>
    /// 是否有绑定物
    /// </summary>
    /// <value><c>true</c> if has bundle; otherwise, <c>false</c>.</value>
    public bool hasBundle { get; set; }
    /// <summary>
    /// 购买的玩具id
    /// </summary>
    /// <value>The toy identifier.</value>
    public int toyId { get; set; }

}

/// <summary>
/// 扫码结果返回
/// </summary>
public class QRScanBean : BaseBean
{
    public int type;
    public QRCodeResultBean result;
}
