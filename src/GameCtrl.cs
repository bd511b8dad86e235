/*
 * Shows one game on the detail screen, taken from the scene data. An H5 game loads in an inset
 * UniWebView and an installable app shows a picture, beside a list of the current game plus
 * related games from the server. With no game, a recommendation dialog opens and the message
 * methods later supply one. Each frame adds to the play timer and runs the auto-hide, which slides
 * the list off after five idle seconds. Play records and elapsed seconds are reported on open,
 * switch and destroy.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using MisaFen.UI;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityImageLoader;
using DG.Tweening;

public class GameCtrl : MonoBehaviour {
    public Text mTitleText;
    public Text mLoadingText;
    public Button mMoreButton;
    public Button mShowListButton;
    public Button mNewToyButton;
    public Image mShowListImage;
    public GameObject mContentPanel;
    public Scroller gameListScroller;
    public Image mBgImage;
    public RawImage mRecToyImage;
    public Transform leftContentPanel;
    public Transform rightContentPanel;
    public RectTransform mMainCanvas;

    private GameListAdapter adapter = new GameListAdapter();
    private UniWebView mWebView;
    /// <summary>
    /// Null when the scene data names no game, which sends LoadData to the dialog path and skips
    /// the report in OnDestroy.
    /// </summary>
    private ENTGameDtoBean mGameBean;

    /// <summary>
    /// Seconds since start or since the last ReportData reply.
    /// </summary>
    private float mPlayTime = 0.0f;
    private float mCountDownTime = 0.0f;
    private float mAnimationTime = 5.0f;
    /// <summary>
    /// True from the timeout until the list is shown again; meanwhile scrolling does not reset the
    /// countdown.
    /// </summary>
    private bool mIsAnimationing = false;
    /// <summary>
    /// Set by ShowListButtonClick; HideListView pulls the list back each frame until the next
    /// timeout clears it.
    /// </summary>
    private bool mIsShowList = false;
    private bool mStopPanelAnim = false;
    private bool mStopWebViewAnim = false;
    /// <summary>
    /// Freezes the countdown: set by LoadData and for non-H5 games, cleared on a successful web
    /// load or after the dialog closes.
    /// </summary>
    private bool mIsShowDialog;
    /// <summary>
    /// Dialog title from the scene data's ipName when the game does not exist.
    /// </summary>
    private string mTitleName;

    private int webViewTop = 0;
    private int webViewLeft = 0;
    private int webViewBottom = 0;
    private int webViewRight = 0;
    private int rightPanelWidth;
    private float scale;

    private RecommandDialogAlert mRecommandDialog;
    private List<ENTGameBean> mGameList = new List<ENTGameBean>();
    private int mGoodId;

    /// <summary>
    /// InitWebView must create mWebView before LoadData loads a URL into it.
    /// </summary>
    void Start() {
        TitleBarCtr.initTitleTab(mMainCanvas.transform, string.Empty);

        // 数据初始化
        SetupData();
        InitWebView();
        LoadData();
        if (gameListScroller != null) {
            gameListScroller.SetAdapter(adapter);
        }
        // Scrolling counts as activity and restarts the countdown, but only while the list is
        // shown.
        gameListScroller.OnScrolling = delegate {
            if (!mIsAnimationing) {
                mCountDownTime = 0.0f;
            }
        };
    }

    void Update() {
        mPlayTime += Time.deltaTime;
        HideListView();
    }

    void OnDestroy() {
        if (mGameBean != null) {
            ReportData();
        }
        mWebView.Stop();
        mWebView.CleanCache();
        mWebView.CleanCookie(null);
        Destroy(mWebView);
        mWebView = null;
        PlayMovieTool.ClearRelatedGameIndexData();
    }

    //===============
    // action
    //===============

    private void SetupData() {
        // Scene data may be a dto, a list bean or a dictionary; each as cast is null on a type
        // mismatch.
        ENTGameDtoBean dtoBean = SceneStateCtrl.instance.getCurrentSceneData() as ENTGameDtoBean;
        ENTGameBean gameBean = SceneStateCtrl.instance.getCurrentSceneData() as ENTGameBean;

        if (dtoBean != null) {
            mGameBean = dtoBean;
            mMoreButton.gameObject.SetActive(false);
        } else if (gameBean != null) {
            ENTGameDtoBean newBean = new ENTGameDtoBean();
            newBean.name = gameBean.name;
            newBean.id = gameBean.id;
            newBean.url = gameBean.url;
            newBean.pics = gameBean.pics;
            newBean.isH5 = gameBean.isH5;
            newBean.packageName = gameBean.packageName;
            newBean.readyDownloadPic = gameBean.readyDownloadPic;
            mGameBean = newBean;
        } else {
            Dictionary<string, object> dic = SceneStateCtrl.instance.getCurrentSceneData() as Dictionary<string, object>;

            if(dic == null) {
                return;
            }

            // Unboxing casts: a missing key, or a value not boxed as int and bool, throws.
            int type = (int)dic["type"];
            bool exist = (bool)dic["exist"];
            // Only type 2 is handled; any other type leaves mGameBean null and the dialog
            // untitled.
            if (type == 2) {
                // LoadData later reads this zone index back as the dialog's content text.
                PlayerPrefs.SetInt("ENTZoneIndex", 2);
                if (exist) {
                    GameInfo data = dic["data"] as GameInfo;
                    ENTGameDtoBean newData = new ENTGameDtoBean();
                    newData.id = data.id;
                    newData.name = data.name;
                    newData.url = data.url;
                    PicsBean pics = new PicsBean();
                    pics.url = data.mainImg;
                    newData.pics = pics;
                    newData.isH5 = data.isH5;
                    newData.packageName = data.packageName;
                    newData.readyDownloadPic = data.readyDownloadPic;
                    mGameBean = newData;
                }
                else {
                    mTitleName = (string)dic["ipName"];
                }
            }
        }

        if (mGameBean == null) {
            return;
        }

        // 获取相关玩具
        ENTToyModel.GetRecToy(3, mGameBean.id, (RecToyBean toyBean, ErrorBean errorBean) =>
        {
            if (toyBean != null) {
                mNewToyButton.gameObject.SetActive(true);
                mGoodId = toyBean.id;
                ImageLoader.GetInstance().Display(mRecToyImage, toyBean.pic);
            }
        });
    }

    /// <summary>
    /// Either shows mGameBean and fetches its related games, or opens the dialog when there is
    /// none.
    /// </summary>
    private void LoadData() {
        if (mGameBean != null) {
            ReportPlayGameData();

            if (!mGameBean.isH5) {
                mBgImage.gameObject.SetActive(true);
                mTitleText.text = mGameBean.name;
                ImageLoader.GetInstance().Display(mBgImage, mGameBean.readyDownloadPic);
            } else {
                mWebView.CleanCache();
                mWebView.CleanCookie(null);
                mWebView.url = mGameBean.url;
                mWebView.Load();
                mTitleText.text = mGameBean.name;
            }

            // 获取相关系列内容
            RelatedContentModel.ListRelContent(RelatedContentModel.contentType.contentGameType, mGameBean.id, (RelatedContentBean listBean, ErrorBean errorBean) =>
            {
                // The list becomes the current game followed by the related ones, with index 0
                // selected; otherwise only a log line is written.
                if (listBean != null && listBean.games != null) {
                    // 把当前页面那款游戏加到第一个位置
                    var currentGame = new ENTGameBean();
                    currentGame.name = mGameBean.name;
                    currentGame.id = mGameBean.id;
                    currentGame.url = mGameBean.url;
                    currentGame.isH5 = mGameBean.isH5;
                    currentGame.packageName = mGameBean.packageName;
                    PicsBean pics = new PicsBean();
                    // First entry's picture: defGamePic wins, else pics.url with its def; if both
                    // are empty it gets an empty PicsBean.
                    if (!string.IsNullOrEmpty(mGameBean.defGamePic)) {
                        pics.url = mGameBean.defGamePic; // 优先使用comet的图片            
                    } else if (!string.IsNullOrEmpty(mGameBean.pics.url)) {
                        pics.url = mGameBean.pics.url;
                        pics.def = mGameBean.pics.def;
                    }
                    currentGame.pics = pics;
                    mGameList.Add(currentGame);
                    mGameList.AddRange(listBean.games);
                    adapter.setData(mGameList);
                    gameListScroller.Refresh();
                    gameListScroller.SetSelected(0);
                } else {
                    Debug.Log("相关游戏数据为null, 检查对应ID是否有数据返回");
                }
            });
        } else {
            int zoneIndex = PlayerPrefs.GetInt("ENTZoneIndex");
            mRecommandDialog = new RecommandDialogAlert();
            mRecommandDialog.InitDialogAlert(Resources.Load("Prefabs/RecommandDialogView"), mTitleName, zoneIndex.ToString());
        }

        // OnLoadComplete or DismissAndLoadData clear this, so a non-H5 game opened from scene data
        // keeps the list from auto-hiding.
        mIsShowDialog = true;
    }

    /// <summary>
    /// Turns the layout into web view insets so the page fills the left area and leaves the list
    /// panel visible.
    /// </summary>
    private void InitWebView() {
        RectTransform rightRect = rightContentPanel.GetComponent<RectTransform>();
        rightPanelWidth = Mathf.CeilToInt(rightRect.rect.width);

        scale = mMainCanvas.transform.localScale.x;
        float leftPanelX = leftContentPanel.position.x;
        float leftPanelY = leftContentPanel.position.y;

        // Panel positions are read as screen pixels with y counted from the bottom, so
        // Screen.height minus y is the gap to the top; 10 pixels of margin are added.
        webViewTop = PlayMovieTool.ConvertPixelToPoint(Screen.height - Mathf.CeilToInt(leftPanelY) + 10);
        webViewLeft = PlayMovieTool.ConvertPixelToPoint(Mathf.CeilToInt(leftPanelX) + 10);
        webViewBottom = PlayMovieTool.ConvertPixelToPoint(24f);
        // List panel width plus 14 and 11 units, all times canvas scale: width 300 at scale 2
        // gives 600 + 28 + 22 = 650 pixels before conversion.
        webViewRight = PlayMovieTool.ConvertPixelToPoint(Mathf.CeilToInt(rightPanelWidth * scale) + Mathf.CeilToInt(14 * scale) + Mathf.CeilToInt(11 * scale));

        mWebView = WebView.InitWebView(webViewTop, webViewLeft, webViewBottom, webViewRight);
        mWebView.OnLoadComplete += OnLoadComplete;
    }

    /// <summary>
    /// The web view becomes visible only after a successful load, which also starts the countdown;
    /// a failure just logs, leaving the loading text and the freeze in place.
    /// </summary>
    private void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
        if (success) {
            webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
            mLoadingText.gameObject.SetActive(false);
            mIsShowDialog = false;
            Debug.Log("H5Game webview setup success");
        } else {
            Debug.Log("Something wrong in webview loading: " + errorMessage);
        }
    }
    // 点击时候隐藏游戏列表
    private void HideListView() {
        if (mIsShowDialog) return;

        mCountDownTime += Time.deltaTime;

        // 游戏界面的隐藏
        if (mCountDownTime >= mAnimationTime) {
            if (!mStopPanelAnim) {
                var pos_x = mContentPanel.GetComponent<RectTransform>().offsetMax.x;
                var pos_y = mContentPanel.GetComponent<RectTransform>().offsetMax.y;
                mContentPanel.GetComponent<RectTransform>().offsetMax = new Vector2(Mathf.Lerp(pos_x, rightPanelWidth, .25f), pos_y);
            }

            if (mContentPanel.GetComponent<RectTransform>().offsetMax.x >= rightPanelWidth - 1) {
                mStopPanelAnim = true;
            }

            if (!mStopWebViewAnim) {
                // Lerp with t = 1 returns 25 at once, so the right inset jumps to 25 points
                // instead of easing.
                int webView_r = (int)Mathf.Lerp(webViewRight, 25, 1f);
                mWebView.insets = new UniWebViewEdgeInsets(webViewTop, webViewLeft, webViewBottom, webView_r);
                mShowListButton.gameObject.SetActive(true);
                mShowListImage.gameObject.SetActive(true);
            }

            if (mWebView.insets.right <= 24) {
                mStopWebViewAnim = true;
            }

            // Clearing this lets a timeout win over a pending show in the same frame.
            mIsShowList = false;
            mIsAnimationing = true;
        }
        // 游戏界面的显示
        if (mIsShowList) {
            mIsAnimationing = false;

            var insets_r = (int)Mathf.Lerp(25, webViewRight, 1f);
            mWebView.insets = new UniWebViewEdgeInsets(webViewTop, webViewLeft, webViewBottom, insets_r);

            var rectPosX = mContentPanel.GetComponent<RectTransform>().offsetMax.x;
            var rectPosY = mContentPanel.GetComponent<RectTransform>().offsetMax.y;
            mContentPanel.GetComponent<RectTransform>().offsetMax = new Vector2(Mathf.Lerp(rectPosX, 0, .25f), rectPosY);

            mShowListButton.gameObject.SetActive(false);
            mShowListImage.gameObject.SetActive(false);
        }
    }

    #region 服务器接口数据处理
    // 点击玩具跳转到商城详情
    public void JumpToProductDetail() {
        Dictionary<string, object> eventDic = new Dictionary<string, object>();
        eventDic.Add("来源入口", "内容相关推荐");
        UmengConn.UmengMutilStaticstic("Dplus_ClickToyDetailsId", eventDic);
        SceneStateCtrl.instance.ShowProductDetail(mGoodId);
    }
    // 列表滑出
    public void ShowListButtonClick() {
        // Rearms the hide latches so the list can slide away again after the next timeout.
        mIsShowList = true;
        mCountDownTime = 0f;
        mStopPanelAnim = false;
        mStopWebViewAnim = false;
    }
    // 点击更多
    public void MoreButtonClick() {
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button001"), false);
        Dictionary<string, object> eventDic = new Dictionary<string, object>();
        eventDic.Add("入口来源", "查看更多");
        UmengConn.UmengMutilStaticstic("Dplus_EnterGameColumnId", eventDic);
        PlayerPrefs.SetInt("ENTZoneIndex", 2);
        SceneStateCtrl.instance.ShowENTZone(null);
    }
    // 点击玩游戏
    public void StartGameClick() {
        // Tries the installed app, then the downloader app, then the game's url via
        // Application.OpenURL; with no package name it does nothing.
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button002"), false);

        // 下载游戏或启动游戏
        var packageName = mGameBean.packageName;

        if (string.IsNullOrEmpty(packageName)) return;

        bool hasInstalled = JumpAppTool.hasInstalledAppWithName(packageName);
        if (hasInstalled) {
            JumpAppTool.JumpToAppWithName(packageName);
        } else {
            bool hasInstalledDownloader = JumpAppTool.hasInstalledQQDownloader();
            if (hasInstalledDownloader) {
                JumpAppTool.JumpToQQDownloader(packageName);
            }
            else {
                Application.OpenURL(mGameBean.url);
            }
        }
    }

    private void SwitchGame(ENTGameBean bean) {
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button001"), false);
        // Must run before mGameBean is replaced, because ReportData reads its id.
        ReportData();
        ENTGameDtoBean newBean = new ENTGameDtoBean();
        newBean.name = bean.name;
        newBean.id = bean.id;
        newBean.pics = bean.pics;
        newBean.url = bean.url;
        newBean.isH5 = bean.isH5;
        newBean.packageName = bean.packageName;
        newBean.readyDownloadPic = bean.readyDownloadPic;
        mGameBean = newBean;
        ReportPlayGameData();

        mTitleText.text = mGameBean.name;
        mWebView.CleanCache();
        mWebView.CleanCookie(null);

        // Non-H5 games hide the web view and freeze the countdown; H5 games show it and load the
        // new url.
        if (!mGameBean.isH5) {
            mBgImage.gameObject.SetActive(true);
            ImageLoader.GetInstance().Display(mBgImage, mGameBean.readyDownloadPic);
            mIsShowDialog = true;
            mCountDownTime = 0;
            mWebView.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
        } else {
            mWebView.url = mGameBean.url;
            mWebView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
            mWebView.Load();
            mBgImage.gameObject.SetActive(false);
        }

        // A bean not in mGameList gives -1, which is passed to SetSelected unchanged.
        int selectIndex = mGameList.IndexOf(bean);
        gameListScroller.SetSelected(selectIndex);
    }

    public void MoreButtonClickMessage() {
        mRecommandDialog.Dismiss();
        SceneStateCtrl.instance.ShowENTZone(null);
    }

    public void RecommandGameMessage(ENTGameDtoBean bean) {
        mGameBean = bean;
        DismissAndLoadData();
    }

    public void DismissMessage(ENTGameDtoBean bean) {
        mGameBean = bean;
        DismissAndLoadData();
    }

    /// <summary>
    /// The flag is cleared after LoadData, which ends by setting it, so the countdown runs before
    /// an H5 page finishes loading.
    /// </summary>
    private void DismissAndLoadData() {
        mRecommandDialog.Dismiss();
        LoadData();
        mIsShowDialog = false;
    }

    // 上报玩游戏
    private void ReportPlayGameData() {
        int userId = PlayerPrefs.GetInt("userId");
        GameModel.RecordGameWithUserId(userId, mGameBean.id, (ErrorBean errorBean) => {
            Debug.Log("上报玩游戏记录成功");
        });
    }

    private void ReportData() {
        // Truncated to whole seconds, e.g. 12.8 becomes 12, and serialized with LitJson.
        string data = JsonMapper.ToJson(new UserGameBehavior() { seconds = (int)mPlayTime, gameId = mGameBean.id });
        int userId = PlayerPrefs.GetInt("userId");
        ReportInfoModel.ReportUserBehavior(ReportInfoModel.ReportType.ReportGameType, data, userId, (bool succ, ErrorBean errorBean) =>
        {
            Debug.Log("上报游戏数据---" + (succ ? "成功" : "失败") + "---" + (int)mPlayTime);
            // Reset only when the reply arrives, success or not.
            mPlayTime = 0;
        });
    }
    #endregion
}
