/// <summary>
/// Holds the user profile and session that the account calls map replies onto: ids, session,
/// avatar, level progress and currencies, plus an isQQLogin field that starts false.
/// </summary>
public class UserInfo : BaseModel
{
    public string sessionId { get; set; }
    public int userId { get; set; }
    public string account { get; set; }
    public string nickName { get; set; }
    public int icon { get; set; }
    public string avatarUrl { get; set; }
    public int exp { get; set; }
    public int level { get; set; }
    public double nextLevelRatio { get; set; }
    public int goldCoins { get; set; }
    public int wsStone { get; set; }
    public int qkFire { get; set; }
    public bool isOfficial { get; set; }
    public bool isQQLogin = false;

}
