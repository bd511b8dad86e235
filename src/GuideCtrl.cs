/*
 * Drives a first-run tutorial from PlayerPrefs integer keys, where the default -1 means a step is
 * still pending and 1 means it is done or a screen state is on. Start shows a welcome image until
 * ShowFirstGuide records the first key. After that, each frame ShowNewUserGuide walks the ordered
 * step list, highlights only the earliest pending step and plays its audio once per component
 * lifetime. Update also schedules repeat audio reminders 13 seconds out, guarded by latch flags
 * that the delayed methods clear after re-testing their conditions. SaveGuideState marks a step
 * done without overwriting an existing value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideCtrl : MonoBehaviour
{
    // 新手引导
    public static string GUIDE_FIRST = "first_guide";
    /// <summary>
    /// Each of these names a PlayerPrefs int key that the code reads with default -1, so an absent
    /// key means the step is pending or the state is off.
    /// </summary>
    public static string GUIDE_TYPE_VIEDO = "videoGuide";
    public static string GUIDE_TYPE_GAME = "gameGuide";
    public static string GUIDE_TYPE_PLAYVIDEO = "playVideoGuide";
    public static string GUIDE_TYPE_SHOP = "shopGuide";
    public static string GUIDE_TYPE_PK = "battleGuide";
    public static string GUIDE_TYPE_IP = "guide_ipGuide";
    public static string GUIDE_TYPE_IPShOWLIST = "guide_ipShow";
    public static string GUIDE_TYPE_MODELClICK = "modelClickGuide";
    public static string GUIDE_TYPE_MODELROTATE = "modelRotateGuide";
    public static string GUIDE_TYPE_SHOWSKULIST = "showSkuListGuide";
    public static string GUIDE_TYPE_SKUITEM = "skuItemGuid";
    public static string GUIDE_TYPE_ENT = "entGuide";
    public static string GUIDE_TYPE_BUYTOY = "buyToyGuide";
    public static string GUIDE_TYPE_BINDTOY = "bindToyGuide";
    public static string GUIDE_TYPE_GOTOPK = "gotoBattle";
    public static string ACTIONPANEL_IS_SHAPE = "isShapeGuide";
    public static string ACTIONPANEL_IS_SHOW = "isShowAction";
    public static string GUIDE_SKULIST_ISSHOW = "skuListIsShow";
    public static string GUIDE_IPLIST_ISSHOW = "ipListIsShow";
    public static string GUIDE_MODELISLOADING = "guideModelIsLoading";
    /// <summary>
    /// Assigned in the scene. If a step's reference is null, that step shows nothing and still
    /// returns, so the guide stays on that step.
    /// </summary>
    public Image mVideoGuideBt;
    public Image mGameGuideBt;
    public Image mPlayVideoGuideBt;
    public Image mShopGuideBt;
    public Image mPKGuideBt;
    public Image mIPGuideBt;
    public Image mModelGuideRotate;
    public Image mShowSKUListGuideBt;
    public Image mENTGuideBt;
    public Image mFirstGuide;
    public Image mModelClick;

    /// <summary>
    /// Latch flags for the five delayed reminders. Each is true while its Invoke is pending, so
    /// Update schedules at most one of each at a time.
    /// </summary>
    private bool mIsToShape = false;
    private bool mIsToRotate = false;
    private bool mIsToPlay = false;
    private bool mIsToPlaySKU = false;
    private bool mIsToPlayIP = false;
    /// <summary>
    /// One-shot flags that let each step's first audio play once per component instance even though
    /// ShowNewUserGuide runs every frame. Nothing resets them.
    /// </summary>
    private bool mIsModelHasClicked = false;
    private bool mIsModelHasRotated = false;
    private bool mIsClickVideoHasPlay = false;
    private bool mIsClickSKUHasPlay = false;
    private bool mIsClickIPHasPlay = false;
    private bool mIsClickShopHasPlay = false;
    private bool mIsClickPKHasPlay = false;
    private bool mIsClickENTHasPlay = false;
    /// <summary>
    /// Holds the shared animation object returned by PositionTools, which is re-parented to
    /// whichever button the current step targets.
    /// </summary>
    private GameObject mGuideAnimation;
    /// <summary>
    /// This order is the guide sequence. ShowNewUserGuide acts on the first key still at -1, and
    /// that key's index picks the switch case, so reordering this list means reordering the cases
    /// too.
    /// </summary>
    private List<string> mGuideType = new List<string> { GUIDE_TYPE_MODELClICK, GUIDE_TYPE_MODELROTATE, GUIDE_TYPE_VIEDO, GUIDE_TYPE_SHOWSKULIST, GUIDE_TYPE_IP, GUIDE_TYPE_SHOP, GUIDE_TYPE_ENT, GUIDE_TYPE_PK };
    void Start()
    {
        // An absent GUIDE_FIRST (-1) means the welcome guide has not been dismissed yet;
        // ShowFirstGuide sets it to 1.
        if (PlayerPrefs.GetInt(GUIDE_FIRST, -1) == -1)
        {
            mFirstGuide.gameObject.SetActive(true);
            MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/NewerGuide/GuideFirst"));
        }
        else
        {
            mFirstGuide.gameObject.SetActive(false);
        }
    }

    void awake()
    {
    }


    // Update is called once per frame
    void Update()
    {
        // Runs first in each frame, so the step highlight and one-shot audio are refreshed before
        // any reminder is scheduled.
        ShowNewUserGuide();
        if (!mIsToShape)
        {
            // The latch is set before the test. If the test fails, it is cleared at once and the
            // check repeats next frame. If the test passes, PlayShapeVideo2 clears it 13 seconds
            // later, so while the conditions hold the reminder repeats about every 13 seconds.
            mIsToShape = true;
            if (PlayerPrefs.GetInt(GUIDE_FIRST, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_MODELClICK, -1) == -1 && PlayerPrefs.GetInt(GUIDE_SKULIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_IPLIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_MODELISLOADING, -1) == 1)
            {
                Invoke("PlayShapeVideo2", 13);
            }
            else
            {
                mIsToShape = false;
            }
        }

        if (!mIsToRotate)
        {
            mIsToRotate = true;
            // The rotation reminder applies once the model-click key is 1 but rotation is still
            // pending, with both lists closed and the model loading key at 1.
            if (PlayerPrefs.GetInt(GUIDE_TYPE_MODELROTATE, -1) == -1 && PlayerPrefs.GetInt(GUIDE_TYPE_MODELClICK, -1) == 1 && PlayerPrefs.GetInt(GUIDE_SKULIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_IPLIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_MODELISLOADING, -1) == 1)
            {
                Invoke("PlayRotateVideo2", 13);
            }
            else
            {
                mIsToRotate = false;
            }
        }

        if (!mIsToPlay)
        {
            mIsToPlay = true;
            // Unlike the first two checks, this one does not test the model loading key; it needs
            // the action panel shown key at 1 instead.
            if (PlayerPrefs.GetInt(GUIDE_TYPE_MODELClICK, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_MODELROTATE, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_VIEDO, -1) == -1 && PlayerPrefs.GetInt(GuideCtrl.ACTIONPANEL_IS_SHOW, -1) == 1 && PlayerPrefs.GetInt(GUIDE_SKULIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_IPLIST_ISSHOW, -1) == -1)
            {
                Invoke("PlayVideo2", 13);
            }
            else
            {
                mIsToPlay = false;
            }
        }
        if (!mIsToPlaySKU)
        {
            mIsToPlaySKU = true;
            if (PlayerPrefs.GetInt(GUIDE_TYPE_MODELClICK, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_MODELROTATE, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_VIEDO, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_SHOWSKULIST, -1) == -1 && PlayerPrefs.GetInt(GUIDE_SKULIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_IPLIST_ISSHOW, -1) == -1)
            {
                Invoke("PlaySku2", 13);

            }
            else
            {
                mIsToPlaySKU = false;
            }
        }
        if (!mIsToPlayIP)
        {
            mIsToPlayIP = true;
            // SKUITEM only has to be non-default here, so any stored value counts.
            if (PlayerPrefs.GetInt(GUIDE_TYPE_MODELClICK, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_MODELROTATE, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_VIEDO, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_SHOWSKULIST, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_SKUITEM, -1) != -1 && PlayerPrefs.GetInt(GUIDE_TYPE_IP, -1) == -1 && PlayerPrefs.GetInt(GUIDE_SKULIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_IPLIST_ISSHOW, -1) == -1)
            {
                Invoke("PlayIp2", 13);

            }
            else
            {
                mIsToPlayIP = false;
            }
        }
    }

    /// <summary>
    /// Each delayed method re-tests a condition when it fires, because state may have changed
    /// during the 13-second wait. It then clears its latch in every case so Update can schedule
    /// again.
    /// </summary>
    void PlayIp2()
    {
        if (PlayerPrefs.GetInt(GUIDE_TYPE_MODELClICK, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_MODELROTATE, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_VIEDO, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_SHOWSKULIST, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_SKUITEM, -1) != -1 && PlayerPrefs.GetInt(GUIDE_TYPE_IP, -1) == -1 && PlayerPrefs.GetInt(GUIDE_SKULIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_IPLIST_ISSHOW, -1) == -1)
        {
            MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/NewerGuide/GuideClickIP2"));
        }
        mIsToPlayIP = false;
    }

    void PlaySku2()
    {
        if (PlayerPrefs.GetInt(GUIDE_TYPE_MODELClICK, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_MODELROTATE, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_VIEDO, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_SHOWSKULIST, -1) == -1 && PlayerPrefs.GetInt(GUIDE_SKULIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_IPLIST_ISSHOW, -1) == -1)
        {
            MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/NewerGuide/GuideClickSKU2"));
        }
        mIsToPlaySKU = false;
    }

    void PlayVideo2()
    {
        // The test when this fires is narrower than the one in Update: it leaves out the model
        // click and rotate keys.
        if (PlayerPrefs.GetInt(GUIDE_TYPE_VIEDO, -1) == -1 && PlayerPrefs.GetInt(GuideCtrl.ACTIONPANEL_IS_SHOW, -1) == 1 && PlayerPrefs.GetInt(GUIDE_SKULIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_IPLIST_ISSHOW, -1) == -1)
        {
            MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/NewerGuide/GuideClickRightAction2"));
        }
        mIsToPlay = false;
    }

    void PlayRotateVideo2()
    {
        if (PlayerPrefs.GetInt(GUIDE_TYPE_MODELROTATE, -1) == -1 && PlayerPrefs.GetInt(GUIDE_TYPE_MODELClICK, -1) == 1 && PlayerPrefs.GetInt(GUIDE_SKULIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_IPLIST_ISSHOW, -1) == -1)
        {
            MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/NewerGuide/GuideRoteModel2"));
        }
        mIsToRotate = false;
    }
    void PlayShapeVideo2()
    {
        // This plays only if ACTIONPANEL_IS_SHAPE is 1 when it fires. Update scheduled it on
        // GUIDE_FIRST and the loading key instead, so the reminder stays silent unless the shape
        // key is also 1 by then.
        if (PlayerPrefs.GetInt(GuideCtrl.ACTIONPANEL_IS_SHAPE, -1) == 1 && PlayerPrefs.GetInt(GUIDE_TYPE_MODELClICK, -1) == -1 && PlayerPrefs.GetInt(GUIDE_SKULIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_IPLIST_ISSHOW, -1) == -1)
        {
            MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/NewerGuide/GuideClickModel2"));
        }
        mIsToShape = false;
    }

    private void ShowNewUserGuide()
    {
        // Hides both model hint images every frame. Cases 0 and 1 re-show theirs only while their
        // conditions hold, so a hint vanishes in the frame its condition fails.
        InitView();
        for (int i = 0; i < mGuideType.Count; i++)
        {
            var guideState = PlayerPrefs.GetInt(mGuideType[i], -1);
            Transform guideButton = null;
            // Steps already marked (not -1) are skipped. Every case returns, so only the first
            // pending step is handled and later steps never show until earlier ones are done. If
            // all eight keys are set, nothing is shown.
            if (guideState == -1)
            {
                switch (i)
                {
                    case 0:
                        //ModelShape
                        if (mModelClick != null && PlayerPrefs.GetInt(GuideCtrl.GUIDE_FIRST, -1) == 1)
                        {
                            // Needs the shape key both present and equal to 1; any other stored
                            // value keeps the click hint hidden.
                            if (PlayerPrefs.GetInt(ACTIONPANEL_IS_SHAPE, -1) != -1)
                            {
                                if (PlayerPrefs.GetInt(ACTIONPANEL_IS_SHAPE, -1) == 1 && PlayerPrefs.GetInt(GUIDE_SKULIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_IPLIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_MODELISLOADING, -1) == 1)
                                {
                                    mModelClick.gameObject.SetActive(true);
                                    if (!mIsModelHasClicked)
                                    {
                                        mIsModelHasClicked = true;
                                        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/NewerGuide/GuideClickModel1"));
                                    }
                                }
                            }
                        }
                        return;
                    case 1:
                        //ModelRotate
                        if (mModelGuideRotate != null && PlayerPrefs.GetInt(GUIDE_SKULIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_IPLIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_MODELISLOADING, -1) == 1)
                        {
                            mModelGuideRotate.gameObject.SetActive(true);
                            if (!mIsModelHasRotated)
                            {
                                mIsModelHasRotated = true;
                                MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/NewerGuide/GuideRotateVideo1"));
                            }
                        }
                        return;
                    case 2:
                        //Video
                        if (mVideoGuideBt != null)
                        {
                            guideButton = mVideoGuideBt.transform;
                            // Moves the single shared animation under the video button, 60 units
                            // below its pivot. The animation shows at once, but the audio waits
                            // until the action panel shown key is 1.
                            mGuideAnimation = PositionTools.ModifyTransformPrefabs(guideButton, 0, -60);
                            mGuideAnimation.gameObject.SetActive(true);
                            if (!mIsClickVideoHasPlay && PlayerPrefs.GetInt(GuideCtrl.ACTIONPANEL_IS_SHOW, -1) == 1)
                            {
                                mIsClickVideoHasPlay = true;
                                MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/NewerGuide/GuideClickRightAction"));
                            }
                        }
                        return;
                    case 3:
                        //ShowSKUlist
                        if (mShowSKUListGuideBt != null)
                        {
                            guideButton = mShowSKUListGuideBt.transform;
                            mGuideAnimation = PositionTools.ModifyTransformPrefabs(guideButton, 80, -60);
                            mGuideAnimation.SetActive(true);
                            if (!mIsClickSKUHasPlay)
                            {
                                mIsClickSKUHasPlay = true;
                                // The audio is delayed 2 seconds through PlaySkuBtn. The one-shot
                                // flag is set now, so no second call is scheduled while the first
                                // is waiting.
                                Invoke("PlaySkuBtn", 2);
                            }
                        }
                        return;
                    case 4:
                        //ipShow
                        if (mIPGuideBt != null && PlayerPrefs.GetInt(GuideCtrl.GUIDE_TYPE_SKUITEM, -1) != -1 && PlayerPrefs.GetInt(GUIDE_SKULIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_IPLIST_ISSHOW, -1) == -1)
                        {
                            guideButton = mIPGuideBt.transform;
                            mGuideAnimation = PositionTools.ModifyTransformPrefabs(guideButton, 0, -40);
                            mGuideAnimation.SetActive(true);
                            if (!mIsClickIPHasPlay)
                            {
                                mIsClickIPHasPlay = true;
                                MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/NewerGuide/GuideClickIP"));
                            }
                        }
                        return;
                    case 5:
                        //ShopShow
                        if (mShopGuideBt != null && PlayerPrefs.GetInt(GuideCtrl.GUIDE_TYPE_SKUITEM, -1) != -1 && PlayerPrefs.GetInt(GUIDE_TYPE_IPShOWLIST, -1) != -1)
                        {
                            guideButton = mShopGuideBt.transform;
                            mGuideAnimation = PositionTools.ModifyTransformPrefabs(guideButton, -60, -60);
                            mGuideAnimation.gameObject.SetActive(true);
                            if (!mIsClickShopHasPlay)
                            {
                                mIsClickShopHasPlay = true;
                                MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/NewerGuide/GuideClickShop"));
                            }
                        }
                        return;
                    case 6:
                        //ENTShow
                        if (mENTGuideBt != null && PlayerPrefs.GetInt(GuideCtrl.GUIDE_TYPE_SKUITEM, -1) != -1 && PlayerPrefs.GetInt(GuideCtrl.GUIDE_TYPE_IPShOWLIST, -1) != -1 && PlayerPrefs.GetInt(GUIDE_SKULIST_ISSHOW, -1) == -1 && PlayerPrefs.GetInt(GUIDE_IPLIST_ISSHOW, -1) == -1)
                        {
                            guideButton = mENTGuideBt.transform;
                            mGuideAnimation = PositionTools.ModifyTransformPrefabs(guideButton, -40, -30);
                            mGuideAnimation.gameObject.SetActive(true);
                            if (!mIsClickENTHasPlay)
                            {
                                mIsClickENTHasPlay = true;
                                Invoke("PlayENTBtn", 2);
                            }
                        }
                        return;
                    case 7:
                        //PKShow
                        if (mPKGuideBt != null && PlayerPrefs.GetInt(GuideCtrl.GUIDE_TYPE_SKUITEM, -1) != -1 && PlayerPrefs.GetInt(GUIDE_TYPE_IPShOWLIST, -1) != -1)
                        {
                            guideButton = mPKGuideBt.transform;
                            mGuideAnimation = PositionTools.ModifyTransformPrefabs(guideButton, 70, -80);
                            mGuideAnimation.gameObject.SetActive(true);
                            // The PK audio is queued only while ACTIONPANEL_IS_SHAPE is still -1.
                            // If that key is set, the animation shows but no audio plays.
                            if (!mIsClickPKHasPlay && PlayerPrefs.GetInt(ACTIONPANEL_IS_SHAPE, -1) == -1)
                            {
                                mIsClickPKHasPlay = true;
                                Invoke("PlayPkBtn", 2);
                            }

                        }
                        return;
                    default:
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Targets of the 2-second Invoke calls. They play without re-checking, even if the step was
    /// finished during the delay.
    /// </summary>
    void PlaySkuBtn()
    {
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/NewerGuide/GuideClickSKU1"));
    }

    void PlayPkBtn()
    {
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/NewerGuide/GuideClickPK"));
    }
    void PlayENTBtn()
    {
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/NewerGuide/GuideClickENT"));
    }
    void InitView()
    {
        if (mModelGuideRotate != null)
        {
            mModelGuideRotate.gameObject.SetActive(false);
        }
        if (mModelClick != null)
        {
            mModelClick.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Writes 1 only when the key is absent. Any existing value, including 0, is left as it is.
    /// </summary>
    public static void SaveGuideState(string type)
    {
        if (PlayerPrefs.GetInt(type, -1) != -1)
        {
            return;
        }
        PlayerPrefs.SetInt(type, 1);
    }

    /// <summary>
    /// Hides the welcome image and records GUIDE_FIRST = 1, so Start hides it on later launches and
    /// the model-click step and shape reminder can begin.
    /// </summary>
    public void ShowFirstGuide()
    {
        if (mFirstGuide != null)
        {
            mFirstGuide.gameObject.SetActive(false);
        }
        PlayerPrefs.SetInt(GUIDE_FIRST, 1);
    }


    /// <summary>
    /// Stops MusicPlayer playback when this component is destroyed, which cuts off any guide clip
    /// still playing.
    /// </summary>
    void OnDestroy()
    {
        MusicPlayer.Stop();
    }
}
