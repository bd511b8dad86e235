/*
 * Base for every entry a Scroller creates. The scroller gives it a back reference and an Index,
 * and setting the Index positions, sizes and anchors the item by asking the scroller. Subclasses
 * supply initData and can extend OnClick and OnSelected. The selection flag is kept here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MisaFen.UI
{
    public abstract class ScrollItem : MonoBehaviour
    {
        public enum ItemType
        {
            Header,
            Header1,
            Header2,
            Item,
            Item1,
            Item2,
        };

        /// <summary>
        /// The three header variants count as headers in IsHeader.
        /// </summary>
        public ItemType itemType = ItemType.Item;
        protected Scroller _scroller = null;
        protected int _index = 0;  //从0开始计算
        protected int _posIndex = 0;
        /// <summary>
        /// -1 until InitSize first measures the item.
        /// </summary>
        protected int _width = -1;
        protected int _height = -1;
        protected System.Object mData = null;
        protected bool _isSelected = false;

        public abstract void initData<T>(T data);

        protected ScrollItem()
        {
        }

        void Start()
        {
            InitSize();
        }

        /// <summary>
        /// Measures the item once and lazily, rounding up (99.2 becomes 100). Width and Height call
        /// it, so they work even before Start.
        /// </summary>
        private void InitSize()
        {
            if (_width == -1 || _height == -1)
            {
                RectTransform rect = this.gameObject.GetComponent<RectTransform>();
                _width = Mathf.CeilToInt(rect.rect.width);
                _height = Mathf.CeilToInt(rect.rect.height);
            }
        }

        /// <summary>
        /// 返回Item Type
        /// </summary>
        public ItemType Type
        {
            get { return itemType; }
        }

        /// <summary>
        /// 返回Item宽度
        /// </summary>
        public int Width
        {
            get
            {
                InitSize();
                return _width;
            }
        }

        /// <summary>
        /// 返回Item高度
        /// </summary>
        public int Height
        {
            get
            {
                InitSize();
                return _height;
            }
        }

        /// <summary>
        /// 选中状态
        /// </summary>
        public bool IsSelected()
        {
            return _isSelected;
        }

        /// <summary>
        /// 获取或设置逻辑处理中的Item位置
        /// </summary>
        public int Index
        {
            get { return _index; }
            // Needs Scroller to be set first. Anchors are applied after sizeDelta because
            // SetAutoLayout zeroes the offsets on the stretched axis, which replaces that part of
            // the size.
            set
            {
                _index = value;
                //设置位置信息
                this.transform.localPosition = _scroller.GetItemPosition(_index);
                _posIndex = _scroller.GetItemPosIndex(value);
                RectTransform rt = this.transform.GetComponent<RectTransform>();
                rt.sizeDelta = _scroller.GetItemSize(_index);
                Vector2 anchorMax = rt.anchorMax;
                Vector2 anchorMin = rt.anchorMin;
                bool isVertical = false;
                if (_scroller.GetItemAnchor(_index, _posIndex, ref anchorMin, ref anchorMax, ref isVertical))
                {
                    SetAutoLayout(anchorMin, anchorMax, isVertical);
                }

                // Zero-pads to two digits, so 7 becomes Item07 and 12 stays Item12.
                this.gameObject.name = "Item" + (_index < 10 ? ("0" + _index) : _index.ToString());
            }
        }

        /// <summary>
        /// Zeroes the offsets on the axis where the anchors stretch, so the anchor fractions alone
        /// decide the item's extent there. In vertical mode that axis is x.
        /// </summary>
        public void SetAutoLayout(Vector2 anchorMin, Vector2 anchorMax, bool isVertical)
        {
            RectTransform rt = this.transform.GetComponent<RectTransform>();
            rt.anchorMin = anchorMin;
            rt.anchorMax = anchorMax;
            if (isVertical)
            {
                rt.offsetMax = new Vector2(0, rt.offsetMax.y);
                rt.offsetMin = new Vector2(0, rt.offsetMin.y);
            }
            else
            {
                rt.offsetMax = new Vector2(rt.offsetMax.x, 0);
                rt.offsetMin = new Vector2(rt.offsetMin.x, 0);
            }
        }
        /// <summary>
        /// 设置Item的父容器
        /// </summary>
        public Scroller Scroller
        {
            set { _scroller = value; }
        }

        public static bool IsHeader(ItemType itemType)
        {
            return itemType == ItemType.Header || itemType == ItemType.Header1 || itemType == ItemType.Header2;
        }


        //-------------------------------------------------------
        public virtual void OnClick()
        {
            // Forwards to the owning scroller, so it needs Scroller to be set.
            _scroller.OnClick(this);
        }

        public virtual void OnSelected(bool selected)
        {
            _isSelected = selected;
        }
    }
}
