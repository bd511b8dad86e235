using System;
using MisaFen.UI;
using UnityEngine;

public class LogisticsAdapter : BaseScrollAdapter<LogisticsTraceDto>
{
    public override void onBindItem(ScrollItem item, int index)
    {
        LogisticsTraceDto logit = _data[index];
        item.initData(logit);
        if (item is LogisticsItem)
        {
            LogisticsItem logisticsItem = item as LogisticsItem;
            logisticsItem.setStyleType(logit,_data.Count,index);
        }
    }

    public override ScrollItem getItem(Transform parent, int index)
    {
        GameObject t = (GameObject)Resources.Load("Prefabs/LogisticsItem");
        GameObject obj = GameTools.AddChild(parent, t);
        return obj.GetComponent<ScrollItem>();
    }

    public override Vector2 getItemSize(int index)
    {
        return new Vector2(744, 80);
    }

}
