/*
 * Generic base for card adapters: keeps a list of T, reports the item count from it and passes
 * each element to its CardItem when CardScroller binds an index. Subclasses supply the card
 * objects and the one size shared by all cards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;

namespace MisaFen.UI
{
    public abstract class BaseCardScrollAdapter<T> : ICardScrollAdapter
    {
        public CardScroller mScroller;

        protected List<T> mData = new List<T>();

        public BaseCardScrollAdapter()
        {

        }

        public BaseCardScrollAdapter(CardScroller scroller)
        {
            this.mScroller = scroller;
        }

        public virtual void OnBindItem(CardItem item, int index)
        {
            if (mData == null || index < 0 || index >= mData.Count)
            {
                return;
            }

            item.InitData<T>(mData[index]);
        }

        public virtual void SetData(IList data)
        {
            mData.Clear();
            // The cast requires the passed IList to be a List<T>; the old data has already been
            // cleared by the time it runs.
            mData.AddRange( (List<T>)data);
        }

        public virtual int GetItemCount()
        {
            if (mData == null)
                return 0;
            return mData.Count;
        }

        public abstract CardItem GetItem(Transform parent, int index);
        public abstract Vector2 GetItemSize();
    }
}
