/// <summary>
/// A contract for objects carrying a read-write user id and property id.
/// </summary>
public interface IBattleTeam
{
	int userId{ get; set; }

	int propertyId{ get; set; }
}
