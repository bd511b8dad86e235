/*
 * Runs the user-center window. It shows the player's profile from GameData and lets them change
 * the head icon, nickname, birthday and address through one edit box that holds four panels. On
 * awake, InitWindowOnAwake finds every widget by path, builds the province, day, month and year
 * lists, and wires all the handlers. Each panel's OK button sends a change request only when the
 * value differs. The reply callback copies the request's value into GameData, calls UpdateWindow
 * and fades the panel out. The drop lists share curEditList, which the centering callbacks clamp
 * against, and coroutines started by name position a list once NGUI has centered something;
 * HideEditBox stops all of them.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIUserCenter : UIBaseWindow 
{
    #region 参数

    public GameObject niTemplate;               //数字列表item模板
    public GameObject piTemplate;               //省市列表item模板

    GameObject btnReturn;
    //个人框参数
    GameObject btnIconChange;                   //改变头像
    GameObject btnNameEdit;                     //编辑昵称
    GameObject btnBirthdayEdit;                 //编辑生日
    GameObject btnAdrEdit;                      //编辑地址
    GameObject btnMessage;                      //查看留言
    GameObject btnExit;                         //退出登录

    //编辑框参数
    GameObject editBox;                         //编辑框

    GameObject nameEditPanel;                   //昵称编辑界面
	GameObject nRight;							//昵称输入正确提示
	GameObject nWrong;							//昵称输入错误提示
    GameObject nBtnOK;                          //确定按钮
    GameObject nBtnCancel;                      //取消按钮
    UIInput nameEdit;                           //名称

    GameObject iconEditPanel;                   //头像编辑界面
    GameObject iBtnOK;                          //确定按钮
    GameObject iBtnCancel;                      //取消按钮
    GameObject iBtnLeft;                        //向左滑动按钮
    GameObject iBtnRight;                       //向右滑动按钮
    UICenterOnChild iconWrap;                                           //头像wrap脚本
    /// <summary>
    /// Filled in awake with icon0 to icon8 in order, so a list index equals the digit at the end of
    /// the item's name.
    /// </summary>
    List<Transform> iconList = new List<Transform>();                   //头像列表
    /// <summary>
    /// Icon index picked in the icon panel, from 0 to 8. Clicking an icon sets it, and so do
    /// ShowIconChange (from GameData.icon) and CheckIconStartPos. iBtnOK compares it with
    /// GameData.icon to decide whether to send a request.
    /// </summary>
    int curIcon;                                                        //当前编辑的头像

    GameObject birthEditPanel;                  //生日编辑界面
    UILabel year;                               //年
    UILabel month;                              //月
    UILabel day;                                //日
    UICenterOnChild gyear;                      //年
    UICenterOnChild gmonth;                     //月
    UICenterOnChild gday;                       //日
    List<Transform> yearList = new List<Transform>();                   //年列表
    List<Transform> monthList = new List<Transform>();                  //月列表
    List<Transform> dayList = new List<Transform>();                    //日列表
    /// <summary>
    /// The list whose drop view was opened last. NumCheckCenter and StringCheckCenter clamp the
    /// centered index against this list, so it must point at the visible list before NGUI fires
    /// onCenter.
    /// </summary>
    List<Transform> curEditList = new List<Transform>();                //当前编辑列表
    /// <summary>
    /// False until the year list is first opened; on later opens the year handler calls Recenter
    /// before repositioning.
    /// </summary>
    bool yearStart;                                                     //初始化判断
    bool monthStart;                                                    //初始化判断
    bool dayStart;                                                      //初始化判断

    GameObject adrEditPanel;                    //地址编辑界面
    Transform pView;                            //省ScrollView
    Transform cView;                            //市ScrollView
    Transform aView;                            //街道ScrollView
    UILabel province;                           //省
    UILabel city;                               //市
    UILabel area;                               //街道
    List<Transform> pList = new List<Transform>();                      //省列表
    List<Transform> cList = new List<Transform>();                      //市列表
    List<Transform> aList = new List<Transform>();                      //街道列表
    /// <summary>
    /// Keyed by the item's display text, so SetPlaceStartPos can find the item for a label's
    /// current text. Dictionary.Add throws if the province names in the config contain a duplicate.
    /// </summary>
    Dictionary<string, Transform> pDic = new Dictionary<string, Transform>();   //省字典
    Dictionary<string, Transform> cDic = new Dictionary<string, Transform>();   //市字典
    Dictionary<string, Transform> aDic = new Dictionary<string, Transform>();   //街道字典
    /// <summary>
    /// Area label text that the area list was last built for. InitList rebuilds the list only when
    /// the label differs from this, and ShowAddressEdit clears it so the first open after showing
    /// the panel always rebuilds.
    /// </summary>
    string editArea = string.Empty;                                     //正在编辑的街道
    /// <summary>
    /// City label text that the city list was last built for; works the same way as editArea.
    /// </summary>
    string editCity = string.Empty;                                     //正在编辑的市
    bool pStart;                                                        //初始化判断
    bool cStart;                                                        //初始化判断
    bool aStart;                                                        //初始化判断

    UIProgressBar exp;                           //经验
    UITexture headIcon;                         //头像
    UILabel level;                              //等级
    GameObject vip;                             //VIP标志
    UILabel userName;                           //用户名
    UILabel birthday;                           //生日
    UILabel address;                            //地址
    UILabel message;                            //留言

    //转动控制参数
    int iDirection;                             //滑动方向

    #endregion

	#region HelperFunctions
	//=========================================================================================
	#endregion
	//=========================================================================================
	public override void ShowWindow ()
	{
		// Refreshes the profile labels from GameData each time the window is shown.
		base.ShowWindow ();
		UpdateWindow();
	}

	//=========================================================================================
	
	public override void InitWindowOnAwake ()
	{
		// The window ID and window data are set before the base awake runs.
		windowID = WindowID.WindowID_UserCenter;
		InitWindowData();
		
		
		//===============================================================
		//按钮
		base.InitWindowOnAwake ();


        btnIconChange = GameUtility.FindDeepChild(gameObject, "content/headIcon/btnChange").gameObject;
        btnNameEdit = GameUtility.FindDeepChild(gameObject, "content/nickName/inputField/btnEdit").gameObject;
        btnBirthdayEdit = GameUtility.FindDeepChild(gameObject, "content/birthday/inputField/btnEdit").gameObject;
        btnAdrEdit = GameUtility.FindDeepChild(gameObject, "content/address/inputField/btnEdit").gameObject;
        btnMessage = GameUtility.FindDeepChild(gameObject, "content/message/inputField/btnEdit").gameObject;

        editBox = GameUtility.FindDeepChild(gameObject, "editBox").gameObject;
        // The input is the content object of the name panel; its right and wrong children are
        // found under it below.
        nameEdit = GameUtility.FindDeepChild<UIInput>(gameObject, "editBox/nameEdit/content");
        iconWrap = GameUtility.FindDeepChild<UICenterOnChild>(gameObject, "editBox/iconChange/content/Scroll View/UI Wrap Content");
        iBtnLeft = GameUtility.FindDeepChild(gameObject, "editBox/iconChange/content/btnLeft").gameObject;
        iBtnRight = GameUtility.FindDeepChild(gameObject, "editBox/iconChange/content/btnRight").gameObject;

        iBtnOK = GameUtility.FindDeepChild(gameObject, "editBox/iconChange/btnOK").gameObject;
        iBtnCancel = GameUtility.FindDeepChild(gameObject, "editBox/iconChange/btnCancel").gameObject;
        nBtnOK = GameUtility.FindDeepChild(gameObject, "editBox/nameEdit/btnOK").gameObject;
        nBtnCancel = GameUtility.FindDeepChild(gameObject, "editBox/nameEdit/btnCancel").gameObject;
		nRight = GameUtility.FindDeepChild(gameObject, "editBox/nameEdit/content/right").gameObject;
		nWrong = GameUtility.FindDeepChild(gameObject, "editBox/nameEdit/content/wrong").gameObject;

        year = GameUtility.FindDeepChild<UILabel>(gameObject, "editBox/birthdayEdit/year/value");
        month = GameUtility.FindDeepChild<UILabel>(gameObject, "editBox/birthdayEdit/month/value");
        day = GameUtility.FindDeepChild<UILabel>(gameObject, "editBox/birthdayEdit/day/value");

        pView = GameUtility.FindDeepChild(gameObject, "editBox/addressEdit/province/list");
        cView = GameUtility.FindDeepChild(gameObject, "editBox/addressEdit/city/list");
        aView = GameUtility.FindDeepChild(gameObject, "editBox/addressEdit/area/list");
        province = GameUtility.FindDeepChild<UILabel>(gameObject, "editBox/addressEdit/province/value");
        city = GameUtility.FindDeepChild<UILabel>(gameObject, "editBox/addressEdit/city/value");
        area = GameUtility.FindDeepChild<UILabel>(gameObject, "editBox/addressEdit/area/value");

        nameEditPanel = GameUtility.FindDeepChild(gameObject, "editBox/nameEdit").gameObject;
        adrEditPanel = GameUtility.FindDeepChild(gameObject, "editBox/addressEdit").gameObject;
        birthEditPanel = GameUtility.FindDeepChild(gameObject, "editBox/birthdayEdit").gameObject;
        iconEditPanel = GameUtility.FindDeepChild(gameObject, "editBox/iconChange").gameObject;


        btnExit = GameUtility.FindDeepChild(gameObject, "content/btnExit").gameObject;

        exp = GameUtility.FindDeepChild<UIProgressBar>(gameObject, "content/exp");
        headIcon = GameUtility.FindDeepChild<UITexture>(gameObject, "content/headIcon/bg/image");
        level = GameUtility.FindDeepChild<UILabel>(gameObject, "content/level/value");
        // The VIP marker is found as a label and only its GameObject is kept, because UpdateWindow
        // just toggles it.
        vip = GameUtility.FindDeepChild<UILabel>(gameObject, "content/vip").gameObject;
        userName = GameUtility.FindDeepChild<UILabel>(gameObject, "content/nickName/inputField/text");
        birthday = GameUtility.FindDeepChild<UILabel>(gameObject, "content/birthday/inputField/text");
        address = GameUtility.FindDeepChild<UILabel>(gameObject, "content/address/inputField/text");

        gyear = GameUtility.FindDeepChild<UICenterOnChild>(gameObject, "editBox/birthdayEdit/year/list/Scroll View/Grid");
        gmonth = GameUtility.FindDeepChild<UICenterOnChild>(gameObject, "editBox/birthdayEdit/month/list/Scroll View/Grid");
        gday = GameUtility.FindDeepChild<UICenterOnChild>(gameObject, "editBox/birthdayEdit/day/list/Scroll View/Grid");

        btnReturn = GameUtility.FindDeepChild(gameObject, "btnReturn").gameObject;

        // Exactly nine icons are looked up as icon0 to icon8. Their click handlers read the index
        // back from the last character of the name, so this scheme only holds for single-digit
        // names.
        for (int i = 0; i < 9; i++)
        {
            GameObject icon = GameUtility.FindDeepChild(iconWrap.gameObject, "icon" + i).gameObject;
            iconList.Add(icon.transform);

            // Clicking an icon clears every selected marker, stores its index in curIcon and marks
            // only the clicked one. Example: a click on icon4 sets curIcon to 4.
            UIEventListener.Get(icon).onClick = delegate(GameObject go) { 
                foreach (Transform t in iconList)
                {
                    GameUtility.FindDeepChild(t.gameObject, "selected").gameObject.SetActive(false);
                }
                curIcon = int.Parse(go.name.Substring(go.name.Length - 1));
                GameUtility.FindDeepChild(go, "selected").gameObject.SetActive(true);
            };
        }


        //===============================================================
        //省列表参数

        GameObject grid = GameUtility.FindDeepChild(pView.gameObject, "Scroll View/Grid").gameObject;
        // Province names come from the config root; one list item is built per name, and its index
        // in the list is its position i.
        List<string> pNames = ConfigData.instance.china.subNames;

        for (int i = 0; i < pNames.Count; i++)
        {
            GameObject go = NGUITools.AddChild(grid, piTemplate);
            go.GetComponent<EditListItem>().Init(i, pNames[i], false);
            pDic.Add(pNames[i], go.transform);
            pList.Add(go.transform);

            // Picking a province also resets city and area to the first city of that province and
            // the first area of that city, so the three labels always form a path that exists in
            // the config. The view closes after the pick.
            UIEventListener.Get(go).onClick = delegate(GameObject item) {
                // The pending start-position coroutine is stopped first so it cannot re-center the
                // grid after this click.
                StopCoroutine("SetPlaceStartPos");
                province.text = item.GetComponent<EditListItem>().text;
                city.text = ConfigData.instance.china[province.text].subNames[0];
                area.text = ConfigData.instance.china[province.text][city.text].subNames[0];
                item.GetComponentInParent<UICenterOnChild>().CenterOn(item.transform);
                GameUtility.FindDeepChild(item, "clicked").gameObject.SetActive(true);
                pView.gameObject.SetActive(false);
            };
        }


        //===============================================================
        //年选择参数事件
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "editBox/birthdayEdit/year/btnSelect").gameObject).onClick = delegate(GameObject go)
        {
            // The year button toggles its drop list. The list sits two levels above the Grid, so
            // its activeSelf tells whether it is open.
            if (!gyear.transform.parent.parent.gameObject.activeSelf)
            {
                // Must be set before any centering happens, so that NumCheckCenter clamps against
                // the year list.
                curEditList = yearList;

                gyear.transform.parent.parent.gameObject.SetActive(true);
                gmonth.transform.parent.parent.gameObject.SetActive(false);
                gday.transform.parent.parent.gameObject.SetActive(false);
                // The scroll position is reset before recentering. The first open only sets the
                // flag; later opens call Recenter.
                gyear.GetComponentInParent<UIScrollView>().ResetPosition();

                if (yearStart)
                {
                    gyear.Recenter();
                }
                else
                {
                    yearStart = true;
                }

                // An empty label means no year has been chosen, so no start position is sought.
                // Otherwise SetNumStartPos waits until something is centered and then moves to the
                // label's year.
                if (year.text != string.Empty)
                {
                    // Coroutines are started by name with one object array, which SetNumStartPos
                    // unpacks in order: grid, list, number.
                    StartCoroutine("SetNumStartPos", new object[] { gyear, yearList, int.Parse(year.text) });
                }
            }
            else
            {
                gyear.transform.parent.parent.gameObject.SetActive(false);
            }
        };

        //月选择参数事件
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "editBox/birthdayEdit/month/btnSelect").gameObject).onClick = delegate(GameObject go)
        {
            // Same toggle as the year button, but for the month list.
            if (!gmonth.transform.parent.parent.gameObject.activeSelf)
            {
                curEditList = monthList;

                gmonth.transform.parent.parent.gameObject.SetActive(true);
                gyear.transform.parent.parent.gameObject.SetActive(false);
                gday.transform.parent.parent.gameObject.SetActive(false);
                gmonth.GetComponentInParent<UIScrollView>().ResetPosition();

                if (monthStart)
                {
                    gmonth.Recenter();
                }
                else
                {
                    monthStart = true;
                }

                if (month.text != string.Empty)
                {
                    StartCoroutine("SetNumStartPos", new object[] { gmonth, monthList, int.Parse(month.text) });
                }
            }
            else
            {
                gmonth.transform.parent.parent.gameObject.SetActive(false);
            }
        };

        //日选择参数事件
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "editBox/birthdayEdit/day/btnSelect").gameObject).onClick = delegate(GameObject go)
        {
            // Same toggle for the day list. All 31 items are shown again first, and then the days
            // that do not exist for the chosen month are hidden.
            if (!gday.transform.parent.parent.gameObject.activeSelf)
            {
                curEditList = dayList;

                gday.transform.parent.parent.gameObject.SetActive(true);
                gmonth.transform.parent.parent.gameObject.SetActive(false);
                gyear.transform.parent.parent.gameObject.SetActive(false);


                foreach (Transform t in dayList)
                {
                    t.gameObject.SetActive(true);
                }

                // Before a year or month is chosen their labels are empty: no year counts as a leap year
                // and no month as a 31-day one, so no day that could be right is hidden.
                int nowYear = year.text == string.Empty ? 0 : int.Parse(year.text);
                int nowMonth = month.text == string.Empty ? 1 : int.Parse(month.text);

                // The dayList index is day minus 1. Example: for February of a year that divides
                // by 4, indices 29 and 30 (days 30 and 31) are hidden; for any other year, 28 to
                // 30 are hidden as well.
                if (nowMonth == 2)
                {
                    if (nowYear % 4 == 0)
                    {
                        dayList[29].gameObject.SetActive(false);
                        dayList[30].gameObject.SetActive(false);
                    }
                    else
                    {
                        dayList[28].gameObject.SetActive(false);
                        dayList[29].gameObject.SetActive(false);
                        dayList[30].gameObject.SetActive(false);
                    }
                }
                else if (nowMonth % 2 == 0)
                {
                    if (nowMonth < 8)
                    {
                        dayList[30].gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (nowMonth > 8)
                    {
                        dayList[30].gameObject.SetActive(false);
                    }
                }

                // The reset comes after the hiding, so the scroll view measures only the visible
                // days.
                gday.GetComponentInParent<UIScrollView>().ResetPosition();
                

                if (dayStart)
                {                    
                    gday.Recenter();
                }
                else
                {
                    dayStart = true;
                }

                


                if (day.text != string.Empty)
                {
                    StartCoroutine("SetNumStartPos", new object[] { gday, dayList, int.Parse(day.text) });
                }
            }
            else
            {
                gday.transform.parent.parent.gameObject.SetActive(false);
            }
        };


        //===============================================================
        //地址选择参数事件
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "editBox/addressEdit/province/btnSelect").gameObject).onClick = delegate(GameObject go)
        {
            // The province button toggles the province view. It stops any pending positioning
            // first, and hides the city and area views so only one list is open at a time.
            if (!pView.gameObject.activeSelf)
            {
                curEditList = pList;

                StopCoroutine("SetPlaceStartPos");
                pView.gameObject.SetActive(true);
                cView.gameObject.SetActive(false);
                aView.gameObject.SetActive(false);

                if (!pStart)
                {
                    pStart = true;
                }
                else
                {
                    // From the second open on, the grid is recentered before SetPlaceStartPos
                    // moves it to the current province.
                    GameUtility.FindDeepChild<UICenterOnChild>(pView.gameObject, "Scroll View/Grid").Recenter();
                }

                StartCoroutine("SetPlaceStartPos", new object[] { GameUtility.FindDeepChild<UICenterOnChild>(pView.gameObject, "Scroll View/Grid"), pDic, province.text });
            }
            else
            {
                pView.gameObject.SetActive(false);
            }
        };

        // The city and area buttons hand their work to InitList, which toggles the view and
        // rebuilds the list if needed. The array order is dictionary, list, view, label, next
        // label. A running InitList is stopped first, so two rebuilds cannot interleave.
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "editBox/addressEdit/city/btnSelect").gameObject).onClick = delegate(GameObject go)
        {
            pView.gameObject.SetActive(false);
            aView.gameObject.SetActive(false);
            StopCoroutine("InitList");

            StartCoroutine("InitList", new object[] { cDic, cList, cView, city, area });
        };

        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "editBox/addressEdit/area/btnSelect").gameObject).onClick = delegate(GameObject go)
        {
            pView.gameObject.SetActive(false);
            cView.gameObject.SetActive(false);
            StopCoroutine("InitList");

            // The area list has no label after it, so null is passed for the next label.
            StartCoroutine("InitList", new object[] { aDic, aList, aView, area, null });
        };

        // Holding the right arrow starts PlayTimerRoll once; the direction check stops a repeated
        // press from restarting it. On release, the roll stops only if this button started it, so
        // releasing one arrow does not stop a roll the other arrow began.
        UIEventListener.Get(iBtnRight).onPress += delegate(GameObject go, bool isPressed)
        {
            if (isPressed)
            {
                if(iDirection != 1)
                {
                    iDirection = 1;
                    this.StopCoroutine("PlayTimerRoll");
                    this.StartCoroutine("PlayTimerRoll");
                }
            }else if (iDirection == 1)
            {
                iDirection = 0;
                this.StopCoroutine("PlayTimerRoll");
            }
        };

        // Mirror of the right-arrow handler, with direction -1.
        UIEventListener.Get(iBtnLeft).onPress += delegate(GameObject go, bool isPressed)
        {
            if (isPressed)
            {
                if (iDirection != -1)
                {
                    iDirection = -1;
                    this.StopCoroutine("PlayTimerRoll");
                    this.StartCoroutine("PlayTimerRoll");
                }
            }
            else if (iDirection == -1)
            {
                iDirection = 0;
                this.StopCoroutine("PlayTimerRoll");
            }
        };

        UIEventListener.Get(iBtnLeft).onClick = delegate
        {
            string curIconName = iconWrap.centeredObject.name;
            // Steps one icon to the left with wrap-around; adding Count keeps the value
            // non-negative. Example: centered icon0 gives (0 + 9 - 1) % 9 = 8; centered icon3
            // gives 2.
            iconWrap.CenterOn(iconList[(int.Parse(curIconName.Substring(curIconName.Length - 1, 1)) + iconList.Count - 1) % iconList.Count]);
        };

        UIEventListener.Get(iBtnRight).onClick = delegate
        {
            string curIconName = iconWrap.centeredObject.name;
            // Steps one icon to the right with wrap-around. Example: centered icon8 gives (8 + 1)
            // % 9 = 0.
            iconWrap.CenterOn(iconList[(int.Parse(curIconName.Substring(curIconName.Length - 1, 1)) + 1) % iconList.Count]);
        };

        UIEventListener.Get(btnIconChange).onClick = delegate(GameObject go) {
            ShowIconChange();
        };
        UIEventListener.Get(btnNameEdit).onClick = delegate(GameObject go)
        {
            ShowNameEdit();
        };
        UIEventListener.Get(btnBirthdayEdit).onClick = delegate(GameObject go)
        {
            ShowBirthdayEdit();
        };
        UIEventListener.Get(btnAdrEdit).onClick = delegate(GameObject go)
        {
            ShowAddressEdit();
        };
        // The message button has an empty handler, so clicks on it do nothing.
        UIEventListener.Get(btnMessage).onClick = delegate(GameObject go)
        {
        };
        UIEventListener.Get(btnExit).onClick = delegate(GameObject go)
        {
            // Logging out clears the login flag and the saved account and password keys, then
            // shows the access window.
            GameData.isLoginOK = false;

            PlayerPrefs.DeleteKey("account");
            PlayerPrefs.DeleteKey("password");

            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Access);
            UIManager.ShowTip("已退出登录！");
			// Signs the profile off in the analytics SDK.
			Umeng.GA.ProfileSignOff();
        };
        UIEventListener.Get(btnReturn).onClick = delegate(GameObject go)
        {
            UIManager.GetInstance().ReturnWindow();
        };
        UIEventListener.Get(iBtnOK).onClick = delegate(GameObject go)
        {
            // A request is sent only when the icon changed; otherwise the panel just fades out and
            // the edit box hides. The reply is handled by Net_CallBack_ChangeIcon.
            if (curIcon != GameData.icon)
            {
                SpObject spReq = new SpObject(SpObject.ArgType.Table, "account", GameData.account, "icon", curIcon);
                Message.Send(MsgType.CG_CHANGE_ICON, spReq, Net_CallBack_ChangeIcon);
            }
            else
            {
                FadeInOutUtility.FadeOut(iconEditPanel,()=>HideEditBox(null));
            }
        };
        UIEventListener.Get(iBtnCancel).onClick = delegate(GameObject go)
        {
            FadeInOutUtility.FadeOut(iconEditPanel, () => HideEditBox(null));
        };
        UIEventListener.Get(nBtnCancel).onClick = delegate(GameObject go)
        {
            FadeInOutUtility.FadeOut(nameEditPanel, () => HideEditBox(null));
        };
        UIEventListener.Get(nBtnOK).onClick = delegate(GameObject go)
        {
            // Length is counted in bytes of the platform's default encoding, not in characters, so
            // a multi-byte character counts for more than one toward the minimum of 6. An
            // unchanged name closes the panel without a request.
            if (System.Text.Encoding.Default.GetByteCount(nameEdit.value) < 6)
            {
                UIManager.ShowTip("输入昵称长度不得少于6个字符");
            }
            else
            {
                if (!nameEdit.value.Equals(GameData.name))
                {
                    SpObject spReq = new SpObject(SpObject.ArgType.Table, "account", GameData.account, "name", nameEdit.value);
                    Message.Send(MsgType.CG_CHANGE_NAME, spReq, Net_CallBack_ChangeName);
                }
                else
                {
                    FadeInOutUtility.FadeOut(nameEditPanel, () => HideEditBox(null));
                }
            }
        };


        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "editBox/birthdayEdit/btnOK").gameObject).onClick = delegate(GameObject go)
        {
            // Builds the date as year-month-day from the labels, the same shape ShowBirthdayEdit
            // splits on '-'. Example: 1990, 5, 3 gives "1990-5-3".
            string date = year.text + "-" + month.text + "-" + day.text;
            if (!date.Equals(GameData.birthday))
            {
                SpObject spReq = new SpObject(SpObject.ArgType.Table, "account", GameData.account, "birth", date);
                Message.Send(MsgType.CG_CHANGE_BIRTHDAY, spReq, Net_CallBack_ChangeBirthday);
            }
            else
            {
                FadeInOutUtility.FadeOut(birthEditPanel, () => HideEditBox(null));
            }
        };
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "editBox/birthdayEdit/btnCancel").gameObject).onClick = delegate(GameObject go)
        {
            FadeInOutUtility.FadeOut(birthEditPanel, () => HideEditBox(null));
        };

        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "editBox/addressEdit/btnOK").gameObject).onClick = delegate(GameObject go)
        {
            // The address is joined with '-', the same shape that ShowAddressEdit and UpdateWindow
            // split into three parts.
            string adr = province.text + '-' + city.text + '-' + area.text;
            if (!adr.Equals(GameData.address))
            {
                SpObject spReq = new SpObject(SpObject.ArgType.Table, "account", GameData.account, "address", adr);
                Message.Send(MsgType.CG_CHANGE_ADDRESS, spReq, Net_CallBack_ChangeAddress);
            }
            else
            {
                FadeInOutUtility.FadeOut(adrEditPanel, () => HideEditBox(null));
            }
        };
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "editBox/addressEdit/btnCancel").gameObject).onClick = delegate(GameObject go)
        {
            FadeInOutUtility.FadeOut(adrEditPanel, () => HideEditBox(null));
        };


        //===============================================================
        //名称输入长度检查事件
        nameEdit.onChange.Add(new EventDelegate(delegate()
        {
            GameUtility.LengthCheck(nameEdit);
        }));

        //===============================================================
        //初始化针对DropList的数字列表

        //day
        for (int i = 1; i <= 31; i++)
        {
            // Day items get index i-1 and number i, so index 0 is day 1. Init returns the item's
            // GameObject.
            GameObject go = NGUITools.AddChild(gday.gameObject, niTemplate).GetComponent<EditListItem>().Init(i - 1, i, false);
            dayList.Add(go.transform);

            // A day pick centers the item, writes its number to the label, clears every clicked
            // marker, closes the list and marks the picked item.
            UIEventListener.Get(go).onClick = delegate(GameObject item)
            {
                StopCoroutine("SetNumStartPos");
                gday.CenterOn(item.transform);
                day.text = item.GetComponent<EditListItem>().number.ToString();

                for (int j = 0; j < dayList.Count; j++)
                {
                    GameUtility.FindDeepChild(dayList[j].gameObject, "clicked").gameObject.SetActive(false);
                    gday.transform.parent.parent.gameObject.SetActive(false);
                }

                GameUtility.FindDeepChild(item, "clicked").gameObject.SetActive(true);
            };
        }

        //month
        for (int i = 1; i <= 12; i++)
        {
            // Month items get index i-1 and number i.
            GameObject go = NGUITools.AddChild(gmonth.gameObject, niTemplate).GetComponent<EditListItem>().Init(i - 1, i, false);
            monthList.Add(go.transform);

            // Picking a month also resets the day label to 1, so a day left over from a longer
            // month never stays selected.
            UIEventListener.Get(go).onClick = delegate(GameObject item)
            {
                StopCoroutine("SetNumStartPos");
                gmonth.CenterOn(item.transform);
                month.text = item.GetComponent<EditListItem>().number.ToString();

                for (int j = 0; j < monthList.Count; j++)
                {
                    GameUtility.FindDeepChild(monthList[j].gameObject, "clicked").gameObject.SetActive(false);
                    gmonth.transform.parent.parent.gameObject.SetActive(false);

                    day.text = "1";
                }

                GameUtility.FindDeepChild(item, "clicked").gameObject.SetActive(true);
            };
        }

        //year
        int curYear = DateTime.Now.Year;
        // Years run from 1960 to the current year, with index i-1960. SetNumStartPos relies on
        // this, turning a year into an index by subtracting the first item's number.
        for (int i = 1960; i <= curYear; i++)
        {
            GameObject go = NGUITools.AddChild(gyear.gameObject, niTemplate).GetComponent<EditListItem>().Init(i - 1960, i, false);
            yearList.Add(go.transform);

            // Picking a year resets both the month and the day label to 1.
            UIEventListener.Get(go).onClick = delegate(GameObject item)
            {
                StopCoroutine("SetNumStartPos");
                gyear.CenterOn(item.transform);
                year.text = item.GetComponent<EditListItem>().number.ToString();

                for (int j = 0; j < yearList.Count; j++)
                {
                    GameUtility.FindDeepChild(yearList[j].gameObject, "clicked").gameObject.SetActive(false);
                    gyear.transform.parent.parent.gameObject.SetActive(false);

                    month.text = "1";
                    day.text = "1";
                }

                GameUtility.FindDeepChild(item, "clicked").gameObject.SetActive(true);
            };
        }
		
		//点击空白处避免误操作
		UIEventListener.Get(GameUtility.FindDeepChild(editBox, "birthdayEdit/bg").gameObject).onClick = delegate {
            gday.transform.parent.parent.gameObject.SetActive(false);
            gmonth.transform.parent.parent.gameObject.SetActive(false);
            gyear.transform.parent.parent.gameObject.SetActive(false);
		};

        UIEventListener.Get(GameUtility.FindDeepChild(editBox, "addressEdit/bg").gameObject).onClick = delegate
        {
            pView.gameObject.SetActive(false);
            cView.gameObject.SetActive(false);
            aView.gameObject.SetActive(false);
        };

        // Every centering on a number or place grid is checked, so the clamping in NumCheckCenter
        // and StringCheckCenter applies to drags as well as clicks.
        gyear.onCenter += NumCheckCenter;
        gmonth.onCenter += NumCheckCenter;
        gday.onCenter += NumCheckCenter;

        GameUtility.FindDeepChild<UICenterOnChild>(pView.gameObject, "Scroll View/Grid").onCenter += StringCheckCenter;
        GameUtility.FindDeepChild<UICenterOnChild>(cView.gameObject, "Scroll View/Grid").onCenter += StringCheckCenter;
        GameUtility.FindDeepChild<UICenterOnChild>(aView.gameObject, "Scroll View/Grid").onCenter += StringCheckCenter;
		//=========================================================
        HideEditBox();
	}
	
	//=========================================================================================
	
	public override void InitWindowData ()
	{
		base.InitWindowData ();
		// Other windows are hidden while this one is shown.
		windowData.showMode = UIWindowShowMode.HideOther;
		windowData.windowType = UIWindowType.Normal;
		useShowEfeect = true;
	}
	
	//=========================================================================================
	public override void HideWindowDirectly ()
	{
		base.HideWindowDirectly ();
        // Detaches the four reply handlers this window passes to Message.Send.
        Message.RemoveProtocolCallback(MsgType.CG_CHANGE_ADDRESS, Net_CallBack_ChangeAddress);
        Message.RemoveProtocolCallback(MsgType.CG_CHANGE_BIRTHDAY, Net_CallBack_ChangeBirthday);
        Message.RemoveProtocolCallback(MsgType.CG_CHANGE_ICON, Net_CallBack_ChangeIcon);
        Message.RemoveProtocolCallback(MsgType.CG_CHANGE_NAME, Net_CallBack_ChangeName); 
	}

    #region 协同
    //检查头像初始值
    IEnumerator CheckIconStartPos()
    {
        // Runs once per frame until the icon wrap has centered an object, then clears every
        // selected marker, centers the icon at curIcon and marks it. It is started by
        // ShowIconChange and ends after that single pass.
        bool checkOver = false;
        while (!checkOver)
        {
            if (iconWrap.centeredObject != null)
            {
                foreach (Transform ts in iconList)
                {
                    GameUtility.FindDeepChild(ts.gameObject, "selected").gameObject.SetActive(false);
                }

                string tmpName = iconWrap.centeredObject.name;
                if (!tmpName.Substring(tmpName.Length - 1).Equals(curIcon))  
                {
                    iconWrap.CenterOn(iconList[curIcon]);
                    GameUtility.FindDeepChild(iconList[curIcon].gameObject, "selected").gameObject.SetActive(true);
                    checkOver = true;
                }
            }

            yield return 0;
        }
    }

    //数字格式初始值设置
    IEnumerator SetNumStartPos(object[] param)
    {
        // The parameters come as one object array, because the coroutine is started by name: grid,
        // list, target number.
        UICenterOnChild coc = (UICenterOnChild)param[0];
        List<Transform> tarList = (List<Transform>)param[1];
        int number = (int)param[2];

        while (true)
        {
            // Waits frame by frame until NGUI has centered something, then moves to the target
            // once and stops.
            if (coc.centeredObject != null)
            {
                if (coc.centeredObject.GetComponent<EditListItem>().number != number)
                {
                    // The target index is the number minus the first item's number. Example: for
                    // the year list starting at 1960, the year 1990 gives index 30; for days, day
                    // 3 gives index 2.
                    int tarNum = number - tarList[0].GetComponent<EditListItem>().number;
                    coc.CenterOn(tarList[tarNum].transform);
                }

                for (int i = 0; i < tarList.Count; i++)
                {
                    GameUtility.FindDeepChild(tarList[i].gameObject, "clicked").gameObject.SetActive(false);
                }
                GameUtility.FindDeepChild(tarList[number - tarList[0].GetComponent<EditListItem>().number].gameObject, "clicked").gameObject.SetActive(true);
                break;
            }

            yield return 0;
        }
    }

    //省名格式初始值设置
    IEnumerator SetPlaceStartPos(object[] param)
    {
        // Same as SetNumStartPos, but looks the item up by text in the dictionary. The array holds
        // grid, dictionary and label text.
        UICenterOnChild coc = (UICenterOnChild)param[0];
        Dictionary<string, Transform> tarDic = (Dictionary<string, Transform>)param[1];
        string text = (string)param[2];

        while (true)
        {
            if (coc.centeredObject != null)
            {
                Transform tarGo = null;
                // If the text is not a key (for example an empty label), nothing is centered. All
                // clicked markers are still cleared and none is set.
                if (tarDic.TryGetValue(text, out tarGo))
                {
                    if (coc.centeredObject.GetComponent<EditListItem>().text != text)
                    {
                        coc.CenterOn(tarGo);
                    }
                }

                foreach (Transform ts in tarDic.Values)
                {
                    GameUtility.FindDeepChild(ts.gameObject, "clicked").gameObject.SetActive(false);
                }

                if (tarGo != null)
                {
                    GameUtility.FindDeepChild(tarGo.gameObject, "clicked").gameObject.SetActive(true);
                }
                break;
            }

            yield return 0;
        }
    }

    //街道列表初始化函数
    IEnumerator InitList(object[] param)
    {
        // Toggles the given city or area view. When it opens, it builds the list from the config
        // if the label has changed since the last build, then positions it on the label's entry.
        Transform curView = (Transform)param[2];

        if (!curView.gameObject.activeSelf)
        {
            curView.gameObject.SetActive(true);

            Dictionary<string, Transform> curDic = (Dictionary<string, Transform>)param[0];
            List<Transform> nowList = (List<Transform>)param[1];
            UILabel curLabel = (UILabel)param[3];
            UILabel nextLabel = (UILabel)param[4];
            
            // Picks the cached text and start flag that belong to this view: city when the label
            // is the city label, area otherwise.
            string editLabel = (curLabel == city) ? editCity : editArea;
            bool start = (curView == cView) ? cStart : aStart;
            // Set before any centering so StringCheckCenter clamps against the list that is about
            // to show.
            curEditList = nowList;

            StopCoroutine("SetPlaceStartPos");

            Transform grid = GameUtility.FindDeepChild(curView.gameObject, "Scroll View/Grid");

            // With an empty label there is no province path to read, so the list and its items are
            // emptied and the view stays blank.
            if (curLabel.text == string.Empty)
            {
                curDic.Clear();
                curEditList.Clear();
                for (int i = 0; i < grid.childCount; i++)
                {
                    Destroy(grid.GetChild(i).gameObject);
                }
                curView.GetComponentInChildren<UIScrollView>().ResetPosition();
            }
            else
            {
                // The city view lists the province's cities, and the area view lists the areas of
                // the chosen province and city.
                List<string> tmpList = (curView == cView) ? ConfigData.instance.china[province.text].subNames :
                                                  ConfigData.instance.china[province.text][city.text].subNames;
                if (curLabel.text != editLabel)
                {
                    curDic.Clear();
                    curEditList.Clear();
                    if (curView == cView)
                    {
                        editCity = city.text;
                    }
                    else
                    {
                        editArea = area.text;
                    }

                    // Destroy takes effect at the end of the frame. The grid is repositioned, and
                    // the coroutine waits for the end of the frame before new items are added, so
                    // old and new children are not laid out together.
                    for (int i = 0; i < grid.childCount; i++)
                    {
                        Destroy(grid.GetChild(i).gameObject);
                    }

                    grid.GetComponent<UIGrid>().Reposition();

                    yield return new WaitForEndOfFrame();

                
                    for (int i = 0; i < tmpList.Count; i++)
                    {
                        GameObject pItem = NGUITools.AddChild(grid.gameObject, piTemplate);
                        pItem.GetComponent<EditListItem>().Init(i, tmpList[i], false);
                        curDic.Add(tmpList[i], pItem.transform);
                        nowList.Add(pItem.transform);

                        // Picking an entry sets this label, closes the view and centers the item.
                        // For the city list, the area label is reset to the first area of the new
                        // province and city.
                        UIEventListener.Get(pItem).onClick = delegate(GameObject item)
                        {
                            StopCoroutine("SetPlaceStartPos");
                            curLabel.text = item.GetComponent<EditListItem>().text;

                            if (nextLabel != null)
                            {
                                nextLabel.text = ConfigData.instance.china[province.text][city.text].subNames[0];
                            }

                            item.GetComponentInParent<UICenterOnChild>().CenterOn(item.transform);
                            GameUtility.FindDeepChild(item, "clicked").gameObject.SetActive(true);
                            curView.gameObject.SetActive(false);
                        };
                    }
                    // The rebuilt items are laid out before the grid is recentered and positioned.
                    grid.GetComponent<UIGrid>().Reposition();
                }
                
                // start is the copy taken at the top of the method. When it is false the grid is
                // recentered; otherwise the matching city or area flag is set.
                if (!start)
                {
                    grid.GetComponent<UICenterOnChild>().Recenter();
                }
                else if(curView == cView)
                {
                    cStart = true;
                }else{
                    aStart = true;
                }

                // Hands off to SetPlaceStartPos to center and mark the entry for the label's
                // current text.
                StartCoroutine("SetPlaceStartPos",
                    new object[] { grid.GetComponent<UICenterOnChild>(), curDic, curLabel.text });
            }
        }
        else
        {
            curView.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Advances the icon wrap one step in iDirection every 0.5 seconds while an arrow is held. It
    /// loops until it is stopped by name.
    /// </summary>
    IEnumerator PlayTimerRoll()
    {
        float curTimer = 0;
        while (true)
        {
            if (curTimer >= 0.5f)
            {
                string curIconName = iconWrap.centeredObject.name;
                // Adding Count keeps the index non-negative when stepping left. Example: centered
                // icon0 with direction -1 gives (0 + 9 - 1) % 9 = 8.
                iconWrap.CenterOn(iconList[(int.Parse(curIconName.Substring(curIconName.Length - 1, 1)) + iconList.Count + iDirection * 1) % iconList.Count]);
                // The timer starts at 0, so the first step comes half a second after the press.
                curTimer = 0;
            }

            curTimer += Time.deltaTime;
            yield return 0;
        }
        
    }
    #endregion


	#region 按钮监听
	/// <summary>
	/// Shows the edit box with only the name panel active and faded in. The input is filled with
	/// the current name, and both hint marks are hidden.
	/// </summary>
	void ShowNameEdit()
	{
		editBox.SetActive(true);
		nameEditPanel.SetActive(true);
		FadeInOutUtility.FadeIn(nameEditPanel);
		iconEditPanel.SetActive(false);
		birthEditPanel.SetActive(false);
		adrEditPanel.SetActive(false);
		
		nameEdit.value = GameData.name;
		nRight.SetActive(false);
		nWrong.SetActive(false);
	}

	//=========================================================================================
	void ShowIconChange()
	{
		editBox.SetActive(true);
		nameEditPanel.SetActive(false);
		iconEditPanel.SetActive(true);
		birthEditPanel.SetActive(false);
		adrEditPanel.SetActive(false);
		FadeInOutUtility.FadeIn(iconEditPanel);

		// The icon wrap is enabled and curIcon is loaded from GameData before CheckIconStartPos
		// starts, since that coroutine centers on curIcon.
		iconWrap.enabled = true;
		curIcon = GameData.icon;

		StartCoroutine("CheckIconStartPos");
		// Any roll left over from a held arrow is stopped, and the direction is cleared.
		StopCoroutine("PlayTimerRoll");
		iDirection = 0;
	}

	//=========================================================================================
	void ShowBirthdayEdit()
	{

		editBox.SetActive(true);
		nameEditPanel.gameObject.SetActive(false);
		iconEditPanel.SetActive(false);
		birthEditPanel.SetActive(true);
		adrEditPanel.SetActive(false);
		FadeInOutUtility.FadeIn(birthEditPanel);

		// All three drop lists start closed each time the panel opens.
		gday.transform.parent.parent.gameObject.SetActive(false);
		gmonth.transform.parent.parent.gameObject.SetActive(false);
		gyear.transform.parent.parent.gameObject.SetActive(false);

		// The labels are filled from the displayed birthday only if it splits into exactly three
		// parts; otherwise they are emptied, and the drop handlers treat empty as nothing chosen.
		string[] tmpBir = birthday.text.Split('-');

		if (tmpBir.Length == 3)
		{
			year.text = tmpBir[0];
			month.text = tmpBir[1];
			day.text = tmpBir[2];      
		}
		else
		{
			year.text = string.Empty;
			month.text = string.Empty;
			day.text = string.Empty;
		}
	}
	
	//=========================================================================================
	void ShowAddressEdit()
	{
		editBox.SetActive(true);

		// Clearing both caches makes InitList rebuild the city and area lists the first time each
		// is opened after this.
		editArea = string.Empty;
		editCity = string.Empty;

		nameEditPanel.gameObject.SetActive(false);
		iconEditPanel.SetActive(false);
		birthEditPanel.SetActive(false);
		adrEditPanel.SetActive(true);
		FadeInOutUtility.FadeIn(adrEditPanel);

		pView.gameObject.SetActive(false);
		cView.gameObject.SetActive(false);
		aView.gameObject.SetActive(false);

		// Unlike the birthday, the address is read from GameData rather than from the displayed
		// label, because the label may join the parts differently.
		string[] tmpAdr = GameData.address.Split('-');

		if (tmpAdr.Length == 3)
		{
			province.text = tmpAdr[0];
			city.text = tmpAdr[1];
			area.text = tmpAdr[2];
		}
		else
		{
			province.text = string.Empty;
			city.text = string.Empty;
			area.text = string.Empty;
		}
	}

	//=========================================================================================
	
	void HideEditBox(GameObject go = null)
	{
		editBox.SetActive(false);
		// Also stops every coroutine this window started: icon check, roll, list build and start
		// positioning.
		StopAllCoroutines();
	}
	#endregion
	
	#region 网络信息回调
    void Net_CallBack_ChangeIcon(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        // A reply is processed when the time code is Ok or TimeDelay; other codes are ignored and
        // leave the panel open.
        if (timeCode == TimeCode.Ok || timeCode == TimeCode.TimeDelay)
        {
            if (response != null)
            {
                bool ok = response["ok"].AsBoolean();
                if (ok)
                {
                    // The new icon is taken from the request that was sent, not from the response;
                    // only the response's ok flag is read.
                    GameData.icon = request["icon"].AsInt();
                    headIcon.mainTexture = Resources.Load<Texture>("HeadIcon/D_touxiang" + (GameData.icon + 1));
                    UIManager.ShowTip("头像修改成功！");
                    UpdateWindow();
                    FadeInOutUtility.FadeOut(iconEditPanel, () => HideEditBox());
                }
                else
                {
                    UIManager.ShowTip("操作异常！");
                }
            }
        }
    }

    /// <summary>
    /// Same flow as the icon reply. A false ok shows the tip used when the nickname is already
    /// taken, and the panel stays open.
    /// </summary>
    void Net_CallBack_ChangeName(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.Ok || timeCode == TimeCode.TimeDelay)
        {
            if (response != null)
            {
                bool ok = response["ok"].AsBoolean();
                if (ok)
                {
                    GameData.name = request["name"].AsString();
                    UpdateWindow();
                    FadeInOutUtility.FadeOut(nameEditPanel, () => HideEditBox());
                    UIManager.ShowTip("昵称修改成功！");
                }
                else
                {
                    UIManager.ShowTip("该昵称已被使用！");
                }
            }
        }
    }

    /// <summary>
    /// On success the date string that was sent becomes GameData.birthday, and UpdateWindow shows
    /// it.
    /// </summary>
    void Net_CallBack_ChangeBirthday(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.Ok || timeCode == TimeCode.TimeDelay)
        {
            if (response != null)
            {
                bool ok = response["ok"].AsBoolean();
                if (ok)
                {
                    GameData.birthday = request["birth"].AsString();
                    UpdateWindow();
                    FadeInOutUtility.FadeOut(birthEditPanel, () => HideEditBox());
                    UIManager.ShowTip("生日修改成功！");
                }
                else
                {
                    UIManager.ShowTip("操作异常！");
                }
            }
        }
    }

    /// <summary>
    /// On success the province-city-area string that was sent becomes GameData.address.
    /// </summary>
    void Net_CallBack_ChangeAddress(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.Ok || timeCode == TimeCode.TimeDelay)
        {
            if (response != null)
            {
                bool ok = response["ok"].AsBoolean();
                if (ok)
                {
                    GameData.address = request["address"].AsString();
                    UpdateWindow();
                    FadeInOutUtility.FadeOut(adrEditPanel, () => HideEditBox());
                    UIManager.ShowTip("地址修改成功！");
                }
                else
                {
                    UIManager.ShowTip("操作异常！");
                }
            }
        }
    }

	#endregion

    //更新界面数据
    public void UpdateWindow()
    {
        // Rebuilds every profile field from GameData. It is called when the window is shown and
        // after each successful change.
        if (GameData.isVip)
            vip.SetActive(true);
		else
			vip.SetActive(false);

        userName.text = GameData.name;
        birthday.text = GameData.birthday;
        level.text = GameData.level.ToString();
        // The bar is full once exp reaches the next-level threshold; otherwise it shows progress
        // within the current level. Example: exp 150, lastExp 100, nextLvExp 200 gives 50 / 100 =
        // 0.5.
        exp.value = GameData.exp >= GameData.nextLvExp ? 1 : ((float)(GameData.exp - GameData.lastExp) / (float)(GameData.nextLvExp - GameData.lastExp));
        headIcon.mainTexture = Resources.Load<Texture>("Texture/HeadIcon/D_touxiang" + (GameData.icon + 1));

        // Repeated neighbouring parts of province-city-area are shown once. Example: "A-A-A" shows
        // "A", "A-A-B" shows "AB", "A-B-B" shows "AB" and "A-B-C" shows "ABC". Any other number of
        // parts shows an empty label.
        string[] adrCode = GameData.address.Split('-');
        if (adrCode.Length == 3)
        {
            if (adrCode[0] == adrCode[1] && adrCode[1] == adrCode[2])
            {
                address.text = adrCode[0];
            }
            else if (adrCode[0] == adrCode[1])
            {
                address.text = adrCode[0] + adrCode[2];
            }
            else if (adrCode[1] == adrCode[2])
            {
                address.text = adrCode[0] + adrCode[1];
            }
            else
            {
                address.text = adrCode[0] + adrCode[1] + adrCode[2];
            }
        }
        else
        {
            address.text = string.Empty;
        }        
    }

    /// <summary>
    /// Runs on every centering in the year, month and day grids. It clamps the centered index to 1
    /// through endNum and re-centers if the item there differs. Example: in the 12-item month list
    /// endNum is 10, so centering index 11 moves to index 10.
    /// </summary>
    void NumCheckCenter(GameObject co)
    {
        if (co == null)
        {
            return;
        }

        EditListItem edit = co.GetComponent<EditListItem>();
        int endNum = curEditList.Count - 2;
        // For days, the upper bound comes from the last visible item instead of the list size.
        // Example: in a non-leap February the last active index is 27, so endNum is 26. If no day
        // is visible, the bound stays at Count - 2.
        if (curEditList == dayList)
        {
            for (int i = (curEditList.Count - 1); i >= 0; i--)
            {
                if (curEditList[i].gameObject.activeSelf == true)
                {
                    endNum = i - 1;
                    break;
                }
            }
        }

        int tmpIndex = Mathf.Clamp(edit.index, 1, endNum);

        if (edit.number != curEditList[tmpIndex].GetComponent<EditListItem>().number)
        {
            co.GetComponentInParent<UICenterOnChild>().CenterOn(curEditList[tmpIndex].transform);
        }
    }

    /// <summary>
    /// The string version of NumCheckCenter for the province, city and area grids. Lists with fewer
    /// than three items are skipped, because the range 1 to Count-2 would be empty. Example: with 2
    /// items, endNum would be 0.
    /// </summary>
    void StringCheckCenter(GameObject co)
    {
        if (co == null)
        {
            return;
        }

        EditListItem edit = co.GetComponent<EditListItem>();
        if (curEditList.Count < 3)
        {
            return;
        }

        int endNum = curEditList.Count - 2;
        int tmpIndex = Mathf.Clamp(edit.index, 1, endNum);

        // Items are compared by text, so the grid is re-centered only when the clamped item is a
        // different entry.
        if (edit.text != curEditList[tmpIndex].GetComponent<EditListItem>().text)
        {
            co.GetComponentInParent<UICenterOnChild>().CenterOn(curEditList[tmpIndex].transform);
        } 
    }

}
