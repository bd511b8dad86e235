/*
 * Walks this object toward the point under the pointer. While the mouse button is held it
 * retargets world at the object's own height and sets speed 3, and it stops once it sits exactly
 * on that point.
 */
using UnityEngine;


public class HandMove : MonoBehaviour {
	private float moveSpeed;
	private Vector3 world;
	void Update(){

		Vector3 point = Camera.main.WorldToScreenPoint(this.transform.position);
		Vector3 vp = Input.mousePosition;
		if (Input.GetMouseButton(0)){
			// Using the object's screen depth places the unprojected point at the object's
			// distance from the camera.
			vp.z = point.z;
			world.x = Camera.main.ScreenToWorldPoint (vp).x;
			world.z = Camera.main.ScreenToWorldPoint (vp).z;
			world.y = this.transform.position.y;

			moveSpeed = 3f;
		}
		if (this.transform.position == world) {
			moveSpeed = 0.0f;
		}
		this.transform.LookAt (world); // looks at target
		this.transform.Translate (Vector3.forward*Mathf.Clamp(Time.deltaTime*moveSpeed, 0f, Vector3.Distance(this.transform.position, world)));

	}
}
