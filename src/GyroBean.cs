/// <summary>
/// 表示一个战斗道具
/// </summary>
public class GyroBean : BaseBean
{
    /// <summary>
    /// Backs GetInstance. It is created on the first call and then shared by every caller.
    /// </summary>
    private static GyroBean instance = null;

    #region field
    public int soulPower;
    public bool activate;
    public int userId;
    public string nickName;
    public string goodsName;
    public int goodsId;
    public int propertyId;
    public string pic;
    public string avatarUrl;//头像
    public int sumVictory; //胜场次数
    public int hasBundle; //是否捆绑
    #endregion


    /// <summary>
    /// Creates the shared instance lazily the first time and returns the same object on every later
    /// call.
    /// </summary>
    public static GyroBean GetInstance()
    {
        if (GyroBean.instance == null)
        {
            GyroBean.instance = new GyroBean();
        }
        return GyroBean.instance;
    }

    /// <summary>
    /// Copies all eleven fields from source one by one, so the shared instance can take another
    /// bean's values while keeping its identity. source must not be null.
    /// </summary>
    public void CopyToyInfo(GyroBean source)
    {
        soulPower = source.soulPower;
        activate = source.activate;
        userId = source.userId;
        nickName = source.nickName;
        goodsName = source.goodsName;
        goodsId = source.goodsId;
        propertyId = source.propertyId;
        pic = source.pic;
        avatarUrl = source.avatarUrl;//头像
        sumVictory = source.sumVictory; //胜场次数
        hasBundle = source.hasBundle; //是否捆绑
    }

}
