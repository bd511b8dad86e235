/*
 * Drives the entertainment screen's four tabs. Start builds the title bar, loads the selected and
 * normal tab sprites, requests a recommended toy and reopens the tab index saved in PlayerPrefs.
 * Tab buttons call the Show methods, which record an analytics event and hand off to
 * SwitchTabState, the one place that swaps sprites, toggles the four panels, saves the index and
 * schedules a delayed tab sound. The recommendation reply sets mGoodId and hasGetGuessBuyData,
 * which SwitchTabState and ShowToy read later. A toy-play header cell reaches ToToyMovieIPPanel by
 * message, which replaces the lists with the IP panel and retitles the bar.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// E n t zone ctl.
/// </summary>
public class ENTZoneCtl : MonoBehaviour
{
    public GameObject mMainCanvas;

    public GameObject mMoviePn;

    public GameObject mPlayingMoviePn;

    public GameObject mToyPn;

    public GameObject mGamePn;

    /// <summary>
    /// Panel that ShowToyIPPanel shows in place of the title and content panels.
    /// </summary>
    public GameObject mPlayingMovieIpPn;

    public GameObject mContentPn;

    public GameObject mTitleContentPn;

    public GameObject mGameTittle;

    public Button mMovieBt;

    public Button mPlayingMovieBt;

    public Button mToyBt;

    public Button mGameBt;

    /// <summary>
    /// Stays as the scene set it until a recommendation arrives; after that, SwitchTabState hides
    /// it on the toy tab and shows it on the others.
    /// </summary>
    public Button mNewToyButton;

    /// <summary>
    /// Gets the recommended toy's picture when the recommendation reply carries a bean.
    /// </summary>
    public RawImage mRecToyImage;

    public Image mMovieImage;

    public Image mPlayingMovieImage;

    public Image mToyImage;

    public Image mGameImage;

    public Material selecteMaterial;

    /// <summary>
    /// Both sprite arrays are indexed by tab, in the same order as SwitchTabState's index: 0
    /// animated films, 1 toy-play videos, 2 games, 3 toy shop.
    /// </summary>
    private Sprite[] mSelectedSpriteArray;

    private Sprite[] mNormalSpriteArray;

    private TitleBarCtr mTitleBar;

    /// <summary>
    /// Id of the recommended toy. It stays 0 until a reply with a bean arrives, and ShowToy and
    /// SwitchTabState treat 0 as no recommendation.
    /// </summary>
    private int mGoodId;

    /// <summary>
    /// Set on any reply, even an empty or failed one, so that SwitchTabState stops re-requesting
    /// once the server has answered.
    /// </summary>
    private bool hasGetGuessBuyData = false;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // The title bar must exist before ShowToyIPPanel writes its title, and the sprites must be
        // loaded before SwitchTabState indexes the arrays.
        InitTitleBar();
        SetupSprite();
        GuessBuy();
        // A missing key yields 0, so the first visit opens the films tab; stored values above 3,
        // and the games tab while the remote game switch is off, also fall back to 0.
        int index = PlayerPrefs.GetInt("ENTZoneIndex");
        index = (index > 3 || (index == 2 && !AppBootstrapManager.Instance.GetGameSwitchConf())) ? 0 : index;
        SwitchTabState(index);
        // The remote game switch decides whether the games tab title and button show at all;
        // ShowGame checks it again so the tab can't be entered while it is hidden.
        if (AppBootstrapManager.Instance.GetGameSwitchConf())
        {
            if (mGameTittle != null) { mGameTittle.SetActive(true); }
            if (mGameImage != null) { mGameImage.gameObject.SetActive(true); }
        }
        else
        {
            if (mGameTittle != null) { mGameTittle.SetActive(false); }
            if (mGameImage != null) { mGameImage.gameObject.SetActive(false); }
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
    }
    #region Http request

    /// <summary>
    /// Guesses the buy.
    /// </summary>
    void GuessBuy()
    {
        int userId = PlayerPrefs.GetInt("userId");
        // The callback runs when the request finishes. A null bean leaves mGoodId at 0 and leaves
        // the button untouched.
        ENTToyModel.GuessBuy(userId, (bean, errorBean) => {
            hasGetGuessBuyData = true;
            if (bean != null)
            {
                mGoodId = bean.id;
                mNewToyButton.gameObject.SetActive(!mToyPn.activeSelf);
                UnityImageLoader.ImageLoader.GetInstance().Display(mRecToyImage, bean.pic);
            }
        }
        );
    }
    #endregion

    #region Event Handler

    /// <summary>
    /// Jumps to product detail.
    /// </summary>
    public void JumpToProductDetail()
    {
        // Tags the product-detail event with this screen's recommendation as its source, then
        // opens the product page for mGoodId.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("来源入口", "异次元标签推荐");
        UmengConn.UmengMutilStaticstic("Dplus_ClickToyDetailsId", dict);
        SceneStateCtrl.instance.ShowProductDetail(mGoodId);
    }

    /// <summary>
    /// Shows the main.
    /// </summary>
    public void ShowMain()
    {
        SceneStateCtrl.instance.PopToMain();
    }

    /// <summary>
    /// Inits the title bar.
    /// </summary>
    void InitTitleBar()
    {
        mTitleBar = TitleBarCtr.initTitleTab(mMainCanvas.transform, "异次元");
    }

    /// <summary>
    /// Shows the user home.
    /// </summary>
    public void ShowUserHome()
    {
        SceneStateCtrl.instance.ShowUserHomePage(null);
    }

    /// <summary>
    /// Shows the movie.
    /// </summary>
	public void ShowMovie()
	{
        AddUmengKey("Dplus_EnterVideoColumnId");
		SwitchTabState(0);
	}

    /// <summary>
    /// Shows the playing movie.
    /// </summary>
	public void ShowPlayingMovie()
	{
        AddUmengKey("Dplus_EnterPlayVideoColumnId");
		SwitchTabState(1);
	}

    /// <summary>
    /// Shows the game.
    /// </summary>
	public void ShowGame()
	{
        if (!AppBootstrapManager.Instance.GetGameSwitchConf())
        {
            return;
        }
        AddUmengKey("Dplus_EnterGameColumnId");
		SwitchTabState(2);
	}

    /// <summary>
    /// Shows the toy.
    /// </summary>
	public void ShowToy()
	{
        Dictionary<string, object> dict = new Dictionary<string, object>();
        // Example: after a reply with id 42 the event is tagged 标签推荐; with no recommendation
        // (mGoodId 0) it is tagged 一般.
        string chanel = (mGoodId > 0) ? "标签推荐" : "一般";
        dict.Add("场景", chanel);
        UmengConn.UmengMutilStaticstic("Dplus_EnterMallColumnId", dict);
        SwitchTabState(3);
	}

	#endregion


    /// <summary>
    /// Setss the material to button.
    /// </summary>
    /// <param name="bt">Bt.</param>
    /// <param name="material">Material.</param>
    private void setMaterialToButton(Button bt, Material material)
    {
        // Expects the button to carry an Image component; the given material replaces that Image's
        // material.
        Image image = bt.GetComponent<Image>();
        image.material = material;
    }

    /// <summary>
    /// Tos the toy movie IPP anel.
    /// </summary>
    /// <param name="bean">Bean.</param>
    public void ToToyMovieIPPanel(ENTToyMovieDtoBean bean)
    {
        // ENTCommonHead calls this by name through SendMessage, so the method name and the
        // ENTZoneCtl object name must stay as they are. Hands ShowToyIPPanel, the bean and a close
        // callback to SceneStateCtrl.ShowView.
        SceneStateCtrl.instance.ShowView(ShowToyIPPanel, bean, OnDestoryPanel, string.Empty);
    }

    /// <summary>
    /// Raises the destory panel event.
    /// </summary>
    void OnDestoryPanel()
    {

    }

    /// <summary>
    /// Shows the toy IP panel.
    /// </summary>
    void ShowToyIPPanel(object data = null)
    {
        // data must be an ENTToyMovieDtoBean: the cast throws on any other type, and null data
        // fails at bean.albumId.
        var bean = (ENTToyMovieDtoBean)data;
        // The album id is written before the panel is activated, so the key already holds it when
        // the panel turns on.
        PlayerPrefs.SetInt("toyMovieIPID", bean.albumId);
        mPlayingMovieIpPn.SetActive(true);
        mTitleContentPn.gameObject.SetActive(false);
        mContentPn.gameObject.SetActive(false);
        mTitleBar.mTitle.text = bean.name;
    }

    /// <summary>
    /// Setups the sprite.
    /// </summary>
    void SetupSprite()
    {
        // Resources.Load returns null for a missing path, which leaves a null sprite in the array
        // instead of failing here.
        Sprite movieSelect = Resources.Load("UI/ENTZone/deg_movie_donghuaselect_tab", typeof(Sprite)) as Sprite;
        Sprite playingMovieSelect = Resources.Load("UI/ENTZone/deg_movie_wanfaselect_tab", typeof(Sprite)) as Sprite;
        Sprite gameSelect = Resources.Load("UI/ENTZone/deg_movie_gameselect_tab", typeof(Sprite)) as Sprite;
        Sprite toySelect = Resources.Load("UI/ENTZone/deg_movie_toyselect_tab", typeof(Sprite)) as Sprite;
        Sprite[] selectArray = new Sprite[] { movieSelect, playingMovieSelect, gameSelect, toySelect };
        mSelectedSpriteArray = selectArray;

        Sprite movieNormal = Resources.Load("UI/ENTZone/deg_movie_donghua_tab", typeof(Sprite)) as Sprite;
        Sprite playingMovieNormal = Resources.Load("UI/ENTZone/deg_movie_wanfa_tab", typeof(Sprite)) as Sprite;
        Sprite gameNormal = Resources.Load("UI/ENTZone/deg_movie_game_tab", typeof(Sprite)) as Sprite;
        Sprite toyNormal = Resources.Load("UI/ENTZone/deg_movie_toy_tab", typeof(Sprite)) as Sprite;
        Sprite[] normalArray = new Sprite[] { movieNormal, playingMovieNormal, gameNormal, toyNormal };
        mNormalSpriteArray = normalArray;
    }

    /// <summary>
    /// Switchs the state of the tab.
    /// </summary>
    /// <param name="index">0:动画电影,1玩法,2游戏,3玩具.</param>
    void SwitchTabState(int index)
    {
        // The click sound plays on every switch, including the first one made from Start.
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button001"), false);
        // Until the first reply arrives, every switch sends another recommendation request. After
        // it, the button is toggled only when a toy id was received. Example: index 3 hides the
        // button, and any other index shows it.
        if (hasGetGuessBuyData)
        { 
            if (mGoodId >0)
            {
                mNewToyButton.gameObject.SetActive(index != 3);
            }
        }
        else
        { 
            GuessBuy();
        }
        // Each branch saves its index for the next visit, marks only its own tab sprite as
        // selected and activates only its own panel. An index outside 0 to 3 changes no sprites or
        // panels.
        if (index == 0)
        {
            PlayerPrefs.SetInt("ENTZoneIndex", 0);
            // Invoke finds the sound method by name after 0.5 seconds, so renaming PlayMovieSound
            // or its siblings silently drops the sound.
            Invoke("PlayMovieSound", 0.5f);
            mMovieImage.sprite = mSelectedSpriteArray[0];
            mPlayingMovieImage.sprite = mNormalSpriteArray[1];
            mGameImage.sprite = mNormalSpriteArray[2];
            mToyImage.sprite = mNormalSpriteArray[3];
            mMoviePn.SetActive(true);
            mPlayingMoviePn.SetActive(false);
            mGamePn.SetActive(false);
            mToyPn.SetActive(false);
        }
        else if (index == 1)
        {
            PlayerPrefs.SetInt("ENTZoneIndex", 1);
            Invoke("PlayToyMovieSound", 0.5f);
            mMovieImage.sprite = mNormalSpriteArray[0];
            mPlayingMovieImage.sprite = mSelectedSpriteArray[1];
            mGameImage.sprite = mNormalSpriteArray[2];
            mToyImage.sprite = mNormalSpriteArray[3];
            mMoviePn.SetActive(false);
            mPlayingMoviePn.SetActive(true);
            mGamePn.SetActive(false);
            mToyPn.SetActive(false);
        }
        else if (index == 2)
        {
            PlayerPrefs.SetInt("ENTZoneIndex", 2);
            Invoke("PlayGameSound", 0.5f);
            mMovieImage.sprite = mNormalSpriteArray[0];
            mPlayingMovieImage.sprite = mNormalSpriteArray[1];
            mGameImage.sprite = mSelectedSpriteArray[2];
            mToyImage.sprite = mNormalSpriteArray[3];
            mMoviePn.SetActive(false);
            mPlayingMoviePn.SetActive(false);
            mGamePn.SetActive(true);
            mToyPn.SetActive(false);
        }
        else if (index == 3)
        {
            PlayerPrefs.SetInt("ENTZoneIndex", 3);
            Invoke("PlayToySound", 0.5f);
            mMovieImage.sprite = mNormalSpriteArray[0];
            mPlayingMovieImage.sprite = mNormalSpriteArray[1];
            mGameImage.sprite = mNormalSpriteArray[2];
            mToyImage.sprite = mSelectedSpriteArray[3];
            mMoviePn.SetActive(false);
            mPlayingMoviePn.SetActive(false);
            mGamePn.SetActive(false);
            mToyPn.SetActive(true);
        }
    }

    /// <summary>
    /// 问题：进入动画电影界面没有音效
    /// 原因：在动画电影界面什么都不做的时候进行IOS录音
    /// 解决：进入动画电影界面的时候播放音效
    /// </summary>
    void PlayMovieSound()
	{
		MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/ENTZoneMovieSound"), false);
	}


	void PlayGameSound()
	{
		MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/ENTZoneGameSound"), false);
	}


	void PlayToyMovieSound()
	{
		MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/ENTZoneToyMovieSound"), false);
	}


	void PlayToySound()
	{
		MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/ENTZoneToySound"), false);
	}


	/// <summary>
	/// Shared by the film, toy-play and game tab handlers; every event they send carries the same
	/// single entry-source property.
	/// </summary>
	void AddUmengKey(string key)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("入口来源","异次元");
		UmengConn.UmengMutilStaticstic(key, dict);
	}
}
