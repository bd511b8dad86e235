/// <summary>
/// Describes one battle toy, including its goods, property, picture, wins and practice end time.
/// </summary>
public class BattleToyBean : BaseBean
{
    public int soulPower;
    public string goodsName;
    public int goodsId;
    public int propertyId;
    public string pic;//头像
    public int sumVictory; //胜场次数
    public long practiceEndTime;
}
