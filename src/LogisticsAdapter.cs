/*
 * Feeds logistics trace records into a scroller, creating one LogisticsItem prefab instance per
 * row at a fixed 744 by 80 size.
 */
using System;
using MisaFen.UI;
using UnityEngine;

public class LogisticsAdapter : BaseScrollAdapter<LogisticsTraceDto>
{
    public override void onBindItem(ScrollItem item, int index)
    {
        LogisticsTraceDto trace = _data[index];
        item.initData(trace);
        // LogisticsItem rows also get the list length and their own index, so they can style
        // themselves by position.
        if (item is LogisticsItem)
        {
            LogisticsItem logisticsItem = item as LogisticsItem;
            logisticsItem.setStyleType(trace,_data.Count,index);
        }
    }

    public override ScrollItem getItem(Transform parent, int index)
    {
        GameObject prefab = (GameObject)Resources.Load("Prefabs/LogisticsItem");
        GameObject itemObject = GameTools.AddChild(parent, prefab);
        return itemObject.GetComponent<ScrollItem>();
    }

    public override Vector2 getItemSize(int index)
    {
        return new Vector2(744, 80);
    }

}
