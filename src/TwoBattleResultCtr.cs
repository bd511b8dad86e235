using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Holds paired scene references for a two-player battle result, one set for the top player and one
/// for the bottom. It contains no logic.
/// </summary>
public class TwoBattleResultCtr : MonoBehaviour {
	public Image mTopBg;
	public Image mTopAvatar;
	public Image mTopStatue;

	public Image mBottmBg;
	public Image mBottomAvatar;
	public Image mBottomStatue;

	public Text mTopNickName;
	public Text mTopWinCount;
	public Text mTopToyName;
	public Text mTopCurPower;
	public Text mTopAddStatue;
	public Text mTopPower;

	public Text mBottmNickName;
	public Text mBottmWinCount;
	public Text mBottmToyName;
	public Text mBottmCurPower;
	public Text mBottmAddStatue;
	public Text mBottmPower;
	void Start()
	{

	}



}
