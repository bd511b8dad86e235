/*
 * Fills an account panel with the user's nickname, coin count and avatar, and picks which of two
 * "log in another account" panels to show. Start asks AccountManager for the user whose id is
 * stored under the "userId" PlayerPrefs key, or -1 when no id is stored, and writes the labels
 * only when the callback gets a non-null result. The panel choice is made right after that request
 * is sent and reads AccountManager's cached userInfo, not the callback's result. When that cache
 * is null, neither panel is toggled.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccountInfoCtr : MonoBehaviour
{
    public Text mNickName;
    public Image mCicleHead;
    public Text mCoins;
    UserInfo mUserInfo;

    public GameObject mSingleLoginOther;
    public GameObject mMutilLoginOther;
	// Use this for initialization
	void Start ()
    {
        GetUserInfo();
    }

    void GetUserInfo()
    {
        AccountManager.Instance.GetUserInfo(PlayerPrefs.GetInt("userId", -1),(UserInfo userInfo)=> {
            if (userInfo != null)
            {
                // Concatenating with an empty string shows an empty label when the nickname is
                // null.
                mNickName.text = "" + userInfo.nickName;
                mCoins.text = userInfo.goldCoins.ToString();
                UnityImageLoader.ImageLoader.GetInstance().Display(mCicleHead, userInfo.avatarUrl);
            }
        });
        if (AccountManager.Instance.userInfo != null)
        {
            if (AccountManager.Instance.userInfo.isQQLogin)
            {
                mMutilLoginOther.SetActive(false);
                mSingleLoginOther.SetActive(true);
            }
            else
            {
                mMutilLoginOther.SetActive(true);
                mSingleLoginOther.SetActive(false);
            }
        }


    }

    public void ModifyPassword()
    {
        SceneStateCtrl.instance.ShowAccountManagerScene("ModifyPassword");
    }

    public void LoginedOtherAccount()
    {
        SceneStateCtrl.instance.ShowAccountManagerScene("LoginedSelect");
    }

}
