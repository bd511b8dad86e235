/*
 * Binds nearby address results to a scroller. Each row is created from the NearAddressItem prefab
 * at a fixed 476 by 56 size, and each AddressBean is passed to its item.
 */
using MisaFen.UI;
using UnityEngine;

public class AddressAdapter : BaseScrollAdapter<AddressBean>
{

    public override void onBindItem(ScrollItem item, int index)
    {
        AddressBean address = _data[index];
        item.initData(address);
    }

    public override ScrollItem getItem(Transform parent, int index)
    {
        GameObject prefab = (GameObject)Resources.Load("Prefabs/NearAddressItem");
        GameObject itemObject = GameTools.AddChild(parent, prefab);
        return itemObject.GetComponent<ScrollItem>();
    }

    public override Vector2 getItemSize(int index)
    {
        return new Vector2(476, 56);
    }


}
