/*
 * Binds a list of Avatars to scroll items. Each item is a new instance of the Prefabs/HeadItem
 * resource, added under the given parent and sized at a fixed 100 by 100. Each item receives its
 * entry through initData.
 */
using Pathfinding.Serialization.JsonFx;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityImageLoader;
public class AvatarsAdapter : MisaFen.UI.BaseScrollAdapter<Avatars>
{
    public override void onBindItem(MisaFen.UI.ScrollItem item, int index) {
        Avatars bean = _data[index];
        item.initData(bean);
    }

    public override MisaFen.UI.ScrollItem getItem(Transform parent, int index) {
        GameObject go = (GameObject)Resources.Load("Prefabs/HeadItem");
        MisaFen.UI.ScrollItem item = GameTools.AddChild(parent, go).GetComponent<MisaFen.UI.ScrollItem>();        
        return item;
    }

    public override Vector2 getItemSize(int index) {
        return new Vector2(100, 100);
    }


}
