/*
 * Shows a row of page dots under this transform. The first child is kept as a dot, copies of
 * dotGameObject are added to reach the requested count, and the selected dot is gray while the
 * rest are white.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Selbenex
{
    /// <summary>
    /// this component is for flash slider.
    /// </summary>
    public class SelbenexDotsView : SelbenexView
    {
        public GameObject dotGameObject;

        //显示到第几张
        private int mCurrentSelect;
        private Transform mTransform;
        void Awake()
        {
            mTransform = transform;
            // The template stays hidden until InitWithNumber shows it.
            dotGameObject.SetActive(false);
            mCurrentSelect = 0;
        }
        /// <summary>
        /// number is the count of dots to be shown; the current one is lit.
        /// </summary>
        public void InitWithNumber(int number)
        {
            dotGameObject.SetActive(true);

            //先删除之前创建的dot
            for (int i = 1; i < mTransform.childCount; i++)
            {
                // Every child after the first is removed; i is stepped back because unparenting
                // moves the next child into slot i.
                var child = mTransform.GetChild(i);
                if (child != null)
                {
                    i--;
                    child.SetParent(null);
                    SelbenexUtil.Recycle(child.gameObject);
                }
            }

            //根据count，生成新的dots
            for (var c = 1; c < number; c++)
            {
                // number - 1 copies are added, which together with the kept first child makes
                // number dots, so 5 gives four copies.
                GameObject go = (GameObject)GameObject.Instantiate(dotGameObject);
                go.transform.SetParent(mTransform, false);
            }
            //变换颜色
            if (mCurrentSelect >= number)
            {
                // A selection past the new count falls back to the first dot.
                mCurrentSelect = 0;
            }
            for (int c = 0; c < number; c++)
            {
                if (c == mCurrentSelect)
                {
                    Lighting(c);
                }
                else
                {
                    UnLighting(c);
                }
            }
            //couple with set current dot
            SetCurrentDot(mCurrentSelect);
        }

        private void Lighting(int index)
        {
            // Each child needs an Image component for its tint.
            mTransform.GetChild(index).GetComponent<Image>().color = Color.gray;
        }

        private void UnLighting(int index)
        {
            mTransform.GetChild(index).GetComponent<Image>().color = Color.white;
        }

        //点亮当前的点
        public void SetCurrentDot(int index)
        {
            //先熄灭上一个
            UnLighting(mCurrentSelect);
            // index must be below the child count, since Lighting reads that child directly; the
            // previous dot is dimmed first.
            mCurrentSelect = index;
            Lighting(mCurrentSelect);
        }
    }
}
