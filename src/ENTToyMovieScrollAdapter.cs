/*
 * Maps rows from GetToyMovieAndHistoryList to three cell kinds. isRecent rows use ENTRecentItem as
 * Header1 at 30 by 218. isIP rows use ENTCommonHead as Header at 360 by 485. All others use
 * ENTCommonItem as Item, sized from the scroller height. Each method checks isRecent first, so
 * that flag wins if both are set.
 */
using UnityEngine;
using MisaFen.UI;

public class ENTToyMovieScrollAdapter : ENTBaseAdater<ENTToyMovieDtoBean>
{
	public ENTToyMovieScrollAdapter (Scroller scroller) : base (scroller)
	{


	}

	public override void onBindItem (ScrollItem item, int index)
	{
		var itemData = _data [index];
		item.initData (itemData);
	}

	public override  ScrollItem getItem (Transform parent, int index)
	{
		// The prefab, type and size methods must test the flags in the same order so that a row's
		// cell, type and size agree.
		bool isRecent = _data [index].isRecent;
		bool isIP = _data [index].isIP;
		if (isRecent) {
         GameObject go = (GameObject)Resources.Load ("Prefabs/ENTRecentItem");
          return GameTools.AddChild (parent, go).GetComponent<ScrollItem> ();
		} 
		else if (isIP) {
			GameObject go = (GameObject)Resources.Load ("Prefabs/ENTCommonHead");
			return GameTools.AddChild (parent, go).GetComponent<ScrollItem> ();
		} else {
			GameObject go = (GameObject)Resources.Load ("Prefabs/ENTCommonItem");
			return GameTools.AddChild (parent, go).GetComponent<ScrollItem> ();
		}
	}

	public override ScrollItem.ItemType getItemType (int index)
	{
		bool isIp = _data [index].isIP;
		bool isRecent = _data [index].isRecent;
		if (isRecent) {
			return ScrollItem.ItemType.Header1;
		} 
		else if(isIp) {
			return ScrollItem.ItemType.Header;
		}  else {
			return ScrollItem.ItemType.Item;
		}
	}

	public override Vector2 getItemSize (int index)
	{
		bool isIp = _data [index].isIP;
		bool isRecent = _data [index].isRecent;
        if (isRecent)
        {
            return new Vector2(30, 218f);
        }
       else  if (isIp ) {
			float height = 485f; 
			float width = 360f;
			return new Vector2(width, height);
		} else {
			RectTransform rect = mScroller.GetComponent<RectTransform>();
			// Same two-row split as the IP adapter: height 600, padding 20 and margins 10 and 10
			// give 280 high and about 462 wide.
			float largeY = (rect.rect.height - mScroller.itemPadding - mScroller.topMargin - mScroller.bottomMargin) / 2f;
            float width = (float)((largeY - 20d) * 16d / 9d);
			return new Vector2 (width, largeY);
		}
	}




}
