using UnityEngine;
using System.Collections.Generic;

namespace Selbenex
{
    // 只有一种子级prefab的循环列表（SelbenexCachedTableView 的单prefab版本）
    public class SelbenexCachedListView : SelbenexCachedView
    {
        #region field
        //子级的prefab
        private GameObject mItemPrefab;

        //每一个子级的height
        private Dictionary<int, float> mItemGameObjectSize = new Dictionary<int, float>();

        //缓存区可用的子级列表
        private List<GameObject> mCachedChildren = new List<GameObject>();

        //最后一次滚动到的索引（子级没有高度时用它确定当前的子级）
        private int mCurrentIndex = 0;
        #endregion

        #region common func
        /// <summary>
        /// 设置数据和子级prefab并刷新列表
        /// </summary>
        /// <param name="reUsePosition">是否保持当前的滚动位置，否则回到顶部</param>
        public void InitWith(List<object> data, GameObject itemPrefab, bool reUsePosition = false)
        {
            if (!mIsInited)
            {
                InitView();
            }

            //回收所有可见的子级
            RecycleChildren(0);
            if (mItemPrefab != itemPrefab)
            {
                DestroyCachedChildren();
                mItemPrefab = itemPrefab;
            }

            this.mData = data == null ? new List<object>() : data;
            mChildSize = mItemPrefab.GetComponent<RectTransform>().rect.height;

            //init all data size, you can get the size when it is set.
            mItemGameObjectSize.Clear();
            for (var i = 0; i < mData.Count; i++)
            {
                mItemGameObjectSize[i] = mChildSize;
            }

            mCurrentIndex = 0;
            if (!reUsePosition)
            {
                mContentTransform.anchoredPosition = Vector2.zero;
            }
            NotifyViewUpdate();
        }

        //添加数据并刷新列表
        public void AddListDataAndUpdateView(List<object> data)
        {
            if (null == data || data.Count == 0 || mData == null)
            {
                return;
            }
            var old = mData.Count;
            var addCount = data.Count;
            for (var i = 0; i < addCount; i++)
            {
                mData.Add(data[i]);
                mItemGameObjectSize[old + i] = mChildSize;
            }

            NotifyViewUpdate();
        }

        //remove data from list view
        public void RemoveDataAndUpdateView(object data)
        {
            var index = mData == null ? -1 : mData.IndexOf(data);
            if (index == -1)
            {
                Debug.LogError("数据已经被删除！");
                return;
            }

            RecycleChildren(index);
            mData.RemoveAt(index);

            //remove size
            var count = mData.Count;
            for (var i = index; i < count; i++)
            {
                mItemGameObjectSize[i] = mItemGameObjectSize[i + 1];
            }
            mItemGameObjectSize.Remove(count);

            NotifyViewUpdate();
        }

        /// <summary>
        /// 显示区域中间位置的子级（滚轮选择器用）
        /// </summary>
        public SelbenexCachedListViewItem GetCurrentChildByPosY()
        {
            if (mData == null || mData.Count == 0)
            {
                return null;
            }
            var index = mChildSize > 0 ? CalculateIndex(mContentTransform.localPosition.y + mViewportSize / 2) : mCurrentIndex;
            GameObject child;
            if (mVisibleChildren.TryGetValue(index, out child))
            {
                return child.GetComponent<SelbenexCachedListViewItem>();
            }
            return null;
        }

        /// <summary>
        /// 把index处的子级滚动到显示区域中间，并发出滚动事件
        /// </summary>
        public void ScrollToIndex(int index)
        {
            if (mData == null || index < 0 || index >= mData.Count)
            {
                return;
            }
            mCurrentIndex = index;
            var posY = CalculatePosition(index) + (mItemGameObjectSize[index] - mViewportSize) / 2;
            mContentTransform.localPosition = new Vector3(mContentTransform.localPosition.x, mChildSize > 0 ? posY : 0, 0);
            mScrollRect.onValueChanged.Invoke(Vector2.zero);
        }
        #endregion

        #region override func
        protected override float CalculateContentSize()
        {
            float height = paddingTop + paddingBottom;
            var dataCount = mData.Count;
            for (var i = 0; i < dataCount; i++)
            {
                height += mItemGameObjectSize[i] + mChildMargin;
            }
            return height;
        }

        //所有的子级都已创建，滚动时不用再创建或回收
        protected override void OnCellScrolling(Vector2 offset)
        {
        }

