/*
 * Shows one toy's details. Price and picture come from StoreModel, while a web view placed over
 * the right panel loads the toy's detail page for the current goods id. Start reads the goods id
 * from the scene state, creates the web view and then loads data. Pages in the web view can send
 * "misafen" scheme messages back to reload another goods id or jump to the zone screen. The buy
 * button logs analytics and opens the order screen for the last loaded detail.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MisaFen.UI;

public class ProductDetailCtrl : MonoBehaviour
{
    public Image mPicImage;
    public Text mPriceText;

    public RectTransform mMainCanvas;
    public Transform leftContentPanel;
    public Transform rightContentPanel;

    private int mGoodId;

    private StoreToyDetailBean mDetailBean;

    private UniWebView mWebView;
    private string mWebViewUrl;

    private void Start()
    {
        SetupData();
    }

    private void Update()
    {

    }

    private void SetupData()
    {
        TitleBarCtr.initTitleTab(mMainCanvas.transform, string.Empty);
        // The current scene data must be a boxed int; any other type makes this cast throw.
        mGoodId = (int)SceneStateCtrl.instance.getCurrentSceneData();

        // Must run before LoadData, which uses mWebView and mWebViewUrl.
        InitWebView();

        RightTitleBarCtrl.initTitleTab(mMainCanvas.transform);

        LoadData();
    }

    /// <summary>
    /// 初始化右侧的WebView
    /// </summary>
    private void InitWebView()
    {
        // The address ends with "toyId=", so LoadData only appends the goods id.
        mWebViewUrl = SOLRIVANServerAddressManager.GetServerAddress(EnvType.ProductionEnv) + "/web/toy/getToyDetailById?toyId=";

        //防止UI缩放导致的webView的大小间接变化
        float scale = mMainCanvas.localScale.x;
        var leftPos = leftContentPanel.position;
        //size为左侧UI的X与Y坐标
        var leftX = leftPos.x;
        var leftY = leftPos.y;
        RectTransform rectTransform = rightContentPanel.GetComponent<RectTransform>();

        int width = Mathf.CeilToInt(rectTransform.rect.width);
        //top为左侧UI顶部到屏幕顶部的距离，Screen.height为屏幕顶部，Mathf.CeilToInt(y)为左侧UI底部向上的距离,+10用来微调距离
        int top = PlayMovieTool.ConvertPixelToPoint((Screen.height - Mathf.CeilToInt(leftY) + 10));
        //left为左侧UI相对于屏幕左侧宽的距离,+10用来微调距离
        int left = PlayMovieTool.ConvertPixelToPoint(Mathf.CeilToInt(leftX) + 10);
        //right为右侧UI距离屏幕右侧的距离,30为Camera占用的宽度
        int right = PlayMovieTool.ConvertPixelToPoint(30 * scale);
        //bottom自屏幕底部向上，右侧UI底部距离屏幕底部的距离
        int bottom = PlayMovieTool.ConvertPixelToPoint(Mathf.CeilToInt(width * scale) + Mathf.CeilToInt(65 * scale));

        mWebView = WebView.InitWebView(top, left, bottom, right);

        mWebView.autoShowWhenLoadComplete = true;
        mWebView.SetShowSpinnerWhenLoading(false);

        mWebView.OnReceivedMessage += OnReceivedMessage;
        // Registers the scheme so that links with it arrive in OnReceivedMessage instead of being
        // opened as pages.
        mWebView.AddUrlScheme("misafen");
    }

    private void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        if (message.path == "moreButtonClick")
        {
            JumpToMoreToys();
        }
        else if (message.path == "buyToy")
        {
            int goodId = 0;
            // A goodId that does not parse as an int is ignored, and the current toy stays shown.
            if (int.TryParse(message.args["goodId"], out goodId))
            {
                ReloadData(goodId);
            }
        }
    }

    private void JumpToMoreToys()
    {
        PlayerPrefs.SetInt("ENTZoneIndex", (int)ENTZoneIndexType.MTMyOrder);
        SceneStateCtrl.instance.ShowENTZone(null);
    }

    private void ReloadData(int goodId)
    {
        mGoodId = goodId;
        LoadData();
    }

    private void LoadData()
    {
        // The request is asynchronous, so price and picture change only when the response arrives,
        // while the web view below reloads at once. A null result leaves the previous price and
        // picture in place.
        StoreModel.GetToyDetailWithGoodsId(mGoodId, (detailBean, eBean) =>
        {
            if (detailBean != null)
            {
                mDetailBean = detailBean;
                mPriceText.text = detailBean.detail.price + "元";
                UnityImageLoader.ImageLoader.GetInstance().Display(mPicImage, detailBean.detail.pics.url + detailBean.detail.pics.def);
            }
        });

        //只清除缓存
        mWebView.CleanCache();
        //清除Cookie
        mWebView.CleanCookie();
        // For goods id 42, the page address ends with "toyId=42".
        mWebView.url = mWebViewUrl + mGoodId;
        mWebView.Load();
        mWebView.Show();
    }

    /// <summary>
    /// 跳转到下单界面
    /// </summary>
    private void JumpToOrder()
    {
        System.Collections.Generic.Dictionary<string, object> parames = new System.Collections.Generic.Dictionary<string, object>();
        parames.Add("来源入口", "玩具详情页");
        string skuName = PlayerPrefs.GetString("productDetailToySkuName");
        string ipName = PlayerPrefs.GetString("productDetailToyIpName");
        if (!string.IsNullOrEmpty(skuName))
        {
            parames.Add("相关SKU", skuName);
        }
        if (!string.IsNullOrEmpty(ipName))
        {
            parames.Add("相关IP", ipName);
        }
        UmengConn.UmengMutilStaticstic("Dplus_BuyToyId", parames);

        // The keys are deleted so the SKU and IP names are sent with one purchase event only.
        PlayerPrefs.DeleteKey("productDetailToySkuName");
        PlayerPrefs.DeleteKey("productDetailToyIpName");

        PlayerPrefs.SetInt("OrderManagerShowId", (int)OrderType.BuyPay);
        PlayerPrefs.Save();

        // Uses the id from the last successful detail load, not mGoodId, so a reload still in
        // progress does not change what is ordered.
        SceneStateCtrl.instance.ShowOrderManager(mDetailBean.detail.id);
    }

    public void BuyButtonClick()
    {
       
        JumpToOrder();
    }
}
