/*
 * Feeds a scroll list from data: the item count, the type and size of each index, item creation,
 * and binding data to an item.
 */
using UnityEngine;
using System.Collections;

namespace MisaFen.UI
{
    public interface IScrollAdapter {
        void onBindItem(ScrollItem item, int index);
        void setData(IList data);
        int getItemCount();
        ScrollItem.ItemType getItemType(int index);
        ScrollItem getItem(Transform parent, int index);
        Vector2 getItemSize(int index);
    }
}
