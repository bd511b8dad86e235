/*
 * Serializable address with province, city, district and street address, which AddressCtrl
 * deserializes from native location results.
 */
using System;
using LitJson;

[Serializable]
public class AddressBean : BaseBean
{
    public string district;
    public string province;
    public string city;
    public string address;

}
