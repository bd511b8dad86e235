/*
 * Drives a toy shop panel with two scrollers: an upper list of toy lines and a lower list of the
 * toys that belong to the selected line. Start attaches the adapters and then starts two
 * independent requests: the line list and the unpaid-order warning. The first line returned is
 * selected, and its toys are fetched. SwitchToy later changes the selection and the isJumpToUrl
 * flag. GoTaobao and GoOrder record statistics and then read that flag to choose between opening
 * the toy's purchaseUrl externally and opening an in-app screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;


public class ENTToyCtrl : MonoBehaviour
{
    public Scroller mScroller;
    public Scroller mProductScroller;
    public Text mTitleText;
    public Image mArrorImage;
    public Image mSegImage;
    public Image mUnPayBtn;
    public Image mPlaceholderImage;
    private  ENTToyScrollAdapter mAdapter;
    private  ENTToyProductScrollAdapter mProductAdapter;
    private List<ENTToyProductBean> toyList = new List<ENTToyProductBean>();
    /// <summary>
    /// The line now selected. GoTaobao and GoOrder read its name, so they rely on LoadData or
    /// SwitchToy having set it first.
    /// </summary>
    private  ENTToyProductBean mSelectedBean;
    /// <summary>
    /// True when the selected line's skipExternal equals 1. It sends both buy and detail taps to
    /// the toy's purchaseUrl instead of in-app screens.
    /// </summary>
    private bool isJumpToUrl;

    void Start()
    {
        mAdapter = new ENTToyScrollAdapter(mScroller);
        mProductAdapter = new ENTToyProductScrollAdapter(mProductScroller);
        mProductScroller.SetAdapter(mProductAdapter);
        if (mScroller != null)
        {
            mScroller.SetAdapter(mAdapter);
        }
        LoadData();
        IsShowUnPayOrder();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void LoadData()
    {
 
        ENTToyModel.GetToyList((listBean,errorBean)=>{
            // Only a non-empty list changes the panel; a failed or empty result leaves the title,
            // selection and lower list as they were.
            if(listBean != null && listBean.Count > 0)
            {
                toyList = listBean;
                mTitleText.text = toyList[0].name;
                mSegImage.gameObject.SetActive(true);
                mAdapter.setData(listBean);
                mScroller.Refresh();
                mScroller.SetSelected(0);
                mSelectedBean = toyList[0];
                // Selecting index 0 here mirrors SwitchToy, so the first line's toys load without
                // a tap.
                GetToyFamilyList(toyList[0].id);
                isJumpToUrl = toyList[0].skipExternal == 1;

            }
        });
       
    }
    void IsShowUnPayOrder()
    {
        // When no userId is stored, -1 is sent to the server as is.
        int userId = PlayerPrefs.GetInt("userId",-1);
        OrderModel.GetSceneWarn(userId, (sceneWarnBean, error) => {
            if (sceneWarnBean != null)
            {
                //订单状态 1：无预警 2：预警因待付款订单过久 自动取消订单
                if (sceneWarnBean.orderInfo.warnType == 2)
                {
                    mUnPayBtn.gameObject.SetActive(true);

                }
                else
                {
                    mUnPayBtn.gameObject.SetActive(false);
                }


            }
        });
    }
    void GetToyFamilyList(int productId)
    {
        // skuId 0 is not sent, so the request covers every toy of the line.
        ENTToyModel.GetToyListByIp(productId,0,(listBean,errorBean)=>
        {
            if (listBean != null && listBean.Count > 0)
            {
                mPlaceholderImage.gameObject.SetActive(false);
                mProductAdapter.setData(listBean);
                mProductScroller.Refresh();
            }
            else
            {
                // On an empty or failed result the lower list is replaced with an empty one, so
                // toys of the previously selected line do not stay on screen.
                mPlaceholderImage.gameObject.SetActive(true);
                mProductAdapter.setData(new List<ENTToyBean>());
                mProductScroller.Refresh();
            }
        });
    }
    public void SwitchToy(ENTToyProductBean bean)
    {
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button001"), false);
        GetToyFamilyList(bean.id);
        mTitleText.text = bean.name;
        mSelectedBean = bean;
        // The upper list's highlight follows the bean's position in toyList.
        int index = toyList.IndexOf(bean);
        mScroller.SetSelected (index);
        isJumpToUrl = bean.skipExternal== 1;
    }
    public void GoTaobao(ENTToyBean bean)
    {
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button002"), false);
        var ClickToyDetailsId = new Dictionary<string, object>();
        ClickToyDetailsId.Add ("来源入口", "异次元商城");

        UmengConn.UmengMutilStaticstic ("Dplus_ClickToyDetailsId", ClickToyDetailsId);
        // Both names are saved before the branch, so they are stored whether the tap leaves the
        // app or opens the detail screen.
        PlayerPrefs.SetString("productDetailToySkuName",bean.name);
        PlayerPrefs.SetString("productDetailToyIpName",mSelectedBean.name);
        PlayerPrefs.Save();
        if(isJumpToUrl)
        {
            Application.OpenURL(bean.purchaseUrl);
            
        }
        else
        {
            SceneStateCtrl.instance.ShowProductDetail(bean.id);
          
        }

    }
    public void GoOrder(ENTToyBean bean)
    {
        var BuyToyId = new Dictionary<string, object>();
        BuyToyId.Add ("来源入口", "其他直接购买");
        BuyToyId.Add ("是否列表第一个玩具",bean.first?"是":"否");
        BuyToyId.Add ("相关IP",mSelectedBean.name);

        UmengConn.UmengMutilStaticstic ("Dplus_BuyToyId", BuyToyId);
        
        if (isJumpToUrl)
        {
            Application.OpenURL(bean.purchaseUrl);
        

        }
        else
        {    
            // The order manager is told to show the buy-and-pay view before it is opened.
            PlayerPrefs.SetInt ("OrderManagerShowId", (int)OrderType.BuyPay);
            PlayerPrefs.Save ();
            SceneStateCtrl.instance.ShowOrderManager(bean.id);
           


        }

    }
    public void UnPayOrder()
    {
        int userId = PlayerPrefs.GetInt("userId",-1);
        // Opens the order manager on the first pending order; nothing happens when the list is
        // missing or its count is 0.
        OrderModel.GetPendingPayOrderList(userId, (bean, err) => {
            if (bean != null && bean.list != null && bean.count>0)
            {
                StoreOrderFormDto orderDto = bean.list[0];
                PlayerPrefs.SetInt ("OrderManagerShowId", (int)OrderType.BuyPay);
                PlayerPrefs.Save ();
                SceneStateCtrl.instance.ShowOrderManager(orderDto);
            }
        });
    }

}
