/*
 * Drives a drifting cloud sprite. Init starts a hidden random wait that parks the cloud beyond its
 * starting edge at a random height. After the wait, LateUpdate moves it each frame until it passes
 * limitX, and then the wait repeats.
 */
using UnityEngine;
using System.Collections;

public class Cloud : MonoBehaviour {
	int direction;
	int limitX = 927;
	float maxY = 319f;
	float minY = 205f;
	float flowSpeed;

	UISprite mSprite;

	delegate void function();

	event function active;

	public void Init(int direction,float speed,float offsetPosX){
		this.direction = direction;
		// 0.618 times speed is clamped to 0.08–0.1; for example, speed 1 gives 0.618, which is
		// clamped to 0.1.
		this.flowSpeed = Mathf.Clamp (0.618f*speed, 0.08f, 0.1f);
		mSprite = GetComponent<UISprite> ();
		StartCoroutine ("Sleep",offsetPosX);
	}
	
	void LateUpdate () {
		if (this.active != null) {
			this.active ();	
		}
	}

	void MoveAndCheck(){
		transform.Translate(Vector3.right * direction * flowSpeed * Time.deltaTime);
		if(transform.localPosition.x*direction > limitX){
			this.active = null;
			StartCoroutine("Sleep",-1);
		}
	}
	
	IEnumerator Sleep(float offsetPosX){
		float time = 0f;
		float sleepTime = Random.Range(0f,10f);
		mSprite.enabled = false;
		// An offset of -1 marks a restart and places the cloud exactly at -direction*limitX.
		transform.localPosition = new Vector3((offsetPosX == -1)?-direction*limitX:-direction*(limitX+offsetPosX),Random.Range(minY,maxY));
		while (time < sleepTime) {
			yield return 0;
			time += Time.deltaTime;
		}
		mSprite.enabled = true;
		mSprite.depth = Random.Range(1,3);
		active = new function(MoveAndCheck);
	}
}
