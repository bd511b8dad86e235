/*
 * Drives the battle home screen. On Start it fetches the user's bound toys, then shows either the
 * selected toy's name, wins, soul power and training state, or an empty panel with a bind prompt.
 * The toy list, the selected index and the current property id and power are shared state. The
 * browse buttons, the exchange dialog callback and the training request all update the same bean
 * in that list and the same power label. Entering 1v1 or 2v2 hides this object and shows a panel
 * through SceneStateCtrl.ShowView, whose paired handler deletes the pending record, restores this
 * screen and stops QR scanning.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityImageLoader;
using AssemblyCSharp;

/**
 * 对战首页的Controller
*/
public class BattleHomeCtrl : MonoBehaviour
{
    public QRCodeDecodeController e_qrController;
    public GameObject mRankingPn;
    public GameObject mStartBattlePn;
    public GameObject mModelPn;
    public GameObject mNoModelPn;
    public GameObject mBottomPn;
    public GameObject mNoBottomPn;
    public GameObject mOneVsOnePanel;
    public GameObject mTwoVsTwoPanel;
    public GameObject mAddPowerTip;
    public Image mAddPowerNumb;
    public Text mModelName;
    public Text mVictoryNumb;
    public Text mPowerCount;
    public Text mTrainText;
    public Image mTrain;
    public Image mModel;
    public Text mAddPowerTipToyName;
    public Text mAddPowerTipCount;
    public Text mUserRankText;
    public Image mUserRankBg;
    /// <summary>
    /// Toys from the last GetBattleToys response; PreToy, NextToy and ShowModelInfo index into it,
    /// so it must be loaded and non-empty before they run.
    /// </summary>
    private List<BattleToyBean> mBattleToyDatas;
    /// <summary>
    /// Index into mBattleToyDatas of the toy on screen; it wraps at both ends in PreToy and
    /// NextToy.
    /// </summary>
    private int mCurrentModelIndex;
    private bool mIsTrainning;
    private string mGoodName;
    private ExChangePowerDialog mDialog;
    private bool mIShowDialog = false;
    public Image mBindToy;
    public Image mPK1;
    private bool mIsTrainGet;
    /// <summary>
    /// Gain shown in the exchange tip: the new power minus the toy's previous power.
    /// </summary>
    private int mCurrentAddPower;
    public Text mTipTittle;
    /// <summary>
    /// Property id of the toy on screen, -1 until ShowModelInfo sets it; TrainToy returns early
    /// while it is -1.
    /// </summary>
    private int mCurrentPropertyId = -1;
    /// <summary>
    /// Soul power of the toy on screen, -1 until ShowModelInfo sets it; AddPowerNumb opens no
    /// dialog while it is -1.
    /// </summary>
    private int mCurrentPowerCount = -1;
    /// <summary>
    /// Set from the GetBattleToys callback and sent as ipId by BuyToy; it stays -1 until that
    /// callback runs.
    /// </summary>
    int mIpId = -1;
    void Start()
    {
        initTitleBar();
        GetBattleToys();
        if (mPK1 != null)
        {
            // A stored -1 means this guide key has never been saved; PK1vs1 and PK2vs2 call
            // GuideCtrl.SaveGuideState for it.
            int guide = PlayerPrefs.GetInt (GuideCtrl.GUIDE_TYPE_GOTOPK, -1);
            if (guide == -1) {
                // The object returned by PositionTools.ModifyTransformPrefabs is the one
                // activated, not mPK1 itself.
                GameObject temp = PositionTools.ModifyTransformPrefabs (mPK1.gameObject.transform);
                temp.SetActive (true);
                MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/NewerGuide/GuideGoToBattle"),false);
            }
        }
    }

