using LitJson;

public class AliPayBean : BaseBean
{
    /// <summary>
    /// 支付信息是否获取成功
    /// </summary>
    public bool prepay;
    public string msg;
    /// <summary>
    /// 调用支付宝SDK支付的订单信息
    /// </summary>
    public string orderInfo;
}
