/*
 * Stacks GameObjects vertically from the top of this RectTransform, optionally below a header, and
 * sizes and scrolls the container to fit them. Most changing calls run three steps in this order.
 * ResizeContent sums heights into totalHeight and sets the container height. ReSizeAllChild
 * re-parents each child and places it by walking alreadyResizeHeight downward.
 * SetContentLocalPosition pins the container's top, or shifts it up when it is taller than its
 * parent. AddOne appends one child incrementally, continuing from the alreadyResizeHeight left by
 * the previous layout. A non-zero ChildViewCount caps the list by dropping the oldest entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Selbenex
{
    public class SelbenexLayoutGroup : SelbenexViewContainer
    {
        /// <summary>
        /// Children in display order, top first. AddView(List) stores the caller's list itself, so
        /// later changes to either list are shared.
        /// </summary>
        public List<GameObject> viewList = new List<GameObject>();

        /// <summary>
        /// Cap on the number of children; 0 means no cap (see ReSizeToAddView).
        /// </summary>
        private int childViewCount = 0;
        /// <summary>
        /// Vertical gap added after each child and once more at the bottom; the add methods set it
        /// to 30.
        /// </summary>
        private int spacing = 0;

        //头部
        private GameObject mHeader;
        /// <summary>
        /// 创建的子件总高度
        /// </summary>
        public float totalHeight = 0;
        //总的剩余高度
        private float alreadyResizeHeight = 0;
        public int ChildViewCount
        {
            get { return childViewCount; }
            set { childViewCount = value; }
        }

        public int Spacing
        {
            get { return spacing; }
            set { spacing = value; }
        }

        public void AddHeader(GameObject header)
        {
            this.mHeader = header;
            this.SetLeftAndTop(this.mHeader.GetComponent<RectTransform>());
            ResizeContent();
            ReSizeAllChild();
            SetContentLocalPosition();
        }

        /// <summary>
        /// Moves this container to the given local y, with x fixed at 0.
        /// </summary>
        public void SetheandUpdastePosition(float heandUpdastaAleadyHeight)
        {
            RectTransform rt = this.gameObject.transform.parent.gameObject.GetComponent<RectTransform>();
            float listHeight = rt.rect.height;
            this.transform.GetComponent<RectTransform>().localPosition = new Vector3(0, heandUpdastaAleadyHeight, 0);
        }

        /// <summary>
        /// Replaces the whole child list and lays it out from scratch; each child is anchored to
        /// the top edge before heights are measured.
        /// </summary>
        public void AddView(List<GameObject> list)
        {
            this.spacing = 30;
            this.viewList = list;

            for (int i = 0; i < viewList.Count; i++)
            {
                SetLeftAndTop(viewList[i].GetComponent<RectTransform>());
            }
            ResizeContent();
            ReSizeAllChild();
            SetContentLocalPosition();
        }

        public void AddView(GameObject go)
        {
            if (go == null)
            {
                Debug.Log("NullPointerException:go不能为空");
                return;
            }
            this.spacing = 30;
            SetLeftAndTop(go.GetComponent<RectTransform>());
            // The cap check runs before the full relayout, so an evicted child is already gone
            // when heights are summed.
            ReSizeToAddView(go);
            ResizeContent();
            ReSizeAllChild();
            SetContentLocalPosition();
        }

        private void ReSizeToAddView(GameObject go)
        {
            //数量增加的时候
            if (this.ChildViewCount == 0)
            {
                this.viewList.Add(go);
            }
            else
            {
                // With a cap of 3 and 3 children, the oldest (index 0) is hidden and removed and
                // the layout is rebuilt without it; the new child is then appended at the bottom.
                if (this.GetChildCount() >= this.ChildViewCount)
                {
                    // The evicted object is deactivated, not destroyed.
                    this.viewList[0].SetActive(false);
                    this.viewList.RemoveAt(0);

                    //删掉一个布局较少
                    ResizeContent();
                    ReSizeAllChild();
                    SetContentLocalPosition();

                    //将新消息移除在最上方
                    this.viewList.Add(go);
                }
                else
                {
                    this.viewList.Add(go);
                }
            }
        }

        void SetLeftAndTop(RectTransform rect)
        {
            // The container's pivot is also top-left, so a child at localPosition (0, y) has its
            // top edge at distance -y below the container's top.
            rect.pivot = new Vector2(0, 1);
            rect.anchorMin = new Vector2(0, 1);
            rect.anchorMax = new Vector2(1, 1);
        }

        public void AddOne(GameObject go)
        {
            if (go == null)
            {
                Debug.Log("NullPointerException:go不能为空");
                return;
            }
            this.spacing = 30;
            ReSizeToAddView(go);
            SetLeftAndTop(go.GetComponent<RectTransform>());
            // Only the new child's height and spacing are added instead of re-summing every child.
            // If ReSizeToAddView evicted a child, it has already rebuilt totalHeight and
            // alreadyResizeHeight.
            totalHeight += go.GetComponent<RectTransform>().rect.height;
            totalHeight += spacing;
            transform.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, totalHeight);
            // Places just the new child at the bottom offset left by the last layout.
            ReSizeForOneChild(go);

            SetContentLocalPosition();
        }

        void ReSizeForOneChild(GameObject go)
        {
            RectTransform rt = go.GetComponent<RectTransform>();
            // Re-parenting comes before positioning, so localPosition is set in this container's
            // space.
            go.gameObject.transform.SetParent(this.transform);
            // alreadyResizeHeight is zero or negative; e.g. after a 100-high header with spacing
            // 30, the next child goes at y = -130.
            rt.localPosition = new Vector3(0, alreadyResizeHeight, 0);
            rt.localScale = new Vector3(1, 1, 1);
            // Width comes from the container, so every child spans it.
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, GetComponent<RectTransform>().rect.width);
            alreadyResizeHeight -= go.GetComponent<RectTransform>().rect.height;
            alreadyResizeHeight -= spacing;
        }
        private void ReSizeAllChild()
        {
            int childCount = this.GetChildCount();
            // Every full layout restarts at the container's top.
            alreadyResizeHeight = 0;

            if (mHeader != null)
            {
                // The header is placed first and takes its own spacing below it.
                ReSizeForOneChild(this.mHeader);
            }

            for (int i = 0; i < childCount; i++)
            {
                GameObject go = viewList[i];
                ReSizeForOneChild(go);
            }
        }

        private void SetContentLocalPosition()
        {
            RectTransform rt = this.transform.GetComponent<RectTransform>();
            rt.pivot = new Vector2(0, 1);
            rt.anchorMin = new Vector2(0, 1);
            rt.anchorMax = new Vector2(0, 1);
            //没有超过屏幕，在最上面
            float visibleRegion = this.gameObject.transform.parent.gameObject.GetComponent<RectTransform>().rect.height;
            // Example: content 800 high in a 1000-high parent stays at y = 0.
            if (System.Math.Abs(visibleRegion) > System.Math.Abs(totalHeight))
            {
                SelbenexUtil.Log("totalHeight = " + totalHeight + "visibleRegion = " + visibleRegion + " 没有超过屏幕 ");
                rt.localPosition = new Vector3(0, 0, 0);
            }//超过屏幕，适当的向上移动
            else
            {
                SelbenexUtil.Log("totalHeight = " + totalHeight + "visibleRegion= " + visibleRegion + " 超过屏幕了 ");
                // Example: content 1500 high in a 1000-high parent gives y = 1500 - 1000 + 128 =
                // 628.
                rt.localPosition = new Vector3(0, totalHeight - visibleRegion + 128, 0);//减掉的是底部导航栏 目前长度128
            }
        }

        private void ResizeContent()
        {
            int childCount = this.GetChildCount();
            // Recomputed from zero on every call: header height with no spacing, then each child's
            // height plus spacing, then one extra spacing. E.g. header 100, two 200-high children,
            // spacing 30: 100 + 230 + 230 + 30 = 590.
            totalHeight = 0;
            if (this.mHeader != null)
            {
                totalHeight += mHeader.GetComponent<RectTransform>().rect.height;
            }

            for (int index = 0; index < childCount; index++)
            {
                SelbenexUtil.Log("" + viewList[index].GetComponent<RectTransform>().rect.height);
                totalHeight += viewList[index].GetComponent<RectTransform>().rect.height;
                totalHeight += spacing;
            }
            totalHeight += spacing;
            transform.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, totalHeight);
        }

        public void RemoveView(GameObject go)
        {
            // Only listed objects are removed; the GameObject stays alive and parented here.
            if (!viewList.Contains(go))
            {
                Debug.Log("NullPointerException:想要删除的子View不存在于布局中");
                return;
            }
            viewList.Remove(go);
            ResizeContent();
            ReSizeAllChild();
            SetContentLocalPosition();
        }

        public void RemoveAllView()
        {
            for (int i = 0; i < viewList.Count; i++)
            {
                // Unity defers Destroy to the end of the frame, so these objects still exist while
                // the empty layout below runs.
                Destroy(viewList[i]);
            }
            Destroy(mHeader);
            mHeader = null;
            viewList.Clear();
            // With no children and no header, the container ends up exactly spacing high.
            ResizeContent();
            ReSizeAllChild();
            SetContentLocalPosition();
        }

        public int GetChildCount()
        {
            return viewList.Count;
        }

    }

}