    void PlayerMusic(string path)
    {
        MusicPlayer.Play(Resources.Load<AudioClip>(path), false);
    }
    /// <summary>
    /// 初始化标题栏
    /// </summary>
    void initTitleBar() {
        TitleBarCtr.initTitleTab(transform, "竞技场");
    }
    //返回键
    void Back()
    {
        SceneStateCtrl.instance.Back();
    }
    void Update()
    {
    }
    //获取用户绑定的所有陀螺
    void GetBattleToys()
    {
        int userid = PlayerPrefs.GetInt("userId", -1);
        // The callback sets mIpId for any outcome, then treats a null list, a null inner list and
        // an empty one alike as no bound toys.
        BattleToyModel.GetBattleToys(userid, delegate(int ipId,ListBean<BattleToyBean> list, ErrorBean error)
        {
            mIpId = ipId;
            if(list != null)
            {
                mBattleToyDatas = list.list;
                if(mBattleToyDatas != null && mBattleToyDatas.Count > 0)
                {
                    mNoModelPn.SetActive(false);
                    mNoBottomPn.SetActive(false);
                    mModelPn.SetActive(true);
                    mBottomPn.SetActive(true);
                    // Index 0 matches the initial value of mCurrentModelIndex, so browsing starts
                    // from the first toy.
                    ShowModelInfo(0);
                    InitMyRankShow(true);
                }else
                {
                    ShowEmpty();
                }
            }else
            {
                ShowEmpty();
            }
        });
    }
    //未绑定陀螺
    void ShowEmpty()
    {
        InitMyRankShow(false);
        mModelPn.SetActive(false);
        mBottomPn.SetActive(false);
        mNoModelPn.SetActive(true);
        mNoBottomPn.SetActive(true);
        //显示绑定陀螺的新手引导
        int bindToyGuide = PlayerPrefs.GetInt (GuideCtrl.GUIDE_TYPE_BINDTOY, -1);
        // The bind-toy guide appears only when its own key is unset, mBindToy is assigned and the
        // go-to-PK guide key reads 1.
        if (bindToyGuide == -1 && mBindToy != null && PlayerPrefs.GetInt(GuideCtrl.GUIDE_TYPE_GOTOPK,-1) == 1) {
            GameObject temp = PositionTools.ModifyTransformPrefabs (mBindToy.gameObject.transform);
            temp.SetActive (true);
            MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/NewerGuide/GuideBattleBinding"),false);
        }
    }
    //进入pk1vs1的页面
    public void PK1vs1()
    {
        Dictionary<string, object> dic1v1 = new Dictionary<string, object>();
        // Analytics event with the battle type as its attribute; PK2vs2 sends the same event with
        // "2V2".
        dic1v1.Add("对战类型","1V1");
        UmengConn.UmengMutilStaticstic("Dplus_BattleId",dic1v1);
        GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_GOTOPK);
        // Hands SceneStateCtrl both the action that opens the one-vs-one panel and the action that
        // undoes it.
        SceneStateCtrl.instance.ShowView(new Action<object>(Show1vs1), null, new Action(OnDestoryOnePanel),string.Empty);
    }
    public void Show1vs1(object data = null){
        gameObject.SetActive (false);
        if (mOneVsOnePanel != null) {
            mOneVsOnePanel.SetActive (true);
        }
    }
    private void OnDestoryOnePanel(){
        OneVsOneCtr temp = mOneVsOnePanel.GetComponent<OneVsOneCtr> ();
        // A left property of -1 means no toy is on the left side; any other value goes to
        // BattleToyModel.DeleteRecord with an empty callback.
        int mTempPropertyId = temp.mLeftProperty;
        if (mTempPropertyId != -1) {
            BattleToyModel.DeleteRecord (mTempPropertyId, delegate (bool isDelete, ErrorBean err) {
            });
        }

        if (mOneVsOnePanel != null) {
            mOneVsOnePanel.SetActive (false);
        }
        gameObject.SetActive (true);
        // Stops the QR controller whenever the battle panel is closed through this handler.
        if (e_qrController != null) {
            e_qrController.StopWork();
        }
    }

    //进入pk2vs2的页面
    public void PK2vs2()
    {
        Dictionary<string, object> dic2v2 = new Dictionary<string, object>();
        dic2v2.Add("对战类型","2V2");
        UmengConn.UmengMutilStaticstic("Dplus_BattleId",dic2v2);
        GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_GOTOPK);
        SceneStateCtrl.instance.ShowView(new Action<object>(Show2vs2), null,  new Action(OnDestoryTwoPanel),string.Empty);
    }
    public void Show2vs2(object data = null){
        gameObject.SetActive (false);
        if (mTwoVsTwoPanel != null) {
            mTwoVsTwoPanel.SetActive (true);
        }
    }
    private void OnDestoryTwoPanel(){
        if (mTwoVsTwoPanel != null) {
            TwoVsTwoCtr temp = mTwoVsTwoPanel.GetComponent<TwoVsTwoCtr> ();
            if (temp != null) {
                // Same as the one-vs-one handler, but reads mLeftOneProperty and guards both the
                // panel and its component against null.
                int mTempPropertyId = temp.mLeftOneProperty;
                if (mTempPropertyId != -1) {
                    BattleToyModel.DeleteRecord (mTempPropertyId, delegate (bool isDelete, ErrorBean err) {
                    });
                }
            }
        }

        if (mTwoVsTwoPanel != null) {
            mTwoVsTwoPanel.SetActive (false);
        }
        gameObject.SetActive (true);
        if (e_qrController != null) {
            e_qrController.StopWork();
        }
    }
    //去绑定陀螺
    public void BindingToy()
    {
        PlayerMusic("Sounds/button001");
        // PlayerPrefs.Save writes the flag out before the scan scene opens.
        PlayerPrefs.SetInt ("KeyEnableQRScanOnly", 1);
        PlayerPrefs.Save ();
        SceneStateCtrl.instance.ShowScanScene ();
        GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_BINDTOY);
    }
    //购买陀螺
    public void BuyToy()
    {
        PlayerMusic("Sounds/button001");
        Dictionary<string, object> dic=new Dictionary<string, object>();
        Dictionary<string, object> dataDic=new Dictionary<string, object>();
        // Still -1 if the toy list response has not arrived yet.
        dataDic.Add("ipId",mIpId);
        dataDic.Add("skuId",0);
        dataDic.Add("ipName","陀螺");
        dic.Add("data",dataDic);
        // The nested "data" map plus type 3 is handed to ShowBuyToy unchanged.
        dic.Add("type",3);
       SceneStateCtrl.instance.ShowBuyToy(dic);
    }
    //上一个陀螺
    public void PreToy()
    {
        PlayerMusic("Sounds/button001");
        // Wraps backwards: with 3 toys, index 0 becomes 2.
        if(mCurrentModelIndex == 0)
        {
            mCurrentModelIndex = mBattleToyDatas.Count - 1;
        }else
        {
            mCurrentModelIndex--;
        }
        ShowModelInfo(mCurrentModelIndex);
    }
    //下一个陀螺
    public void NextToy()
    {
        PlayerMusic("Sounds/button001");
        // Wraps forwards: with 3 toys, index 2 becomes 0.
        if(mCurrentModelIndex == mBattleToyDatas.Count - 1)
        {
            mCurrentModelIndex = 0;
        }else
        {
            mCurrentModelIndex++;
        }
        ShowModelInfo(mCurrentModelIndex);
    }
    //点击魂力兑换的按钮
    public void AddPowerNumb()
    {
        // mIShowDialog blocks a second dialog until the callback below clears it.
        if (mCurrentPowerCount != -1 && !mIShowDialog) {
            mIShowDialog = true;
            // A time of 0.5 makes the dialog's autoDestroy true, which turns off its tap-outside
            // close in Update; the exchange rate comes from AppBootstrapManager.
            ExChangePowerDialog.Show (Resources.Load ("Prefabs/BattleDialog"), transform, mCurrentPropertyId, mCurrentPowerCount, "兑换魂力", "兑换", AppBootstrapManager.Instance.GetExchangeSoulPower (), 0.5f,
                delegate(bool sure, int newPower) {
                    if (sure && newPower > 0) {
                        mPowerCount.text = newPower + string.Empty;
                        for (int i = 0; i < mBattleToyDatas.Count; i++) {
                            BattleToyBean temp = mBattleToyDatas [i];
                            if (temp.propertyId == mCurrentPropertyId) {
                                // The gain is taken before the bean is overwritten: old power 100
                                // and new power 120 give "+ 20" in the tip.
                                mCurrentAddPower = newPower - temp.soulPower;
                                temp.soulPower = newPower;
                                mCurrentPowerCount = newPower;
                                mIsTrainGet = false;
                                ShowGetPowerTips ();

                                Dictionary<string, object> dicPower = new Dictionary<string, object>();
                                dicPower.Add("魂力获得途径","魂力兑换");
                                UmengConn.UmengMutilStaticstic("Dplus_GetBPId",dicPower);
                                break;
                            }
                        }
                    }
                    // Cleared for every callback result, so the button works again.
                    mIShowDialog = false;
                }
            );
        }
    }
    //点击魂力训练的按钮
    public void TrainToy()
    {
        PlayerMusic("Sounds/button001");
        // Ignored while a countdown runs or before any toy is shown.
        if(mIsTrainning || mCurrentPropertyId == -1) 
        {
            return;
        }
        int userId = PlayerPrefs.GetInt("userId", -1);
        BattleToyModel.GyroPractice(userId, mCurrentPropertyId, delegate(long residualTime, ErrorBean error)
        {
            // Current Unix time in milliseconds, the unit used for the compared end times.
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            long now = Convert.ToInt64(ts.TotalMilliseconds);
            // The callback value is compared with now, so it is treated as an absolute end time in
            // epoch milliseconds; a value at or before now changes nothing.
            if(residualTime > now)
            {
                for(int i = 0, n = mBattleToyDatas.Count; i < n; i++)
                {
                    BattleToyBean temp = mBattleToyDatas[i];
                    if(temp.propertyId == mCurrentPropertyId)
                    {
                        temp.practiceEndTime = residualTime;
                        // The bean gets the current power plus the practice bonus, but
                        // mCurrentPowerCount is left as it was; ShowGetPowerTips adds the same
                        // bonus for the label.
                        temp.soulPower = mCurrentPowerCount + AppBootstrapManager.Instance.GetPracticeSoulPower();
                        break;
                    }
                }
                mIsTrainGet = true;
                mIsTrainning = true;
                ShowGetPowerTips();
                // Milliseconds left become whole seconds: an end 7,200,500 ms ahead gives a
                // 7200-second countdown.
                ShowCountdown((residualTime - now) / 1000);

                Dictionary<string, object> dicTrain = new Dictionary<string, object>();
                dicTrain.Add("魂力获得途径","魂力训练");
                UmengConn.UmengMutilStaticstic("Dplus_GetBPId",dicTrain);
            }
        });
    }
    //显示陀螺信息
    void ShowModelInfo(int index)
    {
        // index must lie within the list; a null entry leaves the screen as it was.
        BattleToyBean bean = mBattleToyDatas[index];
        if(bean != null)
        {
            // The two leading spaces are kept in mGoodName, which ShowGetPowerTips reuses.
            mGoodName = "  " + bean.goodsName;
            mModelName.text = mGoodName;
            mVictoryNumb.text = bean.sumVictory + string.Empty;
            mPowerCount.text = bean.soulPower + string.Empty;
            mCurrentPowerCount = bean.soulPower;
            mCurrentPropertyId = bean.propertyId;
            long endTime = bean.practiceEndTime;
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            long now = Convert.ToInt64(ts.TotalMilliseconds);
            // A future end time resumes the countdown for this toy. Otherwise any countdown left
            // from the previous toy is stopped and the free-train label is restored.
            if(endTime > now) {
                mIsTrainning = true;
                ShowCountdown((endTime - now) / 1000);
            }else 
            {
                StopCoroutine("Timer");
                mTrainText.text = "免费训练";
                mIsTrainning = false;
            }
            ImageLoader.GetInstance().Display(mModel, bean.pic);
        }
    }
    //显示倒计时
    private void ShowCountdown(long residualTime)
    {
        // Stopping by name first keeps only one countdown running; StopCoroutine("Timer") can only
        // find it because it is started by its string name.
        StopCoroutine("Timer");
        StartCoroutine("Timer", residualTime);
    }
    public IEnumerator Timer(long time) {
        // Each pass waits one second, then shows the remaining seconds unpadded as h:m:s, so 3725
        // shows "1:2:5".
        while(time > 0) {
            yield return new WaitForSeconds(1f);
            int hour = (int) (time / 3600);
            int min = (int)((time % 3600) / 60);
            int second = (int)((time % 3600) % 60);
            mTrainText.text = hour + ":" + min + ":" + second;
            time--;
            // Reaching zero restores the free-train label and lets TrainToy run again.
            if(time <= 0) {
                mTrainText.text = "免费训练";
                mIsTrainning = false;
            }
        }
    }
    void ShowGetPowerTips() {
        mAddPowerTip.gameObject.SetActive (true);
        // Collapses the tip vertically at once, so the later DOScaleY to 1 grows it open over one
        // second.
        mAddPowerTip.gameObject.transform.DOScaleY (0, 0);
        if (mGoodName != null) {
            mAddPowerTipToyName.text = mGoodName;
        }

        // mIsTrainGet picks the message. Training shows the fixed practice bonus and sets the
        // power label to mCurrentPowerCount plus that bonus; an exchange shows mCurrentAddPower.
        if (mIsTrainGet) {
            mTipTittle.text = "训练成功，";
            mAddPowerTipCount.text = "+ " + AppBootstrapManager.Instance.GetPracticeSoulPower () + string.Empty;
            mPowerCount.text = (mCurrentPowerCount + AppBootstrapManager.Instance.GetPracticeSoulPower()) + string.Empty;
        } else {
            mTipTittle.text = "兑换成功，";
            mAddPowerTipCount.text = "+ " + mCurrentAddPower + string.Empty;
        }
        mAddPowerTip.gameObject.transform.DOScaleY (1,1f);
        // HitGetPowerTips hides the tip three seconds after it opens.
        Invoke("HitGetPowerTips", 3);
    }
    void  HitGetPowerTips() {
        mAddPowerTip.gameObject.SetActive (false);
    }
    /// <summary>
    /// 初始化autoLayout全球陀螺排行
    /// </summary>
    void InitMyRankShow(bool isShow){
        // Shows or hides both rank widgets together, skipping any that are unassigned.
        if (isShow) {
            if (mUserRankText != null) {
                mUserRankText.gameObject.SetActive (true);
            }
            if (mUserRankBg != null) {
                mUserRankBg.gameObject.SetActive (true);
            }
        } else {
            if (mUserRankText != null) {
                mUserRankText.gameObject.SetActive (false);
            }
            if (mUserRankBg != null) {
                mUserRankBg.gameObject.SetActive (false);
            }
        }

    }
    void Ondestory(){
    }


}
