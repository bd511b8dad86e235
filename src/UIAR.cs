/*
 * Shows the AR games of one product: a row of tabs, one per game, and for the chosen game a
 * centering image carousel with matching selection markers, a description block and a start
 * button. FillContent restarts FillTabContent, which rebuilds the tabs and starts SetContent for
 * the initial tab. A tab click starts SetContent directly for its game. SetContent rebuilds the
 * carousel from numbered textures, then starts SetStartPos, which waits for the carousel to report
 * a centered item and moves it to the first image. imgList and selections are filled in step and
 * share indexes, which OnCenter and the marker clicks rely on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAR : UIBaseWindow
{
    
    /// <summary>
    /// Cloned once per loaded texture into the carousel; the clone must carry UIListItem, UITexture
    /// and UIDragScrollView, all of which SetContent reads.
    /// </summary>
    public GameObject imageTemplate;
    /// <summary>
    /// Cloned once per texture into selectGrid; the clone needs a UIListItem and a child named
    /// "selected" whose activity marks the current image.
    /// </summary>
    public GameObject siTemplate;
    /// <summary>
    /// Cloned once per game into tabGrid; needs a UIListItem and UILabel below it and children
    /// named "btn" and "split".
    /// </summary>
    public GameObject tabTemplate;

    private UIGrid tabGrid;
    private UISprite icon;
    private UILabel lsize;
    private UILabel lname;
    private UILabel sDesc;
    private UILabel lDesc;
    private UICenterOnChild imgCoc;
    private UIGrid selectGrid;
    private GameObject btnStart;

    /// <summary>
    /// Tab objects returned by UIListItem.Init, in game order; the tab click handler recolors all
    /// of them.
    /// </summary>
    private List<GameObject> tabs = new List<GameObject>();
    private List<Transform> imgList = new List<Transform>();
    /// <summary>
    /// Holds the "selected" child of each marker; entry i belongs to the image at imgList[i].
    /// </summary>
    private List<GameObject> selections = new List<GameObject>();

    /// <summary>
    /// Game currently shown; it stays null until SetContent first runs, and while null
    /// OnApplicationFocus does nothing.
    /// </summary>
    private ConfigData.CGameItem curGitem = null;
    /// <summary>
    /// Index of the highlighted tab; a click on that same tab is ignored.
    /// </summary>
    private int curIndex = 0;

    public override void InitWindowOnAwake()
    {
        InitWindowData();
        windowID = WindowID.WindowID_AR;
        base.InitWindowOnAwake();

        imgCoc = GameUtility.FindDeepChild<UICenterOnChild>(gameObject, "content/scrollImg/Grid");
        selectGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "content/selectPanel/selections/grid");
        btnStart = GameUtility.FindDeepChild(gameObject, "content/btnStart").gameObject;

        tabGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "content/tabGrid");
        icon = GameUtility.FindDeepChild<UISprite>(gameObject, "content/desc/icon");
        lsize = GameUtility.FindDeepChild<UILabel>(gameObject, "content/desc/size");
        lname = GameUtility.FindDeepChild<UILabel>(gameObject, "content/desc/name");
        sDesc = GameUtility.FindDeepChild<UILabel>(gameObject, "content/desc/sdesc");
        lDesc = GameUtility.FindDeepChild<UILabel>(gameObject, "content/desc/text");

        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "btnReturn").gameObject).onClick = (go) =>
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainMenu);
            };

        // Every recentering of the carousel updates the selection markers through OnCenter.
        imgCoc.onCenter += this.OnCenter;
    }

    public override void InitWindowData()
    {
        base.InitWindowData();

        windowData.windowType = UIWindowType.Normal;
        windowData.showMode = UIWindowShowMode.HideOther;
        useShowEfeect = true;
    }

    /// <summary>
    /// pid selects the product in ConfigData and tabIndex the game shown first; when the product
    /// has games, tabIndex must be below their count. Stopping all coroutines first means only one
    /// rebuild and its follow-ups run at a time.
    /// </summary>
    public void FillContent(int pid, int tabIndex = 0)
    {
        StopAllCoroutines();
        // Started by name with an object array, because the name-based StartCoroutine passes a
        // single argument and can later be stopped by the same name.
        StartCoroutine("FillTabContent", new object[2] { pid, tabIndex });
    }

    private IEnumerator FillTabContent(object[] param)
    {
        int pid = (int)param[0];
        int tabIndex = (int)param[1];
        List<ConfigData.CGameItem> arGames = ConfigData.instance.productsConfig[pid].arGamesConfig;

        // An empty game list shows the "none" panel instead of the content.
        if (arGames.Count != 0)
        {
            // Destroy is deferred, so the child count stays the same during this loop and every
            // old tab is reached; the frame wait below lets them disappear before new tabs are
            // added.
            for (int i = 0; i < tabGrid.transform.childCount; ++i)
            {
                Destroy(tabGrid.transform.GetChild(i).gameObject);
            }
            tabs.Clear();
            tabGrid.Reposition();
            yield return new WaitForEndOfFrame();

            GameUtility.FindDeepChild(gameObject, "none").gameObject.SetActive(false);
            GameUtility.FindDeepChild(gameObject, "content").gameObject.SetActive(true);

            for (int i = 0; i < arGames.Count; ++i)
            {
                GameObject tab = NGUITools.AddChild(tabGrid.gameObject, tabTemplate);

                // Init(i) stores the game index that the click handler later reads back.
                tabs.Add(tab.GetComponentInChildren<UIListItem>().Init(i));
                tab.GetComponentInChildren<UILabel>().text = arGames[i].name;
                // The handler finds its game through the index stored on the clicked button, not
                // through the loop variable.
                UIEventListener.Get(GameUtility.FindDeepChild(tab, "btn").gameObject).onClick = (go) =>
                    {
                        int index = go.GetComponent<UIListItem>().index;
                        if (curIndex == index)
                        {
                            return;
                        }
                        curIndex = index;

                        // All tabs go back to white before the clicked one gets the highlight
                        // color.
                        foreach (var t in tabs)
                        {
                            t.GetComponentInChildren<UILabel>().color = Color.white;
                        }
                        go.GetComponentInChildren<UILabel>().color = new Color(134/255f, 46/255f, 7/255f);

                        // Cancels any running SetContent or SetStartPos for the previous game
                        // before loading the new one.
                        StopAllCoroutines();
                        StartCoroutine("SetContent", arGames[go.GetComponent<UIListItem>().index]);
                    };

                //第一个不设split
                if (i == 0)
                {
                    GameUtility.FindDeepChild(tab, "split").gameObject.SetActive(false);
                }
                else
                {
                    GameUtility.FindDeepChild(tab, "split").gameObject.SetActive(true);
                }
            }
            // The first Reposition laid out the emptied grid; this one lays out the new tabs.
            tabGrid.Reposition();

            foreach (var t in tabs)
            {
                t.GetComponentInChildren<UILabel>().color = Color.white;
            }
            tabs[tabIndex].GetComponentInChildren<UILabel>().color = new Color(134 / 255f, 46 / 255f, 7 / 255f);

            ConfigData.CGameItem gItem = arGames[tabIndex];

            // Keeping curIndex in sync makes a later click on the initial tab a no-op.
            curIndex = tabIndex;
            StopCoroutine("SetContent");
            StartCoroutine("SetContent", gItem);
        }
        else
        {
            GameUtility.FindDeepChild(gameObject, "none").gameObject.SetActive(true);
            GameUtility.FindDeepChild(gameObject, "content").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Example: if Texture/Games/&lt;gid&gt;/1 and /2 exist but /3 does not, two images and two
    /// markers with indexes 0 and 1 are created, and dragging stays enabled on the first image.
    /// </summary>
    private IEnumerator SetContent(ConfigData.CGameItem gItem)
    {
        curGitem = gItem;

        // Asks the current Android activity through JNI whether the game's package is installed;
        // the answer sets the start button's state through GameItem.Init.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        btnStart.GetComponent<GameItem>().Init(gItem, jo.Call<bool>("CheckAppInstalled", gItem.pkgName));

        // Old images and markers are cleared only when markers exist; both lists are emptied
        // together so their indexes stay paired.
        if (selectGrid.transform.childCount != 0)
        {
            for (int i = 0; i < selectGrid.transform.childCount; ++i)
            {
                Destroy(selectGrid.transform.GetChild(i).gameObject);
            }
            selections.Clear();
            for (int i = 0; i < imgCoc.transform.childCount; ++i)
            {
                Destroy(imgCoc.transform.GetChild(i).gameObject);
            }
            imgList.Clear();
            imgCoc.GetComponentInParent<UIScrollView>().ResetPosition();

            selectGrid.Reposition();
            yield return new WaitForEndOfFrame();
        }

        // Textures are numbered from 1 and loading stops at the first missing number, so a gap
        // hides every later image.
        string path = "Texture/Games/" + gItem.gid + "/";
        var index = 0;
        while (true)
        {
            Texture mTexture = Resources.Load<Texture>(path + (index + 1));
            if (mTexture == null)
            {
                break;
            }

            // Image and marker get the same zero-based index, one less than the texture number.
            GameObject imgItem = NGUITools.AddChild(imgCoc.gameObject, imageTemplate).GetComponent<UIListItem>().Init(index);
            GameObject selectItem = NGUITools.AddChild(selectGrid.gameObject, siTemplate).GetComponent<UIListItem>().Init(index);

            var iTexture = imgItem.GetComponent<UITexture>();
            iTexture.mainTexture = mTexture;
            iTexture.width = 452;
            iTexture.height = 520;

            selections.Add(GameUtility.FindDeepChild(selectItem, "selected").gameObject);
            imgList.Add(imgItem.transform);

            // Clicking a marker centers the carousel on the image with the same index.
            UIEventListener.Get(selectItem).onClick = (go) =>
                {
                    foreach (var selection in selections)
                    {
                        selection.SetActive(false);
                    }
                    go.SetActive(true);
                    imgCoc.CenterOn(imgList[go.GetComponent<UIListItem>().index]);
                };

            index++;
        }

        if (imgList.Count == 0)
        {
            GameUtility.FindDeepChild(gameObject, "content/imgNone").gameObject.SetActive(true);
        }
        else
        {
            // Only the first image's drag is toggled: with one image it is switched off, with more
            // it is switched on.
            if (imgList.Count == 1)
            {
                imgList[0].GetComponent<UIDragScrollView>().enabled = false;
            }
            else
            {
                imgList[0].GetComponent<UIDragScrollView>().enabled = true;
            }
            GameUtility.FindDeepChild(gameObject, "content/imgNone").gameObject.SetActive(false);
        }

        icon.spriteName = "gicon_" + gItem.gid;
        lname.text = gItem.name;
        lsize.text = gItem.size;
        sDesc.text = gItem.sDesc;
        lDesc.text = gItem.lDesc;

        // All markers start hidden; OnCenter shows the right one once the carousel centers.
        foreach (var sgo in selections)
        {
            sgo.SetActive(false);
        }

        // Wrap items are sorted and markers laid out before Recenter picks the centered item.
        imgCoc.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();
        selectGrid.Reposition();
        imgCoc.Recenter();

        // Restarted rather than stacked, so only one poll for the start position runs.
        StopCoroutine("SetStartPos");
        StartCoroutine("SetStartPos");
    }

    /// <summary>
    /// Waits one frame at a time until the carousel has a centered object, then moves to the first
    /// image unless it is already there, and ends after that single check.
    /// </summary>
    private IEnumerator SetStartPos()
    {
        while (true)
        {
            if (imgCoc.centeredObject != null)
            {
                if (imgCoc.centeredObject.GetComponent<UIListItem>().index != 0)
                {
                    imgCoc.CenterOn(imgList[0]);
                }
                break;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Handler for imgCoc.onCenter; the centered object's UIListItem index picks the marker, so the
    /// object must belong to the current imgList.
    /// </summary>
    private void OnCenter(GameObject centeredObj)
    {
        foreach (var selection in selections)
        {
            selection.SetActive(false);
        }
        selections[centeredObj.GetComponent<UIListItem>().index].SetActive(true);
    }

    /// <summary>
    /// Unity calls this when the app's focus changes; it re-queries the install state of the shown
    /// game so the start button matches installs or removals made outside the app.
    /// </summary>
    void OnApplicationFocus()
    {
        if (curGitem == null)
        {
            return;
        }
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            btnStart.GetComponent<GameItem>().Init(curGitem, jo.Call<bool>("CheckAppInstalled", curGitem.pkgName));
        }
    }
}
