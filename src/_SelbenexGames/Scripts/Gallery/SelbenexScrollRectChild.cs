/*
 * A ScrollRect nested in a horizontal gallery. At the start of a drag it compares the delta's axes
 * and decides whether it scrolls itself or passes the drag on. If it passes it on, the begin, drag
 * and end events go to the gallery's scrollRect, and drag and end also go to the gallery itself.
 * isSelf carries the decision through the rest of the drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Selbenex
{
    /// <summary>
    /// 画廊子级里的ScrollRect：和自己方向不同的拖动交给所在的画廊（SelbenexGalleryHorizontal）
    /// </summary>
    public class SelbenexScrollRectChild : ScrollRect
    {
        [HideInInspector]
        public SelbenexGalleryHorizontal gallery;

        /// <summary>
        /// If the ScrollRect has neither axis enabled, OnBeginDrag leaves this as it was, so the
        /// previous drag's choice applies.
        /// </summary>
        private bool isSelf = false;

        public override void OnBeginDrag(PointerEventData eventData)
        {
            Vector2 vec = eventData.delta;
            if (vertical)//内部竖直
            {
                // A delta of (3,5) stays here; equal magnitudes go to the gallery.
                isSelf = Mathf.Abs(vec.x) < Mathf.Abs(vec.y);
            }
            else if (horizontal)//内部水平
            {
                isSelf = Mathf.Abs(vec.x) > Mathf.Abs(vec.y);
            }

            if (isSelf)
            {
                base.OnBeginDrag(eventData);
            }
            else if (gallery != null)
            {
                // Only the gallery's scrollRect gets the begin event; the gallery's own OnDrag and
                // OnEndDrag are called in the two handlers below.
                gallery.scrollRect.OnBeginDrag(eventData);
            }
        }

        public override void OnDrag(PointerEventData eventData)
        {
            if (isSelf)
            {
                base.OnDrag(eventData);
            }
            else if (gallery != null)
            {
                gallery.scrollRect.OnDrag(eventData);
                gallery.OnDrag(eventData);
            }
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            if (isSelf)
            {
                base.OnEndDrag(eventData);
            }
            else if (gallery != null)
            {
                gallery.scrollRect.OnEndDrag(eventData);
                gallery.OnEndDrag(eventData);
            }
        }
    }
}
