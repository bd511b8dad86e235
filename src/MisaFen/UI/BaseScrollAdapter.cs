/*
 * Generic base for Scroller adapters: holds the data as a List<T> and binds the element at an
 * index to a ScrollItem. It reports every index as a plain Item unless overridden, and leaves
 * creating items and their per-index sizes to subclasses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using MisaFen.UI;

namespace MisaFen.UI
{

    public abstract class BaseScrollAdapter<T> : IScrollAdapter
    {
        public Scroller mScroller;

        //数据
        protected List<T> _data = new List<T>();

        public BaseScrollAdapter()
        {
        }

        public BaseScrollAdapter(Scroller scroller)
        {
            this.mScroller = scroller;
        }

        public virtual void onBindItem(ScrollItem item, int index)
        {
            if (_data == null || index < 0 || index >= _data.Count)
            {
                return;
            }

            item.initData<T>(_data[index]);
        }

        /// <summary>Sets the data.</summary>
        /// <param name="data">Data.</param>
        public virtual void setData(IList data)
        {
            this._data.Clear();
            // An empty list leaves the adapter empty. Otherwise only the first element's type is
            // checked before the whole list is cast to List<T>; on a mismatch the error is logged
            // and the data stays empty.
            if (data.Count == 0)
                return;
            if (data[0] is T)
            {
                this._data.AddRange((List<T>)data);
            }else
            {
                Debug.LogError("Wrong data type :" + data[0].GetType() + ", data type must be:" + _data.GetType());
            }
        }

        public virtual int getItemCount()
        {
            if (_data == null)
                return 0;
            return _data.Count;
        }

        public virtual ScrollItem.ItemType getItemType(int index)
        {
            return ScrollItem.ItemType.Item;
        }


        public abstract ScrollItem getItem(Transform parent, int index);
        public abstract Vector2 getItemSize(int index);
    }
}
