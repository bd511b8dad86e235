/*
 * Runs a zoomable IP picker that pops in from above and reports picks through SelectedIP. LoadData
 * rebuilds the list with a placeholder at index 0, hands it to the IrregularScroller through
 * IPListZoomAdapter and preselects the given product. SetShow animates the panel in or out, and
 * HidePanel raises ZoomPanelHide. mIsOnAnimation blocks overlapping animations.
 */
using System.Collections.Generic;
using UnityEngine;
using MisaFen.UI;
using System;
using DG.Tweening;

public class IPListZoomCtrl : MonoBehaviour
{
    public IrregularScroller mScroller;
    IPListZoomAdapter mAdapter;

    public Action ZoomPanelHide;
    public Action<Product,int> SelectedIP;

    public List<Product> mList;

    private bool mIsOnAnimation = false;

    /// <summary>
    /// Cleared just before a programmatic SetSelected so that selection is not reported; the next
    /// SelectedItem callback re-arms it.
    /// </summary>
    bool IsCallBack = true;
    void Awake()
    {
        mScroller.SelectedItem = (item, index) =>
        {
            if (IsCallBack && SelectedIP != null)
            {
                // The index counts the placeholder, so index 1 is the first product of the loaded
                // list.
                SelectedIP(mList[index], index);
            }
            IsCallBack = true;
        };
    }
    // Use this for initialization
    void Start()
    {
        // Starts at the parent's half height and scale 0.05, the pose that the show animation
        // grows from.
        var posi = transform.localPosition;
        var tm = transform.parent.GetComponent<RectTransform>();
        posi.y = tm.rect.height / 2;
        transform.localPosition = posi;

        var tmpScale = new Vector3(0.05f, 0.05f, 0.05f);
        transform.localScale = tmpScale;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void HidePanel()
    {
        SetShow(false, () => {
            if (ZoomPanelHide != null) {
                ZoomPanelHide();
            }
        });
    }

    public void LoadData(ToyIPBean toyIPBean, Product product)
    {
        mAdapter = new IPListZoomAdapter(mScroller);

        mList = new List<Product>(toyIPBean.list);
        Product fistProduct = new Product();
        fistProduct.id = -1;
        // The placeholder with id -1 takes index 0, matching the narrower first cell from the
        // adapter.
        mList.Insert(0, fistProduct);

        mAdapter.setData(mList);
        if (mScroller != null)
        {
            mScroller.SetAdapter(mAdapter);
        }

        for (int i = 0; i < mList.Count; i++)
        {
            var item = mList[i];
            if (item.id == product.id)
            {
                mScroller.MoveItemToMiddle(i);
                IsCallBack = false;
                mScroller.SetSelected(i);
                break;
            }
        }
    }

    public void SetShow(bool show, Action complete)
    {
        // Calls made while a tween runs are dropped, and so is their complete callback.
        if (mIsOnAnimation)
        {
            return;
        }
        mIsOnAnimation = true;
        if (!show)
        {
            transform.DOScale(Vector3.zero, 0.6f);
			// The scale runs 0.6 s and the move ends at 0.2 + 0.4 = 0.6 s, so the panel is
			// deactivated and unlocked only after both finish.
			transform.DOLocalMoveY (transform.parent.GetComponent<RectTransform> ().rect.height/2, 0.4f).SetDelay(0.2f).onComplete = () =>
            {
                gameObject.SetActive(false);
				mIsOnAnimation = false;
            };
            if (complete != null)
            {
                // Runs at once, not after the tweens end.
                complete();
            }
        }
        else
        {
            gameObject.SetActive(true);
            //先动再放大  

            transform.DOScale(new Vector3(0.05f, 0.05f, 0.05f), 0.1f).SetEase(Ease.Linear); 
            transform.DOLocalMoveY(0, 0.3f).SetEase(Ease.OutBack).SetDelay(0.1f);
            transform.DOScale(new Vector3(1,1,1), 0.5f).SetEase(Ease.OutBack).SetDelay(0.1f).onComplete = () =>
            {
                mIsOnAnimation = false; 
            }; 

            if (complete != null)
            {
                complete();
            }
        }
    }

    private void HideComplete()
    {
        gameObject.SetActive(false);
        mIsOnAnimation = false;
    }

    private void ShowComplete()
    {
        mIsOnAnimation = false;
    }
}
