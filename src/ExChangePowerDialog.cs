/*
 * Runs the dialog that exchanges coins for soul power. The static Show instantiates the prefab
 * under a parent, sizes it to the parent and keeps the settings, balances and callback in static
 * fields, so the latest dialog shown owns them. Each frame, Update parses the coin input and
 * refreshes the preview labels. SureExchange posts the purchase and refreshes the user info, then
 * StartFadeOut reports the new power through the callback and destroys the dialog.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;
using AssemblyCSharp;

public class ExChangePowerDialog : MonoBehaviour {
    public InputField mInputCoins;
    public Text texTitle;
    public Text mBtnText;
    public Text mChangePower;
    public Text mCoins;
    public Text mChangeCoins;
    public Text mPower;
    public Text mChangePowers;
    public Button mSingleBtn;
    /// <summary>
    /// True when Show gets a positive time; it turns off the tap-anywhere close in Update.
    /// </summary>
    private static bool autoDestroy;
    private static int mExChange;
    private static int mPropertyId = -1;
    private static int mCurrentGettedPower = -1;
    private static ExChangePowerDialog dialogAlert;
    private static Action<bool, int> callback;
    private static int mPowerCount;
    private static int mCoinCount;
    private bool mIsCommit;
    private static int mInputCoinsCount;
    private int mNewPowerCount = -1;

    internal delegate void Delegate();

    public static void Show(UnityEngine.Object prefab, Transform parent, int propertyId, int power, string title,
       string btnText, int exChange, float time, Action<bool, int> call) {
        callback = call;
        autoDestroy = time > 0;
        mExChange = exChange;
        mPropertyId = propertyId;
        RectTransform dialog = ((GameObject)Instantiate(prefab)).GetComponent<RectTransform>();
        RectTransform parentRect = parent as RectTransform;
        dialog.SetParent(parent);
        dialog.localPosition = Vector3.zero;
        // Stretches the dialog to the parent's rect, so the parent must be a RectTransform.
        dialog.sizeDelta = new Vector2(parentRect.rect.width, parentRect.rect.height);
        dialogAlert = dialog.GetComponent<ExChangePowerDialog>();
        dialogAlert.texTitle.text = title;
        dialogAlert.mBtnText.text = btnText;
        mPowerCount = power;
        InitView(dialogAlert);
        dialog.DOScale(Vector3.one, 0.5f).SetLoops(1, LoopType.Yoyo);
    }
    private static void InitView(ExChangePowerDialog dialogAlert){
        // The coin balance is read once when the dialog opens, and the preview subtracts the input
        // from this value.
        mCoinCount = AccountManager.Instance.userInfo.goldCoins;
        if (dialogAlert != null) {
            dialogAlert.mChangePower.text = 0 + string.Empty;
            dialogAlert.mCoins.text = mCoinCount + string.Empty;
            dialogAlert.mChangeCoins.text = mCoinCount + string.Empty;
            dialogAlert.mPower.text = mPowerCount + string.Empty;
            dialogAlert.mChangePowers.text = mPowerCount + string.Empty;
        }
    }
    /// <summary>
    /// 确认的时候，接口请求（按钮添加的函數）
    /// </summary>
    public void SureExchange() {
        // Ignores zero or unparsable input, and repeat taps while a request is in flight.
        if (mInputCoinsCount > 0 && !mIsCommit) {
            mIsCommit = true;
            int userId = PlayerPrefs.GetInt("userId",-1);
            BattleToyModel.BuySoulPower(userId, mInputCoinsCount, mPropertyId, delegate (int newPowerCount, ErrorBean error) {
                // Only a positive power count counts as success; any other reply unlocks the
                // button for another try.
                if (newPowerCount > 0) {
                    mNewPowerCount = newPowerCount;
                    // User info is fetched again before closing, and the dialog closes only if
                    // that fetch returns a user.
                    AccountManager.Instance.GetUserInfo(userId, delegate (UserInfo userInfo) {
                        mIsCommit = false;
                        if (userInfo != null) {
                            StartFadeOut();
                        }
                    });
                } else {
                    mIsCommit = false;
                }
            });
        }
    }

    void Update() {
        if (dialogAlert != null) {
            if (dialogAlert.mInputCoins != null) {
                String inputStr = dialogAlert.mInputCoins.text.ToString().Trim();
                int inputCount;
                // Example: 5 coins at an exchange rate of 10 preview 50 power, a balance of 200
                // drops to 195, and power 30 rises to 80.
                if (inputStr != null && !inputStr.Equals(string.Empty) && int.TryParse(inputStr, out inputCount)) {
                    mInputCoinsCount = inputCount;
                    mCurrentGettedPower = mInputCoinsCount * mExChange;
                    dialogAlert.mChangePower.text = mCurrentGettedPower + string.Empty;
                    dialogAlert.mChangeCoins.text = (mCoinCount - mInputCoinsCount) + string.Empty;
                    dialogAlert.mChangePowers.text = (mPowerCount + mCurrentGettedPower) + string.Empty;
                } else {
                    // Invalid input zeroes the count but leaves the labels showing the last valid
                    // preview.
                    mInputCoinsCount = 0;
                }
            }
        }
        // With autoDestroy false, any mouse release for which
        // Model3DSlider.IsPointerOverGameObject is false closes the dialog through Del, which does
        // not call the callback.
        if (!autoDestroy && Input.GetMouseButtonUp(0) && !Model3DSlider.IsPointerOverGameObject()) {
            Del();
        }
    }

    public void StartFadeOut() {
        if (callback != null) {
            // Reports success with the power from the purchase reply before destroying the dialog.
            callback(true, mNewPowerCount);
        }
        Del();
    }

    private void Del() {
        if (gameObject != null) {
            Destroy(gameObject);
        }
    }

}
