/*
 * Serializable saved delivery address for a user, with id, default flag, region, street address,
 * phone, contact and creation time.
 */
using System;
using LitJson;

[Serializable]
public class UserReceivingAddressData : BaseBean
{
    public int id;
    public int userId;
    public int isDefault;

    public string city;
    public string district;
    public string province;
    public string address;
    public string phone;
    public string contact;
    public string createTime;
}
