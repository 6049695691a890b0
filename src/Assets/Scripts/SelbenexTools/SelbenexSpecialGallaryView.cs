/*
 * Turns a ScrollRect into a one-row pager where every page is exactly the size of the viewport. It
 * creates page prefabs lazily and snaps the content to a page after each drag. InitWith or
 * InitAllViewWith must run first: they set up the layout from the viewport size and fill the
 * content, and the drag and scroll methods read the data list and page width they set. A drag that
 * starts mostly vertical is passed to ParentScrollRect until it ends. Otherwise OnEndDrag picks a
 * page from fling direction or position, ScrollTo records a target, Update eases the content there
 * each frame, and the dots view follows the current index.
 */
namespace Selbenex
{
    using System;
    using System.Collections.Generic;
    using LitJson;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class SelbenexSpecialGallaryView : SelbenexView, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler 
    {
        /// <summary>
        /// Smallest horizontal pointer delta, in pixels per event, that counts as a fling; doubled
        /// to 20, it is also passed as the easing speed for every snap.
        /// </summary>
        private const int THRESHOLD_OF_FLING = 10;
        private const int THRESHOLD_OF_CLICK = 1;
        /// <summary>
        /// Lerp factor per second read by Update; ScrollTo overwrites it before it sets
        /// mIsManualScrolling, so this starting value is replaced before Update reads it.
        /// </summary>
        private float mSpeedX = 100f;

        private ISelbenexGallatyMoveListener listener;

        private ScrollRect mScrollRect;
        private RectTransform mViewPortTransform;
        private RectTransform mContentTransform;
        private GridLayoutGroup mGridLayoutGroup;

        private List<object> mData;
        private List<GameObject> mViewList;

        /// <summary>
        /// Viewport rect captured once in InitView; its width is the page width for all position
        /// maths, so a later viewport resize leaves page size and snap targets at the old value.
        /// </summary>
        private Rect mChildSize;

        private bool mIsManualScrolling;
        private float mTargetPositionX;
        private int mCurrentIndex;

        private bool mIsInited;

        public SelbenexDotsView mDotsView;
        public ScrollRect ParentScrollRect;
        public bool isParentMove = false;
        /// <summary>
        /// Delta of the latest OnDrag event, so a fling still registers in OnEndDrag when the final
        /// event's own delta is small.
        /// </summary>
        private Vector2 mLastDragVec = new Vector2 ();

        /// <summary>
        /// Pages already created, keyed by index; lazy creation checks it first because
        /// Dictionary.Add throws on a repeated key.
        /// </summary>
        private Dictionary<int,GameObject> mCreateItems = new Dictionary<int,GameObject>();

        public ScrollRect scrollRect {
            get { return mScrollRect;}
        }

        /// <summary>
        /// Adds a CanvasRenderer to this object when it has none.
        /// </summary>
        void Awake () {
            CanvasRenderer canvasRenderer = transform.GetComponent<CanvasRenderer>();
            if (canvasRenderer == null) {
                gameObject.AddComponent<CanvasRenderer>();
            }
        }

        /// <summary>
        /// Makes the content a single horizontal row whose cells match the viewport size, with no
        /// padding or spacing. A ContentSizeFitter widens the content to fit every child, so page i
        /// starts i viewport-widths from the content's left edge.
        /// </summary>
        private void InitView() {
            mScrollRect = GetComponent<ScrollRect>();
            mViewPortTransform = mScrollRect.viewport;
            mViewPortTransform.anchorMin = new Vector2(0, 0);
            mViewPortTransform.anchorMax = new Vector2(1, 1);

            mContentTransform = mScrollRect.content;
            mViewPortTransform.anchorMin = new Vector2(0, 0);
            mViewPortTransform.anchorMax = new Vector2(1, 1);
            mViewPortTransform.pivot = new Vector2(.5f, .5f);
            mChildSize = mViewPortTransform.rect;

            mGridLayoutGroup = mContentTransform.gameObject.GetComponent<GridLayoutGroup>();
            if (!mGridLayoutGroup) {
                mGridLayoutGroup = mContentTransform.gameObject.AddComponent<GridLayoutGroup>();
            }
            mGridLayoutGroup.cellSize = new Vector2(mViewPortTransform.rect.width, mViewPortTransform.rect.height);
            mGridLayoutGroup.padding = new RectOffset(0, 0, 0, 0);
            mGridLayoutGroup.spacing = new Vector2(0, 0);
            mGridLayoutGroup.startCorner = GridLayoutGroup.Corner.UpperLeft;
            mGridLayoutGroup.startAxis = GridLayoutGroup.Axis.Horizontal;
            mGridLayoutGroup.childAlignment = TextAnchor.UpperLeft;
            mGridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedRowCount;
            mGridLayoutGroup.constraintCount = 1;

            ContentSizeFitter contentSizeFinter = mContentTransform.GetComponent<ContentSizeFitter>();
            if (!contentSizeFinter) {
                contentSizeFinter = mContentTransform.gameObject.AddComponent<ContentSizeFitter>();
            }
            contentSizeFinter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            contentSizeFinter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;

            mIsInited = true;
        }

    

        /// <summary>
        /// A null listener is ignored and any previously set one is kept.
        /// </summary>
        public void setMoveFinishListener(ISelbenexGallatyMoveListener listener){
            if(listener != null){
                this.listener = listener;
            }
        }

        /// <summary>
        /// Creates only the pages up to one past mCurrentIndex (pages 0 and 1 on a fresh view) and
        /// leaves later ones to OnDrag and ScrollTo(int); the dots view still gets the full count.
        /// </summary>
        public void InitWith(List<object> dataList,List<GameObject> viewList) {
            if (!mIsInited) {
                InitView();
            }

            mData = dataList;
            mViewList = viewList;
         
             for(int index = 0; index < mData.Count && index <= mCurrentIndex + 1; index++){
                 CreateItemOnIndex(index);
             }

             if (mDotsView) {
                mDotsView.InitWithNumber (mData.Count);
            }
        }

        /// <summary>
        /// Same setup as InitWith, but every page is created at once, so lazy creation finds
        /// nothing left to do.
        /// </summary>
        public void InitAllViewWith(List<object> dataList,List<GameObject> viewList) {
            if (!mIsInited) {
                InitView();
            }
            mData = dataList;
            mViewList = viewList;

             for(int index = 0; index < mData.Count; index++){
                 CreateItemOnIndex(index);
             } 

             if (mDotsView) {
              mDotsView.InitWithNumber (mData.Count);
              }                   
        }


        private void CreateItemOnIndex(int index){
            // Each page is a copy of the prefab at the same index in mViewList, so the view list
            // must be at least as long as the data list.
            GameObject view = GameObject.Instantiate(mViewList[index]) as GameObject ;
            view.SetActive(true);

            mCreateItems.Add(index,view);

            Transform viewTransform = view.transform;
            // Parenting under the content puts the page into the grid after the pages already
            // there.
            viewTransform.SetParent(mContentTransform);
            viewTransform.localPosition = Vector3.zero;
            viewTransform.localScale = Vector3.one;

            SelbenexGalleryItem item = view.GetComponent<SelbenexGalleryItem>();
            if (item) {
                item.OnUpdateView(mData[index]);
            }
        }

        /// <summary>
        /// While a vertical drag is being passed on, the parent scroll rect gets every event and
        /// this gallery does nothing.
        /// </summary>
        public void OnDrag(PointerEventData eventData) {
          if(isParentMove){
              ParentScrollRect.OnDrag(eventData);
              return;
          }
           int showIndex = 0;
            int targetNum = mData.Count;

            float width = Math.Abs(mChildSize.width);
            // For page i, left below works out to content x + width*(i+1), which lies in 0..width
            // when x is between -width*(i+1) and -width*i. With width 100 and x = -150, i = 0
            // gives -50 and i = 1 gives 50, so page 1 is found.
            float verifyPosition = mContentTransform.localPosition.x + width / 2;
            for (int index = 0; index < targetNum; index++)
            {
                int left = (int)(verifyPosition + width * index + width / 2);
                if (left >= 0 && left <= width)
                {
                    showIndex = index;
                    break;
                }
            }

            // Dragging onto page 1 or later creates the following page ahead of time; page 0's
            // neighbour already comes from InitWith.
            if(showIndex > 0){
                int next = showIndex+1;
                if(next <= mData.Count -1 && !mCreateItems.ContainsKey(next)){
                    CreateItemOnIndex(next);
                }
            }
            mLastDragVec = eventData.delta;
        }

         /// <summary>
         /// Ignored when the pointer was dragged, so only a tap reaches the item.
         /// </summary>
         void IPointerClickHandler.OnPointerClick(PointerEventData eventData) {
             if(eventData.dragging){
                 return;
             }

            // Finds the item by sibling position under the content, so child order must match page
            // index.
            SelbenexGalleryItem item = mContentTransform.transform.GetChild(mCurrentIndex).GetComponent<SelbenexGalleryItem>();

            // Payload for the item: the page index and the ToString text of its data entry.
            JsonData json = new JsonData();
            json["index"] = mCurrentIndex;
            json["data"] = mData[mCurrentIndex].ToString();

            if (item) {
             item.OnClicked(json);
            }
         }

        public void OnEndDrag(PointerEventData eventData) {

          // Ends a vertical drag that was passed on: turns horizontal scrolling back on after
          // OnBeginDrag switched it off, and clears the flag.
          if(isParentMove){
             mScrollRect.horizontal = true;
              ParentScrollRect.OnEndDrag(eventData);
             isParentMove = false;
              return;
          }
	      if(mData == null){
		     return;
	      }

          int targetNum = mData.Count;

            float width = Math.Abs(mChildSize.width);
            float verifyPosition = mContentTransform.localPosition.x + width / 2;
        
         // A rightward delta above 10 on the final or the last drag event goes back one page, and
         // a leftward one goes forward one page. The index is then clamped to the first or last
         // page, and the content snaps to -width*index - width/2.
         if(eventData.delta.x > THRESHOLD_OF_FLING || mLastDragVec.x > THRESHOLD_OF_FLING){
             mCurrentIndex--;
             if(mCurrentIndex<0){
                mCurrentIndex = 0;
             }
             ScrollTo(-width * mCurrentIndex - width / 2, THRESHOLD_OF_FLING*2);
             mScrollRect.StopMovement();               
         }else if(eventData.delta.x < -THRESHOLD_OF_FLING || mLastDragVec.x < -THRESHOLD_OF_FLING){
             mCurrentIndex++;
             if(mCurrentIndex>=targetNum){
                 mCurrentIndex = targetNum - 1;
             }
             ScrollTo(-width * mCurrentIndex - width / 2, THRESHOLD_OF_FLING*2);
             mScrollRect.StopMovement();
         }else{
           // No fling: picks the page under the current position with the same test as OnDrag.
           // With width 100 and x = -230, page 2 is chosen and the content snaps to -250.
           for (int index = 0; index < targetNum; index++) {
                int left = (int)(verifyPosition + width * index + width / 2);
                if (left >= 0 && left <= width) {
                    mCurrentIndex = index;
                    break;
                }
           }
            // At or past the first page's rest position there is no snap; the listener is told,
            // and the method returns before the dots update.
            if(mContentTransform.localPosition.x >= -width / 2){
                if(listener != null){
                    listener.OnEndMove();
                }
		        return;
            }
            // The same holds at or past the last page's rest position, -width*(count-1) - width/2.
            if(mContentTransform.localPosition.x <= -width * (targetNum-1 )- width / 2){
               if(listener != null){
                  listener.OnEndMove();
               }
		       return;
            }
		    ScrollTo(-width * mCurrentIndex - width / 2, THRESHOLD_OF_FLING*2);
            mScrollRect.StopMovement();
		}

        if (mDotsView) {
                mDotsView.SetCurrentDot (mCurrentIndex);
            }
        }
        public void OnBeginDrag(PointerEventData eventData) {
            // Direction is decided once, from the first delta. A mostly vertical drag goes whole
            // to ParentScrollRect, and this rect's horizontal movement is locked until OnEndDrag.
            if(Math.Abs(eventData.delta.y) > Math.Abs(eventData.delta.x)){
                isParentMove = true;
                ParentScrollRect.OnBeginDrag(eventData);
                mScrollRect.horizontal = false;
            }else{
                isParentMove = false;
                mScrollRect.horizontal = true; 
            }
        }

        void Update() {
            if (mIsManualScrolling && !isParentMove) {
                Vector3 pos = mContentTransform.localPosition;
                // Covers a fraction speed*deltaTime of the remaining distance each frame; with
                // speed 20 at 60 fps that is about a third per frame, an ease-out. Mathf.Lerp
                // clamps the fraction at 1.
                pos.x = Mathf.Lerp(mContentTransform.localPosition.x, mTargetPositionX, mSpeedX * Time.deltaTime);
                mContentTransform.localPosition = pos;

                // Lerp never lands exactly, so once within 0.01 the position is set to the target
                // and easing stops.
                if (Mathf.Abs(mContentTransform.localPosition.x - mTargetPositionX) < .01) {
                    mIsManualScrolling = false;
                    pos.x = mTargetPositionX;
                    mContentTransform.localPosition = pos;
                }
            }
        }

        /// <summary>
        /// Only records the target, and Update does the moving; the listener's OnEndMove fires
        /// here, as the scroll starts.
        /// </summary>
        private void ScrollTo(float posX, float speedX) {
            mIsManualScrolling = true;
            mTargetPositionX = posX;
            mSpeedX = speedX;
            if(listener != null){
        		listener.OnEndMove();
            }
        }

        /// <summary>
        /// Builds a RawImage child on the UI layer, anchored top-left with a left-middle pivot and
        /// sized to one page.
        /// </summary>
        private RawImage CreateChildImage() {
            GameObject child = new GameObject("image");
            child.layer = LayerMask.NameToLayer("UI");
            RawImage childImage = child.AddComponent<RawImage>();

            RectTransform rt = childImage.rectTransform;
            rt.pivot = new Vector2(0f, 0.5f);
            rt.anchorMin = new Vector2(0, 1);
            rt.anchorMax = new Vector2(0, 1);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, mChildSize.width);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mChildSize.height);

            return childImage;
        }


        /// <summary>
        /// Moves to a page by index. An index equal to the current one, or outside the data range,
        /// does nothing; any of pages 0..index+1 not yet made are created in ascending order before
        /// the snap starts.
        /// </summary>
        public void ScrollTo(int index) {
            SelbenexUtil.Log("ScrollTo(int index)");
            if(mCurrentIndex == index){
                return;
            }
             if(index < 0 || index >= mData.Count){
                return;
            }
            mCurrentIndex = index;
            for(int i = 0; i < mData.Count && i <= index + 1; i++){
                if(!mCreateItems.ContainsKey(i)){
                    CreateItemOnIndex(i);
                }
            }

            float width = Math.Abs(mChildSize.width);
            ScrollTo(-width * mCurrentIndex - width / 2, THRESHOLD_OF_FLING*2);
            if (mDotsView) {
                mDotsView.SetCurrentDot (index);
            }

            SelbenexUtil.LogAqua("ScrollTo(int index)  "+index);
        }

    }
}
