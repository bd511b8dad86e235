/*
 * Lays out scroll items of differing sizes in a waterfall grid and keeps only the items near the
 * view alive. InitItemSize reads each size from the adapter, and CalculateItemSize can rescale
 * those sizes to the column width. CalculateItemPosition then stacks items into perLineItemCount
 * columns, with header items spanning all columns and restarting every column below them.
 * UpdateScrollSize stretches the content to the tail item. ShowItem uses the stored positions to
 * recycle items outside the view and to create the missing ones from the first visible index.
 * Sizes must be filled before positions are computed, since the layout reads _itemSizes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace MisaFen.UI
{
    public class IrregularScroller : Scroller
    {

        //所有项目大小
        private Vector2[] _itemSizes;

        //所有项目位置
        private Vector3[] _itemPositions;

        //项目列索引
        private int[] _itemPosIndexes;
        #region 对外接口


        public IrregularScroller() { }

        //获取单个项目位置
        public override Vector3 GetItemPosition(int index)
        {
            // Out-of-range indexes, or a list not yet laid out, yield Vector3.zero rather than
            // throwing.
            if (_itemPositions == null || index < 0 || index >= _itemPositions.Length)
                return Vector3.zero;

            return _itemPositions[index];
        }
        #endregion

        //显示数据项目
        protected override void ShowItem(int index)
        {
            if (_itemList == null || _itemPositions == null)
                return;

            // Remembered as the first visible index; GetScrollPosIndex falls back to it when no
            // item covers the scroll offset.
            _index = index;

            //除index外，在滚动区中列表删除
            for (int i = _itemList.Count; i > 0; i--)
            {
                // The loop walks backwards so removing from _itemList does not skip the following
                // element.
                ScrollItem item = _itemList[i - 1];

                // Released items leave the live list and go back to the pool, keyed by their type.
                if (CanRecycle(item, index))
                {
                    _itemList.Remove(item);
                    _itemPool.RecycleItem(item);
                }
            }

            //从index开始，创建之后的项目
            int next = _index;
            // Walks forward from the first visible index. The loop ends at the last item, or once
            // an item starts more than two item lengths past the far edge of the view, so a band
            // of off-screen items is kept ready.
            for (; ; next++)
            {
                if (next < 0)
                    continue;

                if (next >= _itemPositions.Length)
                    break;

                if (isVertical())
                {
                    // For example, with the content scrolled to 500, a view height of 800 and
                    // _itemHeight 200, creation stops at the first item whose top lies below 1700.
                    if (Mathf.Abs(_itemPositions[next].y) - _itemHeight * 2 > Mathf.Abs(_content.anchoredPosition.y) + _scrollViewSize.y)
                        break;
                }
                else
                {
                    if (_itemPositions[next].x - _itemWidth * 2 > Mathf.Abs(_content.anchoredPosition.x) + _scrollViewSize.x)
                        break;
                }

                bool isCreat = false;
                // Indexes that already have a live item are skipped, so items kept by the recycle
                // pass are not created twice.
                foreach (ScrollItem item in _itemList)
                {
                    if (item.Index == next)
                    {
                        isCreat = true;
                        break;
                    }
                }
                if (!isCreat)
                    CreateItem(next);

            }

        }


        //检测是否需要回收
        private bool CanRecycle(ScrollItem item, int index)
        {
            // An item is released when it lies before the first visible index or when its start is
            // past the far edge of the view.
            bool isBeyondView = false;
            if (isVertical())
            {
                isBeyondView = Mathf.Abs(_itemPositions[item.Index].y) > Mathf.Abs(_content.anchoredPosition.y) + _scrollViewSize.y;
            }
            else
            {
                isBeyondView = _itemPositions[item.Index].x > Mathf.Abs(_content.anchoredPosition.x) + _scrollViewSize.x;
            }

            return (item.Index < index) || isBeyondView;
        }

        /// <summary>
        /// 获取滚动至的项索引
        /// </summary>
        /// <returns>The scroll position index.</returns>
        protected override int GetScrollPosIndex()
        {
            if (_itemPositions == null)
                return 0;

            switch (_direction)
            {
                case Arrangement.Horizontal:
                    {
                        // Content dragged past its start counts as index 0: positive x here,
                        // negative y in the vertical case.
                        if (_content.anchoredPosition.x > 0)
                            return 0;

                        // Returns the first item, in index order, whose span along the scroll axis
                        // contains the scroll offset. With offset 250, an item at x 200 and width
                        // 100 covers 200 to 300 and is chosen. If no item covers the offset, for
                        // instance because it falls in padding, the previous index is kept.
                        for (int i = 0; i < _itemPositions.Length; i++)
                        {
                            if (_itemPositions[i].x <= Mathf.Abs(_content.anchoredPosition.x))
                            {
                                if (_itemPositions[i].x + _itemSizes[i].x > Mathf.Abs(_content.anchoredPosition.x))
                                {
                                    return i;
                                }
                            }
                        }
                        return _index;
                    }
                case Arrangement.Vertical:
                    {
                        if (_content.anchoredPosition.y < 0)
                            return 0;

                        for (int i = 0; i < _itemPositions.Length; i++)
                        {
                            if (Mathf.Abs(_itemPositions[i].y) <= _content.anchoredPosition.y)
                            {
                                if (Mathf.Abs(_itemPositions[i].y) + _itemSizes[i].y > _content.anchoredPosition.y)
                                {
                                    return i;
                                }
                            }
                        }
                        return _index;
                    }
            }

            // Any other direction value yields 0.
            return 0;
        }

        /// <summary>
        /// Returns the column cursor reaching farthest along the scroll axis, so a header can start
        /// below the longest column. Ties keep the earlier entry, and if no entry exceeds 0 the
        /// first one is returned. pos must not be empty.
        /// </summary>
        private Vector2 GetMaxPos(Vector2[] pos,bool isVertical)
        {
            int index = 0;
            float max = 0f;
            for (int i = 0; i < pos.Length; i++)
            {
                if (isVertical)
                {
                    if (max < pos[i].y)
                    {
                        max = pos[i].y;
                        index = i;
                    }
                }
                else
                {
                    if (max < pos[i].x)
                    {
                        max = pos[i].x;
                        index = i;
                    }
                }
            }
            return pos[index];
        }
        //计算项目位置
        protected override void CalculateItemPosition()
        {
            if (_adapter == null)
                return;

            // Arrays are reallocated only when the item count changes; otherwise every slot is
            // overwritten below.
            if (_itemPositions == null || _itemPositions.Length != _itemCount)
            {
                _itemPositions = new Vector3[_itemCount];
                _itemPosIndexes = new int[_itemCount];
            }
            
            // One running cursor per column marks where that column's next item goes; its y is
            // kept positive and negated when stored.
            Vector2[] temp = new Vector2[perLineItemCount];
            for(int i=0;i< perLineItemCount; i++)
            {
                if (isVertical())
                {
                    // With leftMargin 10, _itemWidth 100 and itemPadding 5, three columns start at
                    // x 10, 115 and 220.
                    temp[i] = new Vector2(leftMargin + (i) % perLineItemCount * (_itemWidth + itemPadding), topMargin);
                }
                else
                {
                    temp[i] = new Vector2(leftMargin, topMargin + (i) % perLineItemCount * (_itemHeight + itemPadding));
                }
            }

            
            // count numbers the non-header items since the last header, so columns are chosen
            // round robin rather than by shortest column. A header resets count so the next item
            // starts in column 0.
            int count = 0;
            for (int i = 0; i < _itemCount; i++)
            {
                if (isVertical())
                {
                    if (ScrollItem.IsHeader(_adapter.getItemType(i)))
                    {
                        
                        count = 0;

                        // The header sits below the longest column and starts at leftMargin.
                        Vector2 pos = GetMaxPos(temp,true);



                        _itemPosIndexes[i] = (count) % perLineItemCount;
                        _itemPositions[i] = new Vector3(leftMargin, -pos.y, 0);

                        //另起一行
                        for(int j = 0; j < temp.Length; j++)
                        {
                            // Every column restarts one header height plus padding below the
                            // header, keeping the columns aligned after it.
                            temp[j].y = pos.y + _itemSizes[i].y + itemPadding;
                        }
                        

                    }
                    else
                    {

                        // Items fill columns in turn. With two columns, topMargin 0, padding 10
                        // and heights 100, 150, 80: item 0 goes to column 0 at y 0, item 1 to
                        // column 1 at y 0, and item 2 back to column 0 at y -110.
                        _itemPositions[i] = new Vector3(temp[(count) % perLineItemCount].x, -temp[(count) % perLineItemCount].y, 0);

                        _itemPosIndexes[i] = (count) % perLineItemCount;

                        //计算下一行位置
                        temp[(count) % perLineItemCount].y += _itemSizes[i].y + itemPadding;

                        count++;
                    }
                }
                else
                {
                    if (ScrollItem.IsHeader(_adapter.getItemType(i)))
                    {

                        count = 0;

                        // In horizontal mode the same scheme runs along x: a header starts after
                        // the farthest row and all rows resume past it.
                        Vector2 pos = GetMaxPos(temp, false);
                        _itemPositions[i] = new Vector3(pos.x, -topMargin, 0);

                        _itemPosIndexes[i] = (count) % perLineItemCount;

                        //另起一行
                        for(int j = 0; j < temp.Length; j++)
                        {
                            temp[j].x = pos.x + _itemSizes[i].x + itemPadding;
                        }
                       

                    }
                    else
                    {

                        _itemPositions[i] = new Vector3(temp[(count) % perLineItemCount].x, -temp[(count) % perLineItemCount].y, 0);

                        _itemPosIndexes[i] = (count) % perLineItemCount;

                        //计算下一行位置
                        temp[(count) % perLineItemCount].x += _itemSizes[i].x + itemPadding;

                        count++;
                    }
                }
            }
        }

        #region 对外接口
        /// <summary>
        /// Returns the column found by CalculateItemPosition, or 0 for an index outside the
        /// laid-out range.
        /// </summary>
        public override int GetItemPosIndex(int index)
        {
            if (_itemPosIndexes == null || index < 0 || index >= _itemPosIndexes.Length)
                return 0;

            return _itemPosIndexes[index];
        }

        //获取单个项目大小
        public override Vector2 GetItemSize(int index)
        {
            if (_itemSizes == null || index < 0 || index >= _itemSizes.Length)
                return Vector2.zero;

            return _itemSizes[index];
        }
        #endregion 
        //统计项目大小
        protected override void InitItemSize()
        {
            if (_adapter == null)
                return;

            // Sizes are re-read from the adapter on every call; the array is replaced only when
            // the count changes.
            if (_itemSizes == null || _itemSizes.Length != _itemCount)
                _itemSizes = new Vector2[_itemCount];

            for (int i = 0; i < _itemCount; i++)
            {
                _itemSizes[i] = _adapter.getItemSize(i);
            }


            // With autoLayout set, this step is skipped here; CalculateItemSize runs it after
            // rescaling.
            if (_itemSizes.Length > 0 && !autoLayout)
                InitItemWidthAndHeight();
        }

        //计算项目大小
        protected override void CalculateItemSize()
        {
            if (_itemSizes == null || _adapter == null)
                return;

            //通过自适应计算项目大小
            for (int i = 0; i < _itemCount; i++)
            {
                // Zero-width items keep their size, which also avoids dividing by zero in the
                // ratio.
                if (_itemSizes[i].x == 0)
                    continue;

                // The aspect ratio is kept while the cross-axis size is fitted to one column.
                float heightRatio = _itemSizes[i].y * 1f / _itemSizes[i].x;

                int count = perLineItemCount;
                // Headers fill the whole content width, so they are sized as a single column.
                if (ScrollItem.IsHeader(_adapter.getItemType(i)))
                {
                    count = 1;
                }

                if (isVertical())
                {
                    float s1 = 0f;
                    float s2 = 0f;

                    // With content width 720, margins of 10 each, padding 10 and three columns,
                    // width = round((700 - 20) / 3) = 227. A 100x120 item therefore becomes
                    // 227x272.
                    _itemSizes[i].x = Mathf.Round(((_contentSize.x - leftMargin - rightMargin) - (count - 1) * itemPadding) / count);
                    GetItemAnchorScale(0, 0, ref s1, ref s2);
                    _itemSizes[i].y = Mathf.Round(_itemSizes[i].x * heightRatio);

                    
                }
                else
                {
                    float s1 = 0f;
                    float s2 = 0f;

                    // Horizontal mode fits the height instead and derives the width from the same
                    // ratio.
                    _itemSizes[i].y = Mathf.Round(((_contentSize.y - topMargin - bottomMargin) - (count - 1) * itemPadding) / count);
                    
                    GetItemAnchorScale(0, 0, ref s1, ref s2);
                    _itemSizes[i].x = Mathf.Round(_itemSizes[i].y / heightRatio);
                    

                   
                }
            }


            if (_itemSizes.Length > 0)
                InitItemWidthAndHeight();
        }

        /// <summary>
        /// Sets the base cell size used by the position and view checks. The cross-axis size is one
        /// column's share of the content. The size along the scroll axis comes from item 2 when at
        /// least three items exist, else from item 0.
        /// </summary>
        private void InitItemWidthAndHeight()
        {
            int index = 0;
            if (isVertical())
            {
                _itemWidth = (int)Mathf.Round(((_contentSize.x - leftMargin - rightMargin) - (perLineItemCount - 1) * itemPadding) / perLineItemCount);
                //纵向滚动，横向大小一致，取第一个标题的高度赋值
                if (_itemSizes.Length >= 3)
                {
                    index = 2;
                }

                _itemHeight = (int)Mathf.Abs(_itemSizes[index].y);
            }
            else
            {
                // Here the column height is rounded up, while the vertical case rounds to nearest.
                _itemHeight = Mathf.CeilToInt(((_contentSize.y - topMargin - bottomMargin) - (perLineItemCount - 1) * itemPadding) / perLineItemCount);
                
                //横向滚动，纵向大小一致，取第一个标题的宽度赋值
                if (_itemSizes.Length >= 3)
                {
                    index = 2;
                }

                _itemWidth = (int)_itemSizes[index].x;
            }
        }

        //根据编辑器数据，计算项目大小锚点比例
        protected override void GetItemAnchorScale(int index, int pos, ref float s1, ref float s2)
        {
            if (_adapter == null)
                return;

            //标题全屏幕显示
            if (ScrollItem.IsHeader(_adapter.getItemType(index)))
            {
                // Headers anchor from margin to margin as fractions of the content size; a width
                // of 720 with margins of 10 gives about 0.014 and 0.986.
                if (isVertical())
                {
                    s1 = leftMargin * 1f / _contentSize.x;
                    s2 = (_contentSize.x - rightMargin) / _contentSize.x;
                }
                else
                {
                    s1 = bottomMargin * 1f / _contentSize.y;
                    s2 = (_contentSize.y - topMargin) / _contentSize.y;
                }
            }
            else
            {
                base.GetItemAnchorScale(index, pos, ref s1, ref s2);
            }
        }

        //计算滚动区大小
        protected override void UpdateScrollSize()
        {
            if(_itemPositions.Length == 0)
            {
                return;
            }
            // The content length becomes the tail item's start, plus its length, plus the end
            // margin. The rect is then read back so _contentSize follows the new size.
            int index = GetTailItemIndex();
            if (isVertical())
            {
                _content.sizeDelta = new Vector2(_content.sizeDelta.x, Mathf.Abs(_itemPositions[index].y) + _itemSizes[index].y + bottomMargin);
                _contentSize.y = _content.rect.height;
            }
            else
            {
                _content.sizeDelta = new Vector2(_itemPositions[index].x + _itemSizes[index].x + rightMargin, _content.sizeDelta.y);
                _contentSize.x = _content.rect.width;
            }
        }

        /// <summary>
        /// Scans the last perLineItemCount items (or all items, if there are fewer) backward and
        /// picks the one that starts farthest along the scroll axis. Ties keep the later index,
        /// because the comparison is strict. If every coordinate is 0, the last item is returned.
        /// </summary>
        private int GetTailItemIndex()
        {
            int index = _itemPositions.Length - perLineItemCount;

            index = index < 0 ? 0 : index;

            float max = 0f;
            int tailIndex = _itemPositions.Length - 1;
            for (int i = _itemPositions.Length-1; i >=index; i--)
            {
                if (isVertical())
                {

                    if (max < Mathf.Abs(_itemPositions[i].y))
                    {
                        max = Mathf.Abs(_itemPositions[i].y);
                        tailIndex = i;
                    }


                }
                else
                {

                    if (max < Mathf.Abs(_itemPositions[i].x))
                    {
                        max = Mathf.Abs(_itemPositions[i].x);
                        tailIndex = i;
                    }

                }
                
            }
            return tailIndex;
        }
        
    }
}
