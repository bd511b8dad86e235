/*
 * Shows one texture of a frame sequence in a RawImage and steps through it as the user drags
 * sideways, so flat images appear to spin. Start hooks a click handler onto the parent and shows
 * frame 0, and SetPics swaps the sequence. OnDrag adds scaled deltas to a fractional position,
 * rounds it and wraps it into a frame index. Drag phases and clicks are posted as notifications.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class PicSlider : MonoBehaviour, IDragHandler,
				IEndDragHandler,
				IBeginDragHandler
{
	private float mCurPosition;
	private RawImage mImage;
	public float mDragFactor = 0.1f;
	public List<Texture2D> mFrames = new List<Texture2D> ();

	void Start(){
		AddLister ();
		mImage = this.GetComponent<RawImage> ();
		if (mFrames.Count > 0 && mImage != null) {
			mImage.texture = mFrames [0];
		}
	
	}

	private void AddLister(){
		UnityAction<BaseEventData> clickAction  = new UnityAction<BaseEventData>(ClickModel);
		
		
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerClick;
		entry.callback.AddListener(clickAction);
		
		
		// Clicks anywhere on the parent post ClickPicModel, and every Start adds another
		// EventTrigger there.
		EventTrigger trigger = transform.parent.gameObject.AddComponent<EventTrigger>();
		trigger.triggers.Add(entry);
	}

	public void SetPics (List<Texture2D> sprits)
	{
		mFrames.Clear ();
		mFrames.AddRange (sprits);

	}

	public void OnDrag (PointerEventData eventData)
	{

		if (Mathf.Abs (eventData.delta.x) > 0)
		{
			// With mDragFactor 0.1, each 10 pixels of drag moves one frame; mFrames must be
			// non-empty, because modulo by zero throws.
			mCurPosition += eventData.delta.x * mDragFactor;
			int cur = Mathf.RoundToInt (mCurPosition);
			if (mCurPosition < 0) {
				// Negative side: count 8, position -10, cur -10, index 10 % 8 = 2, so dragging
				// left steps forward.
				mImage.texture = mFrames [-cur % (mFrames.Count)];
			} else {
				
				// Positive side: count 8, cur 3 gives (8-3)%8 = 5, and cur 8 gives 8%8 = 0, so
				// dragging right steps backward.
				mImage.texture = mFrames [(mFrames.Count - cur % (mFrames.Count)) % (mFrames.Count)];
			}

			NotificationCenter.DefaultCenter ().PostNotification (this, "PicSliderMove");
		}
	}

	public void OnBeginDrag (PointerEventData eventData)
	{
		NotificationCenter.DefaultCenter ().PostNotification (this, "PicSliderMoveStart");
	}

	public void OnEndDrag (PointerEventData eventdata)
	{
		NotificationCenter.DefaultCenter ().PostNotification (this, "PicSliderMoveEnd");
	}


	public void ClickModel (BaseEventData pointerEventData)
	{
		NotificationCenter.DefaultCenter ().PostNotification (this, "ClickPicModel");
	}

}
