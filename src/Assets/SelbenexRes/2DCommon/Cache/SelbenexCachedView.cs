/*
 * Base for recycled list views. It sets up a vertical-only ScrollRect, holds the layout settings
 * and row state that subclasses fill in, and adds pull-to-load handling for a header and footer.
 * ScrollRect value changes reach the subclass's OnCellScrolling only while the status is Normal.
 * Releasing a drag past the header or footer starts a state machine run from Update: the content
 * eases to a resting position, the caller's pull event runs, and after NotifyHeaderLoaded or
 * NotifyFooterLoaded scrolling is re-enabled. InitView must succeed before any layout call, since
 * it sets the content and viewport references.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Selbenex
{
    /// <summary>
    /// Status of the pull and snap state machine. SetStatusTo applies each change and Update
    /// advances the non-Normal states frame by frame.
    /// </summary>
    public enum ListViewStatus
    {
        Normal,

        //跳转到header
        HeaderLoadingTransition,

        //等待header的数据
        WaitHeaderLoading,

        //从header回到正常结果
        HeaderToNormalTransition,

        //跳转到footer
        FooterLoadingTransition,

        //等待footer数据
        WaitFooterLoading,

        //最后一个页面，从footer回到正常结果
        FooterToNormalTransition,

        //切换到最近的一个item
        ClampToItem
    }


    // 用来在list中循环用的View
    public abstract class SelbenexCachedView : SelbenexView, IEndDragHandler
    {
        #region Common func

        /// <summary>
        /// Gap added after every row in the layout sums; ResetContentTranformSize removes the gap
        /// after the last row.
        /// </summary>
        [Range(0, 1000)]
        public int mChildMargin = 0;

        /// <summary>
        /// Space above the first row; every position sum starts from it.
        /// </summary>
        [Range(0, 1000)]
        public int paddingTop = 0;

        /// <summary>
        /// paddingLeft and paddingRight narrow each row and shift its centre; paddingBottom only
        /// adds to the content height.
        /// </summary>
        [Range(0, 1000)]
        public int paddingLeft = 0;

        [Range(0, 1000)]
        public int paddingRight = 0;

        [Range(0, 1000)]
        public int paddingBottom = 0;

        //临时转换视图状态使用
        protected const float SCROLL_SPEED_Y = 16f;

        /// <summary>
        /// Assigned by InitView from the ScrollRect's content, replacing any value set before.
        /// </summary>
        [HideInInspector]
        public RectTransform mContentTransform;

        //头部的组件
        protected GameObject mHeader = null;
        protected RectTransform mHeaderRectTransform = null;
        protected SelbenexPullLoadingView mHeaderView;
        /// <summary>
        /// True from the start of a header pull until NotifyHeaderLoaded; Update waits on it in
        /// WaitHeaderLoading.
        /// </summary>
        protected bool mIsHeaderLoading = false;

        //底部的组件
        protected GameObject mFooter = null;
        protected RectTransform mFooterRectTransform = null;
        protected SelbenexPullLoadingView mFooterView;

        //内容的总高度(实际高度）
        protected float mContentSize;

        //显示区域高度
        protected float mViewportSize;

        //子级高度
        protected float mChildSize;

        //useful size
        protected float mUsefulSize;

        //可见的内容区域索引
        protected int mVisibleStartIndex = 0;
        /// <summary>
        /// The inclusive range of live row indices, which the subclass sets from the content's
        /// scroll position.
        /// </summary>
        protected int mVisibleEndIndex = 0;

        //滚动组件
        protected ScrollRect mScrollRect;
        protected RectTransform mViewportTranform;

        /// <summary>
        /// Changed only through SetStatusTo.
        /// </summary>
        protected ListViewStatus mListViewStatus = ListViewStatus.Normal;

        protected UnityAction mHeaderPullEvent;//下拉刷新事件
        protected UnityAction mFooterPullEvent;//上拉刷新事件

        /// <summary>
        /// mIsFooterLoading plays the same role for the footer. mHasNewData keeps the flag passed
        /// to NotifyFooterLoaded and is cleared on return to Normal.
        /// </summary>
        protected bool mIsFooterLoading = false;
        protected bool mHasNewData = false;

        //内容视图
        protected Dictionary<int, GameObject> mVisibleChildren = new Dictionary<int, GameObject>();

        /// <summary>
        /// Shared with the subclass, which keeps its index-keyed collections in step with it.
        /// </summary>
        protected List<object> mData;//data of the list

        //确定是否初始化了组件
        protected bool mIsInited = false;

        //上一次可见的内容区域索引
        protected int mLastVisibleStartIndex = -1;
        /// <summary>
        /// The last applied visible range; -1 means none has been applied yet, so the first
        /// comparison always differs.
        /// </summary>
        protected int mLastVisibleEndIndex = -1;

        public ScrollRect scrollRect
        {
            get
            {
                return mScrollRect;
            }
        }
        #endregion

        #region Scroll relevant code
        
        public abstract void SetItemSize(object data , float size);

        //更新视图
        public abstract void NotifyViewUpdate();

        //计算content的高度
        protected abstract float CalculateContentSize();

        //滚动时要执行的方法
        protected abstract void OnCellScrolling(Vector2 vec);

        protected abstract void OnCellCreateAtIndex(int index);

        protected abstract void OnDestroyView();
        #endregion
        #region Pull loading relevant code

        //是否显示了footer
        protected bool mShouldHideFooter = true;

        // Y position of content at top
        protected float TopY
        {
            // Content y at the top of the list; InitView sets the content's anchored position to
            // zero.
            get
            {
                return 0;
            }
        }

        protected float HeaderPosY
        {
            // Content y at which the header is fully pulled into view: minus the header height,
            // since pulling down lowers y below 0.
            get
            {
                return TopY - mHeaderRectTransform.rect.height;
            }
        }

        // Y position of content at bottom
        protected float BottomY
        {
            // Content y when the end of the content meets the viewport's bottom: content height
            // minus viewport height, so 1000 and 600 give 400.
            get
            {
                // when scroll to the bottom, the bottom of content is original bottom edge of viewport
                return mContentTransform.rect.height - mViewportSize;
            }
        }
        protected float FooterPosY
        {
            // One footer height beyond BottomY, where the footer is fully shown.
            get
            {
                return BottomY + mFooterRectTransform.rect.height;
            }
        }

        protected bool ShouldCallFooterPullEvent()
        {
            // A footer pull counts only when the content is dragged past FooterPosY and a footer
            // event is set.
            return mContentTransform.localPosition.y > FooterPosY && mFooterPullEvent != null;
        }

        protected bool HasFooter()
        {
            // An inactive header or footer disables its pull; SetFooterVisible deactivates the
            // footer when the content is shorter than the viewport.
            return mFooter != null && mFooter.activeSelf;
        }

        protected void SetFooterVisible()
        {
            // Example: content of 400 in a 600 viewport hides the footer, so a short list cannot
            // start a footer pull.
            mShouldHideFooter = mContentSize < mViewportSize;
            if (mFooter)
            {
                mFooter.SetActive(!mShouldHideFooter);
            }
        }
        
        /// <summary>
        /// Puts the footer under the content with the same top-centre anchors as the rows and at
        /// full content width. Its starting position is replaced by SetFooterPosition on the next
        /// layout pass.
        /// </summary>
        public void AddFooter(GameObject footer, UnityAction FooterEvent)
        {
            if (!mIsInited)
            {
                InitView();
            }
            mFooter = footer;
            mFooterPullEvent = FooterEvent;
            mFooterRectTransform = footer.GetComponent<RectTransform>();
            mFooterRectTransform.anchorMin = new Vector2(0.5f, 1);
            mFooterRectTransform.anchorMax = new Vector2(0.5f, 1);
            mFooterRectTransform.pivot = new Vector2(0.5f, 1);
            mFooterRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, mContentTransform.rect.width);
            mFooterRectTransform.localScale = Vector3.one;
            mFooterRectTransform.SetParent(mContentTransform, false);
            mFooterView = mFooter.GetComponent<SelbenexPullLoadingView>();
            mFooterRectTransform.anchoredPosition3D = new Vector3(-mContentTransform.rect.width, 88, 0);

            // A missing SelbenexPullLoadingView only logs an error; status changes are then not
            // passed on to the footer.
            if (mFooterView == null)
            {
                Debug.LogError("Your footer should add a component (SelbenexPullLoadingView)");
            }
        }
        /// <summary>
        /// 通知footer已经加载完成，此时根据hasNewData（是否为最后一页数据）来设置状态
        /// </summary>
        /// <param name="hasNewData">是否有新数据.</param>
        public void NotifyFooterLoaded(bool hasNewData)
        {
            // Ends the wait in WaitFooterLoading on the next Update. True returns straight to
            // Normal at the current position; false eases the content back to BottomY first.
            mIsFooterLoading = false;
            mHasNewData = hasNewData;
        }

        //根据content的高度，设置footer的位置
        protected void SetFooterPosition()
        {
            if (mFooter != null)
            {
                // The footer's top is placed the full content size below the content's top, past
                // the last row and paddingBottom.
                mFooterRectTransform.anchoredPosition3D = new Vector3(0, -CalculateContentSize(), 0);
            }
        }
        protected bool ShouldCallHeaderPullEvent()
        {
            // A negative y means the content is pulled down, and the pull counts once it passes
            // HeaderPosY and an event is set. Because of this check, WaitHeaderLoading can call
            // mHeaderPullEvent without a null test.
            return mContentTransform.localPosition.y < HeaderPosY && mHeaderPullEvent != null;
        }

        protected bool HasHeader()
        {
            return mHeader != null && mHeader.activeSelf;
        }

        public void AddHeader(GameObject header, UnityAction HeaderEvent)
        {
            if (!mIsInited)
            {
                InitView();
            }
            mHeader = header;
            mHeaderPullEvent = HeaderEvent;
            mHeaderRectTransform = header.GetComponent<RectTransform>();
            mHeaderRectTransform.SetParent(mContentTransform);
            mHeaderRectTransform.anchorMin = new Vector2(0.5f, 1);
            mHeaderRectTransform.anchorMax = new Vector2(0.5f, 1);
            mHeaderRectTransform.pivot = new Vector2(0.5f, 1);
            mHeaderRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, mContentTransform.rect.width);
            // Placed one header height above the content top, so it sits above the first row and
            // only shows while the content is pulled down.
            mHeaderRectTransform.anchoredPosition3D = new Vector3(0, mHeaderRectTransform.rect.height, 0);
            mHeaderView = mHeader.GetComponent<SelbenexPullLoadingView>();
            if (mHeaderView == null)
            {
                Debug.LogError("Your header should add a component (SelbenexPullLoadingView)");
            }
            mHeaderRectTransform.localScale = Vector3.one;
        }

        /// <summary>
        /// 通知header已经加载完成.
        /// </summary>
        public void NotifyHeaderLoaded()
        {
            // Lets Update leave WaitHeaderLoading on the next frame and ease the content back to
            // TopY.
            mIsHeaderLoading = false;
        }

        //根据content的高度，设置header的位置
        protected void SetHeaderPosition()
        {
            if (mHeader != null)
            {
                mHeaderRectTransform.anchoredPosition3D = new Vector3(0, mHeaderRectTransform.rect.height, 0);
            }
        }
        #endregion

        //用来初始化参数
        protected void InitView()
        {
            //set scroll rect
            mScrollRect = GetComponent<ScrollRect>();
            // Each missing part logs an error and returns before mIsInited is set, so callers that
            // check mIsInited will call InitView again.
            if (mScrollRect == null)
            {
                Debug.LogError(gameObject.name + " need a component(ScrollRect)");
                return;
            }
            // Scrolling is vertical only, since the layout math uses y alone.
            mScrollRect.horizontal = false;
            mScrollRect.vertical = true;

            //添加scrollerRect的事件监听
            mScrollRect.onValueChanged.AddListener(OnScroll);
            mViewportTranform = mScrollRect.viewport;
            if (mViewportTranform == null)
            {
                Debug.LogError(gameObject.name + " must set a Viewport to component (ScrollRect)");
                return;
            }
            mContentTransform = mScrollRect.content;
            if (mContentTransform == null)
            {
                Debug.LogError(gameObject.name + " must set a Content to component (ScrollRect)");
                return;
            }
            mContentTransform.anchoredPosition = Vector2.zero;
            // The viewport height is read here and used by every visible-range and footer
            // calculation.
            mViewportSize = mViewportTranform.rect.height;

            // Top-stretch anchors and a top-left pivot keep the content's top at the viewport's
            // top, so the content's y grows as the list scrolls toward its end.
            mContentTransform.anchorMin = new Vector2(0, 1);
            mContentTransform.anchorMax = new Vector2(1, 1);
            mContentTransform.pivot = new Vector2(0, 1);
            mContentTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, mViewportTranform.rect.width);
            mIsInited = true;
        }

        //根据contentSize更新content大小
        protected void ResetContentTranformSize()
        {
            // The height becomes the subclass's content size minus one mChildMargin, dropping the
            // gap after the last row; the x of sizeDelta is kept.
            var curTrans = mContentTransform.sizeDelta;
            mContentSize = CalculateContentSize();
            curTrans.y = mContentSize;
            mContentTransform.sizeDelta = curTrans - new Vector2(0, mChildMargin);
        }

        #region IEventSystemHandler members

        //滚动时的回调方法
        protected void OnScroll(Vector2 vec)
        {
            // During pull transitions and clamping, the subclass is driven from
            // ScrollContentToPositionAndSetStatus and Update instead.
            if (mListViewStatus == ListViewStatus.Normal)
            {
                OnCellScrolling(vec);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (mListViewStatus == ListViewStatus.Normal)
            {
                // Checked in the order header, footer, clamp, so a release past the header never
                // snaps to a row.
                if (HasHeader() && ShouldCallHeaderPullEvent())
                {
                    SetStatusTo(ListViewStatus.HeaderLoadingTransition);
                }
                else if (HasFooter() && ShouldCallFooterPullEvent())
                {
                    SetStatusTo(ListViewStatus.FooterLoadingTransition);
                }
                else if (mShouldClampToItem)
                {
                    SetStatusTo(ListViewStatus.ClampToItem);
                }
            }
        }
        #endregion
        public void ScrollContentToPositionAndSetStatus(float targetPosY, ListViewStatus status)
        {
            Vector3 localpos = mContentTransform.localPosition;
            // Eases y toward the target by SCROLL_SPEED_Y × deltaTime of the remaining gap each
            // frame. At 60 fps that is about 0.27, so a 100-unit gap shrinks to about 73.
            // Mathf.Lerp clamps t at 1, so a long frame jumps straight to the target.
            localpos.y = Mathf.Lerp(mContentTransform.localPosition.y, targetPosY, SCROLL_SPEED_Y * Time.deltaTime);
            Vector3 pullOffest = localpos - mContentTransform.localPosition;
            mContentTransform.localPosition = localpos;

            // Within 0.01 of the target, the position snaps exactly and the next status is
            // applied.
            if (Mathf.Abs(mContentTransform.localPosition.y - targetPosY) < 0.01f)
            {
                localpos.y = targetPosY;
                mContentTransform.localPosition = localpos;
                SetStatusTo(status);
            }

            // The status is read after any switch above, so rows are refreshed with the moved
            // amount only while still in one of the four pull transitions; ClampToItem refreshes
            // rows in Update instead.
            if (mListViewStatus == ListViewStatus.FooterLoadingTransition || mListViewStatus == ListViewStatus.HeaderLoadingTransition
                || mListViewStatus == ListViewStatus.FooterToNormalTransition || mListViewStatus == ListViewStatus.HeaderToNormalTransition)
            {
                OnCellScrolling(pullOffest);
            }
        }

        #region IEvent override
        private void SetStatusTo(ListViewStatus newStatus)
        {
            // Transitions disable the ScrollRect so a drag cannot fight the eased motion; entering
            // Normal turns it back on.
            mListViewStatus = newStatus;
            switch (mListViewStatus)
            {
                case ListViewStatus.HeaderLoadingTransition:
                    mScrollRect.enabled = false;
                    mIsHeaderLoading = true;
                    break;
                case ListViewStatus.WaitHeaderLoading:
                    // Reached only through a header pull, which needs mHeaderPullEvent to be set.
                    // The caller's loading has to end with NotifyHeaderLoaded, just as footer
                    // loading has to end with NotifyFooterLoaded.
                    mHeaderPullEvent();
                    break;
                case ListViewStatus.FooterLoadingTransition:
                    mScrollRect.enabled = false;
                    mIsFooterLoading = true;
                    break;
                case ListViewStatus.WaitFooterLoading:
                    mFooterPullEvent();
                    break;
                case ListViewStatus.Normal:
                    mScrollRect.enabled = true;
                    mHasNewData = false;
                    break;
                case ListViewStatus.ClampToItem:
                    mScrollRect.enabled = false;
                    // Snaps to the nearest row boundary, treating rows as mChildSize each.
                    // Example: y 280, paddingTop 10, mChildSize 100 and margin 5 give mod = 270 %
                    // 105 = 60 and a clamp of 220. Since 60 ≥ 50, the target becomes 325.
                    float mod = (mContentTransform.localPosition.y - paddingTop) % (mChildSize + mChildMargin);
                    mClampY = mContentTransform.localPosition.y - mod;
                    if (mod >= mChildSize / 2)
                    {
                        mClampY += mChildSize + mChildMargin;
                    }
                    break;
            }
            // Both pull views receive every status change, including changes that concern the
            // other end.
            if (mHeaderView != null)
            {
                mHeaderView.OnNewStatus(newStatus);
            }
            if (mFooterView != null)
            {
                mFooterView.OnNewStatus(newStatus);
            }
        }

        void Awake()
        {
            CanvasRenderer renderer = transform.GetComponent<CanvasRenderer>();
            if (renderer == null)
            {
                this.gameObject.AddComponent<CanvasRenderer>();
            }
        }
        private bool mShouldClampToItem;
        /// <summary>
        /// When true, a drag that ends without starting a pull snaps the content to a row boundary
        /// through ClampToItem.
        /// </summary>
        public bool ShouldClampToItem
        {
            get
            {
                return mShouldClampToItem;
            }
            set
            {
                mShouldClampToItem = value;
            }
        }
        private float mClampY;
        void Update()
        {
            // Each frame, transition states ease the content toward HeaderPosY, TopY, FooterPosY,
            // BottomY or mClampY and then switch status. Wait states poll the loading flags.
            switch (mListViewStatus)
            {
                case ListViewStatus.HeaderLoadingTransition:
                    {
                        ScrollContentToPositionAndSetStatus(HeaderPosY, ListViewStatus.WaitHeaderLoading);
                    }
                    break;
                case ListViewStatus.WaitHeaderLoading:
                    {
                        if (!mIsHeaderLoading)
                        {
                            SetStatusTo(ListViewStatus.HeaderToNormalTransition);
                        }
                    }
                    break;
                case ListViewStatus.HeaderToNormalTransition:
                    {
                        ScrollContentToPositionAndSetStatus(TopY, ListViewStatus.Normal);
                    }
                    break;
                case ListViewStatus.FooterLoadingTransition:
                    {
                        ScrollContentToPositionAndSetStatus(FooterPosY, ListViewStatus.WaitFooterLoading);
                    }
                    break;
                case ListViewStatus.WaitFooterLoading:
                    {
                        if (!mIsFooterLoading)
                        {
                            if (mHasNewData) // only if new data loaded, set state back to normal
                            {
                                SetStatusTo(ListViewStatus.Normal);
                            }
                            else // give up pulling, set state to normal
                            {
                                SetStatusTo(ListViewStatus.FooterToNormalTransition);
                            }
                        }
                    }
                    break;
                case ListViewStatus.FooterToNormalTransition:
                    {
                        ScrollContentToPositionAndSetStatus(BottomY, ListViewStatus.Normal);
                    }
                    break;
                case ListViewStatus.ClampToItem:
                    {
                        // Rows are refreshed directly because OnScroll ignores scroll events while
                        // the status is not Normal; the onValueChanged call still reaches any
                        // other listeners.
                        OnCellScrolling(Vector2.zero);//force update cell
                        scrollRect.onValueChanged.Invoke(Vector2.zero);
                        ScrollContentToPositionAndSetStatus(mClampY, ListViewStatus.Normal);
                    }
                    break;
                default:
                    break;
            }
        }

        void OnDestroy()
        {
            // Lets the subclass release its pooled rows.
            OnDestroyView();
        }
        #endregion
        //更新index处的数据data
        public void UpdateDataWithIndex(object b, int index)
        {
            // Replaces the stored item only; no row is rebuilt by this call.
            mData[index] = b;
        }
    }
}
