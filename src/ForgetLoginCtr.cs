/*
 * This is the second step of forgotten-password recovery. ForgetPwdCtr fills mAccount, the user
 * types a password, and OnLogin switches to that account through AccountManager, going back one
 * scene on success. OnBackScene hides this panel and shows the forgot-password panel again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
/**
 * 忘记密码登陆界面
 **/
public class ForgetLoginCtr : MonoBehaviour {
    public string mAccount;
    public GameObject mForgetPwd;
    public InputField mPassword;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    // 登陆
    public void OnLogin() {
        // No length or emptiness check is made here, so an empty password goes straight to the
        // server, which can answer with AccountAndPwdEmpty.
        string password = mPassword.text.ToString().Trim();

        // Each listed error code shows the server's message. Any other failure code shows nothing
        // and leaves the panel open.
        AccountManager.Instance.SwitchAccount(mAccount, password, "misafen", (bool success, AssemblyCSharp.ErrorBean err) => {
            if (success)
            {
                SceneStateCtrl.instance.Back(null);
            }
            else if (err.errorCode == NetworkCode.PasswordErr)
            {
                ToolsUtils.ShowHintMessage(err.errMsg);
            }
            else if (err.errorCode == NetworkCode.UserNOtExist)
            {
                ToolsUtils.ShowHintMessage(err.errMsg);
            }
            else if (err.errorCode == NetworkCode.AccountAndPwdEmpty)
            {
                ToolsUtils.ShowHintMessage(err.errMsg);
            }
            else if (err.errorCode == NetworkCode.NeedQQLogin)
            {
                ToolsUtils.ShowHintMessage(err.errMsg);
            }
        });
    }

    public void OnCloseDialog() {
    }

    // 返回
    public void OnBackScene() {
        gameObject.SetActive(false);
        mForgetPwd.SetActive(true);
    }

    public void SetAccount(string _account) {
        mAccount = _account;
    }
}
