/*
 * Scroll rect that scrolls normally for single-touch drags but hands multi-touch drags to
 * mBigImage. The choice is made once, in OnBeginDrag, and holds for every OnDrag of that gesture.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FashionMomScrollRect : ScrollRect
{
    public LookFashionBig mBigImage;
    private bool isSelf;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        Vector2 delta = eventData.delta;
        // Zero touches, as with a mouse, count as a single-finger drag and scroll normally.
        if (Input.touchCount <= 1)
        {
            isSelf = true;
            base.OnBeginDrag(eventData);
        }
        else if (Input.touchCount > 1)
        {
            isSelf = false;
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
            mBigImage.OnDrag(eventData);
        }
    }
}
