/*
 * This menu lets a logged-in user register a new account, log into another account, or go back to
 * home tab 5. Choosing registration saves "RegistOrComplete" = 1, so the registration panel's
 * confirm registers rather than completes.
 */
using UnityEngine;
/**
 * 
 * 已经登陆 登陆其他账户
 * 
 */
public class LoginedSelectCtr : MonoBehaviour {
    public GameObject mRegistNewAccount;
    public GameObject mLoginedAccount;

    // 注册新账户
    public void RegisterNewAccount() {
        gameObject.SetActive(false);
        mRegistNewAccount.SetActive(true);

        PlayerPrefs.SetInt("RegistOrComplete", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Cancle and Confirm only write a log line.
    /// </summary>
    public void Cancle() {
        Debug.Log("取消");
    }

    public void Confirm() {
        Debug.Log("成功");
    }

    // 登陆其他账户
    public void LoginedAccount() {
        gameObject.SetActive(false);
        mLoginedAccount.SetActive(true);
    }

    // 返回
    public void BackScene() {
        PlayerPrefs.SetInt("UserHomeTab", 5);
        PlayerPrefs.Save();
        SceneStateCtrl.instance.Back(null);
    }
}
