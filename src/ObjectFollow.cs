/*
 * Keeps this object at the offset from target captured in Start, easing toward that spot on each
 * physics step.
 */
using UnityEngine;


public class ObjectFollow : MonoBehaviour {

	public Transform target;
	public float smoothing = 5f;

	public bool ignoreGameTime;

	private float lastRealTime;

	private Vector3 offset;


	void Start () {
		lastRealTime = Time.realtimeSinceStartup;

		offset = transform.position - target.position;

	}
	
	void FixedUpdate () {
		float effT = Time.deltaTime;
		if (ignoreGameTime) {
			// When ignoreGameTime is set, real time elapsed between calls is used instead of
			// Time.deltaTime.
			effT = Time.realtimeSinceStartup - lastRealTime;
			lastRealTime = Time.realtimeSinceStartup;
		} 
		Vector3 targetCamPos = target.position + offset;
		// Lerp covers smoothing*effT of the remaining gap: with 5 and 0.02 s that is 10% per step.
		transform.position = Vector3.Lerp (transform.position, targetCamPos, smoothing * effT);

	}
}
