/// <summary>
/// Carries one watch report: video id, seconds played and record id.
/// </summary>
public class UserWatchMovieBehavior{

    public int videoId { get; set; }// 视频Id
    public int seconds { get; set; }// 播放的秒数
    public long watchSeqId { get; set; }//记录数据id
}
