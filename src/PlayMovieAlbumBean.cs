/// <summary>
/// Holds one animation album's data: id, name, pictures, description, a sets count, the current set
/// number setNo, and a PlayMovieAlbumType type field.
/// </summary>
public class PlayMovieAlbumBean : BaseBean
{
    public PlayMovieAlbumType type;

    public PlayMovieAlbumBean()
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
    public string desc
    {
        get;
        set;
    }


    public int sets
    {
        get;
        set;
    }
    /// <summary>
    /// 动画当前集
    /// </summary>
    public int setNo{
        get;
        set;
    }

}
