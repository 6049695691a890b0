/*
 * Pages horizontally through a row of items on a ScrollRect, snapping one item to the centre at a
 * time. InitWith must run before the drag and click handlers, which read mData. InitWith sets up
 * the single-row grid once; items are then created lazily by cloning the matching template in
 * viewList, and the clones are tracked by index in mCreateItems. When a drag ends, a fling or the
 * nearest item picks mCurrentIndex, ScrollTo records a target x, and Update eases the content
 * toward it each frame. The centred item is drawn at full scale and its neighbours smaller, and
 * the dots view and onCenter listeners are given the new index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace Selbenex
{
    public class SelbenexGalleryHorizontalCenter : SelbenexView, IDragHandler, IEndDragHandler, IPointerClickHandler
    {
        public SelbenexDotsView mDotsView;
        /// <summary>
        /// Minimum horizontal delta, per pointer event, that counts as a fling to the next or
        /// previous page.
        /// </summary>
        private const int THRESHOLD_OF_FLING = 10;
        private const int THRESHOLD_OF_CLICK = 1;
        private ScrollRect mScrollRect;
        private RectTransform mViewPortTransform;
        private RectTransform mContentTransform;
        private GridLayoutGroup mGridLayoutGroup;
        private List<object> mData;
        private List<GameObject> mViewList;
        /// <summary>
        /// Clones created so far, keyed by data index, so that CreateItemOnIndex can skip items
        /// that already exist.
        /// </summary>
        private Dictionary<int, GameObject> mCreateItems = new Dictionary<int, GameObject>();
        /// <summary>
        /// Cell size read from the grid. Only its width is used, as the page width.
        /// </summary>
        private Vector2 mChildSize;
        /// <summary>
        /// True while Update is easing the content toward mTargetPositionX.
        /// </summary>
        private bool mIsManualScrolling;
        private float mTargetPositionX;
        private int mCurrentIndex;
        private bool mIsInited;
        /// <summary>
        /// Delta of the last OnDrag call, so a fling is still detected when the final event's own
        /// delta is small.
        /// </summary>
        private Vector2 mLastDragVec;
        private float mSpeedX = 100;

        public ScrollRect scrollRect
        {
            get { return mScrollRect; }
        }

        void Awake()
        {
            CanvasRenderer mCanvasRenderer = transform.GetComponent<CanvasRenderer>();
            if (!mCanvasRenderer)
            {
                gameObject.AddComponent<CanvasRenderer>();
            }
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        void InitView()
        {
            // Requires a ScrollRect on this object. The viewport is stretched to its parent with a
            // centred pivot.
            mScrollRect = GetComponent<ScrollRect>();
            mViewPortTransform = mScrollRect.viewport;
            mViewPortTransform.anchorMin = new Vector2(0, 0);
            mViewPortTransform.anchorMax = new Vector2(1, 1);
            mContentTransform = mScrollRect.content;
            mViewPortTransform.anchorMin = new Vector2(0.0f, 0);
			mViewPortTransform.anchorMax = new Vector2(1.0f, 1);
            mViewPortTransform.pivot = new Vector2(0.5f, 0.5f);
            mGridLayoutGroup = mContentTransform.gameObject.GetComponent<GridLayoutGroup>();
            if (!mGridLayoutGroup)
            {
                mGridLayoutGroup = mContentTransform.gameObject.AddComponent<GridLayoutGroup>();
            }
            // Read before the layout changes below. Its width sets the page step used everywhere
            // else.
            mChildSize = mGridLayoutGroup.cellSize;
            mGridLayoutGroup.padding = new RectOffset(0, 0, 0, 0);
            mGridLayoutGroup.spacing = new Vector2(0, 0);
            mGridLayoutGroup.startCorner = GridLayoutGroup.Corner.UpperLeft;
            mGridLayoutGroup.startAxis = GridLayoutGroup.Axis.Horizontal;
            mGridLayoutGroup.childAlignment = TextAnchor.UpperLeft;
            // A single fixed row lays every item out left to right, and the fitter below makes the
            // content width grow with the item count.
            mGridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedRowCount;
            mGridLayoutGroup.constraintCount = 1;
            ContentSizeFitter mContentSizeFilter = mContentTransform.GetComponent<ContentSizeFitter>();
            if (!mContentSizeFilter)
            {
                mContentSizeFilter = mContentTransform.gameObject.AddComponent<ContentSizeFitter>();
            }
            mContentSizeFilter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            mContentSizeFilter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
            mIsInited = true;
        }
        /// <summary>
        /// onCenter receives the index that ends up centred after a drag.
        /// </summary>
        public delegate void OnCenterHandler(int centerChild);

        public event OnCenterHandler onCenter;

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="dataList"></param>
        /// <param name="viewList"></param>
        public void InitWith(List<object> dataList, List<GameObject> viewList)
        {
            // View setup runs only on the first call.
            if (!mIsInited)
            {
                InitView();
            }
            mData = dataList;
            mViewList = viewList;

            // Creates items 0 through mCurrentIndex + 2 only. Later items are created as dragging
            // or ScrollTo reaches them.
            for (int i = 0; i < mData.Count; i++)
            {
                if (i > mCurrentIndex + 2)
                {
                    break;
                }
                CreateItemOnIndex(i);
            }
            float childSizeAbs = Mathf.Abs(mChildSize.x);
            // Page i is centred when content x is -w*i - w/2; with w = 600 and i = 2, that is
            // -1500. The 20 is the easing speed used in Update.
            ScrollTo(-childSizeAbs * mCurrentIndex - childSizeAbs / 2, 20);
            if (mDotsView)
            {
                mDotsView.InitWithNumber(mData.Count);
            }
        }
        /// <summary>
        /// 按照序列创建item
        /// </summary>
        /// <param name="index"></param>
        void CreateItemOnIndex(int index)
        {
            // Duplicate and out-of-range indices are ignored, so callers may ask for any index.
            if (mCreateItems.ContainsKey(index))
            {
                return;
            }
            if (index > mData.Count - 1)
            {
                return;
            }
            GameObject go = Instantiate(mViewList[index]);
            go.SetActive(true);
			mCreateItems.Add(index, go);
            Transform tra = go.transform;
            tra.SetParent(mContentTransform);
            tra.localPosition = Vector3.zero;
            // Only index 0 starts at full size. The rest start at 0.8, the neighbour scale set
            // after a drag.
            if (index == 0)
            {
                tra.localScale = Vector3.one;
            }
            else
            {
                tra.localScale = Vector3.one * 0.8f;
            }
            SelbenexGalleryItem item = go.GetComponent<SelbenexGalleryItem>();
            if (item)
            {
                // Items with a SelbenexGalleryItem get their data entry; others are shown as
                // cloned.
                item.OnUpdateView(mData[index]);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            int centerOfIndex = 0;
            int mChildNumber = mData.Count;
            float childSizeAbs = Mathf.Abs(mChildSize.x);
            //中点坐标
            float centerX = mContentTransform.localPosition.x + childSizeAbs / 2;
            for (int i = 0; i < mChildNumber; i++)
            {
                int newChildX = (int)(centerX + childSizeAbs * i + childSizeAbs / 2);
                if ((newChildX >= 0) && (newChildX <= childSizeAbs))
                {
                    centerOfIndex = i;
                    break;
                }
            }
            // While a later page is centred, the item two pages ahead is created in advance.
            if (centerOfIndex > 0)
            {
                int preCreateIndex = centerOfIndex + 2;
                if (preCreateIndex <= mData.Count - 1 && !mCreateItems.ContainsKey(preCreateIndex))
                {
                    CreateItemOnIndex(preCreateIndex);
                }
            }
            mLastDragVec = eventData.delta;
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            // A tap that was not a drag goes to the content child at mCurrentIndex, along with its
            // data entry.
            if (!eventData.dragging)
            {
                SelbenexGalleryItem item = mContentTransform.transform.GetChild(mCurrentIndex).GetComponent<SelbenexGalleryItem>();
                if (item)
                {
                    item.OnClicked(mData[mCurrentIndex]);
                }
            }
        }

        /// <summary>
        /// 重写EndDrag
        /// </summary>
        /// <param name="eventData"></param>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (mData == null)
            {
                return;
            }
            int mChildNumber = mData.Count;
            float childSizeAbs = Mathf.Abs(mChildSize.x);
            float centerX = mContentTransform.localPosition.x + childSizeAbs / 2;
            // A positive x delta (finger moving right) steps to the previous page and a negative
            // one to the next, each clamped to the valid range. Either the final event or the last
            // drag event may pass the threshold.
            if (eventData.delta.x > THRESHOLD_OF_FLING || mLastDragVec.x > THRESHOLD_OF_FLING)
            {
                mCurrentIndex--;
                if (mCurrentIndex < 0)
                {
                    mCurrentIndex = 0;
                }
                ScrollTo(-childSizeAbs * mCurrentIndex - childSizeAbs / 2, 20);
                // Stops the ScrollRect's own inertia so that only the eased scroll in Update moves
                // the content.
                mScrollRect.StopMovement();
            }
            else if (eventData.delta.x < -THRESHOLD_OF_FLING || mLastDragVec.x < -THRESHOLD_OF_FLING)
            {
                mCurrentIndex++;
                if (mCurrentIndex >= mChildNumber)
                {
                    mCurrentIndex = mChildNumber - 1;
                }
                ScrollTo(-childSizeAbs * mCurrentIndex - childSizeAbs / 2, 20);
                mScrollRect.StopMovement();
            }
            else
            {
                // Without a fling, the page nearest the centre is chosen, using the same test as
                // OnDrag.
                for (int i = 0; i < mChildNumber; i++)
                {
                    int newChildX = (int)(centerX + childSizeAbs * i + childSizeAbs / 2);
                    if ((newChildX >= 0) && (newChildX <= childSizeAbs))
                    {
                        mCurrentIndex = i;
                        break;
                    }
                }

                // The snap runs only when the content lies strictly between the first and last
                // page centres. Outside that range, mCurrentIndex is updated but no eased scroll
                // is started here.
                if ((mContentTransform.localPosition.x < -childSizeAbs / 2) &&
                    (mContentTransform.localPosition.x > -childSizeAbs * (mChildNumber - 1) - childSizeAbs / 2))
                {
                    ScrollTo(-childSizeAbs * mCurrentIndex - childSizeAbs / 2, 20);
                    mScrollRect.StopMovement();
                }
            }
            if (mDotsView)
            {
                mDotsView.SetCurrentDot(mCurrentIndex);
            }
            // The centred item goes to full scale and its created neighbours to 0.8.
            GameObject currentGO = mCreateItems[mCurrentIndex];
            if (currentGO)
            {
                currentGO.transform.localScale = Vector3.one;
            }
            if (mCurrentIndex + 1 < mCreateItems.Count)
            {
                GameObject nextGO = mCreateItems[mCurrentIndex + 1];
                if (nextGO)
                {
                    nextGO.transform.localScale = Vector3.one * 0.8f;
                }
            }
            if (mCurrentIndex - 1 >= 0)
            {
                GameObject preGO = mCreateItems[mCurrentIndex - 1];
                if (preGO)
                {
                    preGO.transform.localScale = Vector3.one * 0.8f;
                }
            }
            if (onCenter != null)
            {
                onCenter(mCurrentIndex);
            }
        }


        /// <summary>
        /// 滚动视图到指定位置
        /// </summary>
        /// <param name="posX"></param>
        /// <param name="speedX"></param>
        private void ScrollTo(float posX, float speedX)
        {
            // Only records the target; Update does the movement over later frames.
            mIsManualScrolling = true;
            mTargetPositionX = posX;
            mSpeedX = speedX;
        }

        void Update()
        {
            if (mIsManualScrolling)
            {
                Vector3 tempVector3 = mContentTransform.localPosition;
                // Lerp closes a fixed share of the remaining gap each frame, about a third at
                // speed 20 and 60 fps. Mathf.Lerp clamps the share to 1, so a long frame jumps
                // straight to the target.
                tempVector3.x = Mathf.Lerp(mContentTransform.localPosition.x, mTargetPositionX, mSpeedX * Time.deltaTime);
                mContentTransform.localPosition = tempVector3;
                // Within 0.01 of the target, the content is placed exactly on it and easing stops.
                if (Mathf.Abs(mContentTransform.localPosition.x - mTargetPositionX) < 0.01)
                {
                    mIsManualScrolling = false;
                    tempVector3.x = mTargetPositionX;
                    mContentTransform.localPosition = tempVector3;
                }
            }
        }

        /// <summary>
        /// 滚动到指定的索引
        /// </summary>
        /// <param name="index"></param>
        public void ScrollTo(int index)
        {
            // The same index or an out-of-range one does nothing. Otherwise every item up to index
            // + 1 is created, so the target and its next neighbour exist.
            if (mCurrentIndex == index)
            {
                return;
            }
            if (index < 0 || index >= mData.Count)
            {
                return;
            }
            mCurrentIndex = index;
            for (int i = 0; i <= index + 1; i++)
            {
                CreateItemOnIndex(i);
            }
            GameObject currentGO = mCreateItems[mCurrentIndex];
            if (currentGO)
            {
                currentGO.transform.localScale = Vector3.one;
            }
            if (mCurrentIndex + 1 < mCreateItems.Count)
            {
                GameObject nextGO = mCreateItems[mCurrentIndex + 1];
                if (nextGO)
                {
                    // Neighbours get 0.9 here, not the 0.8 used after a drag.
                    nextGO.transform.localScale = Vector3.one * 0.9f;
                }
            }
            if (mCurrentIndex - 1 >= 0)
            {
                GameObject preGO = mCreateItems[mCurrentIndex - 1];
                if (preGO)
                {
                    preGO.transform.localScale = Vector3.one * 0.9f;
                }
            }

            float childSizeAbs = Mathf.Abs(mChildSize.x);
            // Unlike OnEndDrag, this path does not raise onCenter.
            ScrollTo(-childSizeAbs * mCurrentIndex - childSizeAbs / 2, 20);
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
