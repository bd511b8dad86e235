/*
 * Tab entry whose label can be switched between an orange highlighted color and a gray dimmed
 * color.
 */
using UnityEngine;

public class AnimTabItem : MonoBehaviour
{
	[HideInInspector]
	public int type = 0;

	public UILabel mLabel;

	public GameObject clder;

	public void HightLight()
	{
		mLabel.color = new Color(255 / 255f, 138 / 255f, 0);
	}

	public void DarkLight()
	{
		float cv = 117 / 255f;
		mLabel.color = new Color(cv, cv, cv);
	}
}
