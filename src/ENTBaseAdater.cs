/*
 * Abstract scroll adapter that gives every item a size worked out from the scroller's own height,
 * with two rows per view and a 16:9 width.
 */
using UnityEngine;

/// <summary>
/// ENT base adapter.定义Adapter
/// </summary>
public abstract class ENTBaseAdater<T> : MisaFen.UI.BaseScrollAdapter<T>
{
    public ENTBaseAdater(MisaFen.UI.Scroller scroller) : base(scroller) { }

    public override Vector2 getItemSize(int index)
    {
        //宽高比为16：9
        RectTransform content = this.mScroller.GetComponent<RectTransform>();

        float height = (content.rect.height - this.mScroller.itemPadding - this.mScroller.topMargin - this.mScroller.bottomMargin) / 2;

        // Example: height 500, padding 20 and margins of 30 each give (500-20-30-30)/2 = 210, and
        // a width of (210-20)*16/9 ≈ 337.8.
        float width = (float)((height - 20d) * 16d / 9d);
        return new Vector2(width, height);
    }
}
