/*
 * Serializable result holder deriving from BaseBean, with a boolean flat and an integer curid.
 */
using System;
using LitJson;

[Serializable]
public class AddReciveAddressBean : BaseBean
{
    public bool flat;
    public int curid;  

}
