/*
 * Manages the sliding SKU list for a product and the collapsed badge showing the chosen SKU.
 * ValueChange sizes and positions the list and loads the product's SKUs. The selection delegate
 * set in Start updates the badge, hides the list, fires SelectedSku and logs analytics. SetShow
 * swaps between the expanded list and the badge with fade and slide tweens, and the buy button
 * follows. Flags tell a selection made by code through SelectedSkuIndex apart from one made by the
 * user.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;
using DG.Tweening;
using System;
public class SKUListCtrl : MonoBehaviour
{
    public Scroller mScroller;
    MainSKUAdapter mAdapter = new MainSKUAdapter();
    Product mSkuData;

    /// <summary>
    /// Hidden from the inspector, so it must be assigned from code before ValueChange or SetShow
    /// runs.
    /// </summary>
    [HideInInspector] public RectTransform mCanvasRt;

    public Image mSelectedSkuImge;
    public Text mSelectedSkuName;

    public GameObject mSelectedSkuGo;
    public Action<bool> showSkuList;
    public Action<Goods> SelectedSku;
    /// <summary>
    /// Set by a code-driven selection and cleared when the list next collapses; while it is set,
    /// selections skip the guide-state update.
    /// </summary>
    bool mIsSetupSelected = false;

    Goods mGoods;

    SkuActionCtrl mSkuActionCtrl;
    bool mEnableCallback = true;
    /// <summary>
    /// False only for the selection that SelectedSkuIndex triggers; it is set back to true at the
    /// end of every selection.
    /// </summary>
    bool mIsInteraction = true;

    public Button mBuyBt;

    void Start()
    {
        mSkuActionCtrl = mSelectedSkuGo.GetComponent<SkuActionCtrl>();
        // Starting a drag on the badge asks for the list to be shown.
        mSkuActionCtrl.OnDragStart = (eventdata) =>
        {
            showSkuList(true);

        };

        mScroller.SelectedItem = (item, index) =>
        {
            // Looks up the goods by scroller index in the current product's list, so ValueChange
            // must have run first.
            mGoods = mSkuData.skuList[index];
            UnityImageLoader.ImageLoader.GetInstance().Display(mSelectedSkuImge, mGoods.mainPic);
            mSelectedSkuName.text = mGoods.name;

            if (showSkuList != null)
            {
                if (mEnableCallback)
                {
                    mScroller.FixPosition();
                    if (mIsInteraction)
                    {
                        showSkuList(false);
                    }
                }
                mEnableCallback = true;
            }

            if (SelectedSku != null)
            {
                SelectedSku(mGoods);
            }

            // A user selection marks the SKU-item guide step as done and sets the list-shown key
            // to -1.
            if (!mIsSetupSelected)
            {
                //重置sku栏点击状态
                GuideCtrl.SaveGuideState(GuideCtrl.GUIDE_TYPE_SKUITEM);
                PlayerPrefs.SetInt(GuideCtrl.GUIDE_SKULIST_ISSHOW, -1);//强制引导可以进行第三步，是的sku栏会划出来
            }

            if (mIsInteraction)
            {
                Dictionary<string, object> map = new Dictionary<string, object>();
                map.Add("动作", "选择SKU");
                map.Add("对应IP", mSkuData.name);
                map.Add("对应SKU", mGoods.name);
                UmengConn.UmengMutilStaticstic("Dplus_ToyRelatedId", map);
            }



            mIsInteraction = true;

        };


    }


    void Update()
    {
    }



    /// <summary>
    /// 技术上的一些逻辑检测 开始详情页调用
    /// </summary>
    /// <param name="product"></param>
    public void ValueChange(Product product)
    {
        mSkuData = product;
        RectTransform selfRect = gameObject.GetComponent<RectTransform>();
        // Width is 13 plus 157 per SKU plus 190, capped at the canvas width plus 170. Five SKUs
        // give 988. On a 1920 canvas the cap is 2090, so fifteen SKUs (2558) become 2090.
        float realWidth = 13 + product.skuList.Count * 157 + 20 + 170;
        realWidth = (mCanvasRt.rect.width - 20 + 170 + 20) - realWidth > 0 ? realWidth : mCanvasRt.rect.width - 20 + 170 + 20;
        selfRect.sizeDelta = new Vector2(realWidth, selfRect.sizeDelta.y);
        // 157/2 is integer division, so the offset is 281. With width 988 on a 1920 canvas the
        // list starts at x -1667.
        selfRect.localPosition = new Vector3(-selfRect.rect.width - mCanvasRt.rect.width / 2 + (170 + 20 + 13 + 157 / 2), selfRect.localPosition.y, selfRect.localPosition.z);

        mScroller.SetAdapter(mAdapter);
        mAdapter.setData(mSkuData.skuList);
        mScroller.Refresh();
    }

    /// <summary>
    /// 设置已选择的Sku项
    /// </summary>
    /// <param name="index"></param>
    public void SelectedSkuIndex(int index)
    {
        // Marks the next selection as code-driven, so it neither hides the list nor logs
        // analytics.
        mIsSetupSelected = true;
        mEnableCallback = true;
        mIsInteraction = false;
      
        mScroller.SetSelected(index);
    }

    /// <summary>
    /// 点击已选择的Sku
    /// </summary>
    public void clickSelecteSku()
    {
        
        // Records both list guide steps before expanding. The analytics map reads mSkuData and
        // mGoods, so a product and a selection must already exist.
        GuideCtrl.SaveGuideState(GuideCtrl.GUIDE_TYPE_SHOWSKULIST);
        GuideCtrl.SaveGuideState(GuideCtrl.GUIDE_SKULIST_ISSHOW);

        SetShow(true);
        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button008"), false);
        if (showSkuList != null)
        {
            showSkuList(true);
        }

        Dictionary<string, object> map = new Dictionary<string, object>();
        map.Add("动作", "点击SKU栏");
        map.Add("对应IP", mSkuData.name);
        map.Add("对应SKU", mGoods.name);
        UmengConn.UmengMutilStaticstic("Dplus_ToyRelatedId", map);
    }

    public void SetShow(bool show)
    {
       

        // Expanding hides the buy button and fades the badge out over 0.5 s. It then deactivates
        // the badge and slides the list to minus half the canvas width over 0.8 s.
        if (show)
        {
            SetBuyBtHidden(show);
            CanvasGroup cGroup = mSelectedSkuGo.GetComponent<CanvasGroup>();
            Tweener tw = cGroup.DOFade(0, 0.5f);

            RectTransform selfRect = gameObject.GetComponent<RectTransform>();
            tw.onComplete = () =>
            {
                mSelectedSkuGo.SetActive(false);
                Tweener tweener = selfRect.DOLocalMoveX(-mCanvasRt.rect.width / 2, 0.8f);
                tweener.onComplete = () =>
                {

                    // The guide sound plays only while the SKU-item guide key reads -1, which is
                    // also what it reads when absent.
                    if (PlayerPrefs.GetInt(GuideCtrl.GUIDE_TYPE_SKUITEM, -1) == -1)
                    {
                        //播放新手引导提示音
                        MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/NewerGuide/GuideClickSKUItem"), false);
                    }
                    
                };

            };
            return;
        }
        else
        {
            RectTransform selfRect = gameObject.GetComponent<RectTransform>();
            // Collapsing slides to minus the width minus half the canvas plus 190, e.g. -1758 for
            // width 988 on a 1920 canvas. It then restores the buy button, reactivates and fades
            // in the badge, and clears the code-selection flag.
            Tweener tweener = selfRect.DOLocalMoveX(-selfRect.rect.width - mCanvasRt.rect.width / 2 + 190, 0.8f);

            tweener.onComplete = () =>
            {
                SetBuyBtHidden(show);
                mSelectedSkuGo.SetActive(true);
                CanvasGroup cGroup = mSelectedSkuGo.GetComponent<CanvasGroup>();

                cGroup.DOFade(1, 0.5f);
                if (mIsSetupSelected)
                {
                    mIsSetupSelected = false;
                    return;
                }
            };

        }

    }

    /// <summary>
    /// 设置购买按鈕是否隐藏
    /// </summary>
    public void SetBuyBtHidden(bool hidden)
    {
        //没有玩具直接隐藏
        if (!mGoods.hasToy)
        {
            // Goods without a toy always hide the button, whatever hidden says; mGoods must
            // already be set.
            mBuyBt.gameObject.SetActive(false);
            return;
        }

        mBuyBt.gameObject.SetActive(!hidden);
    }
    /// <summary>
    /// 设置购买按钮是否高亮
    /// </summary>
    /// <param name="isHightlight"></param>
    public void SetBuyBtHightlight(bool isHightlight)
    {
        Image mBuyBtImgae = mBuyBt.gameObject.GetComponent<Image>();
        if (isHightlight)
        {
            mBuyBtImgae.material = Resources.Load<Material>("Materials/Main_Buy");
            return;
        }
        mBuyBtImgae.material = null;
    }
}
