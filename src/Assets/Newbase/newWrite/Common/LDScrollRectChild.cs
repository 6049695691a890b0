/*
 * A nested scroll view that decides, at the start of each drag, whether the gesture belongs to
 * itself or to the outer ScrollRect. It then sends the rest of that gesture to the one it picked.
 * OnBeginDrag compares the first movement delta against this view's scroll axis and stores the
 * choice in isSelf. OnDrag and OnEndDrag only read that flag, so they rely on OnBeginDrag having
 * run for the same gesture.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Selbenex
{
    public class LDScrollRectChild : ScrollRect
    {
        /// <summary>
        /// The outer scroll view that gets every gesture this view rejects. It must be assigned
        /// whenever a cross-axis drag can happen.
        /// </summary>
        public ScrollRect scrollRect;
        /// <summary>
        /// True while the current gesture is being handled by this view's own ScrollRect logic.
        /// </summary>
        private bool isSelf = false;

        public override void OnBeginDrag(PointerEventData eventData)
        {
            Vector2 vec = eventData.delta;
            // The vertical check comes first, so when both axes are enabled only the vertical rule
            // applies. When neither axis is enabled, nothing receives the begin-drag and isSelf
            // keeps its value from the previous gesture.
            if (vertical)//内部竖直
            {
                // A strict comparison: a delta of (2, 8) stays here, while a tie such as (3, 3)
                // goes to the outer view.
                if (Mathf.Abs(vec.x) < Mathf.Abs(vec.y))
                {
                    isSelf = true;
                    base.OnBeginDrag(eventData);
                }
                else
                {
                    isSelf = false;
                    scrollRect.OnBeginDrag(eventData);
                }
            }
            else if (horizontal)//内部水平
            {
                // Ties go to the outer view here as well. A delta of (8, 2) stays inside, and (5,
                // 5) is passed out.
                if (Mathf.Abs(vec.x) > Mathf.Abs(vec.y))
                {
                    isSelf = true;
                    base.OnBeginDrag(eventData);

                }
                else
                {
                    isSelf = false;
                    scrollRect.OnBeginDrag(eventData);
                }

            }
        }

        public override void OnDrag(PointerEventData eventData)
        {
            if (isSelf)
            {
                base.OnDrag(eventData);
            }
            else
            {
                scrollRect.OnDrag(eventData);
            }
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            if (isSelf)
            {
                base.OnEndDrag(eventData);
            }
            else
            {
                scrollRect.OnEndDrag(eventData);
            }
        }
    }
}
