/*
 * Starts endless DOTween loops once at Start, spinning the inner image and this object in opposite
 * directions and pulsing this object's scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuideAnimationCtrl : MonoBehaviour {

	public Image mOutImage;
	public Image mInImage;
	
	// Use this for initialization
	void Start () {
		// Incremental looping adds another -290 degrees each one-second cycle, so the spin keeps
		// going instead of snapping back.
		mInImage.gameObject.transform.DORotate (new Vector3(0,0,-290), 1f, RotateMode.Fast).SetLoops(-1,LoopType.Incremental);
		this.transform.DORotate (new Vector3(0,0,290), 1f,RotateMode.Fast).SetLoops(-1,LoopType.Incremental);
		// Yoyo shrinks toward 0.6 and back again every second.
		this.transform.DOScale (new Vector3(0.6f,0.6f,0.6f), 1f).SetLoops(-1,LoopType.Yoyo);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
