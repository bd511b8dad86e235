/*
 * Shows frames per second in a text label: Update counts frames, and a refresh once a second
 * writes the count and resets it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour {

	public static FPS instance;
    public Text text;

	int frame;

	void Awake () { 
        instance = this;
        // It starts hidden; Show(true) activates it, and Start then schedules the refresh.
        gameObject.SetActive (false);
	}

    void Start()
    {
		InvokeRepeating ("RefreshFPS", 1, 1);
    }

    private void Update()
    {
		frame++;
    }

    private void RefreshFPS()
    {

        text.text = "FPS:" + frame;
		this.frame = 0;
    }

    public void Show(bool b)
    {
        if (gameObject.activeInHierarchy != b) {
            gameObject.SetActive (b);
        }
    }
}
