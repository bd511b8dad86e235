/*
 * On Start, shows the nickname and avatar of AccountManager's cached user, and skips both when no
 * user is cached. Its two public methods open the other-account scene and the
 * complete-account-info scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserInfoCtrl : MonoBehaviour
{
    public Text mNickName;
    public Image mCicleHead;

    // Use this for initialization
    void Start()
    {
        UserInfo userInfo = AccountManager.Instance.userInfo;
        if (userInfo != null)
        {
            // Concatenating with an empty string shows an empty label when the nickname is null.
            mNickName.text = "" + userInfo.nickName;
            UnityImageLoader.ImageLoader.GetInstance().Display(mCicleHead, userInfo.avatarUrl);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LoginOtherAccount()
    {
        SceneStateCtrl.instance.ShowAccountManagerScene("LoginOtherAccount");
    }

    public void CompleteAccountInfo()
    {
        SceneStateCtrl.instance.ShowAccountManagerScene("CompleteAccountInfo");
    }
}
