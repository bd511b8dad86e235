/*
 * Shows a list of Product items in a card scroller and reports selection and clicks through the
 * ShowIP and ClickIP actions, passing the product and its index. LoadData must run before the
 * scroller raises any callback, because both handlers index into mIPData.list.
 */
using UnityEngine;
using MisaFen.UI;
using System;
public class IPListCtrl : MonoBehaviour
{
    public CardScroller mScroller;
    MainIPAdapter mAdapter = new MainIPAdapter();

    private ToyIPBean mIPData;

    public Action<Product, int> ShowIP;
    public Action<Product, int> ClickIP;
    // Use this for initialization
    void Start()
    {
        mScroller.OnItemSelectChange = (index) =>
        {
            Product item = mIPData.list[(int)index];
            if (ShowIP != null)
            {
                ShowIP(item, (int)index);
            }
        };
        mScroller.OnClickItem = (index) =>
        {
            Product item = mIPData.list[index];
            if (ClickIP != null)
            {
                ClickIP(item, index);
            }
        };
    }

	public void SelectedIP(Product product)
	{
		// Linear search by id that scrolls to the first matching product; if no product has that
		// id, nothing happens.
		for(int i = 0;i < mIPData.list.Count;i++)
		{
			Product data = mIPData.list [i];
			if (data.id == product.id) 
			{
				mScroller.ScrollTo(i);
				break;
			}
		}
	}
    // Update is called once per frame
    void Update()
    {

    }

    public void LoadData(ToyIPBean toyIPBean)
    {
        mIPData = toyIPBean;
        mAdapter.SetData(mIPData.list);
        mScroller.SetAdapter(mAdapter);
    }

    public void ScrollerTo(int index)
    {
        mScroller.ScrollTo(index);
    }
}
