/*
 * Spins the object by velocity degrees per second, scaled by Time.deltaTime.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	private Transform trans;
	public Vector3 velocity = new Vector3 (0f, 200f, 0f);
	// Use this for initialization
	void Awake () {
		trans = this.transform;
	}
	
	// Update is called once per frame
	void Update () {
		trans.Rotate(velocity*Time.deltaTime);
	}
}
