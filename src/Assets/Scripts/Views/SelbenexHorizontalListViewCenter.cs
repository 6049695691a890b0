/*
 * Runs a horizontal, snapping carousel on a ScrollRect that keeps one centred item enlarged and
 * reuses item GameObjects. InitWith hands data and a prefab in, sizes the content from the item
 * pitch (child width plus mChildMargin), builds the first three cells and starts a glide to the
 * current index. Each ScrollRect value change flows through OnScroll into CalCellIndex,
 * RecycleUnusedCells and UpdateCells, which move cells between mVisibleChildren and the
 * mCachedChildren pool. OnEndDrag and ScrollTo(int) change mCurrentIndex, set a target x that
 * Update eases toward, and rescale the centre item and its neighbours.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using System;
using UnityEngine;
using Selbenex;

using UnityEngine.UI;
using UnityEngine.EventSystems;
public class SelbenexHorizontalListViewCenter : SelbenexView,IEndDragHandler
{


    //滑动切换方法
    public delegate void OnCenterHandler(int centerChild);
    /// <summary>
    /// Raised only from OnEndDrag with the new centre index; ScrollTo(int) changes the centre
    /// without raising it.
    /// </summary>
    public event OnCenterHandler onCenter;

    //偏移滑动
    private bool mIsManualScrolling = false;
    /// <summary>
    /// Content localPosition.x that Update eases toward while mIsManualScrolling is set.
    /// </summary>
    private float mTargetPositionX;
    /// <summary>
    /// Index of the centred item; OnEndDrag clamps it to the data range, and InitWith leaves it
    /// unchanged, so a re-init scrolls back to the previous index.
    /// </summary>
    private int mCurrentIndex = 0;
    /// <summary>
    /// Lerp factor per second used by Update; every caller passes 20.
    /// </summary>
    private float mSpeedX = 100f;





    protected const float SCROLL_SPEED_Y = 16.0f;
    [HideInInspector]
    public RectTransform mContentTransform;
    protected GameObject mHeader;   //头view
    protected RectTransform mHeaderRectTransform;
    protected SelbenexPullLoadingView mHeaderView;
    protected bool mIsHeaderLoading;
    protected GameObject mFooter;  //尾部view
    protected RectTransform mFooterRectTransform;
    protected SelbenexPullLoadingView mFooterView;
    protected float mContentSize;//全部的cell滚动区域
    /// <summary>
    /// Set by InitWith to three child widths, not read from the viewport rect, so visible-range
    /// maths assumes a three-item window.
    /// </summary>
    protected float mViewportSize; //展示区域大小
    protected float mChildSize;
    //列表的有效可滚动区域
    protected float mUsefulSize;
    protected int mVisibleStartIndex;
    protected int mVisibleEndIndex;
    protected ScrollRect mScrollRect;
    protected RectTransform mViewportTranform;
    /// <summary>
    /// Maps a data index to the live cell showing it; at most one cell per index because
    /// OnCellCreateAtIndex returns early on an existing key.
    /// </summary>
    protected Dictionary<int, GameObject> mVisibleChildren = new Dictionary<int, GameObject>();
    //需要缓存的列表项
    private List<GameObject> mCachedChildren = new List<GameObject>();
    /// <summary>
    /// Starts at -1 so the first CalCellIndex call always reports a changed range.
    /// </summary>
    protected int mLastVisibleStartIndex = -1;
    protected int mLastVisibleEndIndex = -1;

    protected ListViewStatus mListViewStatus = ListViewStatus.Normal;
    private GameObject mChildPrefab;
    protected UnityAction mHeaderPullEvent;
    protected UnityAction mFooterPullEvent;


    protected bool mIsFooterLoading;
    protected bool mHasNewData;
    protected bool mShouldHideFooter = true;
    protected List<object> mData;
    protected bool mIsInited;  //是否完成初始化
    private bool mShouldClampToItem; //是否自动对齐到item边缘
    private float mClampY; //对齐区域

    public ScrollRect scrollRect { get { return mScrollRect; } }

    [Range(0, 1000)]
    public int mChildMargin;

    private const int THRESHOLD_OF_FLING = 5;
    private const int THRESHOLD_OF_CLICK = 1;
    [Range(0, 1000)]
    public int paddingTop;
    [Range(0, 1000)]
    public int paddingLeft;

    [Range(0, 1000)]
    public int paddingRight;
    [Range(0, 1000)]
    public int paddingBottom;
    private Vector2 mLastDragVec;


    protected float TopY
    {
        get
        {
            return 0;
        }
    }

    protected float HeaderPosY
    {
        get
        {
            return TopY - mHeaderRectTransform.rect.height;
        }
    }


    protected float BottomY
    {
        get
        {
            // Content height minus the three-item viewport width.
            return mContentTransform.rect.height - mViewportSize;
        }
    }

    protected float FooterPosY
    {
        get
        {
            return BottomY + mFooterRectTransform.rect.height;
        }
    }

    public bool ShouldClampToItem
    {
        get
        {
            return mShouldClampToItem;
        }
        set
        {
            this.mShouldClampToItem = value;
        }
    }

    //初始化view
    protected void InitView()
    {
        // Returns early with only a log when ScrollRect, viewport or content is missing, leaving
        // mIsInited false so the next InitWith tries again.
        mScrollRect = GetComponent<ScrollRect>();
        if (mScrollRect == null)
        {
            Debug.LogError(this.gameObject.name + " need a component(ScrollRect)");
            return;
        }
        mScrollRect.onValueChanged.AddListener(OnScroll);  //如果component ui发生变化则调用此方法
        mScrollRect.horizontal = true;
        mScrollRect.vertical = false;
        mScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
        mViewportTranform = mScrollRect.viewport;
        if (mViewportTranform == null)
        {
            Debug.LogError(this.gameObject.name + " must set a Viewport to component (ScrollRect)");
            return;
        }
        //获得list实体
        mContentTransform = mScrollRect.content;
        if (mContentTransform == null)
        {
            Debug.LogError(this.gameObject.name + " must set a Content to component (ScrollRect)");
            return;
        }

        mContentTransform.anchoredPosition = Vector2.zero;   //锚点初始化
        mContentTransform.pivot = new Vector2(0, 1);//实体中心点
        mContentTransform.anchorMin = new Vector2(0, 0);//左下角
        mContentTransform.anchorMax = new Vector2(0, 1);//右上角

        //设置高度为 
        mContentTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mViewportTranform.rect.height);
        mIsInited = true;
    }

    //初始化contenttransform
    protected void ResetContentTranformSize()
    {
        // InitView turns vertical scrolling off, so after a full InitView the horizontal branch
        // sets the width. Width is pitch times count minus one margin: 5 items of width 200 with
        // margin 20 give 1100 - 20 = 1080.
        if (mScrollRect.vertical)
        {
            Vector2 s = mContentTransform.sizeDelta;
            mContentSize = CalculateContentSize();
            s.y = mContentSize;
            mContentTransform.sizeDelta = s - new Vector2(0, mChildMargin);
        }
        else if (mScrollRect.horizontal)
        {
            Vector2 s = mContentTransform.sizeDelta;
            mContentSize = CalculateContentSize();
            s.x = mContentSize;
            mContentTransform.sizeDelta = s - new Vector2(mChildMargin, 0);
        }
    }

    /// <summary>
    /// Null data is ignored. Existing cells are detached into the pool first, so calling this again
    /// reuses their GameObjects for the new data.
    /// </summary>
    public void InitWith(List<object> data, GameObject itemPrefab)
    {
        if (data == null)
        {
            return;
        }
        if (mIsInited == false)
        {
            InitView();
        }

        // Keys are copied because the loop reads the dictionary that is cleared right after.
        List<int> keys = new List<int>(mVisibleChildren.Keys);
        int iLen = keys.Count;
        for (int i = 0; i < iLen; i++)
        {
            Transform childTransform = mVisibleChildren[keys[i]].transform;
            childTransform.SetParent(null);
            mCachedChildren.Add(childTransform.gameObject);
        }
        mVisibleChildren.Clear();
        mChildPrefab = itemPrefab;
        mData = data;
        // Must be set before ResetContentTranformSize, because CalculateContentSize multiplies
        // mChildSize.
        mChildSize = mChildPrefab.GetComponent<RectTransform>().rect.width;  //设置宽度
        ResetContentTranformSize();  //父view高度宽度
        mViewportSize = mChildSize * 3;//显示区域为3个item
        mContentTransform.anchoredPosition = Vector2.zero;
        int preCaculatedVisibleChildCount = 0; //有效滚动区域
        mUsefulSize = 0;
        // mUsefulSize is the smaller of content and viewport width: with width 200 and margin 20,
        // 2 items give 440 < 600, so it is 440.
        if (mViewportSize > mContentSize) //小于显示的区域
        {
            mUsefulSize = mContentSize;
            preCaculatedVisibleChildCount = mData.Count;
        }
        else
        {
            mUsefulSize = mViewportSize;
            preCaculatedVisibleChildCount = CaculateVisibleChildCount();
        }

        int iDataCount = mData.Count;
        // Only the first three indices are built up front; later ones appear as OnScroll widens
        // the visible range.
        for (int index = 0; index < 3 && index < iDataCount; index++)
        {
            OnCellCreateAtIndex(index);
        }


        //滑动到当前项
        ScrollTo(mChildSize - mCurrentIndex * (mChildSize + mChildMargin), 20f);
        //放大当前项
        GameObject tempChild;
        // Unity's bool conversion also rejects destroyed objects, not just missing keys; the new
        // centre drops from 0.85 to full size.
        if (mVisibleChildren.TryGetValue(mCurrentIndex, out tempChild) && tempChild)
        {

            tempChild.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Whole items that fit in mUsefulSize: 600 / (200 + 20) truncates to 2.
    /// </summary>
    protected int CaculateVisibleChildCount()
    {
        return (int)(mUsefulSize / (mChildSize + mChildMargin));
    }


    protected float CalculateContentSize()
    {
        //根据数据源算出可滚动区域大小
        return (mChildSize + mChildMargin) * mData.Count;
    }

    /// <summary>
    /// Cells are recycled and created only when CalCellIndex reports that the index range moved,
    /// not on every scroll event.
    /// </summary>
    protected void OnScroll(Vector2 vec)
    {
        if (mData == null)
        {
            Debug.LogWarning("CalCellIndex with null data");
            return;
        }

        if (CalCellIndex())
        {
            RecycleUnusedCells();
            UpdateCells();
        }
    }

    /// <summary>
    /// Converts the content offset into an inclusive index range with one extra item on the left,
    /// and returns whether it differs from the last call.
    /// </summary>
    protected bool CalCellIndex()
    {

        float iPosition = 0.0f;
        float iPosition2 = 0.0f;




        // Abs makes offsets on either side of zero count the same; at the initial x of mChildSize
        // the range starts from index 0.
        iPosition = Math.Abs(mContentTransform.localPosition.x);
        iPosition2 = iPosition + mViewportSize;

   
        int iDataCount = mData.Count;
        // With pitch 220, viewport 600 and offset 500: start = 500/220 = 2, minus 1 gives 1; end =
        // 1100/220 = 5, capped at count - 1. Empty data gives end -1, so UpdateCells creates
        // nothing.
        mVisibleStartIndex = (int)(iPosition / (mChildSize + mChildMargin)) - 1;
        mVisibleStartIndex = mVisibleStartIndex < 0 ? 0 : mVisibleStartIndex;
        mVisibleEndIndex = (int)(iPosition2 / (mChildSize + mChildMargin));
        mVisibleEndIndex = mVisibleEndIndex > iDataCount - 1 ? iDataCount - 1 : mVisibleEndIndex;

        Debug.LogError(mVisibleStartIndex + "     " + mVisibleEndIndex+"  "+ mCurrentIndex);

        // An unchanged range returns false, so pool traffic happens only at item boundaries.
        if (mLastVisibleStartIndex == mVisibleStartIndex && mLastVisibleEndIndex == mVisibleEndIndex)
        {
            return false;
        }

        mLastVisibleStartIndex = mVisibleStartIndex;
        mLastVisibleEndIndex = mVisibleEndIndex;
        return true;
    }

    //移除滚动出区域的view
    protected void RecycleUnusedCells()
    {
        // Indices are gathered first and removed in a second pass, since a Dictionary cannot be
        // modified while its keys are being walked.
        List<int> removeIndexes = new List<int>();
        List<int> keys = new List<int>(mVisibleChildren.Keys);
        int iLen = keys.Count;
        for (int i = 0; i < iLen; i++)
        {
            int index = keys[i];
            if (index < mVisibleStartIndex || index > mVisibleEndIndex)
            {
                removeIndexes.Add(index);
                mCachedChildren.Add(mVisibleChildren[index]);
            }
        }
        int jLen = removeIndexes.Count;
        for (int j = 0; j < jLen; j++)
        {
            int index = removeIndexes[j];
            GameObject tempChild = mVisibleChildren[index];
            tempChild.transform.SetParent(null);
            tempChild.SetActive(false);
            SelbenexUtil.DetachFromParent(tempChild);  //清楚item无效的view
            mVisibleChildren.Remove(index);
        }
    }



    //更新正向下标可视区的view
    void UpdateCells()
    {

        //预留上下两个view
        for (int i = mVisibleStartIndex; i <= mVisibleEndIndex; i++)
        {

            //有就保留、没有就创建
            if (mVisibleChildren.ContainsKey(i))
            {
                continue;
            }
            // Only indices without a cell are created, so cells kept from the previous range keep
            // their position and scale.
            OnCellCreateAtIndex(i);

        }
    }

    //根据下标创建view
    void OnCellCreateAtIndex(int index)
    {
        // Guard for callers such as InitWith that do not check mVisibleChildren themselves.
        if (mVisibleChildren.ContainsKey(index))
        {
            return;
        }
        GameObject tempChild = null;
        // Reuses the oldest pooled object first and instantiates the prefab only when the pool is
        // empty.
        if (mCachedChildren.Count > 0)
        {
            tempChild = mCachedChildren[0];
            tempChild.SetActive(true);
            mCachedChildren.RemoveAt(0);
        }
        else
        {
            tempChild = GameObject.Instantiate(mChildPrefab);
        }
        tempChild.transform.SetParent(mContentTransform);//修改losspcale

        // Every new or reused cell starts at the 0.85 side scale; OnEndDrag, InitWith and
        // ScrollTo(int) set the centre to 1.
        tempChild.transform.localScale = Vector3.one * 0.85f; //修改缩放

        RectTransform tempChildRectTransform = tempChild.GetComponent<RectTransform>();
        // Anchored to the content's left edge and stretched to viewport height, with a centre
        // pivot, so anchoredPosition.x is the item centre.
        tempChildRectTransform.anchorMin = new Vector2(0, 0);   //子单元设置成不能被拉伸的样式
        tempChildRectTransform.anchorMax = new Vector2(0, 1);
        tempChildRectTransform.pivot = new Vector2(0.5f, 0.5f);
        tempChildRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mViewportTranform.rect.height);
        // The x is index times pitch: index 3 with pitch 220 sits at 660. The sign flip only
        // matters for a negative index.
        float childPosition = (index * (mChildSize + mChildMargin));
        if (childPosition < 0)
        {
            childPosition = -childPosition;
        }


        tempChildRectTransform.anchoredPosition3D = new Vector3(
             childPosition,
            0,
            0
        );


        // A prefab without SelbenexCachedListViewItem is still placed and tracked, but never
        // receives its data.
        SelbenexCachedListViewItem tempChildView = tempChild.GetComponent<SelbenexCachedListViewItem>();
        if (tempChildView == null)
        {
            Debug.LogError(tempChild.name + " should add a component (SelbenexCachedListViewItem). data =" + mData[index]);
        }
        else
        {
            tempChildView.UpdateViewWithData(mData[index], index);
        }






        tempChild.SetActive(true);
        // Last sibling draws on top, so the newest cell overlaps its neighbours.
        tempChild.transform.SetAsLastSibling();
        mVisibleChildren.Add(index, tempChild);
       

    }
    
  

    /// <summary>
    /// Uses only the pointer delta of the last drag event to choose a direction, so a slow release
    /// with zero delta snaps back to the current item.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {

     
        if (mData == null)
        {
            return;
        }

        //往右滑动
        

        int count = mData.Count;
        // A positive delta (finger moving right) goes to the previous item; a negative delta goes
        // to the next. Each drag moves at most one item.
        if (eventData.delta.x > 0)
        {
   
               mCurrentIndex--;
 
            if (mCurrentIndex < 0)
            {
                mCurrentIndex = 0;
            }
            // Target x is mChildSize minus index times pitch: with width 200 and margin 20, index
            // 0 gives 200 and index 2 gives 200 - 440 = -240, shifting one pitch per step.
            ScrollTo(mChildSize - mCurrentIndex * (mChildSize + mChildMargin), 20f);
            // Stops the ScrollRect's own inertia so it does not fight the Update glide.
            mScrollRect.StopMovement();
        }
        else if (eventData.delta.x < 0) // 往左
        {
       
            mCurrentIndex++;
 
            if (mCurrentIndex >= count)
            {
                mCurrentIndex = count - 1;
            }
            ScrollTo(mChildSize - mCurrentIndex * (mChildSize + mChildMargin), 20f);
            mScrollRect.StopMovement();
        }
        else
        {
            ScrollTo(mChildSize - mCurrentIndex * (mChildSize + mChildMargin), 20f);
            mScrollRect.StopMovement();
        }

        GameObject tempChild;
        // The new centre is enlarged here, even before the glide arrives.
        if (mVisibleChildren.TryGetValue(mCurrentIndex, out tempChild) && tempChild)
        {
  
            tempChild.transform.localScale = Vector3.one;
        }
       
        //放大到最大  向右和左的更改大小
        if (mCurrentIndex + 1 < count)
        {
            // Only the two direct neighbours are set back to 0.85; cells further away keep
            // whatever scale they had.
            if (mVisibleChildren.ContainsKey(mCurrentIndex + 1))
            {
                GameObject tempChild1 = mVisibleChildren[mCurrentIndex + 1];
                if (tempChild1)
                {
                    tempChild1.transform.localScale = Vector3.one * 0.85f;
                }


            }
        }
        if (mCurrentIndex - 1 >= 0)
        {
            if (mVisibleChildren.ContainsKey(mCurrentIndex - 1))
            {
                GameObject tempChild1 = mVisibleChildren[mCurrentIndex - 1];
                if (tempChild1)
                {
                    tempChild1.transform.localScale = Vector3.one * 0.85f;
                }


            }
        }

        // Listeners get the index after clamping, so a drag past either end reports the same edge
        // index again.
        if (onCenter != null)
        {
            onCenter(mCurrentIndex);
        }
    }





    /// <summary>
    /// Only records the target; Update moves the content over following frames.
    /// </summary>
    private void ScrollTo(float posX, float speedX)
    {
        mIsManualScrolling = true;
        mTargetPositionX = posX;
        mSpeedX = speedX;

    }


    /// <summary>
    /// Runs every frame but does nothing unless a ScrollTo or OnEndDrag has started a glide.
    /// </summary>
    private void Update()
    {
        if (mIsManualScrolling)
        {

            Vector3 pos = mContentTransform.localPosition;
            // The Lerp factor is speed times frame time, so at 20 and 60 fps each frame covers
            // about a third of the remaining distance; Mathf.Lerp clamps the factor at 1, so at 20
            // fps or less it jumps straight to the target.
            pos.x = Mathf.Lerp(mContentTransform.localPosition.x, mTargetPositionX, mSpeedX * Time.deltaTime);
            mContentTransform.localPosition = pos;
            // Within 0.01 units the glide ends on the exact target, avoiding an endless approach.
            if (Mathf.Abs(mContentTransform.localPosition.x - mTargetPositionX) < 0.01f)
            {
                mIsManualScrolling = false;
                pos.x = mTargetPositionX;
                mContentTransform.localPosition = pos;

            }
        }



    }

    /// <summary>
    /// Programmatic jump to an index: same or out-of-range indices are ignored, and onCenter is not
    /// raised.
    /// </summary>
    public void ScrollTo(int index)
    {

        if (mCurrentIndex == index)
        {
            return;
        }
        // mData is read with no null check, so InitWith has to run before this is called.
        if (index >= mData.Count)
            return;
        if (index < 0)
            return;





        mCurrentIndex = index;
        ScrollTo(mChildSize - mCurrentIndex * (mChildSize + mChildMargin), 20f);
        // The new centre is enlarged now, but only if its cell already exists; a far jump leaves
        // it at 0.85 when the cell is later created.
        if (mVisibleChildren.ContainsKey(mCurrentIndex))
        {
            GameObject tempChild = mVisibleChildren[mCurrentIndex];
            if (tempChild)
            {

                tempChild.transform.localScale = Vector3.one;
            }
        }
        // Shrinking the neighbours is passed to RalraRix.DelayToInvokeDo with 0.2f. The lambda
        // reads mCurrentIndex when it runs, so a change made in between decides which cells
        // shrink.
        StartCoroutine(RalraRix.DelayToInvokeDo(() =>
        {
            //放大到最大  向右和左的更改大小

            if (mCurrentIndex + 1 < mData.Count && mVisibleChildren.ContainsKey(mCurrentIndex + 1))
            {
                GameObject tempChild1 = mVisibleChildren[mCurrentIndex + 1];
                if (tempChild1)
                {
                    tempChild1.transform.localScale = Vector3.one * 0.85f;
                }


            }

            if (mCurrentIndex - 1 >= 0 && mVisibleChildren.ContainsKey(mCurrentIndex - 1))
            {
                GameObject tempChild1 = mVisibleChildren[mCurrentIndex - 1];
                if (tempChild1)
                {
                    tempChild1.transform.localScale = Vector3.one * 0.85f;
                }


            }

        }, .2f));



    }
    /// <summary>
    /// Only pooled objects are handed to SelbenexUtil.Recycle; the bool check skips entries Unity
    /// has already destroyed, and visible cells are left as they are.
    /// </summary>
    void OnDestroy()
    {
        if (mCachedChildren != null)
        {
            int iLen = mCachedChildren.Count;
            for (int i = 0; i < iLen; i++)
            {
                if (mCachedChildren[i])
                {
                    SelbenexUtil.Recycle(mCachedChildren[i]);
                }
            }
            mCachedChildren.Clear();
        }

    }
}
