/*
 * Resizes the attached NGUI sprite to its pixel-perfect size on Awake.
 */
using UnityEngine;

public class AdaptiveSprite : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		UISprite sprite = gameObject.GetComponent<UISprite>(); 
		sprite.MakePixelPerfect();
	}
}
