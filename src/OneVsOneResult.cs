using UnityEngine;
using UnityEngine.UI;

public class OneVsOneResult : MonoBehaviour {
	public Image mHeadIcon;
	public Image mToyImg;
	public Image mStatue;

	public Text mNickName;
	public Text mGains;
	public Text mToyName;
	public Text mToyPower;
	public Text mAddPower;
	public Text TotalPower;
	public Text mAdd;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
