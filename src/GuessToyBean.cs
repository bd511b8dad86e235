/*
 * Holds a toy's id, name and picture as settable properties.
 */
using LitJson;
public class GuessToyBean : BaseBean
{
	//The id.
	public int id {
		get;
		set;
	}

	public string name {
		get;
		set;
	}

	public string pic { 
		get;
		set;
	}
}
