/// <summary>
/// Holds one album list entry; isIP and isRecent mark header entries, isHistroy and isRecommand
/// mark history entries.
/// </summary>
public class ENTVideoAlbumDtoBean
{
	public int id {
		get;
		set;
	}

	public string name {
		get;
		set;
	}

	public PicsBean pics {
		get;
		set;
	}

	public string desc {
		get;
		set;
	}

	public int sets {
		get;
		set;
	}

	public bool isIP;
	public bool isRecent;
	public bool isHistroy;
	public bool isRecommand;
	public string defAlbumPic;
}
