/// <summary>
/// Holds a toy's details; last marks the closing list item, and first is reported in purchase
/// analytics.
/// </summary>
public class ENTToyBean : BaseBean
{
	public int id {
		get;
		set;
	}

	public string name {
		get;
		set;
	}

	public string url {
		get;
		set;
	}

	public string purchaseUrl {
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

	//sku,用户购买的产品的产品ID
	public int productId;
	public bool first;
	public bool last;
}
