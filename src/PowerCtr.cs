/*
 * Sets up four stake toggles (100, 200, 300, 400) for a one-on-one battle from two power values.
 * SelectPower takes the lower of the two, enables and un-grays only the toggles that value
 * reaches, and grays out and disables the rest. It then wires each toggle so that switching it on
 * calls mCtrl.StartBattle with that toggle's amount. SelectPower clears the old listeners first,
 * so calling it again does not stack handlers.
 */
using UnityEngine;
using UnityEngine.UI;
public class PowerCtr : MonoBehaviour {
	public Toggle OneHun;
	public Toggle TwoHun;
	public Toggle ThreeHun;
	public Toggle ForeHun;
	private Image mOneImg;
	private Image mTwoImg;
	private Image mThreeImg;
	private Image mForeImg;
	private Material mGrayMaterial;
	public OneVsOneCtr mCtrl;
	void Start()
	{

	}
	public void SelectPower(int mLeftOnePower,int mRightOnePower)
	{
		OneHun.onValueChanged.RemoveAllListeners ();
		TwoHun.onValueChanged.RemoveAllListeners ();
		ThreeHun.onValueChanged.RemoveAllListeners ();
		ForeHun.onValueChanged.RemoveAllListeners ();
		// The first toggle is forced on before this method adds its handlers, so the reset does
		// not start a battle through them.
		OneHun.isOn = true;
		TwoHun.isOn = false;
		ThreeHun.isOn = false;
		ForeHun.isOn = false;

		mOneImg = OneHun.GetComponent<Image> ();
		mTwoImg = TwoHun.GetComponent<Image> ();
		mThreeImg = ThreeHun.GetComponent<Image> ();
		mForeImg = ForeHun.GetComponent<Image> ();
		// The gray material is reloaded from Resources on every call and is shared by all the
		// disabled toggles.
		mGrayMaterial = (Material)Resources.Load ("Materials/GrayGUI");
		int[] powers = { mLeftOnePower, mRightOnePower };
		// The lower power decides the limit. For powers 250 and 180, min is 180, so the 100 branch
		// runs and only OneHun stays usable.
		int min = this.min (powers, 2);
		// Each range unlocks one more toggle. Values below 100, negative ones included, disable
		// all four, and 400 or more enables all four.
		if (min < 100) {
			mOneImg.material = mGrayMaterial;
			mTwoImg.material = mGrayMaterial;
			mThreeImg.material = mGrayMaterial;
			mForeImg.material = mGrayMaterial;
			HasUnSelectAll ();
		} else if (min >= 100 && min < 200) {
			// A null material makes the Image draw with its default UI material again, which
			// undoes the gray.
			mOneImg.material = null;
			mTwoImg.material = mGrayMaterial;
			mThreeImg.material = mGrayMaterial;
			mForeImg.material = mGrayMaterial;
			HasSelectOne ();
		} else if (min >= 200 && min < 300) {
			mOneImg.material = null;
			mTwoImg.material = null;
			mThreeImg.material = mGrayMaterial;
			mForeImg.material = mGrayMaterial;
			HasSelectTwo ();
		} else if (min >= 300 && min < 400) {
			mOneImg.material = null;
			mTwoImg.material = null;
			mThreeImg.material = null;
			mForeImg.material = mGrayMaterial;
			HasSelectThree ();
		} else if (min >= 400) {
			mOneImg.material = null;
			mTwoImg.material = null;
			mThreeImg.material = null;
			mForeImg.material = null;
			HasSelectAll ();
		}

		OneHun.onValueChanged.AddListener (
			delegate(bool isOn) {
				this.OneHunClick(isOn);
			});

		TwoHun.onValueChanged.AddListener (
			delegate(bool isOn) {
				this.TwoHunClick(isOn);
			});

		ThreeHun.onValueChanged.AddListener (
			delegate(bool isOn) {
				this.ThreeHunClick(isOn);
			});

		ForeHun.onValueChanged.AddListener (
			delegate(bool isOn) {
				this.ForeHunClick(isOn);
			});
	}
	/// <summary>
	/// Scans the first n entries of the array, seeded with values[0]. The array must hold at least
	/// n entries, and at least one.
	/// </summary>
	private int min(int[] values,int n)
	{
		int min = values [0];
		for (int i = 0; i < n; i++) {
			if (values [i] < min) {
				min = values [i];
			}
		}

		return min;
	}
	private void HasUnSelectAll()
	{
		OneHun.interactable = false;
		TwoHun.interactable = false;
		ThreeHun.interactable = false;
		ForeHun.interactable = false;
			
	}
	private void HasSelectAll()
	{
		OneHun.interactable = true;
		TwoHun.interactable = true;
		ThreeHun.interactable = true;
		ForeHun.interactable = true;
	}
	private void HasSelectOne()
	{
		OneHun.interactable = true;
		TwoHun.interactable = false;
		ThreeHun.interactable = false;
		ForeHun.interactable = false;
	}
	private void HasSelectTwo()
	{
		OneHun.interactable = true;
		TwoHun.interactable = true;
		ThreeHun.interactable = false;
		ForeHun.interactable = false;
	}
	private void HasSelectThree()
	{
		OneHun.interactable = true;
		TwoHun.interactable = true;
		ThreeHun.interactable = true;
		ForeHun.interactable = false;
	}
	void Update()
	{
		
	}

	/// <summary>
	/// Each click handler reacts only when its toggle turns on, so switching a toggle off never
	/// starts a battle.
	/// </summary>
	public void OneHunClick(bool isOn)
	{
		if (isOn) {
			mCtrl.StartBattle (100);
		}

	}
	public void TwoHunClick(bool isOn)
	{
		if (isOn) {
			mCtrl.StartBattle (200);
		}

	}
	public void ThreeHunClick(bool isOn)
	{
		if (isOn) {
			mCtrl.StartBattle (300);
		}

	}
	public void ForeHunClick(bool isOn)
	{
		if (isOn) {
			mCtrl.StartBattle (400);
		}

	}
}
