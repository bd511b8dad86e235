/*
 * Clears a TrailRenderer each time the object is enabled, by setting its time to zero for one
 * frame and then restoring the length read in Awake.
 */
using System.Collections;
using UnityEngine;

public class TrailRendererHelper : MonoBehaviour
{
	protected TrailRenderer mTrail;
	protected float mTime;
	
	private void Awake()
	{
		this.mTrail = base.gameObject.GetComponent<TrailRenderer>();
		if (this.mTrail == null)
		{
			return;
		}
		this.mTime = this.mTrail.time;
	}
	
	private void OnEnable()
	{
		if (this.mTrail == null)
		{
			return;
		}
		base.StartCoroutine(this.ResetTrails());
	}
	
	private IEnumerator ResetTrails()
	{
		// A zero lifetime drops the points left from before the object was disabled.
		this.mTrail.time = 0f;
		yield return new WaitForEndOfFrame();
		this.mTrail.time = this.mTime;
		yield break;
	}
}
