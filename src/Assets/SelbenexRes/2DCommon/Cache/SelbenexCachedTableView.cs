/*
 * Builds a vertical list in which only the rows inside the viewport exist as GameObjects, with
 * each row's prefab and height chosen by its data index. InitTableViewWith and the add and remove
 * methods keep the data, prefab and height collections in step, then call NotifyViewUpdate. That
 * call resizes the content and works out the visible index range from the content's y. It then
 * returns rows that left the range to a pool keyed by prefab, and places or creates rows for the
 * range. Base-class scroll events arrive in OnCellScrolling, which repeats the recycle-and-place
 * pass only when the visible range changes. A row's position is paddingTop plus the height and
 * mChildMargin of each earlier row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Selbenex
{
    /// <summary>
    /// mItemPrefabsList, mItemGameObjectSize and mItemPrefabRectTransformList are all keyed by data
    /// position and must stay in step with mData. mCachedChildren holds hidden instances per
    /// prefab, so a recycled row can only serve an index that uses the same prefab.
    /// </summary>
    public class SelbenexCachedTableView : SelbenexCachedView
    {
        #region field
        //滚动时刻用来调用cell to scroll to index
        private int mScrollIndex = 0;

        //要显示的子级prefabs列表，可对应不同类型的子级
        private List<GameObject> mItemPrefabsList = new List<GameObject>();

        //每个子级的RectTransform,用来设置位置
        private Dictionary<int, RectTransform> mItemPrefabRectTransformList = new Dictionary<int, RectTransform>();

        //每一个子级的height
        private Dictionary<int, float> mItemGameObjectSize = new Dictionary<int, float>();

        //缓存区可用的子级列表
        private Dictionary<GameObject, List<GameObject>> mCachedChildren = new Dictionary<GameObject, List<GameObject>>();

        /// <summary>
        /// Indices of the live rows in the order they were created, kept in step with
        /// mVisibleChildren; InitTableViewWith walks it to find the rows to destroy.
        /// </summary>
        private List<int> mCacheIndexInfoList = new List<int>();

        //当前正在执行的滚动协程
        private Coroutine mScrollCoroutine = null;
        #endregion

        #region common func
        /// <summary>
        /// Replaces the whole list. It destroys the live rows, keeps the pool, and stores the
        /// caller's list itself, so later removals and additions change that list. Each row's
        /// starting height is read from its prefab, so itemPrefabsList needs at least one entry per
        /// data item or the height loop goes out of range.
        /// </summary>
        public void InitTableViewWith(List<object> data, List<GameObject> itemPrefabsList)
        {
            // InitView sets mContentTransform and mViewportSize, which every layout call below
            // reads.
            if (!mIsInited)
            {
                InitView();
            }

            //destroy all visible children
            var childCount = mVisibleChildren.Count;
            // Live rows are destroyed outright rather than pooled; instances already in
            // mCachedChildren stay for reuse.
            for (var i=0; i<childCount;i++)
            {
                if (mVisibleChildren[mCacheIndexInfoList[i]] == null)
                {
                    break;
                }
                var trans = mVisibleChildren[mCacheIndexInfoList[i]].transform;
                // Unparenting takes the row out of the content right away, before the
                // SelbenexUtil.Destroy call.
                trans.SetParent(null);
                SelbenexUtil.Destroy(trans.gameObject);
            }
            mVisibleChildren.Clear();

            mCacheIndexInfoList.Clear();

            this.mItemPrefabsList = itemPrefabsList;

            this.mData = data;
           
            //init all data size, you can get the size when it is set.
            var dataCount = this.mData.Count;
            // Example: a prefab whose RectTransform is 120 high gives row i a height of 120 until
            // SetItemSize changes it.
            for (var i=0; i<dataCount; i++)
            {
                var rect = mItemPrefabsList[i].GetComponent<RectTransform>();
                mItemGameObjectSize[i] = rect.rect.height;
            }

            // Lays out the first screen of rows; the content's current y decides which indices are
            // visible.
            NotifyViewUpdate();
        }

        /// <summary>
        /// Invoke it at the event component like ButtonClick to scroll.
        /// </summary>
        public void OnScrollToWithIndex(int index)
        {
            // Only one scroll animation runs at a time. A new request restarts from row 0, not
            // from the row currently shown.
            if (mScrollCoroutine != null)
            {
                StopCoroutine(mScrollCoroutine);
            }
            mScrollIndex = 0;
            mScrollCoroutine = StartCoroutine(StartScrollToIndex(index));
        }

        /// <summary>
        /// Timer to scroll
        /// </summary>
        private IEnumerator StartScrollToIndex(int index)
        {
            // Moves one row per frame from row 0 up to index. With paddingTop 10, rows of 100 and
            // margin 5, reaching row 3 takes four frames, setting y to 10, 115, 220 and 325 in
            // turn.
            while (mScrollIndex <= index)//超过最低上限停止
            {
                var posY = CalculatePosition(mScrollIndex);
                // CalculatePosition returns a sum of padding, heights and margins; a negative
                // result is flipped so the content y stays a downward scroll offset.
                if (posY < 0)
                {
                    posY = -posY;
                }
                ScrollContentToPosition(posY);
                mScrollIndex++;
                yield return new WaitForEndOfFrame();
            }
        }

        //直接定位到这个位置
        public void ScrollContentToPosition(float index)
        {
            // The argument is a y offset for the content, not a row index; x is forced to 0.
            mContentTransform.localPosition = new Vector3(0, index, 0);
        }
        #endregion

        #region override func
        protected override float CalculateContentSize()
        {
            // Example: paddingTop 10, paddingBottom 10, three rows of 100 and mChildMargin 5 give
            // 20 + 3 × 105 = 335; ResetContentTranformSize then takes one margin off, leaving 330.
            float height = paddingTop + paddingBottom;
            var dataCount = mData.Count;
            for(var i=0;i<dataCount;i++)
            {
                height += mItemGameObjectSize[i] + mChildMargin;
            }
            return height;
        }

        protected override void OnCellScrolling(Vector2 offset)
        {
            if (mData == null)
            {
                Debug.LogWarning("CalCellIndex with null data");
                return;
            }
            //When the list view is scrolling, then will check 
            //which item is visible and recycle no use items;
            //用来计算显示的内容，并回收滚动屏幕外部的内容
            if (CalCellIndex())
            {
                // Recycling comes before UpdateCells so rows that just left the range are already
                // in the pool when new indices need instances.
                RecycleUnusedCells();
                UpdateCells();
            }
        }

        //根据下拉滚动条的位置，来计算显示的item的索引值
        protected bool CalCellIndex()
        {
            // The visible window runs from the content's y, which is how far it has scrolled down,
            // to that value plus the viewport height. Each edge is mapped to a row with
            // CalculateIndex.
            var startOffsetY = 0F;
            var endOffsetY = 0F;
            var dataCount = mData.Count;
            startOffsetY = mContentTransform.localPosition.y;
            endOffsetY = startOffsetY + mViewportSize;
            //Calculate visible start index
            mVisibleStartIndex = CalculateIndex(startOffsetY);

            //Calculate visible end index
            mVisibleEndIndex = CalculateIndex(endOffsetY);

            // The end index is clamped to the last row. With no data, CalculateIndex gives 0 for
            // the start and this line makes the end -1, so UpdateCells creates nothing.
            mVisibleEndIndex = mVisibleEndIndex > dataCount-1 ? dataCount - 1 : mVisibleEndIndex;

            // Returns false when the range equals the last one applied. The last-range fields
            // start at -1, so the first call always reports a change.
            if (mLastVisibleStartIndex == mVisibleStartIndex && mLastVisibleEndIndex == mVisibleEndIndex)
            {
                return false;
            }
            
            mLastVisibleStartIndex = mVisibleStartIndex;
            mLastVisibleEndIndex = mVisibleEndIndex;
           
            return true;
        }

        private int CalculateIndex(float offset)
        {
            // Finds the first row whose bottom edge, counted with its trailing margin, reaches
            // offset. Example: with paddingTop 10, rows of 100, margin 5 and offset 250, the
            // running sums are 115, 220 and 325, so the result is 2. An offset past the last row
            // gives the last index, and empty data gives 0.
            var dataCount = mData.Count;
            var index = dataCount - 1;
            float sum = paddingTop;
            for (var i = 0; i < dataCount; i++)
            {
                sum += mItemGameObjectSize[i] + mChildMargin;
                if (sum >= offset)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
            {
                index = 0;
            }
            return index;
        }

        //从index 开始到 最顶端，Y轴距离是多少
        private float CalculateOffset(int index)
        {
            float offest = paddingTop;
            for (var i = 0; i < index; i++)
            {
                offest += mItemGameObjectSize[i] + mChildMargin;
            }
            return offest;
        }

        //回收滚动不在可见区域的子级
        protected void RecycleUnusedCells()
        {
            // Rows outside the inclusive range mVisibleStartIndex..mVisibleEndIndex are pooled
            // under their own prefab. With a range of 3..7, live rows 2 and 8 would be pooled.
            var invisibaleIndexList = new List<int>();
            var ids = new List<int>(mVisibleChildren.Keys);
            var idCount = ids.Count;
            for (var i = 0; i < idCount; i++)
            {
                var index = ids[i];
                if (index < mVisibleStartIndex || index > mVisibleEndIndex)
                {
                    invisibaleIndexList.Add(index);
                    GameObject prefab = mItemPrefabsList[index];
                    if (!mCachedChildren.ContainsKey(prefab))
                    {
                        mCachedChildren[prefab] = new List<GameObject>();
                    }
                    mCachedChildren[prefab].Add(mVisibleChildren[index]);
                }
            }

            var invisibleCount = invisibaleIndexList.Count;
            for (var i = 0; i < invisibleCount; i++)
            {
                var index = invisibaleIndexList[i];
                var child = mVisibleChildren[index];
                // Pooled rows are unparented and hidden, not destroyed; OnCellCreateAtIndex
                // reparents and reactivates them.
                child.transform.SetParent(null);
                child.SetActive(false);
                mVisibleChildren.Remove(index);
                // List.Remove takes out the first entry equal to this index value, keeping the
                // list in step with mVisibleChildren.
                mCacheIndexInfoList.Remove(index);
            }
        }

        private void UpdateCells()
        {
            // Header and footer are repositioned around the row pass; SetFooterPosition places the
            // footer at minus the full content size.
            SetHeaderPosition();
            for (int i = mVisibleStartIndex; i <= mVisibleEndIndex; ++i)
            {
                // Rows that are already live get their stored height again and move to their slot,
                // so SetItemSize changes and height changes of earlier rows show up on refresh.
                // Only missing indices are created.
                if (mVisibleChildren.ContainsKey(i))
                {
                    var visibleRect = mVisibleChildren[i].GetComponent<RectTransform>();
                    visibleRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mItemGameObjectSize[i]);
                    visibleRect.anchoredPosition3D = new Vector3(visibleRect.anchoredPosition3D.x, -Mathf.Abs(CalculatePosition(i)), 0);
                    continue;
                }
                OnCellCreateAtIndex(i);
            }
            SetFooterPosition();
        }

        //创建Cell
        protected override void OnCellCreateAtIndex(int index)
        {
            // index must have a prefab entry. Out of range, it logs an error and creates nothing,
            // leaving that slot empty.
            if (index >= mItemPrefabsList.Count || index<0)
            {
                Debug.LogError("OnCellCreateAtIndex index out of range:" + index + "  range=" + mItemPrefabsList.Count);
                return;
            }
            GameObject itemGameObject = null;

            GameObject prefab = mItemPrefabsList[index];

            // A pooled instance of the same prefab is reused first, taking the oldest entry, and
            // given this row's height; otherwise a new one is instantiated.
            if (mCachedChildren.ContainsKey(prefab))
            {
                var list = mCachedChildren[prefab];
                if (list.Count > 0)
                {
                    itemGameObject = list[0];
                    list.RemoveAt(0);
                    mItemPrefabRectTransformList[index] = itemGameObject.GetComponent<RectTransform>();
                    mItemPrefabRectTransformList[index].SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mItemGameObjectSize[index]);
                }
                else
                {
                    itemGameObject = CreateItemGameObjectAt(prefab, index);
                }

            } else
            {
                itemGameObject = CreateItemGameObjectAt(prefab, index);
            }

            var itemTransform = itemGameObject.transform;
            // Each row is reparented under the content every time, because pooled instances were
            // unparented when they were recycled.
            itemTransform.SetParent(this.mContentTransform);
            itemTransform.localScale = Vector3.one;
            itemTransform.SetAsLastSibling();
            itemGameObject.SetActive(true);

            RectTransform rectTransform = itemGameObject.GetComponent<RectTransform>();
            // Top-centre anchors and pivot make anchoredPosition y the distance of the row's top
            // edge below the content's top, which is what CalculatePosition measures.
            rectTransform.anchorMin = new Vector2(0.5f, 1);
            rectTransform.anchorMax = new Vector2(0.5f, 1);
            rectTransform.pivot = new Vector2(0.5f, 1);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, mContentTransform.rect.width - paddingLeft - paddingRight);
            // The width fills the content minus both paddings, and x moves the centre by half
            // their difference so each side keeps its own padding. For example, paddingLeft 20 and
            // paddingRight 10 give x = 5.
            var xPos = (paddingLeft - paddingRight) / 2;
            var yPos = CalculatePosition(index);
            // Positions are measured downward from the top, so y is made negative.
            if (yPos > 0)
            {
                yPos = -yPos;
            }
            rectTransform.anchoredPosition3D = new Vector3(xPos, yPos, 0);

            var item = itemGameObject.GetComponent<SelbenexCachedListViewItem>();
            if (item == null)
            {
                Debug.LogError(itemGameObject.name + " should add a component (SelbenexCachedListViewItem). data =" + mData[index]);
            }
            else
            {
                item.ViewParent = this;
                item.UpdateViewWithData(mData[index], index);
                // Building the last data row also recalculates the content height from the sizes
                // stored at that moment.
                if (index == mData.Count - 1)
                {
                    ResetContentTranformSize();
                }
            }

            // Dictionary.Add throws on a duplicate key; UpdateCells calls this method only for
            // indices that are not already live.
            mVisibleChildren.Add(index, itemGameObject);
            mCacheIndexInfoList.Add(index);
        }

        private GameObject CreateItemGameObjectAt(GameObject prefab, int index)
        {
            // New instances are not parented here; OnCellCreateAtIndex parents and positions them.
            var item = GameObject.Instantiate(prefab);
            mItemPrefabRectTransformList[index] = item.GetComponent<RectTransform>();
            return item;
        }

        //position from top
        private float CalculatePosition(int index)
        {
            // Gives the top edge of row index below the content top: paddingTop plus the height
            // and margin of each earlier row. With paddingTop 10, rows of 100 and margin 5, index
            // 2 gives 220. Indices past the data stop at the total for all rows.
            float height = paddingTop;
            var itemCount = mData.Count;
            for (var i = 0; i < itemCount && i < index; i++)
            {
                height += mItemGameObjectSize[i] + mChildMargin;
            }
            return height;
        }
        #endregion

        #region public

        public override void SetItemSize(object data, float size)
        {
            // IndexOf matches by Equals and takes the first match; data that is not in the list is
            // ignored.
            var index = mData.IndexOf(data);
            if (index == -1)
            {
                return;
            }
            SetItemSize(index, size);
        }

        /// <summary>
        /// 设置item的高度，但是不会自动刷新界面，要刷新的话调用NotifyViewUpdate()
        /// </summary>
        public void SetItemSize(int index, float size)
        { 
            // The indexer adds the key if it is missing. The new height is only applied by a later
            // NotifyViewUpdate or a scroll that changes the visible range.
            mItemGameObjectSize[index] = size;
        }

        public override void NotifyViewUpdate()
        {
            // Order matters here. The content size comes first so the index range and footer use
            // the new height. The range is recomputed and applied even when unchanged, unlike in
            // OnCellScrolling. Recycling runs before placement so freed instances can fill new
            // indices. Footer visibility comes last, reading the mContentSize just set.
            ResetContentTranformSize();
            CalCellIndex();
            RecycleUnusedCells();
            UpdateCells();
            SetFooterVisible();
        }

        private int CalculateVisibleChildCount()
        {
            var count = 0;
            float height = paddingTop;
            var itemCount = mData.Count;
            for (var i = 0; i < itemCount; i++)
            {
                height += mItemGameObjectSize[i] + mChildMargin;
                if (height >= mViewportSize)
                {
                    count = i;
                    break;
                }
            }
            return count + 1;
        }
        //remove data from list view
        public void RemoveDataAndUpdateView(object data)
        {
            // Looks up the first Equals match; data that is not found only logs an error.
            var index = mData.IndexOf(data);
            if (index != -1)
            {
                RemoveDataAndUpdateView(index);
            } else
            {
                Debug.LogError("数据已经被删除！");
            }
        }
        public void RemoveDataAndUpdateView(int index)
        {
            //remove child
            var keyList = new List<int>(mVisibleChildren.Keys);
            // Every live row at or after index is pooled, because those rows' indices shift down
            // by one; NotifyViewUpdate rebuilds them at their new indices.
            for(var i=0;i< keyList.Count; i++)
            {
                var key = keyList[i];
                if (key >= index)
                {
                    var child = mVisibleChildren[key];
                    child.transform.SetParent(null);
                    child.SetActive(false);
                    mVisibleChildren.Remove(key);
                    mCacheIndexInfoList.Remove(key);
                    var go = mItemPrefabsList[key];
                    if (!mCachedChildren.ContainsKey(go))
                    {
                        mCachedChildren[go] = new List<GameObject>();
                    }
                    mCachedChildren[go].Add(child);
                }
            }

            //remove data
            mData.RemoveAt(index);
            // The prefab list shrinks with mData so entry i still describes data i. Because mData
            // is the list passed to InitTableViewWith, the caller's list loses the item as well.
            mItemPrefabsList.RemoveAt(index);

            //remove size
            Dictionary<int, float> tempDic = new Dictionary<int, float>();
            // Heights are rekeyed: keys below index keep their value, each later key takes the
            // next key's value, and the old last key drops out. Example: {0:a, 1:b, 2:c} with
            // index 1 becomes {0:a, 1:c}.
            keyList = new List<int>(mItemGameObjectSize.Keys);
            for (var i = 0; i < keyList.Count; i++)
            {
                var key = keyList[i];
                if (key < index)
                {
                    tempDic[key] = mItemGameObjectSize[key];
                }
                else if (mItemGameObjectSize.ContainsKey(key+1))
                {
                    tempDic[key] = mItemGameObjectSize[key + 1];
                }
                   
            }
            mItemGameObjectSize.Clear();
            mItemGameObjectSize = tempDic;

            //remove prefab rect
            var tempPrefab = new Dictionary<int, RectTransform>();
            // The RectTransform map is rekeyed the same way as the heights.
            keyList = new List<int>(mItemPrefabRectTransformList.Keys);
            for (var i = 0; i < keyList.Count; i++)
            {
                var key = keyList[i];
                if (key < index)
                {
                    tempPrefab[key] = mItemPrefabRectTransformList[key]; 
                }
                else if(mItemPrefabRectTransformList.ContainsKey(key+1))
                {
                    tempPrefab[key] = mItemPrefabRectTransformList[key + 1];
                }
               
            }
            mItemPrefabRectTransformList.Clear();
            mItemPrefabRectTransformList = tempPrefab;


            NotifyViewUpdate();
        }

        //add
        public void AddListDataAndUpdateTableView(List<object> data, List<GameObject> itemPrefabsList)
        {
            // Null or empty input logs an error and changes nothing. mData must already be set by
            // InitTableViewWith, and itemPrefabsList needs an entry for each new item.
            if(null ==data ||data.Count==0)
            {
                Debug.LogError("添加的数据list为空");
                return;
            }
            var old = mData.Count;
            var addCount = data.Count;
            //记录下来要添加的索引区间:（old,new]左开右闭区间
            for (var i = 0;i<data.Count;i++)
            {
               
                mData.Add(data[i]);
                mItemPrefabsList.Add(itemPrefabsList[i]);
                var rect = itemPrefabsList[i].GetComponent<RectTransform>();
                // New rows take keys after the existing ones, so with 5 rows present the first
                // added item gets height key 5.
                mItemGameObjectSize[old + i] = rect.rect.height;
            }

            NotifyViewUpdate();
        }

        //what to do when list view destroyed
        protected override void OnDestroyView()
        {
            // Destroys only pooled, hidden instances; rows that are still live are not touched
            // here.
            if (mCachedChildren != null)
            {
                var prefabs = new List<GameObject>(mCachedChildren.Keys);
                var prefabCount = prefabs.Count;
                for (var i =0; i < prefabCount;i++)
                {
                    var children = mCachedChildren[prefabs[i]];
                    for (var j=0;j< children.Count; j++)
                    {
                        Destroy(children[j]);
                    }
                }
                mCachedChildren.Clear();
            }
        }
        #endregion
    }
}
