/*
 * Holds one toy from the server list; isScan marks the placeholder entry that the model puts at
 * the front.
 */
using UnityEngine;

public class UserToyBean : BaseBean
{
    public int id { get; set; }
    public string name { get; set; }
    public string pic { get; set; }
    public int productId { get; set; }

    public int propertyId;
    public bool isScan;
    public bool hasBundle;
}
