/*
 * Each frame, fits this camera's viewport to the screen area spanned by two marker transforms as
 * seen by a source camera (the main camera if none is set), and scales the orthographic size with
 * that area's height.
 */
using UnityEngine;

/// <summary>
/// http://www.tasharen.com/forum/index.php?topic=1029.0
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;
	
	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Screen y rises upward, so br.y is the bottom edge: tl (100,500) and br (300,200) on
			// a 400x1000 screen give rect (0.25, 0.2, 0.5, 0.3).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
			                     (br.x - tl.x) / Screen.width,
			                     (tl.y - br.y) / Screen.height);
 			float size = fullSize * rect.height;
			
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
