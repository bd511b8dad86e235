/*
 * Lays out one playlist's videos: index 0 is the header cell, and every other index is a video
 * cell. Cell sizes come from the scroller's height.
 */
using UnityEngine;
using MisaFen.UI;

public class ENTToyMovieIPAdapter : ENTBaseAdater<ENTToyMovieDtoBean>
{
	public ENTToyMovieIPAdapter (Scroller scroller) : base (scroller)
	{


	}

	public override void onBindItem (ScrollItem item, int index)
	{
		var itemData = _data [index];
        // Every bound row is flagged, so cells know they sit in the playlist view rather than the
        // detail view.
        itemData.isThirdFloor = true;
		item.initData (itemData);
	}

	public override  ScrollItem getItem (Transform parent, int index)
	{
		if (index == 0) {
			GameObject go = (GameObject)Resources.Load ("Prefabs/ENTCommonHead");
			return GameTools.AddChild (parent, go).GetComponent<ScrollItem> ();
		} else {
			GameObject go = (GameObject)Resources.Load ("Prefabs/ENTCommonItem");
			return GameTools.AddChild (parent, go).GetComponent<ScrollItem> ();
		}
	}

	public override ScrollItem.ItemType getItemType (int index)
	{
		if (index == 0) {
			return ScrollItem.ItemType.Header;
		} else {
			return ScrollItem.ItemType.Item;
		}
	}

	public override Vector2 getItemSize (int index)
	{
		if (index == 0) {
            return new Vector2(150,217f);
		} else {
            RectTransform rect = mScroller.GetComponent<RectTransform>();
			// The height left after padding and margins is split into two rows; for example,
			// height 600, padding 20 and margins 10 and 10 give (600-40)/2 = 280.
			float largeY = (rect.rect.height - mScroller.itemPadding - mScroller.topMargin - mScroller.bottomMargin) / 2f;
            // Width is 16:9 of the row height minus 20; with 280 that is 260*16/9 ≈ 462.2.
            float width = (float)((largeY - 20d) * 16d / 9d);
			return new Vector2 (width, largeY);
		}
	}




}
