/*
 * Rotates the model about its vertical axis when one finger drags sideways on Android or iOS, and
 * treats a touch that never strays far as a tap. A touch counts only if it began off the UI and
 * the ray from Camera.main through it hit a collider. Once the finger is more than 25 pixels
 * sideways from its start, each frame's horizontal delta turns the model. On release, a tap resets
 * the rotation and toggles the Animator's "condition" bool when mIsDeformation is set, while a
 * drag posts an end notice; all progress goes out through NotificationCenter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Model3DSlider : MonoBehaviour
{
	public bool mIsDeformation = true;
	private Animator anm;
	private Quaternion defaultRotation;

	/// <summary>
	/// Set once the drag passes the threshold; it keeps PicSliderMoveStart to one post per touch
	/// and tells tap from drag on release.
	/// </summary>
	private bool mMoved = false;
	/// <summary>
	/// True only from a qualifying Began until Ended; Moved and Ended are ignored without it.
	/// </summary>
	private bool mIsTarget = false;

	void Start ()
	{
		anm = this.gameObject.GetComponent<Animator> ();
		// 记录初始化的rotation
		defaultRotation = this.transform.rotation;
	}

	Vector2 startFingerPos;
	// Update is called once per frame
	void Update ()
	{
		// Other platforms, the editor included, never enter this branch.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (Input.touchCount == 1) {
				Touch mTouch = Input.GetTouch (0);
				Ray ray = Camera.main.ScreenPointToRay (new Vector3 (mTouch.position.x, mTouch.position.y, 0));
				RaycastHit hit;
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
										//判断是否点击在UI上
					if (!EventSystem.current.IsPointerOverGameObject (Input.GetTouch (0).fingerId)) {
						if (Physics.Raycast (ray, out hit)) {
							
							Debug.LogError ("Began…………");
							mIsTarget = true;
							//记录开始的坐标
							startFingerPos = Input.GetTouch (0).position;
						}
					}

				}

				if (Input.GetTouch (0).phase == TouchPhase.Moved) {
					Debug.LogError ("Move…………");
					if(mIsTarget){
								Vector2 movePosition = Input.GetTouch (0).position;
								// Measured from the start point: start x 100, finger at 130 gives
								// 30, so rotation applies; at 120 it is 20 and nothing turns.
								float distance =Mathf.Abs(movePosition.x - startFingerPos.x);
								if (distance > 25) {
										if (!mMoved) {
												NotificationCenter.DefaultCenter ().PostNotification (this, "PicSliderMoveStart");
										}

										mMoved = true;
										Vector2 deltaPos = mTouch.deltaPosition;
					
										// Rotates about local -Y, so a rightward delta of 5 turns
										// the model -5 degrees of yaw.
										this.transform.Rotate (Vector3.down * deltaPos.x);
										NotificationCenter.DefaultCenter ().PostNotification (this, "PicSliderMove");
								}

								Debug.LogError ("distance:" + distance);
					}
				} else if (Input.GetTouch (0).phase == TouchPhase.Ended) {
					if(mIsTarget){
				
						if (!mMoved) {
						
							if (mIsDeformation) {
									// The rotation is reset before the animation toggles, so the
									// animation starts from the initial pose.
									this.transform.rotation = defaultRotation;
								anm.SetBool ("condition", !anm.GetBool ("condition"));
								NotificationCenter.DefaultCenter ().PostNotification (this, "Click3DModel");
							}
						} else {
				
							NotificationCenter.DefaultCenter ().PostNotification (this, "PicSliderMoveEnd");
						}
				
						mMoved = false;	
						mIsTarget =false;
					}
				}
			}
		}

	}

	/// <summary>
	/// Raycasts all UI raycasters at the mouse position and returns true if anything was hit.
	/// </summary>
	public static bool IsPointerOverGameObject ()
	{
		PointerEventData eventData = new PointerEventData (EventSystem.current);
		eventData.pressPosition = Input.mousePosition;
		eventData.position = Input.mousePosition;
		
		List<RaycastResult> list = new List<RaycastResult> ();
		EventSystem.current.RaycastAll (eventData, list);
		return list.Count > 0;
	}
}
