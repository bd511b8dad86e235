/*
 * This is the first step of forgotten-password recovery. The user types an account,
 * AccountModel.GetPwdTips fetches its password hint, and on success this panel is swapped for the
 * next one. The hint is shown in mHintAccount and the account is handed to the next panel's
 * ForgetLoginCtr. Back returns to the login-other-account panel.
 */
using UnityEngine;
using UnityEngine.UI;
/**
 *
 * 忘记密码
 **/
public class ForgetPwdCtr : MonoBehaviour {

    public InputField mAccount;
    public GameObject mForgetPwdModify;              // 忘记密码倒数计时界面
    public GameObject mLoginOtherAccount;           // 切换其他账号
    public Text mHintAccount;                       // 提示账户 

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    // 忘记密码返回
    public void OnBackScene() {
        gameObject.SetActive(false);
        mLoginOtherAccount.SetActive(true);
    }

    // 忘记密码下一张
    public void OnNextScene() {
        string account = mAccount.text.ToString().Trim();

        // Only emptiness is checked here, not the 4-12 character rule used by the login form.
        if (string.IsNullOrEmpty(account)) {
            ToolsUtils.ShowHintMessage("酷炫名字不能为空哦");
            return;
        }

        AccountModel.GetPwdTips(account, (string data, AssemblyCSharp.ErrorBean err) =>
        {
            // Any non-empty data counts as success whatever err holds. Otherwise err is read, so
            // an empty reply has to come with an error object.
            if (!string.IsNullOrEmpty(data))
            {
                this.gameObject.SetActive(false);
                mForgetPwdModify.SetActive(true);
                mHintAccount.text = data.ToString();
                // The next panel needs a ForgetLoginCtr component, because GetComponent returns
                // null without one and this assignment would then throw.
                mForgetPwdModify.GetComponent<ForgetLoginCtr>().mAccount = account;
            }
            else if (err.errorCode == NetworkCode.PasswordNoHint)
            {
                ToolsUtils.ShowHintMessage("提示密码不存在");
            }
            else if (err.errorCode == NetworkCode.UserNOtExist)
            {
                ToolsUtils.ShowHintMessage("用户不存在");
            }
        });
    }
}
