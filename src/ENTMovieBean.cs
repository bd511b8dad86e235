/// <summary>
/// Holds a movie's id, name, pictures, description and number of sets.
/// </summary>
public class ENTMovieBean : BaseBean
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
}
