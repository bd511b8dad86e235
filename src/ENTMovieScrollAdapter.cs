/*
 * Supplies album beans to a scroller with three kinds of entries: an isRecent header uses the
 * recent-item prefab, an isIP entry uses the common head prefab, and anything else uses the common
 * item prefab. isRecent is checked before isIP in getItem, getItemType and getItemSize, so a bean
 * with both flags is treated as recent.
 */
using UnityEngine;
using MisaFen.UI;

public class ENTMovieScrollAdapter : ENTBaseAdater<ENTVideoAlbumDtoBean>
{
	public ENTMovieScrollAdapter (Scroller scroller) : base (scroller)
	{
	}

	public override void onBindItem (ScrollItem item, int index)
	{
		ENTVideoAlbumDtoBean albumBean = _data [index];
		item.initData<ENTVideoAlbumDtoBean> (albumBean);
	}

	public override ScrollItem getItem (Transform parent, int index)
	{
		bool isRecent = _data [index].isRecent;
		bool isIP = _data[index].isIP;
		if (isRecent) {
			var item = GameTools.AddChild (parent, (GameObject)Resources.Load ("Prefabs/ENTRecentItem"));
			return item.GetComponent<ScrollItem> ();
		} else if (isIP) {
			var item = GameTools.AddChild (parent, (GameObject)Resources.Load ("Prefabs/ENTCommonHead"));
			return item.GetComponent<ScrollItem> ();
		} else {
			var item = GameTools.AddChild (parent, (GameObject)Resources.Load ("Prefabs/ENTCommonItem"));
			return item.GetComponent<ScrollItem> ();
		}
	}

	public override ScrollItem.ItemType getItemType (int index)
	{
		bool isHead = _data [index].isIP;
		bool isRecent = _data [index].isRecent;

		if (isRecent) {
			return ScrollItem.ItemType.Header1;
		} else if (isHead) {
			return ScrollItem.ItemType.Header;
		} else {
			return ScrollItem.ItemType.Item;
		}
	}

	public override Vector2 getItemSize (int index)
	{
		bool isHead = _data [index].isIP;
		bool isRecent = _data [index].isRecent;

		if (isRecent) {
			return new Vector2(30,218);
		} else if (isHead) {
			float itemHeight = 485;
			float itemWidth = 360;
			return new Vector2 (itemWidth, itemHeight);		
		} else {
			RectTransform rectT = mScroller.GetComponent<RectTransform> ();
			float scrollHeight = rectT.rect.height;

			// Plain items fill half the scroller height left after padding and margins, with a
			// 16:9 width taken from that height minus 20. For example, height 500 with padding 20
			// and margins of 20 each gives a height of 220 and a width of about 355.6.
			float itemHeight = (scrollHeight - mScroller.itemPadding - mScroller.topMargin - mScroller.bottomMargin) / 2;
			float itemWidth = ((itemHeight - 20) * 16 / 9);
			return new Vector2 (itemWidth, itemHeight);		
		}
	}
}
