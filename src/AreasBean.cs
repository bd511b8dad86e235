/*
 * Root of the address JSON: the list of every province.
 */
using UnityEngine;
using System.Collections.Generic;

public class AreasBean : BaseBean
{
	public List<ProvinceBean> address;
}
