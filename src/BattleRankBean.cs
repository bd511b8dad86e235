/// <summary>
/// Data for one rank list entry: the user's id, nickname, avatar, soul power and ranking position.
/// </summary>
public class BattleRankBean : BaseBean
{
    public int userId;
    public int soulPower;
    public string nickName;
    public int ranking;
    public string avatarUrl;
}
