/*
 * Demo card adapter that reports ten cards of one fixed size and builds each from the CardItem
 * prefab in Resources. Binding passes a constant string, so what a card shows comes from the
 * card's own InitData.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MisaFen.UI
{
public class MyCardAdapter : BaseCardScrollAdapter<string>
    {
        /// <summary>
        /// 必须确保每一张卡片的尺寸都是一样的
        /// </summary>
        public MyCardAdapter()
        {
            
        }
        public override CardItem GetItem(Transform parent, int index)
        {
            //创建预制体
            var go = (GameObject)Resources.Load("Prefabs/CardItem");
            //实例化物体
            GameObject instanceItem = GameObject.Instantiate(go);
            if (instanceItem != null && parent != null)
            {
                var instanceItemTransform = instanceItem.transform;
                // Passing false keeps the prefab's local transform rather than its world position.
                // The layer is copied so the card sits on the parent's layer.
                instanceItemTransform.SetParent(parent, false);
                instanceItem.layer = parent.gameObject.layer;
            }
            CardItem cardItem = instanceItem.GetComponent<CardItem>();
            return cardItem;
        }

        public override Vector2 GetItemSize()
        {
            return new Vector2(400f, 220f);
        }

        public override int GetItemCount()
        {
            return 10;
        }

        public override void OnBindItem(CardItem item, int index)
        {
            item.InitData<string>("abc");
        }
    }
}
