/*
 * Declares a string delegate type and location hooks; GetAddressCallback only writes a debug log
 * line.
 */
using UnityEngine;

public class LocationManager : MonoBehaviour
{
	void Start ()
	{
	}

	internal delegate void GetAddressDelegate (string msg);

	internal void GetLocationData ()
	{
	}

	void GetAddressCallback (string data)
	{
		Debug.Log ("1111");
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
