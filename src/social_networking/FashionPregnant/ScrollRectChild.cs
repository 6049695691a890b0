/*
 * A ScrollRect that keeps drags along its own axis and passes cross-axis drags to an outer
 * FashionBigImage. The choice is made once per drag from the first movement and held in isSelf.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollRectChild:ScrollRect
{
	public FashionBigImage mBigImage;

	private bool isSelf;
	public override void OnBeginDrag(PointerEventData eventData) {
		Vector2 tempVector2 = eventData.delta;
		// Vertical is tested first, so with both axes enabled the horizontal rule is never used.
		// With neither enabled, isSelf keeps its last value.
		if (vertical)
		{
			if (Mathf.Abs(tempVector2.x) < Mathf.Abs(tempVector2.y))
			{
				isSelf = true;
				base.OnBeginDrag(eventData);
			}
			else
			{
				isSelf = false;
				mBigImage.OnBeginDrag(eventData);
			}
		}
		else if(horizontal)
		{
			if (Mathf.Abs(tempVector2.x) > Mathf.Abs(tempVector2.y))
			{
				isSelf = true;
				base.OnBeginDrag(eventData);
			}
			else
			{
				isSelf = false;
				mBigImage.OnBeginDrag(eventData);
			}
		}
	}

	public override void OnDrag(PointerEventData eventData)
	{
		if(isSelf)
		{
			base.OnDrag(eventData);
		}
		else
		{
			mBigImage.OnDrag(eventData);
		}
	}
	public override void OnEndDrag(PointerEventData eventData)
	{
		if(isSelf)
		{
			base.OnEndDrag(eventData);
		}
		else
		{
			mBigImage.OnEndDrag(eventData);
		}
	}

}