        private int CalculateIndex(float offset)
        {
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

        //回收索引>=fromIndex的可见子级
        private void RecycleChildren(int fromIndex)
        {
            var ids = new List<int>(mVisibleChildren.Keys);
            for (var i = 0; i < ids.Count; i++)
            {
                if (ids[i] >= fromIndex)
                {
                    RecycleChild(ids[i]);
                }
            }
        }

        private void RecycleChild(int index)
        {
            var child = mVisibleChildren[index];
            mVisibleChildren.Remove(index);
            if (child == null)
            {
                return;
            }
            child.transform.SetParent(null);
            child.SetActive(false);
            mCachedChildren.Add(child);
        }

        //每条数据都创建子级（不做布局时看不出显示区域，所以不按显示区域只创建一部分）
        private void UpdateCells()
        {
            mVisibleStartIndex = 0;
            mVisibleEndIndex = mData.Count - 1;
            RecycleChildren(mData.Count);
            SetHeaderPosition();
            for (int i = mVisibleStartIndex; i <= mVisibleEndIndex; ++i)
            {
                if (mVisibleChildren.ContainsKey(i))
                {
                    continue;
                }
                OnCellCreateAtIndex(i);
            }
            SetFooterPosition();
        }

        //创建Cell
        protected override void OnCellCreateAtIndex(int index)
        {
            if (index >= mData.Count || index < 0)
            {
                Debug.LogError("OnCellCreateAtIndex index out of range:" + index + "  range=" + mData.Count);
                return;
            }
            GameObject itemGameObject = null;
            if (mCachedChildren.Count > 0)
            {
                itemGameObject = mCachedChildren[0];
                mCachedChildren.RemoveAt(0);
            }
            else
            {
                itemGameObject = GameObject.Instantiate(mItemPrefab);
            }

            itemGameObject.name = mItemPrefab.name + "_" + index;
            var itemTransform = itemGameObject.transform;
            itemTransform.SetParent(this.mContentTransform);
            itemTransform.localScale = Vector3.one;
            itemTransform.SetAsLastSibling();
            itemGameObject.SetActive(true);

            RectTransform rectTransform = itemGameObject.GetComponent<RectTransform>();
            rectTransform.anchorMin = new Vector2(0.5f, 1);
            rectTransform.anchorMax = new Vector2(0.5f, 1);
            rectTransform.pivot = new Vector2(0.5f, 1);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, mContentTransform.rect.width - paddingLeft - paddingRight);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mItemGameObjectSize[index]);
            var xPos = (paddingLeft - paddingRight) / 2;
            var yPos = -CalculatePosition(index);
            rectTransform.anchoredPosition3D = new Vector3(xPos, yPos, 0);

            mVisibleChildren.Add(index, itemGameObject);

            var item = itemGameObject.GetComponent<SelbenexCachedListViewItem>();
            if (item == null)
            {
                Debug.LogError(itemGameObject.name + " should add a component (SelbenexCachedListViewItem). data =" + mData[index]);
            }
            else
            {
                item.ViewParent = this;
                item.UpdateViewWithData(mData[index], index);
                if (index == mData.Count - 1)
                {
                    ResetContentTranformSize();
                }
            }
        }

        //position from top
        private float CalculatePosition(int index)
        {
            float height = paddingTop;
            for (var i = 0; i < mData.Count && i < index; i++)
            {
                height += mItemGameObjectSize[i] + mChildMargin;
            }
            return height;
        }

        /// <summary>
        /// 设置data对应item的高度，但是不会自动刷新界面，要刷新的话调用NotifyViewUpdate()
        /// </summary>
        public override void SetItemSize(object data, float size)
        {
            var index = mData.IndexOf(data);
            if (index != -1)
            {
                mItemGameObjectSize[index] = size;
            }
        }

        public override void NotifyViewUpdate()
        {
            if (mData == null)
            {
                return;
            }
            ResetContentTranformSize();
            UpdateCells();
            SetFooterVisible();
        }

        private void DestroyCachedChildren()
        {
            for (var i = 0; i < mCachedChildren.Count; i++)
            {
                if (mCachedChildren[i] != null)
                {
                    Destroy(mCachedChildren[i]);
                }
            }
            mCachedChildren.Clear();
        }

        //what to do when list view destroyed
        protected override void OnDestroyView()
        {
            DestroyCachedChildren();
        }
        #endregion
    }
}
