public class BattleTeam : IBattleTeam
{
    public BattleTeam()
    {
    }
    /// <summary>
    /// 用户ID
    /// </summary>
    public int userId { get; set; }

    /// <summary>
    /// 玩具的ID
    /// </summary>
    public int propertyId { get; set; }
}
