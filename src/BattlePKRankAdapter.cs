/*
 * Binds BattleRankBean rows to a scroll list. Each cell comes from the BattlePKRankItem prefab,
 * has a fixed 324x68 size and receives its bean through initData. The adapter is built without a
 * scroller.
 */
using UnityEngine;
using MisaFen.UI;

public class BattlePKRankAdapter : BaseScrollAdapter<BattleRankBean>
{
    public BattlePKRankAdapter() : base()
    {

    }

    public override void onBindItem(ScrollItem item, int index)
    {
        var bean = _data[index];
        item.initData(bean);
    }

    public override ScrollItem getItem(Transform parent, int index)
    {
        GameObject prefab = (GameObject)Resources.Load("Prefabs/BattlePKRankItem");
        return GameTools.AddChild(parent, prefab).GetComponent<ScrollItem>();
    }

    public override Vector2 getItemSize(int index)
    {
        return new Vector2(324f, 68f);
    }

}
