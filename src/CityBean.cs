/*
 * One city from the address JSON: its name and its district names.
 */
using UnityEngine;
using System.Collections.Generic;

public class CityBean : BaseBean
{
	public List<string> areas;
	public string city;
}
