/// <summary>
/// Holds server result codes as integer constants, so a switch over a returned code can use them as
/// case labels. Account codes sit around 5002003 to 5002013, toy and game codes are eight digits
/// starting 50061, and order codes start 50016. NeedQQLogin and QQNotModify hold the same value,
/// 5002013, so either name matches that code, and the two cannot appear as separate case labels in
/// one switch.
/// </summary>
public class NetworkCode {

	/// <summary>
	/// 用户不存在
	/// </summary>
	public const int UserNOtExist = 5002003;

	/// <summary>
	/// 密码无提示
	/// </summary>
	public const int PasswordNoHint = 5002011;

	/// <summary>
	/// 玩具不支持重力感应
	/// </summary>
	public const int ToyNotGyro = 50061001;

    /// <summary>
	/// 玩具正在手机端进行游戏
	/// </summary>
    public const int ToyPlaying = 50061007;

    /// <summary>
	/// 非当前正在使用的玩具
	/// </summary>
	public const int NotCurrentBattleToy = 50061004;

	/// <summary>
	/// 游戏已经结束
	/// </summary>
	public const int GameOver = 50061006;

	/// <summary>
	/// 密码错误
	/// </summary>
	public const int PasswordErr = 5002005;

	/// <summary>
	/// 账号密码不能为空
	/// </summary>
	public const int AccountAndPwdEmpty = 5002009;

	/// <summary>
	/// 该账号不支持手机修改密码
	/// </summary>
	public const int NeedQQLogin = 5002013;

	/// <summary>
	/// Qq账户密码不允许修改
	/// </summary>
	public const int QQNotModify = 5002013;

	/// <summary>
	/// 账号已存在
	/// </summary>
	public const int AccountExist = 5002004;

    /// <summary>
    /// SessionId异常
    /// </summary>
	public const int SessionIdExcpetion = 5001003;

	/// <summary>
	/// 账号和验证码不相符合
	/// </summary>
	public const int AccountInconformity = 5002007;

    /// <summary>
    /// 验证码次数不相符合
    /// </summary>
    public const int PasswordCountInconformity = 5002008;

	/// <summary>
	/// 密码验证码不匹配
	/// </summary>
	public const int PasswordInconformity = 5002010;

	/// <summary>
	/// 没有找到用户订单
	/// </summary>
	public const int NotFoundUserOrder = 50016003;
	
	/// <summary>
	/// 没有配置配送地址
	/// </summary>
	public const int NotFoundUserAddress = 50016004;
    /// <summary>
    /// 没有推荐玩具
    /// </summary>
    public const int NotHaveRecToy = 5004003;

}
