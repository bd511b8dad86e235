/*
 * Drives the video playback screen. On start it lays out two native web views over the canvas,
 * works out from the scene data which album or play video to show, and fetches that album's
 * episode list and a related-content list into two scrollers. Episodes play by loading their URL
 * into the main web view. A second, transparent web view loaded from a bundled page sends a
 * fullscreen message that toggles the layout. A per-frame countdown collapses the right-hand list
 * after five seconds without scrolling, and it pauses while mIsShowDialog is set. Watch time
 * accumulates every frame and is reported on each album or episode switch and when the object is
 * destroyed, keyed by the current bean's id and the mWatchSeqId from the last record call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using MisaFen.UI;
using AssemblyCSharp;

public class PlayMovieCtrl : MonoBehaviour {

    public Text mTitleText;
    public Text mRecommandText;
    public Text mLoadingText;

    public Scroller vScroller;
    public Scroller hScroller;

    public Button mMoreButton;

    public Button mShowListButton;

    public Button mNewToyButton;

    public Image mShowListImage;

    public GameObject panel;

    public Transform leftContentPanel;
    public Transform rightContentPanel;

    public RectTransform mMainCanvas;

    public RawImage mRecToyImage;

    private PlayMovieSetsListAdapter setsAdapter;

    /// <summary>
    /// Selects animation or play-video mode; GetId, SetTitleName, the adapter choice and the report
    /// calls all branch on it, so it must be set before any of them run.
    /// </summary>
    private movieFromType mFromType;

    /// <summary>
    /// The vertical scroller gets one of these two adapters in SetupScroller, chosen by mFromType
    /// at that moment.
    /// </summary>
    private PlayMovieListAdapter playMovieRelatedAdapter = new PlayMovieListAdapter();
	private AnimationListAdapter movieRelatedAdapter = new AnimationListAdapter();

	/// <summary>
	/// Related lists hold the current album first, placed there in LoadAnimationListData, followed
	/// by the related items; list positions are the scroller indices used by SwitchMovie and
	/// SwitchToyMovie.
	/// </summary>
	private List<ENTMovieBean> mRelatedAnimationList = new List<ENTMovieBean>();
	private List<ENTToyMovieAlbumBean> mRelatedToyMovieList = new List<ENTToyMovieAlbumBean>();

    /// <summary>
    /// Title passed to the recommendation dialog when the scene data has no playable album.
    /// </summary>
    private string mTitleName;

	/// <summary>
	/// GetId reads mMovieBean in animation mode and mToyMovieBean otherwise; when both are null,
	/// LoadData shows the recommendation dialog instead of loading.
	/// </summary>
	private ENTVideoAlbumDtoBean mMovieBean;
	private ENTToyMovieDtoBean mToyMovieBean;

    /// <summary>
    /// Episodes of the current album as returned by the server; the stored play index is a position
    /// in this list.
    /// </summary>
    private List<PlayMovieSetsBean> mSetsList = new List<PlayMovieSetsBean>();

    /// <summary>
    /// Seconds without scrolling before the list panel collapses; mCountDownTime counts toward it
    /// in HideListView and is reset by scrolling or by ShowListButtonClick.
    /// </summary>
    private float mAnimationTime = 5.0f;
    private float mCountDownTime;

    //观看时间统计
    private float mWatchTime = 0f;
    //总时长
    private float mWatchAllTime = 0f;
    //统计记录ID
    private long mWatchSeqId = 0;

    /// <summary>
    /// mIsShowList asks HideListView to slide the panel back in; mIsAnimationing becomes true once
    /// the countdown has expired and stops scroll events from restarting it.
    /// </summary>
    private bool mIsShowList = false;
    private bool mIsAnimationing = false;

    /// <summary>
    /// Set once the panel and web view reach their collapsed positions, so HideListView stops
    /// moving them; ShowListButtonClick clears both.
    /// </summary>
    private bool mStopPanelAnim = false;
    private bool mStopWebViewAnim = false;

    /// <summary>
    /// While true, HideListView does nothing; it is set while the recommendation dialog is up and
    /// while in full screen.
    /// </summary>
    private bool mIsShowDialog = false;

    /// <summary>
    /// Main web view insets in points for the expanded layout, computed once in InitWebView; the
    /// right inset leaves room for the list panel.
    /// </summary>
    private int webViewTop, webViewLeft, webViewBottom, webViewRight;

    private int rightPanelWidth, leftPanelWidth;
    /// <summary>
    /// Insets of the fullscreen-button web view in its expanded layout; widthBtn is its 80-unit
    /// button size times the canvas scale.
    /// </summary>
    private int fullScreenTop, fullScreenLeft, fullScreenBottom, fullScreenRight;
    private int widthBtn;
    private float scale;

    private RecommandDialogAlert mRecommandDialog;

    /// <summary>
    /// Episode id to preselect; LoadSetsData looks it up in mSetsList when it is positive.
    /// </summary>
    private int mTempSetsId;

    /// <summary>
    /// Product id of the recommended toy, set by the GetRecToy callback and used by
    /// JumpToProductDetail.
    /// </summary>
    private int mGoodId;

    private UniWebView mWebView;

    /// <summary>
    /// Invisible web view hosting the bundled page that posts the fullscreen message.
    /// </summary>
    private UniWebView mFullScreenWebView;

    private bool isFullScreen = false;

    private string _fileName = "JS/test.html";

    // Use this for initialization
    void Start () {
        // InitWebView must run before anything loads a URL, and SetupData must pick the mode and
        // bean before LoadData reads them.
        TitleBarCtr.initTitleTab (mMainCanvas.transform, string.Empty);
        
        // Start time in milliseconds since the Unix epoch, compared in OnDestroy.
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        mStartTime = Convert.ToInt64(ts.TotalMilliseconds);

		InitWebView();
		SetupData();
		LoadData();
		SetupScroller();
	}

    void Update()
    {
        HideListView();
        // Both counters grow every frame; ReportData resets mWatchTime per episode, and
        // ReportAlbumData resets both.
        mWatchTime += Time.deltaTime;
        mWatchAllTime += Time.deltaTime;
    }

    private long mStartTime;
    void OnDestroy()
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        long currentTime = Convert.ToInt64(ts.TotalMilliseconds);
        // 10 * 60 * 1000 is 600000 ms, so this holds when the screen stayed open more than ten
        // minutes after Start.
        if (currentTime - mStartTime > 10 * 60 * 1000)
        {
            ShareUtils.SetShareWatchTaskFinished(true);
        }
        
        // Flushes the remaining watch time before the related index data is cleared.
        ReportAllData();

        PlayMovieTool.ClearRelatedIndexData();
    }

    private void HideListView()
    {
        // Paused while the dialog or full screen is showing, so the countdown does not advance.
        if (mIsShowDialog)
        {
            return;
        }

        mCountDownTime += Time.deltaTime;
        // Runs on every frame once five seconds have passed, not just once; the stop flags keep it
        // from moving the views further.
        if (mCountDownTime >= mAnimationTime)
        {
            if (!mStopPanelAnim)
            {
                float x = panel.GetComponent<RectTransform>().offsetMax.x;
                float y = panel.GetComponent<RectTransform>().offsetMax.y;
                // Moves the panel's right edge a quarter of the remaining distance each frame.
                // With rightPanelWidth 300 and a start of 0, it goes 75, 131.25, 173.44 and so on,
                // until it is within one unit of the width.
                panel.GetComponent<RectTransform>().offsetMax = new Vector2(Mathf.Lerp(x, rightPanelWidth, 0.25f), y);
            }
            if (panel.GetComponent<RectTransform>().offsetMax.x >= rightPanelWidth - 1)
            {
                mStopPanelAnim = true;
            }

            if (!mStopWebViewAnim)
            {
                // With t of 1, Lerp returns its target, so the right inset drops straight to 25
                // scaled units in a single frame rather than easing.
                int newRight = (int)Mathf.Lerp(webViewRight, 25.0f * scale, 1.0f);
                mWebView.insets = new UniWebViewEdgeInsets(webViewTop, webViewLeft, webViewBottom, newRight);
                // Shifts the fullscreen-button view right by the width the list gave up, less 35
                // scaled units, so the button follows the widened video.
                mFullScreenWebView.insets = new UniWebViewEdgeInsets(fullScreenTop, fullScreenLeft + webViewRight - (int)(35.0f * scale), fullScreenBottom, (int)(25.0f * scale));
                mShowListButton.gameObject.SetActive(true);
                mShowListImage.gameObject.SetActive(true);
            }
            if (mWebView.insets.right <= 24.0f * scale)
            {
                mStopWebViewAnim = true;
            }

            // Cancels any show request, so an expired countdown wins over mIsShowList.
            mIsShowList = false;
            mIsAnimationing = true;
        }

        // Runs every frame after ShowListButtonClick until the countdown expires again, easing the
        // panel back toward offset 0 by a quarter of the distance per frame.
        if (mIsShowList)
        {
            mIsAnimationing = false;

            // Restores the full expanded right inset at once, again because t is 1.
            int newRight = (int)Mathf.Lerp(25.0f * scale, webViewRight, 1.0f);
            mWebView.insets = new UniWebViewEdgeInsets(webViewTop, webViewLeft, webViewBottom, newRight);
            mFullScreenWebView.insets = new UniWebViewEdgeInsets(fullScreenTop, fullScreenLeft, fullScreenBottom, fullScreenRight);

            float x = panel.GetComponent<RectTransform>().offsetMax.x;
            float y = panel.GetComponent<RectTransform>().offsetMax.y;
            panel.GetComponent<RectTransform>().offsetMax = new Vector2(Mathf.Lerp(x, 0, 0.25f), y);
            mShowListButton.gameObject.SetActive(false);
            mShowListImage.gameObject.SetActive(false);
        }
    }

    private void InitWebView()
    {
        // The canvas x scale multiplies every design-size offset below.
        scale = mMainCanvas.transform.localScale.x;
        RectTransform rightRectTrans = rightContentPanel.GetComponent<RectTransform> ();
        RectTransform hScrollerTrans = hScroller.gameObject.GetComponent<RectTransform> ();
        RectTransform leftRectTrans = leftContentPanel.GetComponent<RectTransform> ();
        float leftX = leftContentPanel.position.x;
        float leftY = leftContentPanel.position.y;
        rightPanelWidth = Mathf.CeilToInt (rightRectTrans.rect.width);
        leftPanelWidth = Mathf.CeilToInt (leftRectTrans.rect.width);
        // The top inset is the distance from the screen top to the left panel's position plus a
        // 10-pixel margin, converted from pixels to points; screen y counts up from the bottom,
        // hence the subtraction from Screen.height.
        webViewTop = PlayMovieTool.ConvertPixelToPoint (Screen.height - Mathf.CeilToInt(leftY) + 10);
		webViewLeft = PlayMovieTool.ConvertPixelToPoint (Mathf.CeilToInt (leftX) + 10);
		// The bottom inset clears the horizontal episode scroller plus 6 scaled units and 9
		// pixels.
		webViewBottom = PlayMovieTool.ConvertPixelToPoint (Mathf.CeilToInt (hScrollerTrans.rect.height * scale + 6 * scale) + 9);
        // The right inset clears the right panel plus 14 and 11 scaled units of margin.
        webViewRight = PlayMovieTool.ConvertPixelToPoint (Mathf.CeilToInt (rightPanelWidth * scale) + Mathf.CeilToInt (14.0f * scale) + Mathf.CeilToInt (11.0f * scale));


        // Reuses a scene object named WebView when present; the UniWebView component is added in
        // either case.
        GameObject viewObj = GameObject.Find("WebView");
        if(viewObj == null)
        {
            viewObj = new GameObject("WebView");
        }
        var webView = viewObj.AddComponent<UniWebView>();

        // This first view is the fullscreen-button page, not the video player.
        mFullScreenWebView = webView;
        
        webView.autoShowWhenLoadComplete = true;
        webView.url = UniWebViewHelper.streamingAssetURLForPath(_fileName);
        webView.OnReceivedMessage += OnReceivedFullScreenMessage;
        
        widthBtn = (int)(80.0f * scale);
        // The button view sits in a widthBtn-tall strip directly above the bottom inset.
        fullScreenTop = Screen.height - webViewBottom - widthBtn;
        fullScreenLeft = (int)((leftPanelWidth - widthBtn) * scale);
        fullScreenBottom = webViewBottom;
        fullScreenRight = webViewRight;
        
        webView.insets = new UniWebViewEdgeInsets(fullScreenTop, fullScreenLeft, fullScreenBottom, fullScreenRight);

        // Kept transparent; OnLoadComplete loads this page only after the video page has loaded
        // successfully.
        webView.alpha = 0;
        
        // The video player view starts with the expanded insets; OnLoadComplete drives the rest of
        // the startup.
        mWebView = MisaFen.UI.WebView.InitWebView(webViewTop, webViewLeft, webViewBottom, webViewRight);
        mWebView.OnLoadComplete += OnLoadComplete;
    }

    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        if (success) {
            // On success the loading label is hidden and the auto-collapse countdown is allowed to
            // run.
            webView.Show();

            mLoadingText.gameObject.SetActive(false);
            mIsShowDialog = false;

            //先加载隐藏的全屏页
            mFullScreenWebView.Load();

        } else {
            Debug.Log("Something wrong in webview loading: " + errorMessage);
        }
    }


    void OnReceivedFullScreenMessage(UniWebView webView, UniWebViewMessage message)
    {
        // Only the fullscreen path is handled, and each such message flips the state.
        if (message.path == "fullscreen") {

            isFullScreen = !isFullScreen;

            if (isFullScreen) {
                // In full screen the video fills the screen and the button view moves to the
                // bottom-right corner, leaving a region 80 scaled units plus 40 pixels tall and
                // plus 30 pixels wide.
                mWebView.insets = new UniWebViewEdgeInsets(0, 0, 0, 0);

                int posY = Screen.height - (int)(80.0f * scale);
                int posX = Screen.width - (int)(80.0f * scale);
                mFullScreenWebView.insets = new UniWebViewEdgeInsets(posY - 40, posX - 30, 0, 0);
                
            } else if (mStopWebViewAnim) {
                // Leaving full screen with the collapse flag set restores the same collapsed
                // insets HideListView uses; otherwise the expanded layout returns.
                mWebView.insets = new UniWebViewEdgeInsets(webViewTop, webViewLeft, webViewBottom, (int)(25.0f * scale));
                mFullScreenWebView.insets = new UniWebViewEdgeInsets(fullScreenTop, fullScreenLeft + webViewRight - (int)(35.0f * scale), fullScreenBottom, (int)(25.0f * scale));
            }

            else {
                mWebView.insets = new UniWebViewEdgeInsets(webViewTop, webViewLeft, webViewBottom, webViewRight);
                mFullScreenWebView.insets = new UniWebViewEdgeInsets(fullScreenTop, fullScreenLeft, fullScreenBottom, fullScreenRight);
            }

            // Pauses HideListView while in full screen and resumes it on exit.
            mIsShowDialog = isFullScreen;
        }
    }

    private void SetupData()
    {
		// The scene data object is tested against four bean types in order, and the first match
		// decides the mode and the bean.
		ENTVideoAlbumDtoBean playMovieBean = SceneStateCtrl.instance.getCurrentSceneData () as ENTVideoAlbumDtoBean;

		ENTToyMovieDtoBean playToyMovieBean = SceneStateCtrl.instance.getCurrentSceneData () as ENTToyMovieDtoBean;

        MovieHistoryBean mHistoryBean = SceneStateCtrl.instance.getCurrentSceneData() as MovieHistoryBean;

        PlayingMovieHistoryBean mPlayingMovieHis = SceneStateCtrl.instance.getCurrentSceneData() as PlayingMovieHistoryBean;

		if (playMovieBean != null)
		{
			mFromType = movieFromType.movieFromAnimationType;

			mMovieBean = playMovieBean;
            mMoreButton.gameObject.SetActive(false);
		}
		else if(playToyMovieBean != null)
		{
			mFromType = movieFromType.movieFromToyMovieType;

			mToyMovieBean = playToyMovieBean;
			
			// Preselects the episode this play video points at.
			mTempSetsId = playToyMovieBean.videoId;

            mRecommandText.text = "新奇玩法";
            mMoreButton.gameObject.SetActive(false);
		}
        else if(mHistoryBean != null)
        {
            mFromType = movieFromType.movieFromAnimationType;

            // History entries are converted to the same bean types the live paths use, so later
            // code sees one shape.
            mMovieBean = PlayMovieTool.TransformMovieHisBean(mHistoryBean);
        }
        else if(mPlayingMovieHis != null)
        {
            mFromType = movieFromType.movieFromToyMovieType;
            
            mToyMovieBean = PlayMovieTool.TransformPlayMovieHisBean(mPlayingMovieHis);
            
            mTempSetsId = mToyMovieBean.videoId;
        }
        else
        {
            // Falls through to the dictionary form of the scene data; this may leave both beans
            // null, which sends LoadData to the dialog.
            TransformMainData();
        }

        //设置关联推荐产品
        int zone = mFromType == movieFromType.movieFromAnimationType?1:2;

        int id = 0;
        if(mFromType == movieFromType.movieFromAnimationType)
        {
            if(mMovieBean != null)
            {
                id = mMovieBean.id;
            }
        }
        else
        {
            if(mToyMovieBean != null)
            {
                id = mToyMovieBean.albumId;
            }
        }

        // Skipped when no bean was found, since id then stays 0.
        if(id > 0)
        {
            ENTToyModel.GetRecToy(zone, id, (RecToyBean bean, ErrorBean errorBean) => {
                if(bean != null)
                {
                    // The toy button is shown only when a recommendation arrives; mGoodId is read
                    // later by JumpToProductDetail.
                    mNewToyButton.gameObject.SetActive(true);

                    mGoodId = bean.id;

                    UnityImageLoader.ImageLoader.GetInstance().Display(mRecToyImage, bean.pic);
                }
                else if(errorBean != null)
                {
                    Debug.Log(errorBean.errMsg);
                }
            });
        }
    }

    private void TransformMainData()
    {
        Dictionary<string, object> mainResultData = SceneStateCtrl.instance.getCurrentSceneData () as Dictionary<string, object>;
        if(mainResultData == null)
        {
            return;
        }

        // Expects the keys type and exist boxed as int and bool; an unboxing cast throws
        // InvalidCastException for any other boxed type, and a missing key throws
        // KeyNotFoundException.
        int type = (int)mainResultData["type"];
        bool exist = (bool)mainResultData["exist"];

        //动画
        if(type == 0)
        {
            mFromType = movieFromType.movieFromAnimationType;
            // Stores the zone so LoadData can pass it to the recommendation dialog when no album
            // exists.
            PlayerPrefs.SetInt("ENTZoneIndex", 0);

            if(exist)
            {
                Dictionary<string, object> data = mainResultData["data"] as Dictionary<string, object>;

                mMovieBean = PlayMovieTool.TransformMainMovie(data);
                mTitleName = (string)data["albumname"];

                // playindex arrives as a string, and TryParse leaves 0 when it does not parse.
                // SetPlayIndex stores the value under the album id just set, so the bean must be
                // assigned first.
                if(data.ContainsKey("playindex"))
                {
                    int playIndex = 0;
                    Int32.TryParse((string)data["playindex"], out playIndex);

                    SetPlayIndex(playIndex);
                }
            }
            else
            {
                // With no album, only the name is kept, for the dialog title.
                mTitleName = (string)mainResultData["ipName"];
            }
        }
        else if(type == 1)
        {
            mFromType = movieFromType.movieFromToyMovieType;
           
            PlayerPrefs.SetInt("ENTZoneIndex", 1);

            mRecommandText.text = "新奇玩法";

            if(exist)
            {
                Dictionary<string, object> data = mainResultData["data"] as Dictionary<string, object>;

                mToyMovieBean = PlayMovieTool.TransformMainToyMovie(data);

                int videoid = 0;
                // A non-positive or unparsable videoid leaves mTempSetsId unchanged.
                Int32.TryParse((string)data["videoid"], out videoid);
                if(videoid > 0)
                {
                    mTempSetsId = videoid;
                }

                mTitleName = (string)data["albumname"];

                if(data.ContainsKey("playindex"))
                {
                    int playIndex = 0;
                    Int32.TryParse((string)data["playindex"], out playIndex);

                    SetPlayIndex(playIndex);
                }
            }
            else
            {
                mTitleName = (string)mainResultData["ipName"];
            }
        }
    }


    private void SetupScroller()
	{
        // setsAdapter is first assigned here, after LoadData has already sent the episode request
        // whose callback fills it.
        setsAdapter = new PlayMovieSetsListAdapter(hScroller);
        if (hScroller != null)
            hScroller.SetAdapter(setsAdapter);

		if (vScroller != null)
		{
			// The vertical adapter is fixed from mFromType here; later mode changes do not swap
			// it.
			if(mFromType == movieFromType.movieFromAnimationType)
			{
				vScroller.SetAdapter(movieRelatedAdapter);
			}
			else
			{
				vScroller.SetAdapter(playMovieRelatedAdapter);
			}
        }
        // Scrolling either list restarts the collapse countdown, but only while the panel is open.
        vScroller.OnScrolling = () => {
            if(!mIsAnimationing)
            {
                mCountDownTime = 0.0f;
            }
        };
        hScroller.OnScrolling = () => {
            if(!mIsAnimationing)
            {
                mCountDownTime = 0.0f;
            }
        };
    }

    private void LoadData()
	{
		if(mMovieBean == null && mToyMovieBean == null)
		{
            // With no playable album, the mode comes from the stored zone, where 0, the default
            // when unset, means animation. The dialog's messages later supply a bean through
            // DismissAndLoadData.
            int zone = PlayerPrefs.GetInt("ENTZoneIndex");
            mFromType = zone == 1 ? movieFromType.movieFromToyMovieType : movieFromType.movieFromAnimationType;
            mRecommandDialog = new RecommandDialogAlert();
            mRecommandDialog.InitDialogAlert(Resources.Load("Prefabs/RecommandDialogView"), mTitleName, zone.ToString());
			// Pauses auto-collapse while the dialog is up.
			mIsShowDialog = true;
		}
		else
		{
            int id = GetId();
            int playIndex = GetPlayIndex();
            // Records the view first, so the server issues a mWatchSeqId for later album reports.
            RecordVideoDataWithPlayIndex(playIndex,id);

            LoadSetsData(id);

			//循环获取相关推荐
			LoadAnimationListData();
		}
	}
    //设置影片集数
    private void LoadSetsData(int id)
    {
        // The stored index for this album is read before the request; the id lookup below can
        // override it.
        int playIndex = GetPlayIndex();

        // Asks for page 1 with up to 500 episodes; an empty or failed result changes nothing.
        PlayMovieModel.GetVideosByAlbum(id, 1, 500, (ListBean<PlayMovieSetsBean> listBean, ErrorBean errorBean) => {
			if(listBean != null && listBean.list.Count > 0)
			{
				mSetsList = listBean.list;

				// Example: if the list holds ids 7, 8 and 9 and mTempSetsId is 9, playIndex
				// becomes 2 and is stored for the album.
				if(mTempSetsId > 0)
				{
					foreach(PlayMovieSetsBean bean in mSetsList)
					{
						if(bean.id == mTempSetsId)
						{
							playIndex = mSetsList.IndexOf(bean);
							SetPlayIndex(playIndex);
							break;
						}
					}
				}

                // Plays and titles the chosen episode, then fills the horizontal list and scrolls
                // it to that episode.
                UpdateWebView(mSetsList[playIndex].playUrl);
                SetTitleName(mSetsList[playIndex].name);

				setsAdapter.setData(mSetsList);
				hScroller.Refresh();

				hScroller.MoveTo(playIndex);
				hScroller.SetSelected(playIndex);
			}
		});

    }

    //循环数据
    private void LoadAnimationListData()
	{
		if(mFromType == movieFromType.movieFromAnimationType)
		{
			// In animation mode the current album is prepended only when related albums come back,
			// so a failed request leaves the list empty.
			RelatedContentModel.ListRelContent(RelatedContentModel.contentType.contentAnimationType, mMovieBean.id, (RelatedContentBean listBean, ErrorBean errorBean) =>{
				if(listBean != null && listBean.videoAlbums != null && listBean.videoAlbums.Count > 0)
				{
					ENTMovieBean bean = PlayMovieTool.SetupFirstMovieBean(mMovieBean);
					mRelatedAnimationList.Add(bean);
					mRelatedAnimationList.AddRange(listBean.videoAlbums);
					
					if(mRelatedAnimationList != null)
					{
						movieRelatedAdapter.setData(mRelatedAnimationList);
						vScroller.Refresh();
						// Index 0 is the current album.
						vScroller.SetSelected(0);
					}
					else
					{
						Debug.Log("相关动画内容数据为null, 检查对应ID是否有数据返回");
					}
				}
				else
				{
					Debug.Log("相关动画内容数据为null, 检查对应ID是否有数据返回---else");
				}
			});
		}
		else
		{
			// In play mode the album request runs first so its bean lands at index 0, then related
			// videos are appended in the nested callback.
			PlayMovieModel.GetToyMovieDataWithAlbumById(mToyMovieBean.albumId , (PlayMovieAlbumBean albumBean, ErrorBean eBean) => {
				ENTToyMovieAlbumBean bean = new ENTToyMovieAlbumBean();
				if(albumBean != null)
				{
					bean = PlayMovieTool.SetupFirstToyMovieBean(albumBean);
					mRelatedToyMovieList.Add(bean);
				}
				RelatedContentModel.ListRelContent(RelatedContentModel.contentType.contentPlayingType, mToyMovieBean.albumId, (RelatedContentBean listBean, ErrorBean errorBean) =>{
					if(listBean != null && listBean.playVideos != null && listBean.playVideos.Count > 0)
					{
						mRelatedToyMovieList.AddRange(listBean.playVideos);
					}
					else if(errorBean != null)
					{
						Debug.Log("ListRelContent---" + errorBean.errMsg);
					}
					else
					{
						Debug.Log("相关玩法视频内容数据为null, 检查对应ID是否有数据返回");
					}
					
					if(mRelatedToyMovieList != null)
					{
						// The adapter is filled even when the related request fails, showing
						// whatever the album request added.
						playMovieRelatedAdapter.setData(mRelatedToyMovieList);
						vScroller.Refresh();
						vScroller.SetSelected(0);
					}
				});
			});
		}
	}

    private void RecordVideoDataWithPlayIndex(int playIndex, int albumId)
    {
        // userId falls back to 0 when not stored; each call replaces mWatchSeqId with the id
        // returned for this record.
        int userId = PlayerPrefs.GetInt ("userId");
        ENTMovieModel.RecordVideoWithUserId (userId, albumId, playIndex, (long watchSeqId, ErrorBean errorBean) => {
            mWatchSeqId = watchSeqId;
        });
    }

	//排行榜用
	private void ReportData(int videoId)
	{
        // Sends whole seconds, truncated, watched since the last reset; the reset happens only in
        // the callback.
        PlayMovieTool.ReportSetsData ((int)mWatchTime, videoId, () => {
            mWatchTime = 0.0f;
        });
	} 
    //影片记录时间
    private void ReportAlbumData()
    {
        // Sends the album total under the last record id; the callback resets both counters.
        PlayMovieTool.ReportAlbumData(mWatchSeqId, (int)mWatchAllTime, () => {
            mWatchTime = 0.0f;
            mWatchAllTime = 0.0f;
        });
	}

    private int GetPlayIndex()
    {
        // The play index is stored per album id through PlayMovieTool, so it depends on the
        // current mode and bean.
        int id = GetId();

        return PlayMovieTool.GetPlayIndex (id);
    }
    private void SetPlayIndex(int index)
    {
        int id = GetId();

        PlayMovieTool.SetPlayIndex (index, id);
    }
    private int GetId()
    {
        // Needs the bean of the current mode; a null bean here throws NullReferenceException.
        if(mFromType == movieFromType.movieFromAnimationType)
        {
            return mMovieBean.id;
        }
        return mToyMovieBean.albumId;
    }

    //跳转到产品详情页
    public void JumpToProductDetail()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // Logs a click analytics event tagged with this entry before opening the product page.
        dic.Add ("来源入口", "内容相关推荐");
        UmengConn.UmengMutilStaticstic ("Dplus_ClickToyDetailsId", dic);

        SceneStateCtrl.instance.ShowProductDetail(mGoodId);
    }

    //推荐视频按钮
    public void ShowListButtonClick()
    {
        // Requests that the panel slide back in; clearing the stop flags lets the next expiry
        // animate the collapse again.
        mIsShowList = true;

        mCountDownTime = 0.0f;
        mStopPanelAnim = false;
        mStopWebViewAnim = false;
    }
    //查看更多
    public void MoreButtonClick()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // The same event payload goes to a different event name in each mode.
        if(mFromType == movieFromType.movieFromAnimationType)
        {
            dic.Add ("入口来源", "查看更多");
            UmengConn.UmengMutilStaticstic ("Dplus_EnterVideoColumnId", dic);

        }
        else
        {
            dic.Add ("入口来源", "查看更多");
            UmengConn.UmengMutilStaticstic ("Dplus_EnterPlayVideoColumnId", dic);
        }
        MusicPlayer.Play (Resources.Load<AudioClip> ("Sounds/button001"));

        SceneStateCtrl.instance.ShowENTZone();
    }
    //记录数据
    private void ReportAllData()
    {
        // Skipped on the dialog path, where no bean exists.
        if(mMovieBean != null || mToyMovieBean != null)
        {
            int id = GetId();
            // Order: episode time, then a new record for the current position, then album time.
            ReportData(id);
            RecordVideoDataWithPlayIndex(GetPlayIndex(),id);
            ReportAlbumData();
        }
    }
    #region 相关推荐按钮监听
    //切换影片
    public void SwitchMovie(ENTMovieBean movieBean)
    {
        MusicPlayer.Play (Resources.Load<AudioClip> ("Sounds/button001"));

        // All reports use the old bean's id, so they must run before mMovieBean is replaced.
        ReportData (GetId());
        ReportAlbumData ();
        int id = GetId();
        RecordVideoDataWithPlayIndex(GetPlayIndex(),id);
        mMovieBean = PlayMovieTool.TransformMovieBean (movieBean);
        // LoadSetsData reads the stored play index for the new album.
        LoadSetsData (movieBean.id);
        // Matched by reference; IndexOf returns -1 if the bean is not in the list.
        int index = mRelatedAnimationList.IndexOf (movieBean);
        vScroller.SetSelected (index);
    }
    //切换玩法
    public void SwitchToyMovie(ENTToyMovieAlbumBean toyMovieBean)
    {
        MusicPlayer.Play (Resources.Load<AudioClip> ("Sounds/button001"));

        ReportData (GetId());
        int id = GetId();
        RecordVideoDataWithPlayIndex(GetPlayIndex(),id);
        ReportAlbumData ();
        mToyMovieBean = PlayMovieTool.TransformToyMovieBean (toyMovieBean);
        LoadSetsData (mToyMovieBean.albumId);
        int index = mRelatedToyMovieList.IndexOf (toyMovieBean);
        vScroller.SetSelected (index);
    }
    //切换集数
    public void SwitchSets(PlayMovieSetsBean movieSetsBean)
    {
        MusicPlayer.Play (Resources.Load<AudioClip> ("Sounds/button002"));

        // An episode switch keeps the album; only mWatchTime is reset by ReportData, so album time
        // keeps accumulating.
        UpdateWebView (movieSetsBean.playUrl);
        SetTitleName (movieSetsBean.name);
        int id = GetId();
        // GetPlayIndex still returns the previous episode here, because SetPlayIndex runs last.
        RecordVideoDataWithPlayIndex(GetPlayIndex(),id);
        ReportData (id);
        int index = mSetsList.IndexOf (movieSetsBean);
        SetPlayIndex (index);
    }
    #endregion
    #region 从推荐或播放历史进入禁用dialog消息
    public void MoreButtonClickMessage()
    {
        // Leaves for the zone screen instead of playing anything.
        mRecommandDialog.Dismiss ();
        SceneStateCtrl.instance.ShowENTZone();
    }
    //设置影片
    public void DismissVideoMessage(ENTVideoAlbumDtoBean mVideoAlbumBean)
    {
        mMovieBean = mVideoAlbumBean;

        DismissAndLoadData ();
    }
    //设置玩法
    public void DismissToyMovieMessage(ENTToyMovieDtoBean bean)
    {
        mToyMovieBean = bean;

        DismissAndLoadData ();
    }
    //推荐视频
    public void RecommandVideoMessage(ENTVideoAlbumDtoBean bean)
    {
        mMovieBean = bean;

        DismissAndLoadData ();
    }
    //推荐玩法
    public void RecommandToyMovieMessage(ENTToyMovieDtoBean bean)
    {
        mToyMovieBean = bean;
        // Also preselects the episode the recommended play video points at.
        mTempSetsId = bean.videoId;

        DismissAndLoadData ();
    }

    private void DismissAndLoadData()
    {
        mRecommandDialog.Dismiss ();

        // LoadData now takes the bean branch; mIsShowDialog is cleared afterwards so the countdown
        // resumes.
        LoadData ();

        mIsShowDialog = false;
    }
    #endregion

    //更改webview地址
    private void UpdateWebView(string playUrl)
    {
        // Clears state left by the previous episode before loading the next one.
        mWebView.CleanCache ();
        mWebView.CleanCookie ();

        // Parameters are joined with &, so playUrl must already hold a query string: a URL ending
        // in ?vid=5 becomes ?vid=5&autoplay=1&fullscreen=1.
        string totalUrl = playUrl + "&autoplay=1&fullscreen=1";

        mWebView.url =  totalUrl;
        
        mWebView.Load();

        mWebView.Show();
    }

    //设置标题名
    private void SetTitleName(string setsName)
    {
        string name;
        
        // Animation titles combine the album and episode names through PlayMovieTool; play videos
        // show only the episode name.
        if(mFromType == movieFromType.movieFromAnimationType)
        {
            name = mMovieBean.name;
            mTitleText.text = PlayMovieTool.SetTitleName(name, setsName);
        }
        else
        {
            name = mToyMovieBean.name;
            mTitleText.text = setsName;
        }
    }
}
