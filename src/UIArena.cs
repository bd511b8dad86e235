/*
 * Shows one product's game: a title, a description, a start button and a scrollable strip of
 * screenshots with one selection marker per image. FillContent sets the title and starts
 * SetContent. SetContent rebuilds everything only when the game changes and then starts
 * SetStartPos, which centers the first image. OnCenter keeps the markers in step with the centered
 * image. The start button's state depends on whether the game's package is installed, which is
 * asked of the Android activity when content is built and again on each focus change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;
using DG.Tweening;

public class UIArena : UIBaseWindow
{
    public GameObject imageTemplate, siTemplate;

    /// <summary>
    /// imgList and selections share indices: marker i belongs to image i.
    /// </summary>
    private List<Transform> imgList = new List<Transform>();
    private List<GameObject> selections = new List<GameObject>();
    private UICenterOnChild imgCoc;
    private UIGrid selectGrid;
    private GameObject btnStart;
    private UISprite icon;
    private UILabel lsize, lname, sDesc, lDesc;
    /// <summary>
    /// Game on display; SetContent skips rebuilding when it is passed the same item.
    /// </summary>
    private ConfigData.CGameItem curItem;

    private bool start = false;

    public override void InitWindowOnAwake()
    {
        InitWindowData();
        windowID = WindowID.WindowID_Arena;
        base.InitWindowOnAwake();

        imgCoc = GameUtility.FindDeepChild<UICenterOnChild>(gameObject, "content/scrollImg/Grid");
        selectGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "content/selectPanel/selections/grid");
        btnStart = GameUtility.FindDeepChild(gameObject, "content/btnStart").gameObject;
        icon = GameUtility.FindDeepChild<UISprite>(gameObject, "content/desc/icon");
        lsize = GameUtility.FindDeepChild<UILabel>(gameObject, "content/desc/size");
        lname = GameUtility.FindDeepChild<UILabel>(gameObject, "content/desc/name");
        sDesc = GameUtility.FindDeepChild<UILabel>(gameObject, "content/desc/sdesc");
        lDesc = GameUtility.FindDeepChild<UILabel>(gameObject, "content/desc/text");

        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "btnReturn").gameObject).onClick = (go) =>
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainMenu, null);
        };

        // Subscribed once here; OnCenter highlights the marker for whichever image becomes
        // centered.
        imgCoc.onCenter += OnCenter;
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.windowType = UIWindowType.Normal;
        windowData.showMode = UIWindowShowMode.HideOther;
        useShowEfeect = true;
    }

    /// <summary>
    /// The title sprite is sized to its atlas sprite's own width and height.
    /// </summary>
    public void FillContent(int pid)
    {
        var product = ConfigData.instance.productsConfig[pid];
        var title = GameUtility.FindDeepChild<UISprite>(gameObject, "title");
        title.spriteName = "title_" + product.ptGame.gid;
        title.width = title.GetAtlasSprite().width;
        title.height = title.GetAtlasSprite().height;

        StopCoroutine("SetContent");
        StartCoroutine("SetContent", product.ptGame);
    }

    /// <summary>
    /// A null game shows the "none" panel instead of the content.
    /// </summary>
    IEnumerator SetContent(ConfigData.CGameItem gItem)
    {
        if (gItem != null)
        {
            if (curItem != gItem)
            {
                curItem = gItem;
                var textureScale = UIResourceDefine.gScaleDic[gItem.gid];
                // Asks the current Android activity's CheckAppInstalled method about the game's
                // package, so this path works only on Android.
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                btnStart.GetComponent<GameItem>().Init(gItem, jo.Call<bool>("CheckAppInstalled", gItem.pkgName));


                GameUtility.FindDeepChild(gameObject, "content").gameObject.SetActive(true);

                GameUtility.FindDeepChild(gameObject, "none").gameObject.SetActive(false);

                for (int i = 0; i < selectGrid.transform.childCount; i++)
                {
                    Destroy(selectGrid.transform.GetChild(i).gameObject);
                }
                selections.Clear();

                for (int i = 0; i < imgCoc.transform.childCount; i++)
                {
                    Destroy(imgCoc.transform.GetChild(i).gameObject);
                }
                imgList.Clear();

                imgCoc.GetComponentInParent<UIScrollView>().ResetPosition();
                selectGrid.Reposition();
                // The wrap content's cached child list is cleared so that it does not keep the
                // destroyed images.
                imgCoc.GetComponent<UIWrapContent>().mChildren.Clear();

                yield return new WaitForEndOfFrame();

                var path = "Texture/Games/" + gItem.gid + "/";

                // Loads textures named 1, 2, 3 and so on until the first missing one; if 1, 2 and
                // 4 exist, only two images are added.
                for (int i = 0; ; i++)
                {
                    var mTexture = Resources.Load<Texture>(path + (i + 1));
                    if (mTexture == null) break;

                    var imgItem = NGUITools.AddChild(imgCoc.gameObject, imageTemplate).GetComponent<UIListItem>().Init(i);
                    var selectItem = NGUITools.AddChild(selectGrid.gameObject, siTemplate).GetComponent<UIListItem>().Init(i);
                    var iTexture = imgItem.GetComponent<UITexture>();
                    iTexture.mainTexture = mTexture;
                    // The width is fixed at 680 and the height follows the game's aspect ratio; a
                    // scale of 1.7 gives a height of 400.
                    iTexture.width = 680;
                    iTexture.height = (int)(680 / textureScale);

                    selections.Add(GameUtility.FindDeepChild(selectItem, "selected").gameObject);
                    imgList.Add(imgItem.transform);

                    // Hides every marker and centers the strip on the matching image; OnCenter
                    // then sets the marker.
                    UIEventListener.Get(selectItem).onClick = (GameObject go) =>
                    {
                        foreach (var sgo in selections)
                        {
                            sgo.SetActive(false);
                        }
                        go.SetActive(true);

                        imgCoc.CenterOn(imgList[go.GetComponent<UIListItem>().index]);

                    };
                }
                // With no images the placeholder is shown; a single image cannot be dragged.
                if (imgList.Count == 0)
                {
                    GameUtility.FindDeepChild(gameObject, "content/imgNone").gameObject.SetActive(true);
                }
                else
                {
                    if (imgList.Count == 1)
                        imgList[0].GetComponent<UIDragScrollView>().enabled = false;
                    else
                        imgList[0].GetComponent<UIDragScrollView>().enabled = true;

                    GameUtility.FindDeepChild(gameObject, "content/imgNone").gameObject.SetActive(false);
                }

                icon.spriteName = "gicon_" + gItem.gid;
                lname.text = gItem.name;
                lsize.text = gItem.size;
                sDesc.text = gItem.sDesc;
                lDesc.text = gItem.lDesc;

                // All markers are cleared before the strip is re-sorted and recentered.
                foreach (var sgo in selections)
                {
                    sgo.SetActive(false);
                }

                imgCoc.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();
                selectGrid.Reposition();
                imgCoc.Recenter();

                StopCoroutine("SetStartPos");
                StartCoroutine("SetStartPos");
            }
        }
        else
        {
            GameUtility.FindDeepChild(gameObject, "content").gameObject.SetActive(false);

            GameUtility.FindDeepChild(gameObject, "none").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Polls every frame until something is centered, then moves the center to the first image if
    /// another one holds it.
    /// </summary>
    IEnumerator SetStartPos()
    {
        while (true)
        {
            if (imgCoc.centeredObject != null)
            {
                if (imgCoc.centeredObject.GetComponent<UIListItem>().index != 0)
                {
                    imgCoc.CenterOn(imgList[0]);
                }
                yield break;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Ignores a null center; otherwise lights only the marker whose index matches the centered
    /// image.
    /// </summary>
    void OnCenter(GameObject centeredObj)
    {
        if (centeredObj == null) return;
        foreach (var sgo in selections)
        {
            sgo.SetActive(false);
        }

        selections[centeredObj.GetComponent<UIListItem>().index].SetActive(true);
    }

    public override void HideWindow(System.Action action = null)
    {
        base.HideWindow(action);
    }

    /// <summary>
    /// Runs on every focus change, such as returning from an install, to refresh the start button;
    /// the Java references are disposed afterwards.
    /// </summary>
    void OnApplicationFocus()
    {
        if (curItem == null) return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            btnStart.GetComponent<GameItem>().Init(curItem, jo.Call<bool>("CheckAppInstalled", curItem.pkgName));
        }
    }
}
