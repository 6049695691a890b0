/*
 * Declares the layout axis and sets the scroll content's size along that axis to the sum of the
 * child views' sizes.
 */
using UnityEngine;

namespace Selbenex
{
    /// <summary>
    /// 布局方向
    /// </summary>
    public enum SelbenexLayoutOrientation
    {
        Vertical,
        Horizontal
    }

    public partial class SelbenexLayout
    {
        /// <summary>
        /// 按布局方向把内容结点的尺寸设为所有子View尺寸之和
        /// </summary>
        void ResizeContent()
        {
            // Without a ScrollRect or a content node there is nothing to resize.
            RectTransform content = mScrollRect != null ? mScrollRect.content : null;
            if (content == null)
                return;

            bool vertical = mOrientation == SelbenexLayoutOrientation.Vertical;
            float total = 0;
            for (int i = 0; i < ViewList.Count; i++)
            {
                // Null entries in ViewList are skipped, so they add no size.
                if (ViewList[i] == null)
                    continue;
                Rect rect = ViewList[i].GetComponent<RectTransform>().rect;
                // No spacing or padding is added: three views 100 units tall give content 300
                // tall.
                total += vertical ? rect.height : rect.width;
            }
            content.SetSizeWithCurrentAnchors(vertical ? RectTransform.Axis.Vertical : RectTransform.Axis.Horizontal, total);
        }
    }
}
