/*
 * Drives four toggles that pick a 100, 200, 300 or 400 power stake for a two-versus-two battle.
 * SelectPower takes the four players' powers and finds the smallest. It then enables and un-grays
 * only the toggles whose stake that minimum covers, and grays out the rest and makes them
 * non-interactable. Turning a toggle on calls mCtrl.TwoStartBattle with its stake. The toggles do
 * nothing until SelectPower has attached their listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class TwoVsTwoPowerCtr : MonoBehaviour
{
    public Toggle OneHun;
    public Toggle TwoHun;
    public Toggle ThreeHun;
    public Toggle ForeHun;

    /// <summary>
    /// Cached Image components of the four toggles, filled by SelectPower and used to swap between
    /// the gray material and the default one.
    /// </summary>
    Image mOneImg;
    Image mTwoImg;
    Image mThreeImg;
    Image mForeImg;
    Material mGrayMaterial;

    public TwoVsTwoCtr mCtrl;

    void Start()
    {

    }

    public void SelectPower(int mLeftOnePower, int mLeftTwoPower, int mRightOnePower, int mRightTwoPower)
    {
        // Listeners are removed before isOn is reset and added back only at the end. This keeps
        // the resets from calling TwoStartBattle and keeps repeated calls from stacking handlers.
        OneHun.onValueChanged.RemoveAllListeners();
        TwoHun.onValueChanged.RemoveAllListeners();
        ThreeHun.onValueChanged.RemoveAllListeners();
        ForeHun.onValueChanged.RemoveAllListeners();
        OneHun.isOn = true;
        TwoHun.isOn = false;
        ThreeHun.isOn = false;
        ForeHun.isOn = false;

        mOneImg = OneHun.GetComponent<Image>();
        mTwoImg = TwoHun.GetComponent<Image>();
        mThreeImg = ThreeHun.GetComponent<Image>();
        mForeImg = ForeHun.GetComponent<Image>();

        mGrayMaterial = (Material)Resources.Load("Materials/GrayGUI");
        int[] powers = { mLeftOnePower, mLeftTwoPower, mRightOnePower, mRightTwoPower };
        // The lowest of the four powers decides the stakes. For example, powers 250, 180, 320 and
        // 400 give 180, so only the 100 toggle is enabled.
        int result = min(powers, 4);
        if (result < 100)
        {
            // With less than 100 power, every toggle is grayed out and disabled.
            mOneImg.material = mGrayMaterial;
            mTwoImg.material = mGrayMaterial;
            mThreeImg.material = mGrayMaterial;
            mForeImg.material = mGrayMaterial;
            HasUnSelectAll();
        }
        else if (result >= 100 && result < 200)
        {
            // A null material puts the Image back on its default UI material, so it no longer
            // looks gray.
            mOneImg.material = null;
            mTwoImg.material = mGrayMaterial;
            mThreeImg.material = mGrayMaterial;
            mForeImg.material = mGrayMaterial;
            HasSelectOne();
        }
        else if (result >= 200 && result < 300)
        {
            mOneImg.material = null;
            mTwoImg.material = null;
            mThreeImg.material = mGrayMaterial;
            mForeImg.material = mGrayMaterial;
            HasSelectTwo();
        }
        else if (result >= 300 && result < 400)
        {
            mOneImg.material = null;
            mTwoImg.material = null;
            mThreeImg.material = null;
            mForeImg.material = mGrayMaterial;
            HasSelectThree();
        }
        else if (result >= 400)
        {
            mOneImg.material = null;
            mTwoImg.material = null;
            mThreeImg.material = null;
            mForeImg.material = null;
            HasSelectAll();
        }

        OneHun.onValueChanged.AddListener((bool isOn) =>
               {
                   OneHunClick(isOn);
               });
        TwoHun.onValueChanged.AddListener((bool isOn) =>
               {
                   TwoHunClick(isOn);
               });
        ThreeHun.onValueChanged.AddListener((bool isOn) =>
               {
                   ThreeHunClick(isOn);
               });
        ForeHun.onValueChanged.AddListener((bool isOn) =>
               {
                   ForeHunClick(isOn);
               });

    }


    /// <summary>
    /// Returns the smallest of the first n entries, starting from values[0]. SelectPower passes n =
    /// 4 for its four-element array.
    /// </summary>
    int min(int[] values, int n)
    {
        int min = values[0];
        for (int i = 0; i < n; i++)
        {
            if (values[i] < min)
                min = values[i];
        }


        return min;
    }

    void HasUnSelectAll()
    {
        OneHun.interactable = false;
        TwoHun.interactable = false;
        ThreeHun.interactable = false;
        ForeHun.interactable = false;
    }

    void HasSelectAll()
    {
        OneHun.interactable = true;
        TwoHun.interactable = true;
        ThreeHun.interactable = true;
        ForeHun.interactable = true;
    }

    void HasSelectOne()
    {
        OneHun.interactable = true;
        TwoHun.interactable = false;
        ThreeHun.interactable = false;
        ForeHun.interactable = false;
    }

    void HasSelectTwo()
    {
        OneHun.interactable = true;
        TwoHun.interactable = true;
        ThreeHun.interactable = false;
        ForeHun.interactable = false;
    }

    void HasSelectThree()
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
    /// Only a toggle being switched on starts a battle, here with a stake of 100. Switching it off
    /// does nothing.
    /// </summary>
    public void OneHunClick(bool isOn)
    {
        if (isOn)
            mCtrl.TwoStartBattle(100);
    }

    public void TwoHunClick(bool isOn)
    {
        if (isOn)
            mCtrl.TwoStartBattle(200);
    }

    public void ThreeHunClick(bool isOn)
    {
        if (isOn)
            mCtrl.TwoStartBattle(300);
    }

    public void ForeHunClick(bool isOn)
    {
        if (isOn)
            mCtrl.TwoStartBattle(400);
    }

}
