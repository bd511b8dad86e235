/*
 * One form serves two jobs: registering a new account, or completing the credentials of the
 * current account. The "RegistOrComplete" preference picks the job: 1 registers, and 2, also the
 * default when unset, completes. Start sets the title from that flag. CompleteConfirm validates
 * the three fields locally and passes the work to AccountManager, whose callbacks either leave
 * through ToolsUtils.ScanBackSenec(1) or show an error hint. A separate QQ path logs out, asks
 * AccountManager for Tencent user info, and on failure offers a confirm dialog whose two buttons
 * set the isQQLogin flag each their own way.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
/**
 * 
 * 完善账号信息
 **/ 
public class CompleteAccountInfo : MonoBehaviour {
    public InputField mAccount;
    public InputField mPassword;
    public InputField mAgainPwd;
    public UnityEngine.UI.Text mTitle;
	// Use this for initialization
	void Start () {
        // If the flag holds a value other than 1 or 2, neither branch runs and the title keeps the
        // text set in the scene. The intro sound plays only in complete mode.
        if (PlayerPrefs.GetInt("RegistOrComplete", 2) == 2) {
            MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/UserHome/CompleteAccountInfo"), false);
            this.mTitle.text = "完善账户信息";
        } else if (PlayerPrefs.GetInt("RegistOrComplete", 2) == 1) {
            this.mTitle.text = "注册新账号";
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    // 完善个人信息
    public void CompleteConfirm() {
        string account = mAccount.text.ToString().Trim();
        string password = mPassword.text.ToString().Trim();
        string agianPwd = mAgainPwd.text.ToString().Trim();

        // The checks run in this order and stop at the first failure, so one tap shows one hint.
        // For example, a 3-character account reports the account length rule even when the
        // password is also too short.
        if (account.Length < 4 || account.Length > 12)
        {
            ShowHintMessage("账号为4-12个字符");
            return;
        }

        if (password.Length < 6 || password.Length > 16) {
            ShowHintMessage("密码为6-16个字符");
            return;
        }

        // What counts as an illegal character is decided by ToolsUtils.checkString. A false result
        // blocks the request.
        if (!ToolsUtils.checkString(password)) {
            this.ShowHintMessage("密码中包含非法字符，请重新输入哦");
            return;
        }

        if (string.IsNullOrEmpty(account)) {
            ShowHintMessage("确认账号不能为空");
            return;
        }

        if (string.IsNullOrEmpty(password)) {
            ShowHintMessage("确认密码不能为空");
            return;
        }

        // The comparison is ordinal and case-sensitive after trimming, so "abc123" and "ABC123"
        // count as different.
        if (!password.Equals(agianPwd)) {
            ShowHintMessage("两次输入密码不一致哦");
            return;
        }

        // The flag is read again here rather than cached from Start.
        // LoginOtherAccount.OnCloseDialog sets it to 1 before showing the completion panel. A
        // value other than 1 or 2 makes the tap do nothing.
        int type = PlayerPrefs.GetInt("RegistOrComplete", 2);
        if (type == 1) {
            RegisterNewAccount(account, password);
        } else if (type == 2) {
            CompleteInfo(account, password);
        }
    }

    // 来自设置界面过来的
    private void CompleteInfo(string _account, string _password) {
        // The QQ flag is cleared before the request is sent, so it stays cleared even if
        // completion fails.
        if (AccountManager.Instance.userInfo != null) {
            AccountManager.Instance.userInfo.isQQLogin = false;
        }

        // -1 is sent when no user id has been stored, and the server's reply decides what follows.
        int userId = PlayerPrefs.GetInt("userId", -1);
        AccountManager.Instance.AccountCompleteInfo(userId, _account, _password,
            (bool succ, AssemblyCSharp.ErrorBean err) =>
            {
                // Each listed error code just shows the server's message. Any other failure code
                // shows nothing and leaves the form open.
                if (succ) {
                    ToolsUtils.ScanBackSenec(1);
                } else if (err.errorCode == NetworkCode.UserNOtExist) {
                    ShowHintMessage(err.errMsg);
                } else if (err.errorCode == NetworkCode.PasswordErr) {
                    ShowHintMessage(err.errMsg);
                } else if (err.errorCode == NetworkCode.AccountAndPwdEmpty) {
                    ShowHintMessage(err.errMsg);
                } else if (err.errorCode == NetworkCode.QQNotModify) {
                    ShowHintMessage(err.errMsg);
                } else if (err.errorCode == NetworkCode.AccountExist) {
                    ShowHintMessage(err.errMsg);
                } else if (err.errorCode == NetworkCode.SessionIdExcpetion) {
                    ShowHintMessage(err.errMsg);
                }
            });
    }

    // 来自设置界面过来的
    public void RegisterNewAccount(string _account, string _password) {
        AccountManager.Instance.RegisterNewAccount(_account, _password,
            (bool succ, AssemblyCSharp.ErrorBean err) =>
            {
                // Unlike CompleteInfo, the flag is cleared inside the callback, after the server
                // replies, whether or not registration succeeded.
                if (AccountManager.Instance.userInfo != null) {
                    AccountManager.Instance.userInfo.isQQLogin = false;
                }

                if (succ) {
                    ToolsUtils.ScanBackSenec(1);
                } else if (err.errorCode == NetworkCode.AccountExist) {
                    // AccountExist gets a fixed local message instead of err.errMsg. The other
                    // listed codes show the server text, and unlisted codes show nothing.
                    ShowHintMessage("这名字太受欢迎，换一个呗");
                } else if (err.errorCode == NetworkCode.PasswordInconformity) {
                    ShowHintMessage(err.errMsg);
                } else if (err.errorCode == NetworkCode.AccountInconformity) {
                    ShowHintMessage(err.errMsg);
                } else if (err.errorCode == NetworkCode.PasswordCountInconformity) {
                    ShowHintMessage(err.errMsg);
                } else if (err.errorCode == NetworkCode.AccountAndPwdEmpty) {
                    this.ShowHintMessage(err.errMsg);
                }
            });
    }

    private void ShowHintMessage(string message) {
        // The alert prefab is loaded from Resources on every call.
        DialogAlert.Show(Resources.Load("Prefabs/DialogAlert"), message);
    }

    // qq第三方登陆
    public void QQCompleteInfo() {
        // Logout runs on every platform before the branch below, so in the editor and the Windows
        // player this tap only logs out.
        AccountManager.Instance.Logout();

        if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {

        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // The mode string "CompleteQQ" is passed here, while LoginOtherAccount passes
            // "LoginQQ" to the same call.
            AccountManager.Instance.GetUserInfoFromTencent(AccountManager.LoginTypeEnum.Android_QQ, "CompleteQQ", this.LoginSuccessCallback);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AccountManager.Instance.GetUserInfoFromTencent(AccountManager.LoginTypeEnum.IOS_QQ, "CompleteQQ", this.LoginSuccessCallback);
        }
    }

    private void LoginSuccessCallback(bool success)
    {
        if (success)
        {
            if (AccountManager.Instance.userInfo != null) {
                AccountManager.Instance.userInfo.isQQLogin = true;
            }
            ToolsUtils.ScanBackSenec(1);
        }
        else
        {
            // A false result opens a confirm dialog. Confirm goes on to register in "LoginQQ"
            // mode, and Cancle logs out.
            DialogConfirm.Show(Resources.Load("Prefabs/HintDialog"), "该QQ已经关联其他账号了\n  是否要用该QQ登录？", string.Empty, this.Confirm, this.Cancle);
        }
    }
    #region DialogConfirm回调
    public void Confirm()
    {
        if (AccountManager.Instance.userInfo != null) {
            AccountManager.Instance.userInfo.isQQLogin = true;
        }
        // Registers with the "LoginQQ" mode used by the plain QQ login screen, not with
        // "CompleteQQ".
        AccountManager.Instance.RegisterToFancyServer("LoginQQ");
    }
    public void Cancle()
    {
        // Cancelling undoes the QQ attempt: it logs out and clears the QQ flag.
        AccountManager.Instance.Logout();

        if (AccountManager.Instance.userInfo != null) {
            AccountManager.Instance.userInfo.isQQLogin = false;
        }
    }
    #endregion

    public void BackNextScene() {
        // The current scene data is cast to string. The two QR-scan markers return to the scan
        // scene with "GotoScanFromAccount" set to 1. Any other value goes back one scene with home
        // tab 5 stored, and each preference is saved before navigating.
        string currentScenName = (string)SceneStateCtrl.instance.getCurrentSceneData();
        if ("CompleteAccountInfo_QRScanScene" .Equals(currentScenName) || "LoginOtherAccount_QRScanScene".Equals(currentScenName))
        {
            PlayerPrefs.SetInt("GotoScanFromAccount", 1);
            PlayerPrefs.Save();
            SceneStateCtrl.instance.ShowScanScene(null);
        }
        else {
            PlayerPrefs.SetInt("UserHomeTab", 5);
            PlayerPrefs.Save();
            SceneStateCtrl.instance.Back(null);
        }
    }

}
