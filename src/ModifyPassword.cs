/*
 * This is the change-password form. ConfirmModify checks the old password, the new password and
 * its repeat. Only when every check passes does it send the request for the stored "userId".
 * Success shows a hint and goes back with home tab 5 selected.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/**
 * 修改密码
 **/ 
public class ModifyPassword : MonoBehaviour {

    public InputField mPraimaryPwd;
    public InputField mNewPassword;
    public InputField mAgainPwd;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void BackNextScene() {
        PlayerPrefs.SetInt("UserHomeTab", 5);
        PlayerPrefs.Save();
        SceneStateCtrl.instance.Back(null);
    }

    // 确定修改
    public void ConfirmModify() {
        string oldPwd = mPraimaryPwd.text.ToString().Trim();
        string newPwd = mNewPassword.text.ToString().Trim();
        string agianPwd = mAgainPwd.text.ToString().Trim();
        int userId = PlayerPrefs.GetInt("userId", -1);

        // 输入小于6
        if (oldPwd.Length < 6 || oldPwd.Length > 16 || newPwd.Length < 6 || newPwd.Length > 16 || agianPwd.Length < 6 || agianPwd.Length > 16)
        {
            return;
        }

        // 特殊符号处理
        if (!ToolsUtils.checkString(newPwd) || !ToolsUtils.checkString(agianPwd))
        {
            return;
        }

        if (string.IsNullOrEmpty(oldPwd) || string.IsNullOrEmpty(newPwd) || string.IsNullOrEmpty(agianPwd)) {
            return;
        }
        // 两次输入不一致
        if (!newPwd.Equals(agianPwd)) {
            return;
        }

        // The repeat is sent as the new password; by this point it equals newPwd.
        requestModifyPwd(userId, oldPwd, agianPwd);
    }

    private void requestModifyPwd(int userId, string _oldPwd, string _mAgainPwd) {
        AccountModel.ModifyPassword(userId, _oldPwd, _mAgainPwd, (bool success, AssemblyCSharp.ErrorBean err) =>
        {
            if (success)
            {
                ToolsUtils.ShowHintMessage("修改密码成功");
                SceneStateCtrl.instance.Back(null);
                // The tab preference is saved after Back is requested. Listed error codes show the
                // server's message, and any other code shows nothing.
                PlayerPrefs.SetInt("UserHomeTab", 5);
                PlayerPrefs.Save();
            }
            else if (err.errorCode == NetworkCode.PasswordErr)
            {
                ToolsUtils.ShowHintMessage(err.errMsg);
            }
            else if (err.errorCode == NetworkCode.QQNotModify)
            {
                ToolsUtils.ShowHintMessage(err.errMsg);
            }
        });
    }
}
