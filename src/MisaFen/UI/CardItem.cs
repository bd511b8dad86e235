/*
 * Base component for one card in a CardScroller. The scroller assigns its data index, owner and
 * offset when it places the card, then moves, scales and orders it through UpdateScrollViewItems.
 * Subclasses fill InitData and the hooks, and style the selected state.
 */
using UnityEngine;

namespace MisaFen.UI
{
/// <summary>
    /// Card控件的Item
    /// </summary>
    public abstract class CardItem : MonoBehaviour
    {
        /// <summary>
        /// 数据索引
        /// </summary>
        private int mIndex;
        public int Index
        {
            get { return this.mIndex; }
            set { this.mIndex = value; }
        }
        /// <summary>
        /// 所属Scroller
        /// </summary>
        protected CardScroller mScroller;
        public CardScroller Scroller
        {
            set { this.mScroller = value; }
        }
        private RectTransform mRt;

        public abstract void InitData<T>(T data);

        public object mData;            // 数据源

        private float dCurveCenterOffset; //当前Item的偏移量
        /// <summary>
        /// The card's fixed position on the scroller's value axis, taken from its unwrapped index.
        /// The scroller compares it with the current value to place the card and decide whether it
        /// stays visible.
        /// </summary>
        public float CenterOffSet
        {
            get { return this.dCurveCenterOffset; }
            set { this.dCurveCenterOffset = value; }
        }

        void Awake()
        {
            OnAwake();
        }

        void Start()
        {
            OnStart();
        }

        //设置Item的大小
        public void SetSize(Vector2 cardSize)
        {
            if(this.mRt == null)
                this.mRt = this.GetComponent<RectTransform>();
            this.mRt.sizeDelta = cardSize;
        }

        //本Item的初始化信息，用于底层
        public void UpdateScrollViewItems(float xValue, float yValue, float scaleValue, int depthValue)
        {
            // z stays 1 for both position and scale. The sibling index sets draw order, so higher
            // depth draws on top.
            Vector3 temp = Vector3.one;
            Vector3 tempScale = Vector3.one;
            temp.x = xValue;
            temp.y = yValue;
            this.transform.localPosition = temp;

            tempScale.x = tempScale.y = scaleValue;
            this.transform.localScale = tempScale;

            this.transform.SetSiblingIndex(depthValue);
        }

        protected virtual void OnClickItem()
        {
            // A click during a drag is ignored; otherwise the scroller tweens until this card is
            // centred.
            if (mScroller.IsOnDraging())
                return;
            mScroller.MoveTo(this);
        }
        protected virtual void OnStart(){}
        protected virtual void OnAwake() {}
        public virtual void OnSelected()
        {
            SetSelectedState(true);
        }

        public virtual void SetSelectedState(bool selected){}

    }
}
