/*
 * Scrolls this renderer's texture each frame by adding a speed to the main texture offset,
 * starting from the material's offset at Start.
 */
using UnityEngine;

public class MeterialMove : MonoBehaviour
{
	public Vector2 mSpeed;
	Vector2 mTextureOffset = Vector2.zero;

	void Start ()
	{
		var render = this.GetComponent<Renderer> ();
		mTextureOffset = render.material.mainTextureOffset;
	}

	void Update ()
	{
		var render = this.GetComponent<Renderer> ();
		// Speed is in thousandths of a UV unit per frame: mSpeed (5, 0) moves x by 0.005 every
		// frame, so the scroll rate follows the frame rate.
		var offset = new Vector2 (mTextureOffset.x + mSpeed.x / 1000, mTextureOffset.y + mSpeed.y / 1000);
		mTextureOffset = offset;
		render.material.mainTextureOffset = mTextureOffset;
	}
}
