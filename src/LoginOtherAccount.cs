/*
 * This login panel switches to another account, either by name and password or by QQ. LoginBtn
 * validates locally and calls switchOtherAccount, which remembers the typed name and asks
 * AccountManager to switch. An unregistered name opens a dialog whose close handler moves to the
 * completion panel in register mode with that name filled in. The QQ path logs out, fetches
 * Tencent user info, and on failure registers in "CompleteQQ" mode. BackNextScene returns either
 * to the QR-scan scene or to home tab 5.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
/**
 * 
 * 登陆其他账户 
 **/
public class LoginOtherAccount : MonoBehaviour {
     //登陆其他账户
    public InputField mAccount;
    public InputField mCompleteAccount;
    public InputField mPasswrod;
    public GameObject mCompletePanle;
    public GameObject ForgetPwd;
    public Text mTitle;
    public Text mCompleteTitle;

    /// <summary>
    /// The name is kept between the switch request and OnCloseDialog so the register panel can be
    /// filled with what was typed.
    /// </summary>
    private string mUserInputAccount;        // 用户输入账户
	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 返回操作
    /// </summary>
    public void BackNextScene()
    {
        string currentScenName = (string)SceneStateCtrl.instance.getCurrentSceneData();
        // Same routing as CompleteAccountInfo.BackNextScene. The two QR-scan markers return to the
        // scan scene, and any other value goes back with home tab 5 stored.
        if ("CompleteAccountInfo_QRScanScene".Equals(currentScenName) || "LoginOtherAccount_QRScanScene".Equals(currentScenName))
        {
            PlayerPrefs.SetInt("GotoScanFromAccount", 1);
            PlayerPrefs.Save();
            SceneStateCtrl.instance.ShowScanScene(null);
        }
        else
        {
            PlayerPrefs.SetInt("UserHomeTab", 5);
            PlayerPrefs.Save();
            SceneStateCtrl.instance.Back(null);
        }
    }

    // 登陆
    public void LoginBtn() {
        string account = mAccount.text.ToString().Trim();
        string password = mPasswrod.text.ToString().Trim();

        // Lengths are measured on trimmed text, so "  abc  " counts as 3 characters. The first
        // failing check shows one hint and stops.
        if (account.Length < 4 || account.Length > 12)
        {
            ToolsUtils.ShowHintMessage("账号4-12个字符");
            return;
        }

        if (password.Length < 6 || password.Length > 16) {
            ToolsUtils.ShowHintMessage("密码6-16个字符");
            return;
        }

        if (!ToolsUtils.checkString(password)) {
            ToolsUtils.ShowHintMessage("密码中包含非法字符，请重新输入");
            return;
        }

        if (string.IsNullOrEmpty(account)) {
            ToolsUtils.ShowHintMessage("账号不能为空哦");
            return;
        }

        if (string.IsNullOrEmpty(password)) {
            ToolsUtils.ShowHintMessage("密码不能为空哦");
            return;
        }

        switchOtherAccount(account, password);
    }

#region qq第三方登录
    // qq登陆
    public void QQLoginBtn() {
        AccountManager.Instance.Logout();

        // In the editor and the Windows player the tap only logs out, because no branch runs.
        if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {

        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            AccountManager.Instance.GetUserInfoFromTencent(AccountManager.LoginTypeEnum.Android_QQ, "LoginQQ", this.LoginSuccessCallback);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AccountManager.Instance.GetUserInfoFromTencent(AccountManager.LoginTypeEnum.IOS_QQ, "LoginQQ", this.LoginSuccessCallback);
        }
    }

    internal void LoginSuccessCallback(bool success)
    {
        if (success)
        {
            if (AccountManager.Instance.userInfo != null) {
                AccountManager.Instance.userInfo.isQQLogin = true;
            }

            // Home tab 5 is saved before leaving so the next scene can read it.
            PlayerPrefs.SetInt("UserHomeTab", 5);
            PlayerPrefs.Save();
            ToolsUtils.ScanBackSenec(1);
        }
        else
        {
            // Both outcomes set isQQLogin to true. On failure the user is registered in
            // "CompleteQQ" mode instead of being shown an error.
            if (AccountManager.Instance.userInfo != null) {
                AccountManager.Instance.userInfo.isQQLogin = true;
            }
            AccountManager.Instance.RegisterToFancyServer("CompleteQQ");
        }
    }
    #endregion

    // 切换其他账户
    internal void switchOtherAccount(string _account, string _password)
    {
        mUserInputAccount = _account;
        if (AccountManager.Instance.userInfo != null) {
            AccountManager.Instance.userInfo.isQQLogin = false;
        }
        // The QQ flag is cleared before the request, so it stays cleared even if the switch fails.
        // Codes not listed below show nothing.
        AccountManager.Instance.SwitchAccount(_account, _password, "YOUR_QQ_APP_ID", (bool success, AssemblyCSharp.ErrorBean err) => {
            if (success)
            {
                ToolsUtils.ScanBackSenec(1);
            }
            else if (err.errorCode == NetworkCode.PasswordErr)
            {
                ToolsUtils.ShowHintMessage(err.errMsg);
            }
            else if (err.errorCode == NetworkCode.UserNOtExist)
            {
                // Closing this dialog calls OnCloseDialog, which moves to registration with the
                // typed name.
                DialogAlert.Show(Resources.Load("Prefabs/SingleDialog"), "这个名字还没有注册喔\n 是否要只用这个名字注册新账号", this.OnCloseDialog);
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

    private void OnOkDialog() {
    }

    public void OnCloseDialog() {
        gameObject.SetActive(false);
        mCompletePanle.SetActive(true);
        // Setting 1 makes the completion panel's confirm register a new account. mCompleteAccount
        // is then filled from mUserInputAccount.
        PlayerPrefs.SetInt("RegistOrComplete", 1);
        PlayerPrefs.Save();
        mCompleteAccount.text = mUserInputAccount;
    }

    //  忘记密码
    public void OnModifyPassword() {
        // Shows the forgot-password panel, whose back button hides it and shows this panel again.
        gameObject.SetActive(false);
        ForgetPwd.SetActive(true);
    }
}
