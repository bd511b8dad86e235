/*
 * Jitters a transform around its rest position every frame while shake is above zero, lowering
 * shake by decreaseFactor per second, and then snaps it back to that position. startShake records
 * the rest position and must run before Update moves anything.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	public Transform camTransform;

	Vector3 originalPos;

	public float shake = 0.2f;
	public float shakeAmount = 0.3f;
	public float decreaseFactor = 0.3f;

	private bool isRun;

	void Awake ()
	{
	}

	public void startShake(bool isRuns){

		isRun = isRuns;

		if (camTransform == null) {
			camTransform = GetComponent (typeof(Transform)) as Transform;
		}
		originalPos = camTransform.localPosition;
	}

	void OnEnable ()
	{
		//开启脚本时执行一次
		if (isRun) {
			isRun = false;
		}
	}

	void Update ()
	{
		if (shake > 0) {
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			// With shake 0.2 and decreaseFactor 0.3, the jitter lasts about 0.67 seconds.
			shake -= Time.deltaTime * decreaseFactor;
		} else {
			shake = 0f;
			camTransform.localPosition = originalPos;
		}
	}
}
