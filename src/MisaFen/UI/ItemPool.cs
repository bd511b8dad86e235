/*
 * Caches inactive scroll items in one queue per item type, so they can be reused instead of having
 * the adapter build new ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MisaFen.UI
{
    public class ItemPool
    {
        private IScrollAdapter _adapter;            //数据代理
        private Transform _parent;                     //对象池父节点

        /// <summary>
        /// Each queue is created the first time an item of that type is recycled.
        /// </summary>
        private Dictionary<ScrollItem.ItemType, Queue<ScrollItem>> _pools = new Dictionary<ScrollItem.ItemType, Queue<ScrollItem>>();  //所有缓存对象

        public ItemPool(IScrollAdapter adapter, Transform parent)
        {
            _adapter = adapter;
            _parent = parent;
        }

        //取对象
        public ScrollItem GetItem(int index)
        {
            ScrollItem item = null;
            ScrollItem.ItemType type = _adapter.getItemType(index);
            // Reuse needs a pooled item of the type the adapter reports for this index; otherwise
            // the adapter builds one under _parent.
            if (_pools.ContainsKey(type) && _pools[type].Count > 0)
            {
                item = _pools[type].Dequeue();
            }
            else
            {
                if (_adapter == null)
                    return null;

                item = _adapter.getItem(_parent, index);
            }

            if (item != null)
                item.gameObject.SetActive(true);

            return item;
        }

        //清理对象
        public bool RecycleItem(ScrollItem item)
        {
            if (item == null)
                return false;

            // Items are hidden before queuing and shown again by GetItem; a null item is rejected
            // with false.
            item.gameObject.SetActive(false);

            if (!_pools.ContainsKey(item.Type))
            {
                _pools.Add(item.Type, new Queue<ScrollItem>());
            }
            _pools[item.Type].Enqueue(item);
            return true;
        }
    }
}
