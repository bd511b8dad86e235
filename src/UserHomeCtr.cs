/*
 * Drives the user home screen. Six toggles select one of six panels numbered 1 to 6, and the
 * chosen number is saved so the screen reopens on the last tab. The screen also shows the user's
 * avatar and a head-picture list that slides into view. Picking an avatar sends it to the server
 * and hides the list after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityImageLoader;

public class UserHomeCtr : MonoBehaviour
{
    public GameObject mUserToyPn;
    public GameObject mMovieHisPn;
    public GameObject mPlayingMovieHisPn;
    public GameObject mGameHisPn;
    public GameObject mUserInfoPn;
    public GameObject mAccountInfo;
    public GameObject mHeadScrollList;
    public GameObject mOrderManagerPn;
    public Image mHeadImage;
    bool mIsShow = false;
    public Toggle mUserInfo;
    public Toggle mMyToy;
    public Toggle mAnimHis;
    public Toggle mGamePlayHis;
    public Toggle mGameHis;
    public Toggle mOrderManager;
    /// <summary>
    /// Resting local position of the head list, captured in Start; showing and hiding the list
    /// offset it vertically from here.
    /// </summary>
    private Vector2 mOrginPos;
    private Vector2 mShowPos;
    public GameObject mMainCanvas;

    bool isShow = false;



    void Start()
    {
        TitleBarCtr.initTitleTab(mMainCanvas.transform, "个人中心");
        // Defaults to tab 2 when no tab has been saved.
        int tabPosition = PlayerPrefs.GetInt("UserHomeTab", 2);

        // The game-history toggle is shown or hidden according to AppBootstrapManager's game
        // switch.
        bool isGameHistoryEnable = AppBootstrapManager.Instance.GetGameSwitchConf();
        if (isGameHistoryEnable)
        {
            if (mGameHis != null)
            {
                mGameHis.gameObject.SetActive(true);
            }
        }
        else
        {
            if (mGameHis != null)
            {
                mGameHis.gameObject.SetActive(false);
            }
        }

        // SetTab only turns the matching toggle on, while SetCurrentPn activates the panel and
        // saves the tab, so both run for the starting tab.
        SetTab(tabPosition);
        SetCurrentPn(tabPosition);
        mOrginPos = mHeadScrollList.transform.localPosition;

        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/UserHome/UserInfo"));

        if (AccountManager.Instance.userInfo != null)
        {
            ImageLoader.GetInstance().Display(mHeadImage, AccountManager.Instance.userInfo.avatarUrl);
        }

    }


    void Update()
    {

    }


    void SetTab(int i)
    {
        // Numbers outside 1 to 6 turn no toggle on.
        switch (i)
        {
            case 1:
                mMyToy.isOn = true;
                break;
            case 2:
                mAnimHis.isOn = true;
                break;
            case 3:
                mGamePlayHis.isOn = true;
                break;
            case 4:
                mGameHis.isOn = true;
                break;
            case 5:
                mUserInfo.isOn = true;
                break;
            case 6:
                mOrderManager.isOn = true;
                break;
        }
    }


    public void ShowUserToy()
    {
        // The isOn check makes a call do nothing while the toggle is off, so only the toggle being
        // turned on switches panels; the other Show methods follow the same rule.
        if (mMyToy.isOn)
        {
            SetSounds("Sounds/button001");
            SetCurrentPn(1);
        }
    }


    public void ShowMovieHis()
    {
        if (mAnimHis.isOn)
        {
            SetSounds("Sounds/button001");
            SetCurrentPn(2);
        }
    }

    public void ShowPlayingMovieHis()
    {
        if (mGamePlayHis.isOn)
        {
            SetSounds("Sounds/button001");
            SetCurrentPn(3);
        }
    }


    public void ShowGameHis()
    {
        if (mGameHis.isOn)
        {
            SetSounds("Sounds/button001");
            SetCurrentPn(4);
        }
    }


    public void ShowUserInfo()
    {
        if (mUserInfo.isOn)
        {
            SetSounds("Sounds/button001");
            SetCurrentPn(5);
        }
    }


    public void ShowOrderManager()
    {
        if (mOrderManager.isOn)
        {
            SetSounds("Sounds/button001");
            SetCurrentPn(6);
        }
    }


    public void ShowHeadScroll()
    {
        mHeadScrollList.SetActive(true);
        isShow = true;
        // Places the list 270 units above its resting y; for example, a resting y of 0 puts it at
        // 270.
        mHeadScrollList.transform.localPosition = new Vector2(mOrginPos.x, mOrginPos.y + 270);
    }


    public void SetHead(string url)
    {
        // A missing saved user id is sent as -1; success only logs, and an error is ignored.
        AccountModel.SetAvatar(PlayerPrefs.GetInt("userId", -1), url, (obj, err) =>
        {
            if (err == null)
            {
                Debug.Log("修改头像成功");
            }
        });
        // The new avatar is shown at once, without waiting for the server reply.
        ImageLoader.GetInstance().Display(mHeadImage, url);
        // Invoke finds the method by name, so renaming hide breaks this delayed call.
        Invoke("hide", 0.8f);
    }


    public void hide()
    {
        mHeadScrollList.SetActive(false);
        // Lerp halfway toward a point 270 below the resting position leaves the list 135 below it;
        // for example, a resting y of 0 gives -135.
        mHeadScrollList.transform.localPosition = Vector2.Lerp(new Vector2(mOrginPos.x, mOrginPos.y), new Vector2(mOrginPos.x, mOrginPos.y - 270), 0.5f);
    }

    void SetCurrentPn(int position)
    {
        // The tab number is saved first, even a number that matches no panel.
        PlayerPrefs.SetInt("UserHomeTab", position);
        PlayerPrefs.Save();
        // All seven panels are hidden first, so at most one is visible once the switch below runs.
        mUserToyPn.SetActive(false);
        mMovieHisPn.SetActive(false);
        mPlayingMovieHisPn.SetActive(false);
        mGameHisPn.SetActive(false);
        mOrderManagerPn.SetActive(false);
        mUserInfoPn.SetActive(false);
        mAccountInfo.SetActive(false);
        switch (position)
        {
            case 1:
                mUserToyPn.SetActive(true);
                break;
            case 2:
                mMovieHisPn.SetActive(true);
                break;
            case 3:
                mPlayingMovieHisPn.SetActive(true);
                break;
            case 4:
                mGameHisPn.SetActive(true);
                break;
            case 5:
                // Tab 5 shows the account panel for an official user and the user info panel
                // otherwise, including when no user info is loaded.
                UserInfo user = AccountManager.Instance.userInfo;
                if (user != null)
                {
                    if (user.isOfficial)
                    {

                        mAccountInfo.SetActive(true);
                    }
                    else
                    {
                        mUserInfoPn.SetActive(true);
                    }

                }
                else
                {
                    mUserInfoPn.SetActive(true);
                }
                break;
            case 6:
                mOrderManagerPn.SetActive(true);
                break;
        }
    }

    void SetSounds(string path)
    {
        MusicPlayer.Play(Resources.Load<AudioClip>(path));
    }

    public void HideHeadScroll()
    {
        // Ends in the same state as hide, with the two steps in the opposite order and no delay.
        mHeadScrollList.transform.localPosition = Vector2.Lerp(new Vector2(mOrginPos.x, mOrginPos.y), new Vector2(mOrginPos.x, mOrginPos.y - 270), 0.5f);
        mHeadScrollList.SetActive(false);
    }
}
