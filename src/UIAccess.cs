/*
 * Account window with a login panel and a register panel that share one return button, whose click
 * handler is replaced whenever the panels switch. Both confirm buttons check input locally first:
 * account and password need at least 6 characters, and registration also needs matching passwords.
 * Each field gets its "wrong" or "right" mark before a request table goes out through
 * Message.Send. A successful sign-up reuses its request, adds type 1 and sends it as a sign-in,
 * and isSignUpLogin carries that fact into the sign-in callback. A successful sign-in fills
 * GameData, stores the credentials in PlayerPrefs, opens the main menu and asks for the daily task
 * list.
 */
using UnityEngine;

public class UIAccess : UIBaseWindow
{
    private GameObject loginPanel;
    private GameObject registerPanel;

    private UIInput laccount;
    private UIInput raccount;
    private UIInput lpassword;
    private UIInput rpassword;
    private UIInput confirmPwd;
    /// <summary>
    /// Last field whose text changed; each onChange handler sets it before passing it to
    /// GameUtility.LengthCheck.
    /// </summary>
    private UIInput curEditField;

    private GameObject btnLogin;
    private GameObject btnForget;
    private GameObject lbtnReg;
    private GameObject rbtnReg;
    private GameObject lbtnOther;
    private GameObject rbtnOther;
    private GameObject lbtnWechat;
    private GameObject rbtnWechat;
    private GameObject lbtnQQ;
    private GameObject rbtnQQ;
    private GameObject btnReturn;

    /// <summary>
    /// True only between a successful registration and the login it triggers; ShowWindow resets it,
    /// and the sign-in callback reads it to set the user level.
    /// </summary>
    private bool isSignUpLogin = false;

    /// <summary>
    /// Each time the window is shown, the inputs and marks of both panels are emptied.
    /// </summary>
    public override void ShowWindow()
    {
        base.ShowWindow();
        ClearLoginInfo();
        ClearRegInfo();
        isSignUpLogin = false;
    }

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Access;
        InitWindowData();
        base.InitWindowOnAwake();

        // All lookups are relative paths, so the prefab must keep this login/... and register/...
        // hierarchy.
        loginPanel = GameUtility.FindDeepChild(gameObject, "login").gameObject;
        registerPanel = GameUtility.FindDeepChild(gameObject, "register").gameObject;

        laccount = GameUtility.FindDeepChild<UIInput>(gameObject, "login/account");
        raccount = GameUtility.FindDeepChild<UIInput>(gameObject, "register/account");
        lpassword = GameUtility.FindDeepChild<UIInput>(gameObject, "login/password");
        rpassword = GameUtility.FindDeepChild<UIInput>(gameObject, "register/password");

        btnLogin = GameUtility.FindDeepChild(gameObject, "login/btnLogin").gameObject;
        btnForget = GameUtility.FindDeepChild(gameObject, "login/btnForget").gameObject;
        lbtnReg = GameUtility.FindDeepChild(gameObject, "login/btnReg").gameObject;
        rbtnReg = GameUtility.FindDeepChild(gameObject, "register/btnRegister").gameObject;
        lbtnOther = GameUtility.FindDeepChild(gameObject, "login/btnOther").gameObject;
        rbtnOther = GameUtility.FindDeepChild(gameObject, "register/btnOther").gameObject;
        lbtnWechat = GameUtility.FindDeepChild(gameObject, "login/btnWechat").gameObject;
        rbtnWechat = GameUtility.FindDeepChild(gameObject, "register/btnWechat").gameObject;
        lbtnQQ = GameUtility.FindDeepChild(gameObject, "login/btnQQ").gameObject;
        rbtnQQ = GameUtility.FindDeepChild(gameObject, "register/btnQQ").gameObject;
        confirmPwd = GameUtility.FindDeepChild<UIInput>(gameObject, "register/confirmPassword");
        btnReturn = GameUtility.FindDeepChild(gameObject, "btnReturn").gameObject;

        // Every text field uses the same validator from GameUtility.
        rpassword.onValidate = GameUtility.InputValidate;
        lpassword.onValidate = GameUtility.InputValidate;
        laccount.onValidate = GameUtility.InputValidate;
        raccount.onValidate = GameUtility.InputValidate;
        confirmPwd.onValidate = GameUtility.InputValidate;

