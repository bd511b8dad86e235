/*
 * Holds the related content returned for one item, split into lists of video albums, play videos,
 * games and toys.
 */
using System.Collections.Generic;



public class RelatedContentBean : BaseBean
{
    public List<ENTMovieBean> videoAlbums
    {
        get;
        set;
    }

    public List<ENTToyMovieAlbumBean> playVideos
    {
        get;
        set;
    }

    public List<ENTGameBean> games
    {
        get;
        set;
    }

    public List<ENTToyBean> toys
    {
        get;
        set;
    }
}
