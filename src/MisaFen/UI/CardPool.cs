/*
 * Reuses CardItem objects for CardScroller. Recycled cards are deactivated and queued, and GetItem
 * reactivates the oldest queued card or, when the queue is empty, asks the adapter to create one
 * under the parent. Reused cards still hold their old data, so the caller rebinds them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MisaFen.UI
{
/// <summary>
    /// 复用池
    /// </summary>
    public class CardPool
    {
        private ICardScrollAdapter mAdapter = null;
        private Transform mParent = null;
        public CardPool(ICardScrollAdapter adapter, Transform parent)
        {
            this.mAdapter = adapter;
            this.mParent = parent;
        }

        public void InitPoolSize(int count)
        {
            if (mParent == null || mAdapter == null)
                return;
            for (int i = 0; i < count; i++)
            {
                // Pre-creates count cards through the adapter, always asking for index 0, and
                // parks them inactive in the queue.
                RecycleItem(this.mAdapter.GetItem(mParent, 0));
            }
        }

        private Queue<CardItem> mItems = new Queue<CardItem>();

        public CardItem GetItem(int index)
        {
            CardItem card = null;
            if (mItems.Count > 0)
            {
                card = mItems.Dequeue();
            }
            else
            {
                if(this.mAdapter == null)
                    return null;
                // The index only matters when a new card must be created; a dequeued card ignores
                // it.
                card = mAdapter.GetItem(this.mParent, index);
            }
            if (card != null)
            {
                card.gameObject.SetActive(true);
            }
            return card;
        }

        public bool RecycleItem(CardItem item)
        {
            if(item == null)
                return false;
            item.gameObject.SetActive(false);
            this.mItems.Enqueue(item);
            return true;
        }
    }
}
