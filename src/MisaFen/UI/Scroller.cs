/*
 * Keeps a fixed window of pooled items alive over a long list. An adapter supplies the item count,
 * sizes and data binding, and only the lines near the scroll position exist as objects. SetAdapter
 * runs Init once (pool, content anchors, ScrollRect listener) and then Refresh, which clears
 * items, measures item and content sizes, counts the live lines, sizes the content and shows line
 * zero. Every scroll change goes through OnValueChange, which turns the content offset into a
 * first line index; when that index changes, ShowItem recycles out-of-window items and creates the
 * missing ones. Items place themselves when their Index is set by calling back into
 * GetItemPosition, GetItemSize and GetItemAnchor, so sizes must be ready before items are created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MisaFen.UI
{
    /// <summary>
    /// Uses its own RectTransform as the viewport and positions _content inside it. It listens to a
    /// ScrollRect on the same GameObject when one is present.
    /// </summary>
    public class Scroller : MonoBehaviour
    {
        public enum Arrangement
        {
            Horizontal,
            Vertical,
        }

        //-------------------------------------------------------

        public Arrangement _direction = Arrangement.Horizontal;

        /// <summary>
        /// When true, Refresh rescales the adapter's first item size to fill the cross axis, and
        /// every item uses that one size with stretched anchors. When false, each item takes the
        /// adapter's size for its own index and keeps its anchors.
        /// </summary>
        public bool autoLayout = true;

        public delegate void Delegate();

        public RectTransform _content = null;
        /// <summary>
        /// Called last on every scroll change, after the visible items have been updated.
        /// </summary>
        public Delegate OnScrolling = null;
        /// <summary>
        /// Invoked at the start of OnClick, before the previous item is deselected.
        /// </summary>
        public Action<ScrollItem, int> SelectedItem = null;   //(item, index)
        /// <summary>
        /// Receives the result of IsScrollToEnd on every scroll change, not only when the end is
        /// reached.
        /// </summary>
        public Action<bool> OnScrollToEnd = null; //是否滚动到最后

        //-------------------------------------------------------

        protected ScrollItem _preSelectedItem = null;
        /// <summary>
        /// May refer to an object that has since gone back to the pool, so OnClick only calls
        /// OnSelected on it while it is active and enabled.
        /// </summary>
        protected ScrollItem _curSelectedItem = null;
        /// <summary>
        /// Live items in no particular order; every lookup by index scans this list.
        /// </summary>
        protected List<ScrollItem> _itemList = null;
        protected int _itemCount = 0;

        // adapter
        protected IScrollAdapter _adapter = null;
        protected ItemPool _itemPool = null;

        /// <summary>
        /// A line is a row in vertical mode and a column in horizontal mode. Item index i sits on
        /// line i / perLineItemCount.
        /// </summary>
        [Range(1, 20), Header("每行(垂直)或每列(水平)的Item个数")]
        public int perLineItemCount = 1;
        /// <summary>
        /// CalculateViewLines recomputes this as the visible lines plus two, so the default holds
        /// only until Refresh or a viewport resize.
        /// </summary>
        private int _viewLines = 6;//默认显示6行
        /// <summary>
        /// The same gap is used between lines and between items within a line. A negative value
        /// makes items overlap.
        /// </summary>
        [Range(-100, 100)] public int itemPadding = 5;
        [Range(0, 100)] public int leftMargin = 5;
        [Range(0, 100)] public int topMargin = 5;
        [Range(0, 100)] public int rightMargin = 5;
        [Range(0, 100)] public int bottomMargin = 5;
        /// <summary>
        /// Shared item size, -1 until InitItemSize reads it from the adapter in Refresh.
        /// </summary>
        protected int _itemWidth = -1;
        protected int _itemHeight = -1;
        /// <summary>
        /// Starts equal to the viewport size; UpdateScrollSize then replaces the main-axis length.
        /// </summary>
        protected Vector2 _contentSize = Vector2.zero;
        protected Vector2 _scrollViewSize = Vector2.zero;
        /// <summary>
        /// Remembered across recycling so that CreateItem can restore the highlight on a recreated
        /// item; -1 means nothing is selected.
        /// </summary>
        protected int _curSelectedItemIndex = -1;

        /// <summary>
        /// First line currently shown. Starting at -1 makes the first scroll event always differ
        /// from it.
        /// </summary>
        protected int _index = -1;
        private bool _isInit = false;
        private RectTransform _rectTransform;

        //-------------------------------------------------------
        void Awake()
        {
            _rectTransform = this.gameObject.GetComponent<RectTransform>();
        }

        void Start()
        {
            Init();
        }

        void FixedUpdate()
        {
            // Polls the viewport size on every fixed step. A change of more than one unit updates
            // the cached size and the live line count, but items already shown are not moved.
            if (Mathf.Abs(_scrollViewSize.x - _rectTransform.rect.width) > 1f ||
                   Mathf.Abs(_scrollViewSize.y - _rectTransform.rect.height) > 1f)
            {
                _scrollViewSize.x = _rectTransform.rect.width;
                _scrollViewSize.y = _rectTransform.rect.height;

                CalculateViewLines();
            }
        }

        private void Init()
        {
            // Runs only once, and only while active with an adapter. If SetAdapter is called while
            // the object is inactive, both Init and Refresh return early; Start later initializes,
            // but no Refresh follows, so the list stays empty until Refresh is called again.
            if (_isInit) return;
            if (!isActiveAndEnabled) return;
            if (_adapter == null) return;

            _itemList = new List<ScrollItem>();
            _itemPool = new ItemPool(_adapter, _content);

            InitContentLayout();

            InitScrollViewEvent();

            _isInit = true;
        }

        private void InitScrollViewEvent()
        {
            ScrollRect scrollRect = GetComponent<ScrollRect>();
            if (null != scrollRect)
            {
                scrollRect.onValueChanged.AddListener(OnValueChange);
            }
        }

        private void InitContentLayout()
        {
            if (null == _content) return;

            // Horizontal mode pins the content's left edge and stretches it over the full height;
            // vertical mode pins the top edge and stretches it over the full width. Both use a
            // top-left pivot, and the zeroed cross-axis offsets make the content exactly as tall
            // or wide as the viewport. The main-axis length is left for UpdateScrollSize.
            _content.anchoredPosition = new Vector2(0, 0);

            switch (_direction)
            {
                case Arrangement.Horizontal:
                    _content.anchorMin = Vector2.zero;
                    _content.anchorMax = Vector2.up;
                    _content.pivot = Vector2.up;
                    _content.offsetMax = new Vector2(_content.offsetMax.x, 0);
                    _content.offsetMin = new Vector2(_content.offsetMin.x, 0);
                    break;
                case Arrangement.Vertical:
                    _content.anchorMin = Vector2.up;
                    _content.anchorMax = new Vector2(1, 1);
                    _content.pivot = Vector2.up;
                    _content.offsetMax = new Vector2(0, _content.offsetMax.y);
                    _content.offsetMin = new Vector2(0, _content.offsetMin.y);
                    break;
            }
        }

        /// <summary>
        /// Clicking the already selected item sets both references to it, so it receives
        /// OnSelected(false) and then OnSelected(true). The selected index is only recorded when
        /// the item is active and enabled.
        /// </summary>
        public void OnClick(ScrollItem item)
        {
            if (null == item) return;

            if (null != SelectedItem)
            {
                SelectedItem.Invoke(item, item.Index);
            }

            _preSelectedItem = _curSelectedItem;

            _curSelectedItem = item;
            if (null != _preSelectedItem && _preSelectedItem.isActiveAndEnabled)
            {
                _preSelectedItem.OnSelected(false);
            }
            if (null != _curSelectedItem && _curSelectedItem.isActiveAndEnabled)
            {
                _curSelectedItemIndex = item.Index; //选中状态
                _curSelectedItem.OnSelected(true);
            }
        }

        /// <summary>
        /// If the item for this index is live, the list scrolls only when the item starts past the
        /// far edge of the view minus one item size; the item is then selected. Example, vertical:
        /// content y 0, view 600, item height 100; an item at y -550 gives 550 &gt; 500, so MoveTo
        /// runs. If the item is not live, MoveTo rebuilds the window and the second loop selects
        /// it. Nothing is selected when the index is out of range.
        /// </summary>
        public void SetSelected(int index)
        {
            foreach (var item in _itemList)
            {
                if (item.Index == index)
                {
                    if (isVertical())
                    {
                        if (Mathf.Abs(_content.localPosition.y) + _scrollViewSize.y - _itemHeight < Mathf.Abs(item.transform.localPosition.y))
                        {
                            MoveTo(index);
                        }
                    }
                    else
                    {
                        if (Mathf.Abs(_content.localPosition.x) + _scrollViewSize.x - _itemWidth < Mathf.Abs(item.transform.localPosition.x))
                        {
                            MoveTo(index);
                        }
                    }
                    OnClick(item);
                    return;
                }
            }
            MoveTo(index);
            foreach (var item in _itemList)
            {
                if (item.Index == index)
                {
                    OnClick(item);
                    return;
                }
            }
        }

        /// <summary>
        /// The pos argument is ignored and the content position is read instead, which lets the
        /// Move methods pass Vector2.zero.
        /// </summary>
        public void OnValueChange(Vector2 pos)
        {
            if (_adapter == null || _itemList == null) return;

            int index = GetScrollPosIndex();
            if (_index != index && index > -1)
            {
                _index = index;
                ShowItem(index);
            }

            if (null != OnScrollToEnd)
            {
                OnScrollToEnd.Invoke(IsScrollToEnd());
            }

            if (OnScrolling != null)
                OnScrolling();
        }

        /// <summary>
        /// True when the offset is within one unit of the largest scroll distance. Example: content
        /// 1000 tall and view 600 count y &gt;= 399 as the end.
        /// </summary>
        protected bool IsScrollToEnd()
        {
            if (isVertical())
            {
                if (Mathf.Abs(_content.localPosition.y) >= Mathf.Abs(_contentSize.y - _scrollViewSize.y) - 1)
                {
                    return true;
                }
            }
            else
            {
                if (Mathf.Abs(_content.localPosition.x) >= Mathf.Abs(_contentSize.x - _scrollViewSize.x) - 1)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Keeps indices in [index*perLineItemCount, (index+_viewLines)*perLineItemCount). Example:
        /// perLineItemCount 2, _viewLines 8 and index 3 keep items 6 to 21.
        /// </summary>
        protected virtual void ShowItem(int index)
        {
            if (null == _itemList) return;

            _index = index;
            int i = 0, len = 0;

            //回收Item
            for (i = _itemList.Count; i > 0; i--)
            {
                ScrollItem item = _itemList[i - 1];
                if (item.Index < (index) * perLineItemCount
                    || item.Index >= (index + _viewLines) * perLineItemCount)
                {
                    _itemList.Remove(item);
                    _itemPool.RecycleItem(item);
                }
            }

            for (i = _index * perLineItemCount, len = (_index + _viewLines) * perLineItemCount; i < len; i++)
            {
                if (i < 0) continue;
                // Skips indices at or past the item count, so the last window can hold fewer items
                // than lines allow.
                if (i > _itemCount - 1) continue;

                var isCreate = false;
                foreach (var item in _itemList)
                {
                    if (item.Index == i)
                    {
                        isCreate = true;
                        break;
                    }
                }

                if (isCreate) continue;

                CreateItem(i);
            }
        }



        /// <summary>
        /// The order matters. The item size must be known before CalculateViewLines and the
        /// positions, the content size must be known before UpdateScrollSize, and ShowItem comes
        /// last because setting an item's Index reads all of these.
        /// </summary>
        public void Refresh()
        {
            if (!_isInit) return;
            if (_adapter == null) return;

            Reset();

            // Resets both axes to the viewport size; CalculateItemSize divides the cross-axis
            // value among the items of a line.
            InitContentSize();

            _itemCount = _adapter.getItemCount();

            InitItemSize();

            if (autoLayout)
            {
                CalculateItemSize();
            }            

            CalculateViewLines();

            CalculateItemPosition();

            UpdateScrollSize();

            _index = 0;
            ShowItem(_index);
        }

        /// <summary>
        /// Stops any scroll inertia, returns every item to the pool, puts the content back at the
        /// origin and clears the selection.
        /// </summary>
        private void Reset()
        {
            ScrollRect scrollRect = base.gameObject.GetComponent<ScrollRect>();
            if (null != scrollRect)
            {
                scrollRect.StopMovement();
            }
            ClearItems();

            _content.localPosition = Vector3.zero;
            _curSelectedItemIndex = -1;
        }

        private void ClearItems()
        {
            foreach (ScrollItem item in _itemList)
            {
                _itemPool.RecycleItem(item);
            }
            _itemList.Clear();
        }

        /// <summary>
        /// Empty hook for subclasses; Refresh calls it after the sizes and line count are known.
        /// </summary>
        protected virtual void CalculateItemPosition()
        {
            
        }
        
        /// <summary>
        /// Scroller must be set before Index, because the Index setter calls back into the scroller
        /// for position, size and anchors. After the adapter binds the data, the highlight is
        /// restored by comparing the index with _curSelectedItemIndex, and that item becomes the
        /// current selection again.
        /// </summary>
        protected void CreateItem(int index)
        {
            if (null == _adapter) return;

            ScrollItem item = _itemPool.GetItem(index);
            item.Scroller = this;
            item.Index = index;//设置了Index即设置了方位
            if (null != _adapter)
                _adapter.onBindItem(item, index);
            _itemList.Add(item);

            item.OnSelected(_curSelectedItemIndex == index ? true : false);
            if (_curSelectedItemIndex == index)
            {
                _curSelectedItem = item;
            }
        }


        public bool isVertical()
        {
            return _direction == Arrangement.Vertical;
        }

        /// <summary>
        /// Returns the first line at least partly in view. Horizontal content moves left, so its x
        /// becomes negative; vertical content moves up, so its y becomes positive. Example,
        /// vertical: y 430, topMargin 5, item height 100 and padding 5 give floor(425/105) = 4.
        /// Offsets inside the margin clamp to 0.
        /// </summary>
        protected virtual int GetScrollPosIndex()
        {
            int index = 0;
            switch (_direction)
            {
                case Arrangement.Horizontal:
                    if (_content.anchoredPosition.x > 0)
                    {
                        return 0;
                    }
                    else
                    {
                        index = Mathf.FloorToInt((Mathf.Abs(_content.anchoredPosition.x) - leftMargin) / (_itemWidth + itemPadding));
                        return index < 0 ? 0 : index;
                    }
                case Arrangement.Vertical:
                    if (_content.anchoredPosition.y < 0)
                    {
                        return 0;
                    }
                    else
                    {
                        index = Mathf.FloorToInt((_content.anchoredPosition.y - topMargin) / (_itemHeight + itemPadding));
                        return index < 0 ? 0 : index;
                    }
            }
            return 0;
        }

        /// <summary>
        /// Gives the item's top-left corner relative to the content's top-left pivot, with y
        /// negative downward. Vertical mode fills each row left to right; horizontal mode fills
        /// each column top to bottom. Example, vertical: perLineItemCount 3, item 100x80, padding 5
        /// and margins 5 put index 4 at (110, -90).
        /// </summary>
        public virtual Vector3 GetItemPosition(int index)
        {
            switch (_direction)
            {
                case Arrangement.Horizontal:
                    return new Vector3((_itemWidth + itemPadding) * (index / perLineItemCount) + leftMargin,
                                       -(_itemHeight + itemPadding) * (index % perLineItemCount) - topMargin, 0);
                case Arrangement.Vertical:
                    return new Vector3((_itemWidth + itemPadding) * (index % perLineItemCount) + leftMargin,
                                       -(_itemHeight + itemPadding) * (index / perLineItemCount) - topMargin, 0);
            }
            return Vector3.zero;
        }


        /// <summary>
        /// With autoLayout false, only the size follows the adapter; GetItemPosition still spaces
        /// items by the shared size from item 0.
        /// </summary>
        public virtual Vector2 GetItemSize(int index)
        {
            if (null == _adapter) return Vector2.zero;

            if (autoLayout)
            {
                return new Vector2(_itemWidth, _itemHeight);
            }
            else
            {
                return _adapter.getItemSize(index);
            }
        }

        /// <summary>
        /// 根据ID获取显示排序位置  一般情况左至右 
        /// 或者有些求特殊排序 eg  1 2 3  4 5 6 变成 1  4  2  5  3  6
        /// </summary>
        /// <param name="index">ID</param>
        /// <returns>position</returns>
        public virtual int GetItemPosIndex(int index)
        {
            // The result is the slot that GetItemAnchor receives, so an override changes which
            // cross-axis band an item stretches over.
            return index % perLineItemCount;
        }

        /// <summary>
        /// With autoLayout, the item is anchored to a band of the cross axis so that it stretches
        /// with the content. The method returns false otherwise, and the item's anchors stay as
        /// they were.
        /// </summary>
        public virtual bool GetItemAnchor(int index, int pos, ref Vector2 anchorMin, ref Vector2 anchorMax, ref bool isVertical)
        {
            isVertical = Arrangement.Vertical == _direction ? true : false;
            if (autoLayout)
            {
                switch (_direction)
                {
                    case Arrangement.Horizontal:
                        {
                            // Anchor fractions count up from the bottom while slot 0 is the top.
                            // Example: with perLineItemCount 3, slot 0 becomes band 2.
                            pos = perLineItemCount - pos - 1;
                            float s1 = 0, s2 = 0;
                            GetItemAnchorScale(index, pos, ref s1, ref s2);
                            anchorMin.x = 0;
                            anchorMin.y = s1;
                            anchorMax.x = 0;
                            anchorMax.y = s2;
                            break;
                        }
                    case Arrangement.Vertical:
                        {
                            float s1 = 0, s2 = 0;
                            GetItemAnchorScale(index, pos, ref s1, ref s2);
                            anchorMin.x = s1;
                            anchorMin.y = 1;
                            anchorMax.x = s2;
                            anchorMax.y = 1;
                            break;
                        }
                }
                return true;
            }
            else
            {
                return false;
            }
        }



        public int ItemCount
        {
            get { return _itemCount; }
        }

        public void SetAdapter(IScrollAdapter adapter)
        {
            // A null adapter is ignored, and the previous adapter and items stay.
            if (adapter == null) return;
            _adapter = adapter;  
            Init();
            Refresh();          
        }


        private void InitContentSize()
        {
            if (null == _rectTransform) return;
            _scrollViewSize = new Vector2(_rectTransform.rect.width, _rectTransform.rect.height);
            _contentSize = new Vector2(_rectTransform.rect.width, _rectTransform.rect.height);
        }

        /// <summary>
        /// 计算一次显示几行
        /// </summary>
        private void CalculateViewLines()
        {
            if (isVertical())
            {
                // Padding is not included. Example: view height 600 and item height 100 give 8
                // live lines.
                _viewLines = Mathf.RoundToInt(_scrollViewSize.y / _itemHeight + 2);
            }
            else
            {
                _viewLines = Mathf.RoundToInt(_scrollViewSize.x / _itemWidth + 2);
            }
        }

        public Vector2 GetContentSize()
        {
            return _contentSize;
        }

        /// <summary>
        /// Vertical mode uses a positive y and horizontal mode a negative x. Nothing moves when the
        /// content is shorter than the view. OnValueChange is called directly so that the items for
        /// the new window exist at once.
        /// </summary>
        public void MoveToLast()
        {
            Vector2 position = _content.localPosition;
            if (isVertical())  
            {
                if (_contentSize.y < _scrollViewSize.y) return;

                position.y = _contentSize.y - _scrollViewSize.y;
            }
            else
            {
                if (_contentSize.x < _scrollViewSize.x) return;

                position.x = -1f * (_contentSize.x - _scrollViewSize.x);
            }

            _content.localPosition = position;
            OnValueChange(Vector2.zero);
        }

        /// <summary>
        /// Puts the item's line at the top or left edge, or moves to the end when that would scroll
        /// past it. Example, vertical: content 1000, view 600 and an item at y -500 give 1000 - 500
        /// &lt; 600, so the list goes to the end at 400.
        /// </summary>
        public void MoveTo(int index)
        {
            if (index < 0 || index >= _itemCount)
            {
                return;
            }

            Vector2 pos = GetItemPosition(index);
            Vector2 position = _content.localPosition;
            if (isVertical())
            {
                if (_contentSize.y - Mathf.Abs(pos.y) < _scrollViewSize.y)
                {
                    MoveToLast();
                    return;
                }
                position.y = -pos.y;
            }
            else
            {
                if (_contentSize.x - Mathf.Abs(pos.x) < _scrollViewSize.x)
                {
                    MoveToLast();
                    return;
                }
                position.x = -pos.x;
            }

            _content.localPosition = position;
            OnValueChange(Vector2.zero);
        }

        /// <summary>
        /// Jumps to the end when less than half a viewport of content lies beyond the item's start.
        /// Otherwise the offset is set from the item position, the view size and the item size,
        /// then clamped at the start.
        /// </summary>
        public void MoveItemToMiddle(int index)
        {
            if (index < 0 || index >= _itemCount)
            {
                return;
            }

            Vector2 pos = GetItemPosition(index);
            Vector2 position = _content.localPosition;
            Vector2 size = GetItemSize(index);
            if (isVertical())
            {
                if (_contentSize.y - Mathf.Abs(pos.y) < _scrollViewSize.y / 2.0f)
                {
                    MoveToLast();
                    return;
                }
                position.y = -pos.y - _scrollViewSize.y / 2.0f + size.y / 2.0f;
                if (position.y < 0)
                {
                    position.y = 0;
                }
            }
            else
            {
                if (_contentSize.x - Mathf.Abs(pos.x) < _scrollViewSize.x / 2.0f)
                {
                    MoveToLast();
                    return;
                }
                // Example: an item at x 500 with width 100 in a 600-wide view gives -250, so the
                // item spans 250 to 350 and its centre lands at 300. Items near the start clamp to
                // 0.
                position.x = -pos.x + _scrollViewSize.x / 2.0f - size.x / 2.0f;
                if (position.x > 0)
                {
                    position.x = 0;
                }
            }

            _content.localPosition = position;
            OnValueChange(Vector2.zero);
        }

        /// <summary>
        /// Keeps the adapter's aspect ratio r = height/width while fitting perLineItemCount items
        /// across the cross axis. Example, vertical: content width 715, margins 5 and 5, padding 5,
        /// three items per line and an adapter size of 200x100 give a width of round(695/3) = 232
        /// and a height of 116.
        /// </summary>
        protected virtual void CalculateItemSize()
        {
            // Depends on InitItemSize having just set both values.
            float r = (_itemHeight * 1.0f) / _itemWidth;
            if (isVertical())
            {
                float s1 = 0, s2 = 0;

                _itemWidth = (int)Mathf.Round((_contentSize.x - leftMargin - rightMargin - ((perLineItemCount - 1) * itemPadding)) / perLineItemCount);
                GetItemAnchorScale(0, 0, ref s1, ref s2);
                _itemHeight = (int)Mathf.Round(_itemWidth * r);
            }
            else
            {
                float s1 = 0, s2 = 0;
                _itemHeight = (int)Mathf.Round((_contentSize.y - topMargin - bottomMargin - ((perLineItemCount - 1) * itemPadding)) / perLineItemCount);
                GetItemAnchorScale(0, 0, ref s1, ref s2);
                _itemWidth = (int)Mathf.Round(_itemHeight / r);
            }            
        }

        /// <summary>
        /// Item 0's size, truncated to whole units, sets the spacing for the whole list.
        /// </summary>
        protected virtual void InitItemSize()
        {
            if (null == _adapter) return;
            Vector2 size = _adapter.getItemSize(0);
            _itemWidth = (int)size.x;
            _itemHeight = (int)size.y;
        }

        /// <summary>
        /// Converts a slot into fractions of the cross-axis content size, measured from the bottom
        /// (horizontal) or the left (vertical). Example, vertical: width 715, leftMargin 5, item
        /// 232, padding 5 and slot 1 give s1 = 242/715 ≈ 0.338 and s2 = 474/715 ≈ 0.663.
        /// </summary>
        protected virtual void GetItemAnchorScale(int index, int pos, ref float s1, ref float s2)
        {
            switch (_direction)
            {
                case Arrangement.Horizontal:
                    float height = _contentSize.y;
                    s1 = (bottomMargin + pos * (_itemHeight + itemPadding)) / height;
                    s2 = (bottomMargin + pos * (_itemHeight + itemPadding) + _itemHeight) / height;
                    break;
                case Arrangement.Vertical:
                    float width = _contentSize.x;
                    s1 = (leftMargin + pos * (_itemWidth + itemPadding)) / width;
                    s2 = (leftMargin + pos * (_itemWidth + itemPadding) + _itemWidth) / width;
                    break;
            }
        }

        /// <summary>
        /// Main-axis length = lines × item size + gaps between lines + both margins. Because the
        /// content's anchors do not stretch on that axis, the rect size read back equals this
        /// sizeDelta. Example, vertical: 10 items at 3 per line make 4 lines; item height 116,
        /// padding 5 and margins 5 + 5 give 489.
        /// </summary>
        protected virtual void UpdateScrollSize()
        {
            int lineCount = GetLineCount();
            int rlw = leftMargin + rightMargin;
            int rlh = topMargin + bottomMargin;

            switch (_direction)
            {
                case Arrangement.Horizontal:
                    _content.sizeDelta = new Vector2(_itemWidth * lineCount + itemPadding * (lineCount - 1) + rlw,
                        _content.sizeDelta.y);
                    _contentSize.x = _content.rect.width;
                    break;
                case Arrangement.Vertical:
                    _content.sizeDelta = new Vector2(_content.sizeDelta.x, (_itemHeight * lineCount + itemPadding * (lineCount - 1) + rlh));
                    _contentSize.y = _content.rect.height;
                    break;
            }
        }
        protected int GetLineCount()
        {
            // Rounds up so that a partly filled line still counts: 10 items at 3 per line give 4.
            return Mathf.CeilToInt((float)_itemCount / perLineItemCount);
        }

        private void setContentOffset(Vector3 position)
        {
            _content.localPosition = position;
        }

        /// <summary>
        /// Acts only in horizontal mode. It finds the column under the viewport's right edge and
        /// shifts the content so that column's right edge, padding included, meets the view's right
        /// edge. Example: x -130, view 600, leftMargin 5, item 100 and padding 5 give column
        /// 725/105 = 6 and a distance of 7 × 105 - 600 + 5 = 140, so x becomes -140.
        /// </summary>
        public void FixPosition()
        {
            switch (_direction)
            {
                case Arrangement.Horizontal:
                    RectTransform rectTransform = this.gameObject.GetComponent<RectTransform>();
                    int index = (int)(-_content.localPosition.x + rectTransform.rect.width - leftMargin) / (_itemWidth + itemPadding);
                    float distance = 0;


                    if (itemPadding >= 0)
                    {
                        distance = (index + 1) * (_itemWidth + itemPadding) - rectTransform.rect.width + leftMargin;
                    }
                    else
                    {
                        distance = leftMargin + (index * _itemWidth) +
                             (index - 1) * itemPadding - rectTransform.rect.width;
                    }

                    _content.localPosition = new Vector2(-distance, _content.localPosition.y);
                    break;
                case Arrangement.Vertical:
                    break;
            }
        }
    }
}
