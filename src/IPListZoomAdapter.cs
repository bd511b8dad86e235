/*
 * Feeds Product items to a Scroller, sizing each cell from the scroller's own height so that two
 * rows fit, with a fixed 232:258 width-to-height ratio.
 */
using MisaFen.UI;
using UnityEngine;

public class IPListZoomAdapter : BaseScrollAdapter<Product>
{
	public IPListZoomAdapter (Scroller scroller) : base (scroller)
	{
		
	}

    public override void onBindItem(ScrollItem item, int index)
    {
		if (index >= _data.Count || index < 0)
		{
			return;
		}
		var data = _data[index];
		item.initData(data);
	}

    public override ScrollItem getItem(Transform parent, int index)
    {
		var prefab = Resources.Load ("Prefabs/IPZoomItem");
		return GameTools.AddChild (parent, prefab as GameObject).GetComponent<ScrollItem> ();
	}

    public override Vector2 getItemSize(int index){
		var tm = mScroller.GetComponent<RectTransform> ();
		// Example: height 600, padding 10 and margins 20 and 30 give a cell 270 high and
		// 270*232/258 + 20 ≈ 262.8 wide, and index 0 gets 262.8/2 + 5 ≈ 136.4.
		var realItemHeight = (tm.rect.height - mScroller.itemPadding - mScroller.topMargin - mScroller.bottomMargin)/2;
		var realItemWidth = realItemHeight * 232.0f / 258.0f + 2 * System.Math.Abs (mScroller.itemPadding);

		//first one is empty
		if (index == 0)
		{
			return new Vector2(realItemWidth/2  + System.Math.Abs(mScroller.itemPadding)/2 , realItemHeight);
		}
		else
		{
			return new Vector2(realItemWidth , realItemHeight);
		}
	}
}
