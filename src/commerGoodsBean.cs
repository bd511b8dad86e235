/// <summary>
/// Response shape for a store toy's detail: its id, name, pictures and price.
/// </summary>
public class StoreToyDetailBean : BaseBean
{
    public ToyDetailDto detail;
}


public class ToyDetailDto : BaseBean
{
    public int id;
    public string name;
    public PicsBean pics;
    public decimal price;
}
