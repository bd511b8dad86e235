/*
 * Carries one team member's userId and propertyId as the IBattleTeam properties.
 */
using AssemblyCSharp;

/// <summary>
/// 对战信息
/// </summary>
public class StartBattleTeamsDto : BaseBean, IBattleTeam
{

    public int userId { get; set; }

    public int propertyId { get; set; }

}
