/*
 * Plays a clip when the Button on the same object is clicked. The listener is added only when both
 * the Button and the clip exist, otherwise clicks stay silent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour {

	[SerializeField]
	private AudioClip sound;

	private Button button;

	// Use this for initialization
	void Start () {
		button = GetComponent<Button>();
		if(button && sound){
			button.onClick.AddListener(ButtonPressed);
		}
	}

	public void ButtonPressed(){
		SoundEffectPlayer.PlaySoundEffect(sound);
	}
}
