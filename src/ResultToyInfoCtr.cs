/*
 * Holds scene references for a result panel: avatar, toy image, power, names, a cancel button and
 * a parent object.
 */
using UnityEngine;
using UnityEngine.UI;
public class ResultToyInfoCtr : MonoBehaviour {
	public Image mUserAvatar;
	public Image mToyPic;
	public Text mPower;
	public Text mToyName;
	public Text mNickName;
	public Button mCancle;

	public GameObject mParentObj;
	void Start()
	{

	}
	void Update()
	{
		
	}
		
}
