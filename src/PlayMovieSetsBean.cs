/// <summary>
/// Carries one set's id, name, pictures, playback URL and its playOrder position.
/// </summary>
public class PlayMovieSetsBean : BaseBean
{
    public PlayMovieSetsBean()
    {
    }

    public int id
    {
        get;
        set;
    }
    public string name
    {
        get;
        set;
    }
    public PicsBean pics
    {
        get;
        set;
    }
    public string playUrl
    {
        get;
        set;
    }
    public int playOrder
    {
        get;
        set;
    }
}
