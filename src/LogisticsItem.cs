/*
 * Displays one row of a logistics trace. setStyleType splits the scan date into date and time
 * text, adds a fixed prefix to the description, and picks colours, font sizes and the timeline dot
 * sprite by the row's position. initData does nothing, so a row gets content only through
 * setStyleType.
 */
using MisaFen.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LogisticsItem : ScrollItem
{

    public Text mDate;
    public Text mTime;
    public Text mDesc;
    public Image mLine;

    public override void initData<T>(T data)
    {

    }

    public void setStyleType(LogisticsTraceDto data,int count,int index)
    {
        if (data!=null)
        {
            LogisticsTraceDto model = data;
            if (model!=null)
            {
                if (!string.IsNullOrEmpty(model.scanDate))
                {
                    // The value is split on single spaces, so the date comes from the first part
                    // and the time from the second; a scanDate with no space has no second
                    // element, and scanDate[1] throws IndexOutOfRangeException.
                    string[] scanDate = model.scanDate.Split(' ');
                    mDate.text = scanDate[0];
                    mTime.text = scanDate[1];

                }

                mDesc.text = "[示例商店]" + model.desc;

            }
            // This tests the item's own Index property, not the index argument; that row gets the
            // orange 28-point style and the new-dot sprite.
            if (Index==0)
            {
                mDate.fontSize = 28;
                mDesc.fontSize = 28;
                mDate.color = new Color(0xfa / 255f, 0x89 / 255f, 0x59 / 255f, 1);
                mTime.color = new Color(0xfa / 255f, 0x89 / 255f, 0x59 / 255f, 1);
                mDesc.color = new Color(0xfa / 255f, 0x89 / 255f, 0x59 / 255f, 1);
                mLine.sprite = Resources.Load<Sprite>("UI/MyOrder/order_dresspoint_new");

            }
            else if (count-1==index)
            {
                // The last row, where index equals count - 1, only swaps its dot sprite and keeps
                // whatever font sizes and colours the text already has.
                mLine.sprite = Resources.Load("UI/MyOrder/order_dresspoint_start", typeof(Sprite)) as Sprite;

            }
            else
            {
                // Every other row uses 24-point grey text and the history dot sprite.
                mDate.fontSize = 24;
                mDesc.fontSize = 24;
                mDate.color = new Color(0xbb / 255f, 0xc0 / 255f, 0xd1 / 255f, 1);
                mTime.color = new Color(0xbb / 255f, 0xc0 / 255f, 0xd1 / 255f, 1);
                mDesc.color = new Color(0xbb / 255f, 0xc0 / 255f, 0xd1 / 255f, 1);
                mLine.sprite = Resources.Load<Sprite>("UI/MyOrder/order_dresspoint_history");
            }
        }
    }
}
