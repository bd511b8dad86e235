/*
 * One province from the address JSON: its name in state, plus its cities.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProvinceBean : BaseBean
{
	public List<CityBean> cities;
	public string state;
}
