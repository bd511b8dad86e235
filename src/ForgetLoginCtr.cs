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
        string password = mPassword.text.ToString().Trim();

        AccountManager.Instance.SwitchAccount(mAccount, password, "misafen", (bool success, AssemblyCSharp.ErrorBean errCode) => {
            if (success)
            {
                SceneStateCtrl.instance.Back(null);
            }
            else if (errCode.errorCode == NetworkCode.PasswordErr)
            {
                ToolsUtils.ShowHintMessage(errCode.errMsg);
            }
            else if (errCode.errorCode == NetworkCode.UserNOtExist)
            {
                ToolsUtils.ShowHintMessage(errCode.errMsg);
            }
            else if (errCode.errorCode == NetworkCode.AccountAndPwdEmpty)
            {
                ToolsUtils.ShowHintMessage(errCode.errMsg);
            }
            else if (errCode.errorCode == NetworkCode.NeedQQLogin)
            {
                ToolsUtils.ShowHintMessage(errCode.errMsg);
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