        // Each onChange handler records which field is being edited and passes it to
        // GameUtility.LengthCheck.
        laccount.onChange.Add(new EventDelegate(
            () =>
            {
                curEditField = laccount;
                GameUtility.LengthCheck(curEditField);
            }));
        raccount.onChange.Add(new EventDelegate(
            () =>
            {
                curEditField = raccount;
                GameUtility.LengthCheck(curEditField);
            }));
        rpassword.onChange.Add(new EventDelegate(
            () =>
            {
                curEditField = rpassword;
                GameUtility.LengthCheck(curEditField);
            }));
        lpassword.onChange.Add(new EventDelegate(
            () =>
            {
                curEditField = lpassword;
                GameUtility.LengthCheck(curEditField);
            }));
        raccount.onChange.Add(new EventDelegate(
            () =>
            {
                curEditField = raccount;
                GameUtility.LengthCheck(curEditField);
            }));
        // Compares the confirmation with the register password on every change and shows the
        // matching mark; the marks are recomputed only when this field changes.
        confirmPwd.onChange.Add(new EventDelegate(
            () =>
            {
                if (confirmPwd.value != rpassword.value)
                {
                    GameUtility.FindDeepChild(confirmPwd.gameObject, "wrong").gameObject.SetActive(true);
                    GameUtility.FindDeepChild(confirmPwd.gameObject, "right").gameObject.SetActive(false);
                }
                else
                {
                    GameUtility.FindDeepChild(confirmPwd.gameObject, "wrong").gameObject.SetActive(false);
                    GameUtility.FindDeepChild(confirmPwd.gameObject, "right").gameObject.SetActive(true);
                }
            }));

        // Login, register and the third-party buttons are wired once here; each call to
        // ShowLoginPanel or ShowRegisterPanel rewires the return button.
        UIEventListener.Get(btnLogin).onClick = OnLoginConfirm;
        UIEventListener.Get(btnForget).onClick = (go) =>
            {
            };
        UIEventListener.Get(lbtnOther).onClick = OnBtnOtherClick;
        UIEventListener.Get(rbtnOther).onClick = OnBtnOtherClick;
        UIEventListener.Get(lbtnQQ).onClick = OnBtnQQClick;
        UIEventListener.Get(rbtnQQ).onClick = OnBtnQQClick;
        UIEventListener.Get(lbtnWechat).onClick = OnBtnWechatClick;
        UIEventListener.Get(rbtnWechat).onClick = OnBtnWechatClick;
        UIEventListener.Get(lbtnReg).onClick = (go) =>
            {
                ShowRegisterPanel();
            };
        UIEventListener.Get(rbtnReg).onClick = OnRegisterConfirm;

