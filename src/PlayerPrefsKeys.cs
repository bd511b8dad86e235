/// <summary>
/// String keys for Unity's PlayerPrefs, kept in one place so that reads and writes of a setting use
/// the same name. The stored string, not the constant name, is what persists on the device:
/// KeyHistoryIPId stores under "KeyIPId" and KeyUserHomeTab under "UserHomeTab". Changing a value
/// leaves earlier saved data under the old key.
/// </summary>
public class PlayerPrefsKeys {

	/// <summary>
	/// These two stored names are lowercase with no Key prefix, unlike their constant names.
	/// </summary>
	public const string KeyUserId = "userId";
	public const string KeySessionId = "sessionId";
	
	public const string KeyEnableQRScanOnly = "KeyEnableQRScanOnly";

	/// <summary>
	/// 进入划船游戏的IP的ID,主要有MainProductInfoView用是哪个IP进入游戏
	/// </summary>
	public const string KeyHistoryIPId = "KeyIPId";
	
	/// <summary>
	/// 进入划船游戏sku的ID,主要有MainProductInfoView用是哪个IP进入游戏
	/// </summary>
	public const string KeyHistorySkuId = "KeySkuId";
	/// <summary>
	/// 表示是不是来自IP中心扫描皮肤
	/// </summary>
	public const string KeyIsVariant = "KeyIsVariant";

	public const string KeyScanSceneNeedReset = "KeyScanSceneNeedReset";

	/// <summary>
	/// The stored text keeps the spelling Conetent, and existing data is read only under that exact
	/// string.
	/// </summary>
	public const string KeyScanQRCodeConetent = "KeyScanQRCodeConetent";
	
	/// <summary>
	/// 进入主场景设置的ar模式
	/// </summary>
	public const string KeyMainStartARMode = "KeyMainStartARMode";

	/// <summary>
	/// 主场景自定义按钮列表
	/// </summary>
	public const string KeyMainARListBean = "KeyMainARListBean";

    /// <summary>
    /// 主页账户切换
    /// </summary>
    public const string KeyUserHomeTab = "UserHomeTab";

    /// <summary>
    /// NFC开关
    /// </summary>
    public const string KeyNFCToggle = "NFCToggle";

    /// <summary>
    /// 企业账号的地域
    /// </summary>
    public const string KeyENTZoneIndex = "ENTZoneIndex";
    /// <summary>
    /// 记录无忧购点击的购买还是完善资料
    /// </summary>
    public const string KeyRegistOrComplete = "RegistOrComplete";

    /// <summary>
    /// 记录GotoScanwithMagic获取，没有连接网络不弹吐司
    /// </summary>
    public const string KeyGotoScanFromAccount = "GotoScanFromAccount";

	public const string KeyJpushRegistrationId = "KeyJpushRegistrationId";

    /// <summary>
    /// 承接订单界面
    /// </summary>
    public const string KeyOrderMangerShowId = "OrderManagerShowId";

    /// <summary>
    /// 获取当前的应用渠道
    /// </summary>
    public const string KeyGetAppChannel = "GetAppChannel";
}
