/*
 * Shows one product's animation details and its videos, grouped by type into tabs with a row of
 * numbered episode items, and plays the chosen video in a web view. FillContent starts the
 * FillItem coroutine, which fills the info labels and then starts FillAnimItem to rebuild the tabs
 * and episode list. Tab clicks restart FillAnimItem, and episode clicks call Play. The shared
 * fields curPid, curType, curVideoID and Url hold the current selection between these steps. Play
 * saves the selection, restarts PlayVideo and, when logged in, a five-minute timer. Start turns
 * four marker transforms into the web view's pixel margins.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Umeng;

public class UIAnim : UIBaseWindow
{
    public GameObject itemTemplate;
    private Camera uiCamera;
    private GameObject btnReturn;
    private GameObject mask;
    private GameObject btnPlay;
    private GameObject btnLeft;
    private GameObject btnRight;
    private GameObject none;
    private GameObject content;
    private UICenterOnChild wrap;
    private UILabel animName;
    private UILabel date;
    private UILabel area;
    private UILabel type;
    private UILabel language;
    private UILabel episode;
    private UILabel playCnt;
    private UILabel desc;
    private UITexture bg, cBg;

    /// <summary>
    /// Created on first playback in PlayVideo and destroyed in HideWindow, so each showing builds a
    /// fresh web view.
    /// </summary>
    private WebViewObject webViewObject;

    private int curType;
    /// <summary>
    /// Pixel margins from each screen edge, computed once in Start and passed to the web view when
    /// it is created.
    /// </summary>
    private int left, right, top, bottom;

    /// <summary>
    /// Id of the product on display; FillContent returns early when asked for the same id again.
    /// </summary>
    private int curPid;

    private List<AnimTabItem> tabs = new List<AnimTabItem>();
    private List<GameObject> vitemList = new List<GameObject>();
    /// <summary>
    /// One-based episode number; the matching item is vitemList[curVideoID - 1].
    /// </summary>
    private int curVideoID = 1;
    private Dictionary<string, string> attributes = new Dictionary<string, string>();

    string Url;

    /// <summary>
    /// Keyed by video type; the sorted keys make the lowest type the default tab, and tab i shows
    /// key i.
    /// </summary>
    private SortedDictionary<int, List<ConfigData.CVideoItem>> videos;
    private bool iStart;

    /// <summary>
    /// Background music is paused here and resumed in HideWindow; coroutines left over from an
    /// earlier showing are stopped first.
    /// </summary>
    public override void ShowWindow()
    {
        SoundManager.instance.bgmSound.Pause();
        StopAllCoroutines();
        base.ShowWindow();
    }

    /// <summary>
    /// Loads Url into the web view, creating and positioning the view on first use.
    /// </summary>
    IEnumerator PlayVideo()
    {
        if (webViewObject == null)
        {
            webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
            webViewObject.Init(null, false, "Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53", null, true);
            webViewObject.SetMargins(left, top, right, bottom);
            webViewObject.SetVisibility(true);
        }
        webViewObject.enabled = true;
        // Remote addresses are loaded directly, with spaces escaped as %20.
        if (Url.StartsWith("http"))
        {
            webViewObject.LoadURL(Url.Replace(" ", "%20"));
        }
        else
        {
            // Local pages are copied from streaming assets to persistent data, the .jpg first and
            // then the .html, which is then loaded; for Url "a/b.html" the files "a/b.jpg" and
            // "a/b.html" are copied.
            var exts = new string[] { ".jpg", ".html" };
            foreach (var ext in exts)
            {
                var url = Url.Replace(".html", ext);
                var src = Path.Combine(Application.streamingAssetsPath, url);
                var dst = Path.Combine(Application.persistentDataPath, url);
                byte[] result = null;
                // A path containing "://" cannot be read with File, so it is fetched through WWW,
                // and the coroutine waits until the download ends.
                if (src.Contains("://"))
                {  // for Android
                    var www = new WWW(src);
                    yield return www;
                    result = www.bytes;
                }
                else
                {
                    result = File.ReadAllBytes(src);
                }
                File.WriteAllBytes(dst, result);
                if (ext == ".html")
                {
                    webViewObject.LoadURL("file://" + dst.Replace(" ", "%20"));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Window data is set before the base setup runs; the remaining lines cache child widgets by
    /// path and wire up the buttons.
    /// </summary>
    public override void InitWindowOnAwake()
    {
        this.InitWindowData();
        base.InitWindowOnAwake();
        windowID = WindowID.WindowID_Anim;
        uiCamera = UIManager.GetInstance().transform.parent.GetComponentInChildren<Camera>();
        mask = GameUtility.FindDeepChild(gameObject, "content/webview/mask").gameObject;
        btnPlay = GameUtility.FindDeepChild(gameObject, "content/webview/bg/btnPlay").gameObject;
        wrap = GameUtility.FindDeepChild<UICenterOnChild>(gameObject, "content/videoSelect/scroll/grid");
        btnReturn = GameUtility.FindDeepChild(gameObject, "btnReturn").gameObject;

        animName = GameUtility.FindDeepChild<UILabel>(gameObject, "content/interface/info/name");
        date = GameUtility.FindDeepChild<UILabel>(gameObject, "content/interface/info/date");
        area = GameUtility.FindDeepChild<UILabel>(gameObject, "content/interface/info/area/value");
        type = GameUtility.FindDeepChild<UILabel>(gameObject, "content/interface/info/type/value");
        language = GameUtility.FindDeepChild<UILabel>(gameObject, "content/interface/info/language/value");
        episode = GameUtility.FindDeepChild<UILabel>(gameObject, "content/interface/info/episode/value");
        playCnt = GameUtility.FindDeepChild<UILabel>(gameObject, "content/interface/info/playcnt/value");
        desc = GameUtility.FindDeepChild<UILabel>(gameObject, "content/interface/info/desc/scrollview/value");

        btnLeft = GameUtility.FindDeepChild(gameObject, "content/videoSelect/btnLeft").gameObject;
        btnRight = GameUtility.FindDeepChild(gameObject, "content/videoSelect/btnRight").gameObject;

        content = GameUtility.FindDeepChild(gameObject, "content").gameObject;
        none = GameUtility.FindDeepChild(gameObject, "none").gameObject;

        bg = GameUtility.FindDeepChild<UITexture>(gameObject, "bg");

        tabs = new List<AnimTabItem>(GameUtility.FindDeepChild(gameObject, "content/videoSelect/tabs").GetComponentsInChildren<AnimTabItem>());

        cBg = GameUtility.FindDeepChild<UITexture>(gameObject, "content/webview/bg");

        UIEventListener.Get(btnReturn).onClick = (GameObject go) => {
            UIManager.GetInstance().ReturnWindow();
        };

        UIEventListener.Get(btnPlay).onClick = (GameObject go) =>
        {
            // Plays the episode already chosen by FillAnimItem, marks its item as selected and
            // hides the cover mask.
            if (vitemList.Count == 0) return;
            mask.SetActive(false);
            btnPlay.SetActive(false);
            GameUtility.FindDeepChild<UISprite>(vitemList[curVideoID - 1], "bg").spriteName = "jishukuang1";

            Play();
        };


        UIEventListener.Get(btnLeft).onClick = (GameObject go) =>
        {
            // Moves the centered episode back by two, stopping at 1: centered 4 goes to 2, and
            // centered 2 goes to 1.
            var targetId = wrap.centeredObject.GetComponent<VideoItem>().id;
            targetId = targetId - 2 >= 1 ? targetId - 2 : 1;
            wrap.CenterOn(vitemList[targetId - 1].transform);
        };

        UIEventListener.Get(btnRight).onClick = (GameObject go) =>
        {
            // Moves forward by two, stopping at the last item: with 10 items, centered 9 goes to
            // 10; CheckCenter may then pull the center back.
            var targetId = wrap.centeredObject.GetComponent<VideoItem>().id;
            targetId = targetId + 2 <= vitemList.Count ? targetId + 2 : vitemList.Count;
            wrap.CenterOn(vitemList[targetId - 1].transform);
        };

        // Records an analytics event with the product name and then opens the shop page for the
        // current product.
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "content/btnBuy").gameObject).onClick = (GameObject go) =>
        {
            attributes.Clear();
            attributes["产品名称"] = ConfigData.instance.productsConfig[curPid].name;
            PlatformTools.ShopJump(curPid);
            Umeng.Analytics.Event("click_video_buy", attributes);
        };

    }

    /// <summary>
    /// Does nothing until Url is set; otherwise saves the selection, restarts playback and logs an
    /// analytics event naming the animation.
    /// </summary>
    void Play()
    {
        if (string.IsNullOrEmpty(Url)) return;

        var cItem = vitemList[curVideoID - 1].GetComponent<VideoItem>();
        // With curPid 3, curType 2 and curVideoID 5, this stores "2&5" under "3lastVideoPlay",
        // which AnimItem reads back.
        PlayerPrefs.SetString(curPid + "lastVideoPlay", curType + "&" + curVideoID);

        // The coroutine was started by name, so it can be stopped by name before it is restarted.
        StopCoroutine("PlayVideo");
        StartCoroutine("PlayVideo");

        attributes.Clear();
        attributes.Add("动画名称", animName.text);
        Umeng.Analytics.Event("play_animation", attributes);
        if (GameData.isLoginOK)
        {
            // Restarting the timer makes the 300 seconds count from the latest play.
            StopCoroutine("TaskTimer");
            StartCoroutine("TaskTimer");
        }
    }

    /// <summary>
    /// Left and bottom are marker screen coordinates; right and top are measured from the far
    /// edges, because screen y grows upward. With a screen height of 1080 and mtop at y 900, top is
    /// 180.
    /// </summary>
    void Start()
    {
        left = (int)uiCamera.WorldToScreenPoint(GameUtility.FindDeepChild(gameObject, "content/webview/bg/mleft").position).x;
        right = Screen.width - (int)uiCamera.WorldToScreenPoint(GameUtility.FindDeepChild(gameObject, "content/webview/bg/mright").position).x;
        top = Screen.height - (int)uiCamera.WorldToScreenPoint(GameUtility.FindDeepChild(gameObject, "content/webview/bg/mtop").position).y;
        bottom = (int)uiCamera.WorldToScreenPoint(GameUtility.FindDeepChild(gameObject, "content/webview/bg/mbottom").position).y;
    }

    /// <summary>
    /// Url starts empty, so Play does nothing until a video has been selected.
    /// </summary>
    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.showMode = UIWindowShowMode.HideOther;
        windowData.windowType = UIWindowType.Normal;
        Url = string.Empty;
        supportPopUp = false;
    }

    /// <summary>
    /// ids holds {pid, lastType, lastPlayID, autoPlay}; curPid is set before any content is
    /// checked, so a product without animation data is not reloaded on the next FillContent call
    /// for it.
    /// </summary>
    IEnumerator FillItem(object[] ids)
    {
        int pid = (int)ids[0];
        curPid = pid;

        ConfigData.CAnimation cAnim = null;
        videos = ConfigData.instance.productsConfig[pid].videosConfig;
        cAnim = ConfigData.instance.productsConfig[pid].m_anim;
        if (cAnim != null)
        {
            content.SetActive(true);
            none.SetActive(false);

            animName.text = "[b]" + cAnim.name;
            date.text = cAnim.year.ToString();
            area.text = cAnim.area;
            type.text = cAnim.type;
            language.text = cAnim.language;
            episode.text = cAnim.count.ToString();
            desc.text = cAnim.desc;

            // Waits one frame after the labels are filled before the episode list is rebuilt.
            yield return null;
            StopCoroutine("FillAnimItem");
            StartCoroutine("FillAnimItem", new object[] { ids[1], ids[2], ids[3] });
        }
        else
        {
            // Without animation data the "none" panel is shown, and clearing Url stops Play from
            // starting anything.
            content.SetActive(false);
            none.SetActive(true);
            Url = string.Empty;
        }
    }

    /// <summary>
    /// param holds {type, playID, autoPlay}; -1 selects the first type key or the first episode.
    /// </summary>
    IEnumerator FillAnimItem(object[] param)
    {
        int lastType = (int)param[0];
        int lastPlayID = (int)param[1];
        bool autoPlay = (bool)param[2];

        var grid = wrap.GetComponent<UIGrid>();

        curVideoID = (lastPlayID == -1) ? 1 : lastPlayID;

        // Destroy takes effect at the end of the frame, so the grid is repositioned and the
        // coroutine waits for that frame before adding new items.
        for (int i = 0; i < wrap.transform.childCount; i++)
        {
            Destroy(wrap.transform.GetChild(i).gameObject);
        }
        vitemList.Clear();

        grid.Reposition();
        yield return new WaitForEndOfFrame();

        // With no videos the arrows are disabled and the centering callback is removed.
        if (videos.Count == 0)
        {
            btnLeft.GetComponent<UIButton>().isEnabled = false;
            btnRight.GetComponent<UIButton>().isEnabled = false;
            wrap.onCenter -= CheckCenter;
        }
        else
        {
            var keys = new List<int>(videos.Keys);

            lastType = (lastType == -1) ? keys[0] : lastType;
            curType = lastType;

            // Tab i is bound to type key i, so there must be at least as many tabs as video types.
            for (int i = 0; i < keys.Count; i++)
            {
                if (keys[i] == lastType)
                {
                    tabs[i].HightLight();
                }
                else
                {
                    tabs[i].DarkLight();
                }
                tabs[i].type = keys[i];
                tabs[i].mLabel.text = ConfigData.instance.videoTypeNames[keys[i]];
                tabs[i].gameObject.SetActive(true);

                // Clicking the current tab does nothing; any other tab rebuilds the list from its
                // first episode without autoplay.
                UIEventListener.Get(tabs[i].clder).onClick = (GameObject go) =>
                {
                    int tabType = go.GetComponentInParent<AnimTabItem>().type;
                    if (curType == tabType) return;
                    curType = tabType;

                    for (int j = 0; j < tabs.Count; j++)
                    {
                        if (tabs[j].gameObject != go)
                        {
                            tabs[j].DarkLight();
                        }
                        else
                        {
                            tabs[j].HightLight();
                        }
                    }
                    StopCoroutine("FillAnimItem");
                    StartCoroutine("FillAnimItem", new object[] { curType, -1, false });
                };
            }

            // Tabs beyond the number of types stay hidden.
            for (int i = keys.Count; i < tabs.Count; i++)
            {
                tabs[i].gameObject.SetActive(false);
            }

            var videoList = videos[lastType];

            for (int i = 0; i < videoList.Count; i++)
            {
                var video = videoList[i];
                var videoItem = NGUITools.AddChild(wrap.gameObject, itemTemplate);
                videoItem.GetComponent<VideoItem>().Init(video.id, video.name);

                // Clears the old selection's highlight, takes the new number from the item's label
                // and plays videoList[number - 1], so episode ids must run 1, 2, 3 in list order.
                UIEventListener.Get(videoItem).onClick = (GameObject go) =>
                {
                    GameUtility.FindDeepChild<UISprite>(vitemList[curVideoID - 1], "bg").spriteName = "jishukuang";

                    // Items are centered only when there are more than five, which is when the
                    // list scrolls.
                    if (vitemList.Count > 5)
                    {
                        wrap.CenterOn(go.transform);
                    }

                    curVideoID = go.GetComponent<VideoItem>().id;

                    GameUtility.FindDeepChild<UISprite>(go, "bg").spriteName = "jishukuang1";

                    Url = videoList[curVideoID - 1].url;
                    Play();
                };

                vitemList.Add(videoItem);
            }

            // Removing the handler before adding it keeps one subscription across repeated
            // rebuilds.
            if (videoList.Count > 5)
            {
                wrap.onCenter -= CheckCenter;
                wrap.onCenter += CheckCenter;
            }
            else
            {
                btnLeft.GetComponent<UIButton>().isEnabled = false;
                btnRight.GetComponent<UIButton>().isEnabled = false;
                wrap.onCenter -= CheckCenter;
            }

            // curVideoID comes from the saved id, which must lie within the current type's list.
            Url = videoList[curVideoID - 1].url;

            // A restored episode is highlighted, and it plays only when autoPlay was requested.
            if (lastPlayID != -1)
            {
                GameUtility.FindDeepChild<UISprite>(vitemList[curVideoID - 1], "bg").spriteName = "jishukuang1";
                if (autoPlay) Play();
            }

            wrap.GetComponentInParent<UIScrollView>().ResetPosition();
            grid.Reposition();
            if (vitemList.Count >= 5)
                wrap.CenterOn(vitemList[curVideoID - 1].transform);
        }
    }

    /// <summary>
    /// The mask and play button come back on every call, so playback always waits for a click; for
    /// the same product the list and selection are kept and the other arguments are ignored.
    /// </summary>
    public void FillContent(int pid, int lastType = -1, int lastPlayID = -1, bool autoPlay = false)
    {
        mask.SetActive(true);
        btnPlay.SetActive(true);

        if (curPid == pid) return;

        var background = Resources.Load<Texture>("Texture/Products/" + pid + "/background");

        // Only the outer background keeps its texture when none is found; the inner background
        // takes the result as it is.
        if (background != null)
            bg.mainTexture = background;

        cBg.mainTexture = background;

        StopCoroutine("FillItem");
        StartCoroutine("FillItem", new object[] { pid, lastType, lastPlayID, autoPlay });
    }

    /// <summary>
    /// Keeps the centered episode between 3 and Count - 2 so that five slots stay filled. With 10
    /// items, centering 1 moves the center to 3, and centering 9 moves it to 8. The left arrow is
    /// disabled at id 3 or below, and the right arrow at Count - 2 or above.
    /// </summary>
    void CheckCenter(GameObject co)
    {
        var vitem = co.GetComponent<VideoItem>();
        int clampedId = Mathf.Clamp(vitem.id, 3, vitemList.Count - 2);
        if (vitem.id != clampedId)
        {
            wrap.CenterOn(vitemList[clampedId - 1].transform);
        }

        if (vitem.id <= 3)
        {
            btnLeft.GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            btnLeft.GetComponent<UIButton>().isEnabled = true;
        }

        if (vitem.id >= vitemList.Count - 2)
        {
            btnRight.GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            btnRight.GetComponent<UIButton>().isEnabled = true;
        }
    }

    /// <summary>
    /// The web view is destroyed only while the content panel is active; music resumes after the
    /// base hide.
    /// </summary>
    public override void HideWindow(System.Action action = null)
    {
        if (content.activeSelf && webViewObject != null)
        {
            Destroy(webViewObject.gameObject);
        }
        base.HideWindow(action);
        SoundManager.instance.bgmSound.Play();
    }

    /// <summary>
    /// After 300 seconds of frame time, sends a daily-task update for task id 2 on the current
    /// account.
    /// </summary>
    IEnumerator TaskTimer()
    {
        float time = 0;
        while (time < 300)
        {
            yield return null;
            time += Time.deltaTime;
        }
        Message.Send(MsgType.CG_UPDATE_DAILY_TASK_DATA, new SpObject(SpObject.ArgType.Table, "account", GameData.account, "id", 2), NetCommonCallBack.Net_CallBack_UpdateDailyTaskData);
    }
}
/// <summary>
/// Keeps its number only in the label text, so id parses the label each time it is read.
/// </summary>
public class VideoItem : MonoBehaviour
{
    [SerializeField]
    private UILabel number;
    public UILabel title;

    public int id
    {
        get
        {
            return int.Parse(number.text);
        }
    }

    public void Init(int id, string txt)
    {
        this.number.text = id.ToString();
        this.title.text = txt;
    }
}
