/*
 * Lays out a looping carousel of cards along a single value axis. Each card has a fixed offset and
 * the view has a current value, and three animation curves turn their difference into x position,
 * scale and draw order. Drags move the value directly, and on release Update tweens it to a whole
 * step of mInterval; buttons and card clicks tween by whole steps as well. ShowItem keeps only the
 * cards inside the visible window, recycling the others through CardPool, creating new ones
 * through the adapter and wrapping virtual indices onto the data count. SetAdapter has to run
 * first, since it sizes the cards and builds the first window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Linq;

namespace MisaFen.UI
{
    public class CardScroller : MonoBehaviour, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// 将卡片滚动到指定位置的对齐模式
        /// </summary>
        public enum Alignment
        {
            TopCenter,
            Center,
            BottomCenter,
        }

        /// <summary>
        /// The m item align.
        /// </summary>
        public Alignment mAlign = Alignment.Center;

        //曲线
        public AnimationCurve mScaleCurve = new AnimationCurve(new Keyframe(0.0f, 0.5f), new Keyframe(0.5f, 1.0f));
        /// <summary>
        /// InitCurve sets the position curve to Loop, so parameters past 1 wrap round the view. The
        /// scale and depth curves use PingPong, so with keys on 0..0.5 they peak at 0.5 and fall
        /// off symmetrically on both sides.
        /// </summary>
        public AnimationCurve mPosCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 1.0f));
        public AnimationCurve mDepthCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(0.5f, 1.0f));

        // 可见item的数目
        public int mShowItemCount = 5;

        /// <summary>
        /// 选中的Item的数据索引
        /// </summary>
        [Range(0.0f, 10.0f)] 
        [Tooltip("当前选中的Item索引")]
        public int mCurSelectedIndex = 2;

        //当前显示的item中间的index
        private int mCurCenterItemIndex = -1;
        //本身布局的中点的index
        private int mOriginShowIndex = 2;

        /// <summary>
        /// 动画播放的时间
        /// </summary>
        public float mAnimationDuration = 0.2f;

        /// <summary>
        /// 拖拽系数
        /// </summary>
        [Range(0.0f, 1f)]
        public float mDragFactor = 0.1f;

        /// <summary>
        /// Raised with the wrapped data index of the newly selected card. It fires only while
        /// mOnEnableCallBack is set, which a drag or MoveTo(float) does and ScrollTo undoes.
        /// </summary>
        public System.Action<long> OnItemSelectChange;
        public System.Action<int> OnClickItem;
        /// <summary>
        /// 当前动画播放的时间
        /// </summary>
        private float mCurrentDuration;
        /// <summary>
        /// While true, Update advances the tween and ChangeItem leaves the selection alone.
        /// </summary>
        private bool mEnableTween;          //是否开始动画插值
        private float mTweenStartValue;     //插值起始值
        /// <summary>
        /// The cards styled as selected now and before, so OnTweenOver can unstyle the previous
        /// one.
        /// </summary>
        private CardItem mCurSelectedItem;
        private CardItem mPreSelectedItem;

        //偏移量间隔
        private float mInterval = 0.1f;
        //滚动区域大小
        private Vector2 mViewSize = Vector2.zero;
        //卡片大小
        private Vector2 mCardSize = Vector2.zero;
        //本身布局的中心点位置
        private float mOriginValue = 0.5f;

        /// <summary>
        /// 目标位置.
        /// 所有物体会向这个地方为起点进行偏移
        /// </summary>
        private float mTargetValue = 0.5f;

        /// <summary>
        /// The curve center.
        /// 曲线的顶点在视图中心位置，可以先不考虑
        /// </summary>
        private float mCurveCenter = 0.5f;

        //是否可以改变Item
        private bool mCanChangeItem = true;

        //Adapter数据源
        private ICardScrollAdapter mAdapter;

        //缓冲池
        private CardPool mCardPool;
        private List<CardItem> mItems = new List<CardItem>();
        private bool mOnDraging = false;
        private bool mOnEnableCallBack = false;
        void Start()
        {

        }

        void Update()
        {
            if (mEnableTween)
                TweenViewToTarget();
        }

        //Scroller的位置的插值
        private void TweenViewToTarget()
        {
            mCurrentDuration += Time.deltaTime;
            // Linear interpolation from mTweenStartValue over mAnimationDuration seconds; with 0.2
            // s, 0.1 s elapsed puts the view halfway. When the time is up, the final snap clears
            // mEnableTween first, which lets ChangeItem update the selection, and mCanChangeItem
            // reopens the buttons.
            if (mAnimationDuration > mCurrentDuration)
            {
                float tweenValue = mCurrentDuration / mAnimationDuration;
                float runValue = Mathf.Lerp(mTweenStartValue, mTargetValue, tweenValue);

                ShowItem(runValue);
                UpdateScrollView(runValue);
            }
            else
            {
                mCanChangeItem = true;
                LerpTweenToTarget(mTargetValue);
            }
        }

        //设置曲线循环模式
        private void InitCurve()
        {
            mScaleCurve.postWrapMode = WrapMode.PingPong;
            mScaleCurve.preWrapMode = WrapMode.PingPong;

            mPosCurve.postWrapMode = WrapMode.Loop;
            mPosCurve.preWrapMode = WrapMode.Loop;

            mDepthCurve.postWrapMode = WrapMode.PingPong;
            mDepthCurve.preWrapMode = WrapMode.PingPong;
        }

        /// <summary>
        /// 设置数据适配器
        /// </summary>
        /// <param name="adapter"></param>
        public void SetAdapter(ICardScrollAdapter adapter)
        {
            mAdapter = adapter;
            if (mAdapter == null)
                return;
            Init();
        }

        //初始化
        private void Init()
        {
            if (mAdapter == null)
                return;
            InitCurve();

            //滚动区域大小
            var rt = GetComponent<RectTransform>();
            mViewSize = new Vector2(rt.rect.width, rt.rect.height);
            //卡片的大小
            mCardSize = GetCardSize(mViewSize);

            //数据大小
            var itemCount = mAdapter.GetItemCount();
            // With fewer data items than visible slots, the window shrinks to the data count. An
            // out-of-range selection falls back to 0.
            if (mShowItemCount > itemCount)
                mShowItemCount = itemCount;
            if (mCurSelectedIndex >= itemCount)
                mCurSelectedIndex = 0;

            mCardPool = new CardPool(mAdapter, transform);
            // The starting selection becomes the card at offset 0, and all offsets are counted in
            // steps from it.
            mOriginShowIndex = mCurSelectedIndex;
            // One step of value per visible slot, rounded to four decimals: 5 slots give 0.2, 3
            // give 0.3333.
            mInterval = (Mathf.RoundToInt((1f / mShowItemCount) * 10000f)) * 0.0001f;

            mTargetValue = 0f;
            mOriginValue = mTargetValue;
            mTweenStartValue = mTargetValue;
            // Starting at value 0 with no tween builds the first window around the selected card
            // and lays it out.
            LerpTweenToTarget(mTargetValue);


        }

        /// <summary>
        /// Gets the size of the card.
        /// </summary>
        /// <returns>The card size.</returns>
        /// <param name="parentSize">Parent size.</param>
        public Vector2 GetCardSize(Vector2 parentSize)
        {
            // Shrinks the adapter's size to fit the view height or, failing that, the width,
            // keeping the aspect ratio. For example, 400x220 in an 800x200 view becomes about
            // 363.6x200; a card that already fits is unchanged.
            Vector2 orignalSize = mAdapter.GetItemSize();

            float ratio = orignalSize.x / orignalSize.y;
            if (parentSize.y < orignalSize.y)
            {
                orignalSize.y = parentSize.y;
                orignalSize.x = orignalSize.y * ratio;
            }
            else if (parentSize.x < orignalSize.x)
            {
                orignalSize.x = parentSize.x;
                orignalSize.y = orignalSize.x / ratio;
            }
            return orignalSize;
        }

        //得到中间Item的index的位置
        private int GetCenterIndex()
        {
            // Middle slot of the window, taking the left of the two middles when the count is
            // even: 5 gives 2, 4 gives 1.
            int index = mShowItemCount / 2;
            if (mShowItemCount % 2 == 0)
            {
                index = mShowItemCount / 2 - 1;
            }
            return index;
        }

        //显示当前的其他Item
        private void ShowItem(float targetValue)
        {
            //Item显示的修正
            var tempCenterIndex = mOriginShowIndex + Mathf.RoundToInt(targetValue / mInterval);
            // tempCenterIndex is the unwrapped index nearest the value; origin index 2, value 0.4
            // and step 0.2 give 4. Outside a drag, nothing is redone once that card is centred and
            // selected. During a drag, the window is rebuilt only when the centre card changes.
            if (!mOnDraging && tempCenterIndex == mCurCenterItemIndex && tempCenterIndex == mCurSelectedIndex)
                return;
            if (mOnDraging && tempCenterIndex == mCurCenterItemIndex)
                return;
            mCurCenterItemIndex = tempCenterIndex;

            //中间Card的左右节点的数量
            var mid = mShowItemCount / 2;
            // mid cards sit left of centre and rightCount right of it, with the extra card going
            // right when the count is even: 5 gives 2 and 2, 4 gives 1 and 2.
            if (mShowItemCount % 2 == 0)
                mid--;

            var rightCount = mShowItemCount - mid - 1;
            //允许的偏移值
            float supportOffset = mInterval / 2f;

            // 回收不在显示范围内的－不在卡片显示范围内的会被回收
            for (int i = mItems.Count - 1; i >= 0; --i)
            {
                // Walking backwards keeps the loop valid while cards are removed from mItems.
                var item = mItems[i];
                // A card is recycled once its offset lies more than half a step beyond the
                // outermost slot on either side of the value.
                if (item.CenterOffSet < targetValue - (mid * mInterval + supportOffset) ||
                        item.CenterOffSet > targetValue + (rightCount * mInterval + supportOffset))
                {
                    mItems.Remove(item);
                    if (mCardPool != null)
                        mCardPool.RecycleItem(item);
                }
            }

            //创建当前显示的Card
            for (int i = tempCenterIndex - mid; i <= tempCenterIndex + rightCount; ++i)
            {
                // A slot is skipped when a card with the same wrapped data index is already
                // present.
                bool isExist = false;
                foreach (var item in mItems)
                {
                    if (this.CalculateDataIndex(i) == item.Index)
                    {
                        isExist = true;
                        break;
                    }
                }
                if (isExist)
                    continue;
                CreateItem(i);
            }

            // 寻找中心item
            ChangeItem(tempCenterIndex);
        }

        private void ChangeItem(int newIndex)
        {
            //事实上如果正在缓动是无法更改显示的，但是如果在缓动过程中拖拽一次，则松手时还会触发插值至目标位置
            //所以出现：拖拽一次+滑动+拖拽，如果拖拽幅度大于0.3，则会出现抖动现象
            //解决：如果缓动中，不更改显示选中的Card
            if (mOnDraging || mEnableTween)
                return;
            // The null check lets the first call from Init through even though the index already
            // matches, so the initial card gets its selected styling.
            if (mCurSelectedIndex == newIndex && mPreSelectedItem != null)
                return;

            mCurSelectedIndex = newIndex;

            mPreSelectedItem = mCurSelectedItem;
            foreach (var item in mItems)
            {
                // Matching is by wrapped data index. If no visible card matches, mCurSelectedItem
                // keeps its previous card.
                if(item.Index == CalculateDataIndex(mCurSelectedIndex))
                {
                     mCurSelectedItem = item;
                }
            }

            OnTweenOver();
        }

        private void LerpTweenToTarget(float targetValue, bool needTween = false)
        {
            mEnableTween = needTween;
            if (!needTween)
            {
                // Without a tween, the view jumps to targetValue and mOriginValue moves in whole
                // steps, biased towards staying put. With step 0.2, a value 0.15 away gives
                // round(0.75 - 0.3) = 0, so the origin only moves once the value is more than 0.8
                // of a step away.
                float temp    = targetValue - mOriginValue;
                float tempValue = temp > 0 ? -0.3f : 0.3f;
                mOriginValue = mOriginValue + ( Mathf.RoundToInt(temp / mInterval  + tempValue)) * mInterval;
                ShowItem(targetValue);
                UpdateScrollView(targetValue);
            }
            else
            {
                // With a tween, only the endpoints and the clock are set here; Update then moves
                // the view, starting from the current mTargetValue.
                mTweenStartValue = mTargetValue;
                mTargetValue = targetValue;
                mCurrentDuration = 0;
            }


        }

        /// <summary>
        /// 滚动到某个卡片
        /// </summary>
        /// <param name="index"></param>
        public void ScrollTo(int index)
        {
            // Jumps straight to the card's offset with no tween and without raising
            // OnItemSelectChange. Indices outside the data count are ignored.
            mOnEnableCallBack = false;
            if(index < 0 || index >= this.mAdapter.GetItemCount())
                return;
            this.mTargetValue = this.GetOffset(index);
            LerpTweenToTarget(mTargetValue);
        }

        //获取偏移量
        private float GetOffset(int index)
        {
            // With origin index 2 and step 0.2, index 5 sits at 0.6 and index 0 at -0.4.
            return (index - mOriginShowIndex) * mInterval;
        }

        private int CalculateDataIndex(int index)
        {
            if (mAdapter == null)
                return -1;
            int realIndex = index;
            int totalCount = mAdapter.GetItemCount();
            // Wraps window indices onto the data: with 10 items, -3 gives (10 + -3 % 10) % 10 = 7,
            // and 12 gives 2.
            if (realIndex < 0)
            {
                realIndex = ((totalCount + realIndex % totalCount) % totalCount);
            }
            else if (realIndex >= totalCount)
            {
                realIndex = realIndex % totalCount;
            }
            return realIndex;
        }

        //创建某个位置的Card
        private void CreateItem(int index)
        {
            if (mAdapter == null)
                return;

            int targetIndex = CalculateDataIndex(index);

            CardItem card = mCardPool.GetItem(targetIndex);
            // The card stores the wrapped data index, but its offset comes from the unwrapped
            // index, so cards reached by wrapping keep laying out in order past the data range.
            card.Index = targetIndex;
            card.Scroller = this;
            card.CenterOffSet = GetOffset(index);
            
            //由于选中item有不同样式，需要区分
            if(index == mCurSelectedIndex)    
                card.SetSelectedState(true);
            else
                card.SetSelectedState(false);
            // Selected styling was chosen from the unwrapped index; binding goes through the
            // adapter with the data index.
            mAdapter.OnBindItem(card, targetIndex);

            card.SetSize(mCardSize);
            
            mItems.Add(card);
        }

        public void UpdateScrollView(float fValue)
        {
            for (int j = 0; j < mItems.Count; j++)
            {
                CardItem item = mItems[j];

                // Each card's curve parameter is 0.5 plus its offset minus the view value. The
                // card whose offset equals the value gets 0.5, which with the default curves means
                // x = 0.5 × width − width/2 = 0, scale 1 and the peak depth. With 5 slots, the
                // card one step right gets 0.7, which places it right of centre, and its scale and
                // depth read the PingPong curves at 0.3.
                float newX = GetXPosValue(-fValue, mCurveCenter + item.CenterOffSet);
                float newY = 0f;
                if (mAlign == Alignment.Center)
                {
                    newY = 0;
                }
                else if (mAlign == Alignment.TopCenter)
                {
                    // Top and bottom alignment put card centres on the view's top or bottom edge,
                    // half the view height from the middle.
                    newY = mViewSize.y / 2;
                }else if(mAlign == Alignment.BottomCenter)
                {
                    newY = -mViewSize.y / 2;
                }
                float newScale = GetScaleValue(-fValue, mCurveCenter + item.CenterOffSet);
                float depth = GetDepthValue(-fValue, mCurveCenter + item.CenterOffSet);
                // Depth in 0..1 is scaled by the slot count into a sibling index, so 5 slots turn
                // the peak 1.0 into 5.
                int newDepth = (int)(depth * mShowItemCount);

                item.UpdateScrollViewItems(newX, newY, newScale, newDepth);
            }
        }

        //缓动结束
        private void OnTweenOver()
        {
            //清除上一次的选中状态样式
            if(mPreSelectedItem != null)
                mPreSelectedItem.SetSelectedState(false);
                
            //设置结束选中状态样式
            if (mCurSelectedItem != null)
            {
                mCurSelectedItem.OnSelected();
                mCurSelectedItem.SetSelectedState(true);
                if (OnItemSelectChange != null && mOnEnableCallBack)
                {
                    OnItemSelectChange(CalculateDataIndex(mCurSelectedIndex));
                }
            }
        }
        //拖拽
        public void OnDrag(PointerEventData eventData)
        {
            mOnEnableCallBack = true;
            mOnDraging = true;
            if (Mathf.Abs(eventData.delta.x) > 0)
            {
                // Dragging moves the value directly: a 50-pixel move right with factor 0.1 lowers
                // it by 0.05. Passing no tween also stops any running one.
                mTargetValue += (-eventData.delta.x * mDragFactor) / 100.0f;
                LerpTweenToTarget(mTargetValue);
            }
        }
        //拖拽结束
        public void OnEndDrag(PointerEventData eventData)
        {
            mOnDraging = false;
            if (mAdapter == null)
                return;

            // On release the value snaps to a whole step, biased towards moving on. With step 0.2,
            // a drag of 0.05 past the origin gives round(0.25 + 0.3) = 1 and tweens one step,
            // while 0.03 gives round(0.45) = 0 and tweens back.
            float tempValue = mTargetValue - mOriginValue;
            float tempRevision = tempValue < 0 ? -0.3f : 0.3f;
            float corectValue = mOriginValue + (Mathf.RoundToInt(tempValue / mInterval + tempRevision)) * mInterval;
            LerpTweenToTarget(corectValue, true);
            // Buttons and MoveTo(float) stay blocked until the tween completes.
            mCanChangeItem = false;
        }

        //移动到某个Card
        public void MoveTo(CardItem item)
        {
            // Card clicks tween straight to the card's offset. Unlike MoveTo(float), this ignores
            // mCanChangeItem and leaves the callback flag as it is.
            LerpTweenToTarget(item.CenterOffSet, true);
        }

        public void MoveTo(float targetValue)
        {
            if (!mCanChangeItem)
                return;
            mCanChangeItem = false;
            mOnEnableCallBack = true;
            bool isRight = false;
            if (targetValue > mOriginValue)
            {
                isRight = true;
            }

            // The target is rounded to whole steps from the origin: origin 0, step 0.2 and target
            // 0.45 give round(2.25) = 2, a tween to 0.4.
            var deltaStep = Mathf.Abs(Mathf.RoundToInt((targetValue - mOriginValue) / mInterval));

            float realTargetValue = 0;
            if (isRight)
            {
                realTargetValue = mInterval * deltaStep;
            }
            else
            {
                realTargetValue = -mInterval * deltaStep;
            }

            LerpTweenToTarget(mOriginValue + realTargetValue, true);
        }

        //点击向左移动触发
        public void OnBtnRightClick()
        {
            if (!mCanChangeItem)
                return;
             // One step up in offset, which brings the next unwrapped index to the centre.
             MoveTo(mOriginValue + mInterval);

        }

        //点击向右移动触发
        public void OnBtnLeftClick()
        {
            if (!mCanChangeItem)
                return;
            // One step down in offset, which brings the previous unwrapped index to the centre.
            MoveTo(mOriginValue - mInterval);
        }

        public bool IsOnDraging()
        {
            return mOnDraging;
        }
        private float GetScaleValue(float sliderValue, float added)
        {
            float scale = mScaleCurve.Evaluate(sliderValue + added);
            return scale;
        }
        //获取值
        private float GetXPosValue(float sliderValue, float added)
        {
            // Curve value 0 maps to -width/2 and 1 to +width/2.
            float widthOffset = mPosCurve.Evaluate(sliderValue + added) * mViewSize.x - mViewSize.x / 2.0f;
            return widthOffset;
        }

        //获取值
        private float GetDepthValue(float sliderValue, float added)
        {
            float depthValue = mDepthCurve.Evaluate(sliderValue + added);
            return depthValue;
        }
    }
}
