/*
 * Wraps the table view for a single prefab. It builds a prefab list as long as the data, so every
 * row uses the same template, and the row size comes from the prefab's height. It can also find
 * the visible row under the middle of the viewport and scroll a given index there. Wheel pickers
 * use these two to read and set the selection.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Selbenex
{
    // 只有一种子级prefab的循环列表: 每个子级都用同一个prefab的 SelbenexCachedTableView
    public class SelbenexCachedListView : SelbenexCachedTableView
    {
        //子级的prefab
        private GameObject mItemPrefab;

        /// <summary>
        /// 设置数据和子级prefab并刷新列表
        /// </summary>
        /// <param name="reUsePosition">是否保持当前的滚动位置，否则回到顶部</param>
        public void InitWith(List<object> data, GameObject itemPrefab, bool reUsePosition = false)
        {
            mItemPrefab = itemPrefab;
            // The row size is set from the prefab before the table is built, so all rows share
            // that one height.
            mChildSize = itemPrefab.GetComponent<RectTransform>().rect.height;
            if (!reUsePosition && mContentTransform != null)
            {
                // Without reUsePosition the content goes back to the top before the rebuild.
                mContentTransform.anchoredPosition = Vector2.zero;
            }
            InitTableViewWith(data, Prefabs(data.Count));
        }

        //添加数据并刷新列表
        public void AddListDataAndUpdateView(List<object> data)
        {
            // Null data yields an empty prefab list.
            AddListDataAndUpdateTableView(data, Prefabs(data == null ? 0 : data.Count));
        }

        private List<GameObject> Prefabs(int count)
        {
            List<GameObject> prefabs = new List<GameObject>();
            for (int i = 0; i < count; i++)
            {
                prefabs.Add(mItemPrefab);
            }
            return prefabs;
        }

        /// <summary>
        /// 显示区域中间位置的子级（滚轮选择器用）
        /// </summary>
        public SelbenexCachedListViewItem GetCurrentChildByPosY()
        {
            // Content y plus half the viewport gives the middle in content space. Rows hang
            // downward, so a row's negated anchored y is its top edge.
            float middle = mContentTransform.localPosition.y + mViewportSize / 2;
            foreach (GameObject child in mVisibleChildren.Values)
            {
                RectTransform rect = child.GetComponent<RectTransform>();
                float top = -rect.anchoredPosition.y;
                // The range is half-open, so a middle exactly on a boundary belongs to the lower
                // row.
                if (middle >= top && middle < top + rect.rect.height)
                {
                    return child.GetComponent<SelbenexCachedListViewItem>();
                }
            }
            return null;
        }

        /// <summary>
        /// 把index处的子级滚动到显示区域中间，并发出滚动事件
        /// </summary>
        public void ScrollToIndex(int index)
        {
            // Example: paddingTop 0, row 60, margin 0, viewport 300, index 5 gives 300+(60-300)/2
            // = 180. The viewport's middle is then at 180+150 = 330, the centre of row 5.
            ScrollContentToPosition(paddingTop + index * (mChildSize + mChildMargin) + (mChildSize - mViewportSize) / 2);
            // The event is fired by hand so listeners react to this scroll and read the centred
            // row.
            mScrollRect.onValueChanged.Invoke(Vector2.zero);
        }
    }
}