        // The window starts on the login panel, which also points the return button to the main
        // menu.
        ShowLoginPanel();
    }

    /// <summary>
    /// The GameObject parameter, defaulting to null, lets this method serve directly as the
    /// register panel's return click handler.
    /// </summary>
    private void ShowLoginPanel(GameObject go = null)
    {
        loginPanel.SetActive(true);
        registerPanel.SetActive(false);
        ClearLoginInfo();
        // On the login panel the return button leaves the window for the main menu.
        UIEventListener.Get(btnReturn).onClick = (obj) =>
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainMenu);
        };
    }

    /// <summary>
    /// Resets text, placeholders and both marks of each login field; ShowWindow also calls it.
    /// </summary>
    private void ClearLoginInfo()
    {
        laccount.value = string.Empty;
        lpassword.value = string.Empty;
        laccount.defaultText = "输入账号";
        lpassword.defaultText = "输入密码";
        GameUtility.FindDeepChild(laccount.gameObject, "wrong").gameObject.SetActive(false);
        GameUtility.FindDeepChild(lpassword.gameObject, "wrong").gameObject.SetActive(false);
        GameUtility.FindDeepChild(laccount.gameObject, "right").gameObject.SetActive(false);
        GameUtility.FindDeepChild(lpassword.gameObject, "right").gameObject.SetActive(false);
    }
    private void ClearRegInfo()
    {
        raccount.value = string.Empty;
        rpassword.value = string.Empty;
        confirmPwd.value = string.Empty;
        raccount.defaultText = "请输入账号名称";
        rpassword.defaultText = "输入密码";
        confirmPwd.defaultText = "确认密码";
        GameUtility.FindDeepChild(raccount.gameObject, "wrong").gameObject.SetActive(false);
        GameUtility.FindDeepChild(rpassword.gameObject, "wrong").gameObject.SetActive(false);
        GameUtility.FindDeepChild(confirmPwd.gameObject, "wrong").gameObject.SetActive(false);
        GameUtility.FindDeepChild(raccount.gameObject, "right").gameObject.SetActive(false);
        GameUtility.FindDeepChild(rpassword.gameObject, "right").gameObject.SetActive(false);
        GameUtility.FindDeepChild(confirmPwd.gameObject, "right").gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows the register panel with empty fields and points the return button back to the login
    /// panel.
    /// </summary>
    private void ShowRegisterPanel()
    {
        loginPanel.SetActive(false);
        registerPanel.SetActive(true);
        ClearRegInfo();
        UIEventListener.Get(btnReturn).onClick = ShowLoginPanel;
    }

    /// <summary>
    /// Checks run in order and stop at the first failure. For example, a 5-character account shows
    /// the tip and its wrong mark, and the password is neither checked nor marked. Marks are found
    /// relative to the button's parent, so btnLogin must sit directly in the panel that holds
    /// "account" and "password".
    /// </summary>
    private void OnLoginConfirm(GameObject go)
    {
        if (laccount.value.Length < 6)
        {
            UIManager.ShowTip("输入账号长度不得少于6个字符");
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "account/wrong").gameObject.SetActive(true);
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "account/right").gameObject.SetActive(false);
            return;
        }
        else
        {
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "account/wrong").gameObject.SetActive(false);
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "account/right").gameObject.SetActive(true);
        }

        if (lpassword.value.Length < 6)
        {
            UIManager.ShowTip("输入密码长度不得少于6个字符");
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "password/wrong").gameObject.SetActive(true);
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "password/right").gameObject.SetActive(false);
            return;
        }
        else
        {
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "password/wrong").gameObject.SetActive(false);
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "password/right").gameObject.SetActive(true);
        }

        // The sign-in request carries type 1; the sign-up callback adds the same field before
        // reusing a registration request.
        SpObject request = new SpObject(SpObject.ArgType.Table,
                                        "type", 1,
                                        "account", laccount.value,
                                        "pwd", lpassword.value);
        // The reply is handled by Net_CallBack_SignIn.
        Message.Send(MsgType.CG_SIGN_IN, request, Net_CallBack_SignIn);
    }

    private void OnBtnOtherClick(GameObject go) { }

    private void OnBtnWechatClick(GameObject go) { }

    private void OnBtnQQClick(GameObject go) { }

    /// <summary>
    /// Same ordered checks as login plus a third: the two passwords must be exactly equal. For
    /// example, "abcdef" and "abcdeg" pass both length checks but stop here, with the wrong mark on
    /// the confirmation field.
    /// </summary>
    private void OnRegisterConfirm(GameObject go)
    {
        if (raccount.value.Length < 6)
        {
            UIManager.ShowTip("输入账号长度不得少于6个字符");
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "account/wrong").gameObject.SetActive(true);
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "account/right").gameObject.SetActive(false);
            return;
        }
        else
        {
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "account/wrong").gameObject.SetActive(false);
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "account/right").gameObject.SetActive(true);
        }

        if (rpassword.value.Length < 6)
        {
            UIManager.ShowTip("输入密码长度不得少于6个字符");
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "password/wrong").gameObject.SetActive(true);
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "password/right").gameObject.SetActive(false);
            return;
        }
        else
        {
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "password/wrong").gameObject.SetActive(false);
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "password/right").gameObject.SetActive(true);
        }

        if (rpassword.value != confirmPwd.value)
        {
            UIManager.ShowTip("两次输入密码不一致，请重新输入");
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "confirmPassword/wrong").gameObject.SetActive(true);
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "confirmPassword/right").gameObject.SetActive(false);
            return;
        }
        else
        {
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "confirmPassword/wrong").gameObject.SetActive(false);
            GameUtility.FindDeepChild(go.transform.parent.gameObject, "confirmPassword/right").gameObject.SetActive(true);
        }

        // This table has no type field; Net_CallBack_SignUp inserts it before the follow-up
        // sign-in.
        SpObject request = new SpObject(SpObject.ArgType.Table,
                                        "account", raccount.value,
                                        "pwd", rpassword.value);
        Message.Send(MsgType.CG_SIGN_UP, request, Net_CallBack_SignUp);
    }

    public override void InitWindowData()
    {
        base.InitWindowData();

        windowData.showMode = UIWindowShowMode.HideOther;
        windowData.windowType = UIWindowType.Normal;
        useShowEfeect = true;
    }

    /// <summary>
    /// Acts only on a successful, non-null response; other time codes, and error codes other than 0
    /// and 1, are ignored without a tip.
    /// </summary>
    private void Net_CallBack_SignUp(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.Success && (response != null))
        {
            // Error code 0 means the account was created.
            if (response["err_code"].AsInt() == 0)
            {
                isSignUpLogin = true;

                Umeng.Analytics.Event("register");
                // The new-device event fires only while firstStart is 1; setting it to 2 keeps
                // later registrations from firing it.
                if (PlayerPrefs.GetInt("firstStart") == 1)
                {
                    PlayerPrefs.SetInt("firstStart", 2);
                    Umeng.Analytics.Event("new_device_account");
                }

                // The tips are chained: the second appears only after the first finishes, and the
                // sign-in goes out only after the second. It reuses the registration's own request
                // plus type 1, so the new credentials are used to log in.
                UIManager.ShowTip("注册成功！", () =>
                {
                    request.Insert("type", 1);
                    UIManager.ShowTip("正在登录...", () =>
                    {
                        Message.Send(MsgType.CG_SIGN_IN, request, Net_CallBack_SignIn);
                    });
                });
            }
            else if (response["err_code"].AsInt() == 1)
            {
                // Error code 1 means the account already exists; all three registration fields are
                // emptied.
                raccount.value = string.Empty;
                rpassword.value = string.Empty;
                confirmPwd.value = string.Empty;

                UIManager.ShowTip("账号已存在！");
            }
        }
    }

    /// <summary>
    /// Both Success and TimeDelay count as answered; a null response, or any other time code, is
    /// ignored.
    /// </summary>
    private void Net_CallBack_SignIn(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.Success || timeCode == TimeCode.TimeDelay)
        {
            if (response == null)
            {
                return;
            }
            // Error code 0 is success, 1 an unknown account and 2 a wrong password; other codes
            // change nothing.
            int errorCode = response["err_code"].AsInt();
            UIManager uiManager = UIManager.GetInstance();
            if (errorCode == 0)
            {
                // The account comes from the request that was sent, and the profile values come
                // from the response.
                GameData.account = request["account"].AsString();
                GameData.name = response["name"].AsString();
                GameData.score = response["score"].AsInt();
                GameData.vip = response["vip"].AsInt();
                GameData.icon = response["icon"].AsInt();
                GameData.address = response["address"].AsString();
                GameData.exp = response["exp"].AsInt();
                GameData.birthday = response["birth"].AsString();
                GameData.downFlag = response["down_flag"].AsInt();

                // The flag is set before the main menu opens and refreshes itself.
                GameData.isLoginOK = true;
                uiManager.ShowWindow(WindowID.WindowID_MainMenu);
                uiManager.GetGameWindowScript<UIMainMenu>(WindowID.WindowID_MainMenu).UpdateWindow(true);
                Umeng.GA.ProfileSignIn(GameData.account);
                // Set only when this login followed a registration during the same showing of the
                // window.
                if (isSignUpLogin == true)
                {
                    Umeng.GA.SetUserLevel(1);
                }
                // Both protocol callbacks are removed only once the success tip finishes.
                UIManager.ShowTip("登录成功！", () => 
                {
                    Message.RemoveProtocolCallback(MsgType.CG_SIGN_IN, Net_CallBack_SignIn);
                    Message.RemoveProtocolCallback(MsgType.CG_SIGN_UP, Net_CallBack_SignUp);
                });

                // The saved password is taken from the request, so after a sign-up it is the
                // registration password.
                PlayerPrefs.SetString("account", GameData.account);
                PlayerPrefs.SetString("password", request["pwd"].AsString());

                // Requests the daily task list for the logged-in account; NetCommonCallBack
                // handles the reply.
                Message.Send(MsgType.CG_GET_DAILY_TASK_LIST,
                    new SpObject(SpObject.ArgType.Table,
                        "account", GameData.account),
                    NetCommonCallBack.Net_CallBack_GetDailyTask);
            }
            else if (errorCode == 1)
            {
                UIManager.ShowTip("账号不存在！");
                // Both login fields are emptied and the account marks are hidden.
                laccount.value = string.Empty;
                lpassword.value = string.Empty;
                GameUtility.FindDeepChild(laccount.gameObject, "wrong").gameObject.SetActive(false);
                GameUtility.FindDeepChild(laccount.gameObject, "right").gameObject.SetActive(false);
            }
            else if (errorCode == 2)
            {
                UIManager.ShowTip("密码错误！");
                // Only the password is emptied, so the account stays filled in.
                lpassword.value = string.Empty;
                GameUtility.FindDeepChild(laccount.gameObject, "wrong").gameObject.SetActive(false);
                GameUtility.FindDeepChild(laccount.gameObject, "right").gameObject.SetActive(false);
            }
        }
    }
}
