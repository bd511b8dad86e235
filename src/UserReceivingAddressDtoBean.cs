/*
 * Serializable page of saved delivery addresses: the address list and a count.
 */
using System;
using System.Collections.Generic;
using LitJson;

[Serializable]
public class UserReceivingAddressDtoBean : BaseBean
{
    public List<UserReceivingAddressData> list;
    public int count;
}
