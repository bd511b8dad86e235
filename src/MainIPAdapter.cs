/*
 * Builds MainIPItem cards from a Resources prefab for a card scroller, each a fixed 212 by 108,
 * and binds Product data by index.
 */
using MisaFen.UI;
using UnityEngine;

public class MainIPAdapter : BaseCardScrollAdapter<Product>
{
    public override CardItem GetItem(Transform parent, int index)
    {
        var prefab = Resources.Load("Prefabs/MainIPItem");
        var instance = GameObject.Instantiate(prefab) as GameObject;
        if (instance != null && parent != null)
        {
            var newItemTransform = instance.transform;
            // Passing false keeps the prefab's local layout under the new parent, and the card's
            // layer is copied from the parent.
            newItemTransform.SetParent(parent, false);
            instance.layer = parent.gameObject.layer;
        }
        return instance.GetComponent<CardItem>();
    }

    public override Vector2 GetItemSize()
    {
        return new Vector2(212, 108);
    }

    public override void OnBindItem(CardItem item, int index)
    {
        var data = mData[index];
		item.InitData(data);
    }
}
