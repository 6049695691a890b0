/*
 * Shows a one-row horizontal carousel inside a ScrollRect that moves page by page, where each page
 * is a clone of a template GameObject sized to fill the viewport. InitView sets up the viewport, a
 * single-row GridLayoutGroup and a ContentSizeFitter once. InitWith or InitAllViewWith then clone
 * pages, give each its data item and hand the gallery to a nested drag child. While dragging,
 * OnDrag finds the visible page and clones the page after it. OnEndDrag picks a target page from
 * the swipe direction or the nearest page, and ScrollTo stores a target x that Update eases toward
 * each frame; mCurrentIndex is shared by the drag, click, programmatic scroll and dot paths.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Selbenex
{
    /// <summary>
    /// 水平的滚动视图
    /// </summary>
    public class SelbenexGalleryHorizontal : SelbenexView, IDragHandler, IEndDragHandler, IPointerClickHandler
    {
        /// <summary>
        /// Optional page indicator: when assigned, it gets the page count at init and the current
        /// page after each snap or programmatic scroll.
        /// </summary>
        public SelbenexDotsView mDotsView;

        /// <summary>
        /// Minimum horizontal drag delta per pointer event that counts as a swipe to the
        /// neighbouring page instead of a release that snaps to the nearest page.
        /// </summary>
        private const int THRESHOLD_OF_FLING = 10;
        private const int THRESHOLD_OF_CLICK = 1;
        private ScrollRect mScrollRect;        //scrollRect的引用
        RectTransform mViewPortTransform;   //Viewport  rectTransform引用
        RectTransform mContentTransform;    //Content rectTransform引用
        GridLayoutGroup mGridLayoutGroup;   //grid布局组件引用



        /// <summary>
        /// CreateItemOnIndex reads mData and mViewList with the same index, so mViewList must hold
        /// at least as many templates as mData has items.
        /// </summary>
        private List<object> mData;           //业务相关数据列表
        private List<GameObject> mViewList;   //业务相关view列表  View List Gallery可以展示不同的view

        /// <summary>
        /// Maps a data index to its clone; OnDrag checks it before lazily creating a page.
        /// </summary>
        private Dictionary<int, GameObject> mCreateItems = new Dictionary<int, GameObject>();//已经创建的view,主要给懒加载用，保证重复不加载控件模版

        /// <summary>
        /// Viewport rect captured in InitView; its width is the page width in every position
        /// calculation, and page i is shown at content x = -width * i - width / 2.
        /// </summary>
        private Rect mChildSize;

        /// <summary>
        /// Easing state: ScrollTo(float, float) sets the flag, target x and lerp speed, and Update
        /// reads them and clears the flag on arrival.
        /// </summary>
        private bool mIsManualScrolling = false;
        private float mTargetPositionX;
        private int mCurrentIndex = 0;
        private float mSpeedX = 100;
        private bool mIsInited = false;

        public ScrollRect scrollRect { get { return mScrollRect; } }


        /// <summary>
        /// Delta of the most recent drag event, kept so OnEndDrag can still detect a swipe when the
        /// end event's own delta is small.
        /// </summary>
        Vector2 mLastDragVec = new Vector2();

        void Awake()
        {
            CanvasRenderer cns = transform.GetComponent<CanvasRenderer>();
            if (cns == null)
            {
                this.gameObject.AddComponent<CanvasRenderer>();
            }

        }



        /// <summary>
        /// Must run before any page is created because it fixes the page size from the viewport;
        /// mIsInited limits it to one run.
        /// </summary>
        void InitView()
        {
            this.mScrollRect = this.GetComponent<ScrollRect>();
            this.mViewPortTransform = mScrollRect.viewport;
            this.mViewPortTransform.anchorMin = new Vector2(0, 0);
            this.mViewPortTransform.anchorMax = new Vector2(1, 1);

            this.mContentTransform = mScrollRect.content;




            this.mViewPortTransform.anchorMin = new Vector2(0, 0);
            this.mViewPortTransform.anchorMax = new Vector2(1, 1);

            this.mViewPortTransform.pivot = new Vector2(0.5f, 0.5f);
            // The page size is read after the viewport has been stretched to fill the ScrollRect.
            mChildSize = this.mViewPortTransform.rect;
            this.mGridLayoutGroup = mContentTransform.gameObject.GetComponent<GridLayoutGroup>();
            if (!mGridLayoutGroup)
            {
                this.mGridLayoutGroup = mContentTransform.gameObject.AddComponent<GridLayoutGroup>();
            }


            // Each cell matches the viewport, so exactly one page fills the view and page i starts
            // i page widths along the content.
            this.mGridLayoutGroup.cellSize = new Vector2(this.mViewPortTransform.rect.width, this.mViewPortTransform.rect.height);
            this.mGridLayoutGroup.padding = new RectOffset(0, 0, 0, 0);
            this.mGridLayoutGroup.spacing = new Vector2(0, 0);
            this.mGridLayoutGroup.startCorner = GridLayoutGroup.Corner.UpperLeft;
            this.mGridLayoutGroup.startAxis = GridLayoutGroup.Axis.Horizontal;
            this.mGridLayoutGroup.childAlignment = TextAnchor.UpperLeft;
            // A single fixed row plus preferred-width fitting makes the content as wide as page
            // count times page width.
            this.mGridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedRowCount;
            this.mGridLayoutGroup.constraintCount = 1;


            ContentSizeFitter csf = mContentTransform.GetComponent<ContentSizeFitter>();
            if (!csf)
            {
                csf = mContentTransform.gameObject.AddComponent<ContentSizeFitter>();
            }
            csf.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            csf.verticalFit = ContentSizeFitter.FitMode.Unconstrained;

            mIsInited = true;
        }


        public void InitWith(List<object> dataList, List<GameObject> viewList)
        {

            if (!mIsInited)
            {
                InitView();

            }

            this.mData = dataList;
            this.mViewList = viewList;

            // Only pages up to one past the current page are cloned; with mCurrentIndex 0 and five
            // items, pages 0 and 1 are created and the rest wait for OnDrag.
            for (int i = 0; i < mData.Count && i <= mCurrentIndex + 1; i++)
            {
                CreateItemOnIndex(i);
            }

            if (mDotsView)
                mDotsView.InitWithNumber(mData.Count);

        }

        /// <summary>
        /// Eager variant: every page is cloned at once, so OnDrag's lazy step always finds its page
        /// already present.
        /// </summary>
        public void InitAllViewWith(List<object> dataList, List<GameObject> viewList)
        {

            if (!mIsInited)
            {
                InitView();

            }

            this.mData = dataList;
            this.mViewList = viewList;

            for (int i = 0; i < mData.Count; i++)
            {
                CreateItemOnIndex(i);
            }

            if (mDotsView)
                mDotsView.InitWithNumber(mData.Count);

        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each index may be created only once, which
        /// is why OnDrag checks ContainsKey first. The clone is appended as the last child of the
        /// content, so its grid slot follows creation order.
        /// </summary>
        private void CreateItemOnIndex(int index)
        {

            GameObject item = Instantiate(mViewList[index]);
            item.SetActive(true);
            mCreateItems.Add(index, item);

            Transform transform = item.transform;
            transform.SetParent(mContentTransform);

            // Resetting local position and scale after reparenting stops the clone from carrying
            // over its template's transform; the grid layout then places it.
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;

            //点击时间相关
            SelbenexGalleryItem galleryItem = item.GetComponent<SelbenexGalleryItem>();
            if (galleryItem)
            {
                galleryItem.OnUpdateView(mData[index]);
            }

            //拖动时间相关(截断拖动事件)
            SelbenexScrollRectChild image = item.GetComponentInChildren<SelbenexScrollRectChild>();
            if (image != null)
            {
                image.gallery = this;
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            int visibleIndex = 0;
            int childCount = mData.Count;
            float itemWidth = Math.Abs(mChildSize.width);
            // The search sums to content x + width * (i + 1), and the first i whose value falls in
            // [0, width] is taken as visible. Example: width 400 and content x -1000 give 200 at i
            // = 2, so page 2 is visible.
            float xPos = mContentTransform.localPosition.x + (itemWidth / 2);
            for (int i = 0; i < childCount; i++)
            {
                int posX = (int)(xPos + (itemWidth) * i + (itemWidth / 2));

                if ((posX >= 0) && (posX <= (itemWidth)))
                {
                    visibleIndex = i;
                    break;
                }
            }
            // Page 1 was already cloned at init, so lazy loading only matters from page 1 on; the
            // page after the visible one is cloned if it exists and is missing.
            if (visibleIndex > 0)
            {

                int index = visibleIndex + 1;         //只加载可视范围的下一个图
                if (index <= mData.Count - 1 && !mCreateItems.ContainsKey(index))
                {
                    CreateItemOnIndex(index);
                }

            }
            mLastDragVec = eventData.delta;
        }

        /// <summary>
        /// Clicks that end a drag are ignored. The item is looked up by sibling position
        /// mCurrentIndex and gets JSON holding the index and the data item's ToString text.
        /// </summary>
        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            if (!eventData.dragging)
            {
                SelbenexGalleryItem item = mContentTransform.transform.GetChild(mCurrentIndex).GetComponent<SelbenexGalleryItem>();
                JsonData callbackData = new JsonData();
                callbackData["index"] = mCurrentIndex;
                callbackData["data"] = mData[mCurrentIndex].ToString();
                if (item)
                {
                    item.OnClicked(callbackData);
                }

            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Returns before InitWith has supplied data.
            if (mData == null)
            {
                return;
            }

            int childCount = mData.Count;
            float iWidth = Math.Abs(mChildSize.width);
            float x = mContentTransform.localPosition.x + (iWidth / 2);

            // A positive x delta above the threshold, from this event or the last drag event,
            // moves back one page, clamped at 0. StopMovement halts the ScrollRect's own inertia
            // so it does not fight the eased scroll.
            if ((eventData.delta.x > THRESHOLD_OF_FLING) || mLastDragVec.x > THRESHOLD_OF_FLING)
            {

                mCurrentIndex--;
                if (mCurrentIndex < 0)
                {
                    mCurrentIndex = 0;
                }
                ScrollTo(-iWidth * mCurrentIndex - (iWidth / 2), 20);
                mScrollRect.StopMovement();

            }
            else if ((eventData.delta.x < -THRESHOLD_OF_FLING) || mLastDragVec.x < -THRESHOLD_OF_FLING)
            {

                // A delta below the negative threshold moves forward one page, clamped at the last
                // index.
                mCurrentIndex++;
                if (mCurrentIndex >= childCount)
                {
                    mCurrentIndex = childCount - 1;
                }
                ScrollTo(-iWidth * mCurrentIndex - (iWidth / 2), 20);
                mScrollRect.StopMovement();

            }
            else
            {
                // On a slow release, the page found by the same search as in OnDrag becomes
                // current.
                for (int i = 0; i < childCount; i++)
                {
                    int posX = (int)(x + (iWidth) * i + (iWidth / 2));
                    if ((posX >= 0) && (posX <= (iWidth)))
                    {
                        mCurrentIndex = i;
                        break;
                    }
                }
                // A snap is started only when content x lies strictly between the first page
                // position (-width/2) and the last (-width*(count-1) - width/2); outside that
                // range no eased scroll starts here.
                if (mContentTransform.localPosition.x < -(iWidth / 2) &&
                    mContentTransform.localPosition.x > -iWidth * (childCount - 1) - (iWidth / 2))
                { //不是第一个和最后一个
                    ScrollTo(-iWidth * mCurrentIndex - (iWidth / 2), 20);
                    mScrollRect.StopMovement();
                }

            }
            // The dots follow mCurrentIndex in all three branches, including when no snap was
            // issued.
            if (mDotsView)
                mDotsView.SetCurrentDot(mCurrentIndex);

        }

        void Update()
        {
            // Each frame moves content x by the fraction speed * deltaTime of the remaining
            // distance; at speed 20 and 60 fps that is about a third. Mathf.Lerp clamps the
            // fraction to 1, so a slow frame lands straight on the target. Within 0.01 the exact
            // target is set and easing stops.
            if (mIsManualScrolling)
            {   //设置content 的位置
                Vector3 contentPosition = mContentTransform.localPosition;
                contentPosition.x = Mathf.Lerp(mContentTransform.localPosition.x, mTargetPositionX, mSpeedX * Time.deltaTime);
                mContentTransform.localPosition = contentPosition;

                if (Mathf.Abs(mContentTransform.localPosition.x - mTargetPositionX) < 0.01)
                {
                    mIsManualScrolling = false;
                    contentPosition.x = mTargetPositionX;
                    mContentTransform.localPosition = contentPosition;

                }
            }

        }

        /// <summary>
        /// Only records the target and speed; Update performs the movement.
        /// </summary>
        private void ScrollTo(float posX, float speedX)
        {
            mIsManualScrolling = true;

            mTargetPositionX = posX;
            mSpeedX = speedX;
        }

        private RawImage CreateChildImage()
        {
            GameObject imageObject = new GameObject("image");
            imageObject.layer = LayerMask.NameToLayer("UI");
            RawImage image = imageObject.AddComponent<RawImage>();
            RectTransform rectTransform = image.rectTransform;
            rectTransform.pivot = new Vector2(0, 0.5f);
            rectTransform.anchorMin = new Vector2(0, 1f);
            rectTransform.anchorMax = new Vector2(0, 1f);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, mChildSize.width);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mChildSize.height);
            return image;
        }

        //scroll to view from other behaviours
        /// <summary>
        /// 滚动到 index位置 设置动画速度
        /// </summary>
        /// <param name="index"></param>
        /// <param name="speedX"></param>
        public void ScrollTo(int index, float speedX = 20)
        {
            // Returns without effect when the index is already current or out of range. Otherwise
            // it updates mCurrentIndex and the dots; for example, page 3 at width 400 targets x =
            // -1400.
            if (mCurrentIndex == index)
            {
                return;
            }
            if (index < 0 || index >= mData.Count)
            {
                return;
            }

            mCurrentIndex = index;
            float iWidth = Math.Abs(mChildSize.width);
            ScrollTo(-iWidth * mCurrentIndex - (iWidth / 2), speedX);

            if (mDotsView)
                mDotsView.SetCurrentDot(index);
        }
    }
}
