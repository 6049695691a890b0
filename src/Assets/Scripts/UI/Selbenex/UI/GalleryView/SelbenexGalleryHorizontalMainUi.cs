/*
 * The same paged, snapping horizontal gallery, extended to report scrolling to an
 * ISelbenexMainUIScrollListener and to size the content explicitly. InitWith sets the content
 * width from the data count and lazily instantiates item views. OnDrag passes the drag delta and
 * direction to the listener before creating views ahead, and OnEndDrag chooses the page and snaps
 * to it. Every snap goes through the private ScrollTo, which stores the target, reports the
 * current index to the listener and leaves the motion to Update. The listener, mCurrentIndex and
 * mCreateItems are shared across these calls; SetOnScroolListener only affects events after it is
 * called.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.Events;

namespace Selbenex
{
    /// <summary>
    /// Handles drag, end-drag and click through EventSystem interfaces, and needs a ScrollRect on
    /// the same GameObject.
    /// </summary>
    public class SelbenexGalleryHorizontalMainUi : SelbenexView, IDragHandler, IEndDragHandler
                , IPointerClickHandler
    {
        public SelbenexDotsView mDotsView;
        /// <summary>
        /// Public so it can be set in the Inspector, but each private ScrollTo call replaces it,
        /// and all shown calls pass 20.
        /// </summary>
        public float mSpeedX = 100f;

        private const int THRESHOLD_OF_FLING = 10;
        private const int THRESHOLD_OF_CLICK = 1;
        private ScrollRect mScrollRect;
        private RectTransform mViewPortTransform;
        private RectTransform mContentTransform;
        private GridLayoutGroup mGridLayoutGroup;
        private List<object> mData;
        private List<GameObject> mViewList;
        /// <summary>
        /// Instantiated views by data index. They are never cleared here, so a second InitWith
        /// keeps earlier views and only fills gaps.
        /// </summary>
        private Dictionary<int, GameObject> mCreateItems = new Dictionary<int, GameObject>();
        private Vector2 mChildSize;
        private bool mIsManualScrolling;
        private float mTargetPositionX;
        private int mCurrentIndex;
        private bool mIsInited;
        private Vector2 mLastDragVec;
        /// <summary>
        /// Optional receiver of drag and snap notifications, set by SetOnScroolListener; while it
        /// is null, no notifications are sent.
        /// </summary>
        private ISelbenexMainUIScrollListener listener;
        /// <summary>
        /// Last non-zero drag direction: 1 for rightward pointer motion, 0 for leftward.
        /// </summary>
        private int direction = 0;
        public delegate void OnCenterHandler(int centerChild);
        public event OnCenterHandler onCenter;

        public ScrollRect scrollRect { get { return mScrollRect; } }

        /// <summary>
        /// Content rect that InitWith resizes; it must be assigned in the Inspector before InitWith
        /// runs.
        /// </summary>
        public RectTransform content;
        /// <summary>
        /// Width last applied to content, at 480 per data entry.
        /// </summary>
        public float totalWidth;

        private void Awake()
        {
            CanvasRenderer cr = transform.GetComponent<CanvasRenderer>();
            if (cr == null)
            {
                gameObject.AddComponent<CanvasRenderer>();
            }
        }

        /// <summary>
        /// First-use setup: hooks the ScrollRect value callback, stretches the viewport and forces
        /// the content into one left-to-right row that resizes to fit its children.
        /// </summary>
        private void InitView()
        {
            mScrollRect = GetComponent<ScrollRect>();
            mScrollRect.onValueChanged.AddListener(OnScroollValueChangedEvent);
            mViewPortTransform = mScrollRect.viewport;
            mViewPortTransform.anchorMin = new Vector2(0, 0);
            mViewPortTransform.anchorMax = new Vector2(1, 1);
            mContentTransform = mScrollRect.content;
            mViewPortTransform.anchorMin = new Vector2(0, 0);
            mViewPortTransform.anchorMax = new Vector2(1, 1);
            mViewPortTransform.pivot = new Vector2(0.5f, 0.5f);

            mGridLayoutGroup = mContentTransform.gameObject.GetComponent<GridLayoutGroup>();
            if (!mGridLayoutGroup)
            {
                mGridLayoutGroup = mContentTransform.gameObject.AddComponent<GridLayoutGroup>();
            }
            // The absolute cell width is the page step for all positions.
            mChildSize = mGridLayoutGroup.cellSize;
            mGridLayoutGroup.startCorner = GridLayoutGroup.Corner.UpperLeft;
            mGridLayoutGroup.startAxis = GridLayoutGroup.Axis.Horizontal;
            mGridLayoutGroup.childAlignment = TextAnchor.UpperLeft;
            mGridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedRowCount;
            mGridLayoutGroup.constraintCount = 1;

            ContentSizeFitter mSizeFitter = mContentTransform.GetComponent<ContentSizeFitter>();
            if (!mSizeFitter)
            {
                mSizeFitter = mContentTransform.gameObject.AddComponent<ContentSizeFitter>();
            }
            mSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            mSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
            mIsInited = true;
        }

        /// <summary>
        /// viewList needs an entry for each data index that will be shown, because item i is cloned
        /// from viewList[i].
        /// </summary>
        public void InitWith(List<object> dataList, List<GameObject> viewList, int defaultIndex = 0)
        {
            if (!mIsInited)
            {
                InitView();
            }
            if (dataList == null || viewList == null)
            {
                SelbenexUtil.LogError("dataList or viewList can not is null");
                return;
            }
            
            mData = dataList;
            mViewList = viewList;
            
            // Fixed at 480 per entry, so 6 entries give 2400; the width is applied with the
            // content's current anchors.
            totalWidth = mData.Count * 480;
            content.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, totalWidth);
            
            // A defaultIndex of 0, or one out of range, keeps the previous mCurrentIndex.
            if (defaultIndex > 0 && defaultIndex < viewList.Count)
            {
                mCurrentIndex = defaultIndex;
            }
            // Pre-creates items up to two past the start index; starting at 0 with 8 entries
            // creates items 0, 1 and 2.
            for(int i = 0; i < mData.Count; i++)
            {
                if(i <= mCurrentIndex + 2)
                {
                    CreateItemOnIndex(i);
                }
            }

            var width = Math.Abs(mChildSize.x);
            // Through the private ScrollTo, this also sends the start index to the listener's
            // scrollend.
            ScrollTo(-width * mCurrentIndex - width / 2, 20f);
            if (mDotsView)
            {
                mDotsView.InitWithNumber(mData.Count);
            }
        }
        

        /// <summary>
        /// Clones one prefab, parents it under the content so the grid places it by sibling order,
        /// and hands it its data. Duplicate and out-of-range indexes are skipped.
        /// </summary>
        private void CreateItemOnIndex(int index)
        {
            //new item has been created
            if (mCreateItems.ContainsKey(index))
            {
                return;
            }
            if (index > mData.Count - 1)
            {
                return;
            }
            var go = GameObject.Instantiate(mViewList[index]);
            go.SetActive(true);
            mCreateItems.Add(index, go);
            Transform trans = go.transform;
            trans.SetParent(mContentTransform);
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            var item = go.GetComponent<SelbenexGalleryItem>();
            if (item)
            {
                item.OnUpdateView(mData[index]);
            }
        }

        /// <summary>
        /// Replaces any previous listener; passing null stops notifications.
        /// </summary>
        public void SetOnScroolListener(ISelbenexMainUIScrollListener listener)
        {
            this.listener = listener;
        }
        private void OnScroollValueChangedEvent(Vector2 v)
        {
            if (listener != null)
            {
            }
        }
        /// <summary>
        /// A zero delta leaves direction unchanged, so the listener then receives the last non-zero
        /// direction along with the current delta.x.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            if (eventData.delta.x > 0)
            {
                direction = 1;
            }
            else if (eventData.delta.x < 0)
            {
                direction = 0;
            }
            if (listener != null)
            {
                listener.scrolling(eventData.delta.x, direction);
            }
            
            int nearestIndex = 0;
            var count = mData.Count;
            var width = Math.Abs(mChildSize.x);
            // The loop finds the first i where position.x + width * i lies in [-width, 0]. With
            // width 300 and position.x -450, i=1 gives xx = 150, so item 1 is nearest and item 3
            // is created if missing.
            var cx = mContentTransform.localPosition.x + width / 2;
            for (int i = 0; i < count; i++)
            {
                var xx = (int)(cx + width * i + width / 2);
                if (xx >= 0 && xx <= width)
                {
                    nearestIndex = i;
                    break;
                }
            }
            if (nearestIndex > 0)
            {
                int endIndex = nearestIndex + 2;
                if (endIndex <= mData.Count - 1 && !mCreateItems.ContainsKey(endIndex))
                {
                    CreateItemOnIndex(endIndex);
                }
            }
            mLastDragVec = eventData.delta;
        }
        /// <summary>
        /// A tap that is not part of a drag calls OnClicked on the current item. That item is found
        /// by child position, which matches the data index only while children stay in index order.
        /// </summary>
        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            if (!eventData.dragging)
            {
                var item = mContentTransform.transform.GetChild(mCurrentIndex).GetComponent<SelbenexGalleryItem>();
                if (item)
                {
                    item.OnClicked(mData[mCurrentIndex]);
                }
            }
        }
        /// <summary>
        /// Picks the page: a delta above 10 to the right steps back, one below -10 steps forward,
        /// both clamped to the data range; otherwise the item nearest the content position is kept.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (mData == null)
            {
                return;
            }
            var count = mData.Count;
            var width = Math.Abs(mChildSize.x);
            var cx = mContentTransform.localPosition.x + width / 2;
            // Either the end event or the last drag event can trigger this, so an end delta of 2
            // after a drag delta of 15 still steps back one item.
            if (eventData.delta.x > THRESHOLD_OF_FLING || mLastDragVec.x > THRESHOLD_OF_FLING)//往右滑
            {
                mCurrentIndex--;
                if (mCurrentIndex < 0)
                {
                    mCurrentIndex = 0;
                }
                ScrollTo(-width * mCurrentIndex - width / 2, 20f);
                // StopMovement halts ScrollRect inertia, so only the lerp in Update moves the
                // content.
                mScrollRect.StopMovement();
            }
            else if (eventData.delta.x < -THRESHOLD_OF_FLING || mLastDragVec.x < -THRESHOLD_OF_FLING)//往左滑
            {
                mCurrentIndex++;
                if (mCurrentIndex >= count)
                {
                    mCurrentIndex = count - 1;
                }
                ScrollTo(-width * mCurrentIndex - width / 2, 20f);
                mScrollRect.StopMovement();
            }
            else
            {
                // When no item passes the test, mCurrentIndex stays at its previous value.
                for (int i = 0; i < count; i++)
                {
                    int xx = (int)(cx + width * i + width / 2);
                    if (xx >= 0 && xx <= width)
                    {
                        mCurrentIndex = i;
                        break;
                    }
                }

                if (mContentTransform.localPosition.x >= -width / 2)//一开始就是拉取上次位置，可能会小于0.5，需要校正
                {
                    ScrollTo(-width * mCurrentIndex - width / 2, 20f);
                    mScrollRect.StopMovement();
                }
                else if (mContentTransform.localPosition.x <= -width * (count - 1) - width / 2)//拉取到底部，可能会大于需要校正
                {
                    ScrollTo(-width * mCurrentIndex - width / 2, 20f);
                    mScrollRect.StopMovement();
                }
                else//正常归位
                {
                    ScrollTo(-width * mCurrentIndex - width / 2, 20f);
                    mScrollRect.StopMovement();
                }
            }
            if (mDotsView)
            {
                mDotsView.SetCurrentDot(mCurrentIndex);
            }
            // The dots switch and the centred view is set to unit scale before the snap finishes;
            // this lookup needs that index to be instantiated.
            GameObject go = mCreateItems[mCurrentIndex];
            if (go)
            {
                go.transform.localScale = Vector3.one;
            }
            if (mCurrentIndex + 1 < mCreateItems.Count)
            {
                 go = mCreateItems[mCurrentIndex + 1];
            }
            if (mCurrentIndex - 1 >= 0)
            {
                 go = mCreateItems[mCurrentIndex - 1];
            }
            // onCenter receives the snapped index after the listener has already had it through
            // scrollend.
            if (onCenter != null)
            {
                onCenter(mCurrentIndex);
            }
        }
        /// <summary>
        /// Stores the snap target and speed, and reports mCurrentIndex to the listener when the
        /// snap starts, not when the content arrives.
        /// </summary>
        private void ScrollTo(float posX, float speedX)
        {
            mIsManualScrolling = true;
            mTargetPositionX = posX;
            mSpeedX = speedX;
            if (listener != null)
            {
                listener.scrollend(mCurrentIndex);
            }
        }
        /// <summary>
        /// Each frame closes speed * deltaTime of the remaining gap, capped at the whole gap by
        /// Mathf.Lerp; at speed 20 and 60 frames per second that is about a third per frame. Within
        /// 0.01 of the target, the content is pinned to it and the animation stops.
        /// </summary>
        private void Update()
        {
            if (mIsManualScrolling)
            {
                Vector3 v = mContentTransform.localPosition;
                v.x = Mathf.Lerp(mContentTransform.localPosition.x, mTargetPositionX, mSpeedX * Time.deltaTime);
                mContentTransform.localPosition = v;
                
                if (Mathf.Abs(mContentTransform.localPosition.x - mTargetPositionX) < 0.01f)
                {
                    mIsManualScrolling = false;
                    v.x = mTargetPositionX;
                    mContentTransform.localPosition = v;
                }
            }
        }

        /// <summary>
        /// Moves to an index from code: it does nothing for the current or an out-of-range index,
        /// otherwise creates every item up to it so grid order gives it its own cell, snaps and
        /// updates the dots. scrollend is sent, but onCenter is not raised.
        /// </summary>
        public void ScrollTo(int index)
        {
            if (mCurrentIndex == index)
            {
                return;
            }
            if (index < 0 || index >= mData.Count)
            {
                return;
            }
            this.mCurrentIndex = index;
            for (int i = 0; i <= index; i++)
            {
                CreateItemOnIndex(i);
            }
            GameObject go = this.mCreateItems[mCurrentIndex];
            if (go)
            {
                go.transform.localScale = Vector3.one;
            }
            if (mCurrentIndex + 1 < mCreateItems.Count)
            {
                go = mCreateItems[mCurrentIndex + 1];
            }
            if (mCurrentIndex - 1 >= 0)
            {
                go = mCreateItems[mCurrentIndex - 1];
            }
            // Target x is -width * index - width / 2, so width 480 and index 2 give -1200.
            var width = Math.Abs(mChildSize.x);
            ScrollTo(-width * mCurrentIndex - width / 2, 20f);
            // If the created count ends at this index, one more item after it is created when the
            // data has one.
            if (mCreateItems.Count - 1 == index)
            {
                CreateItemOnIndex(index + 1);
            }
            if (mDotsView)
            {
                mDotsView.SetCurrentDot(index);
            }
        }

    }
}
