/// <summary>
/// 是否胜利
/// </summary>
public class VictoryBean : BaseBean
{
    public bool result;
    public int propertyId;
}
