/*
 * A horizontal ScrollRect that claims a drag only when its first movement is more horizontal than
 * vertical. Otherwise it halts its own motion and ignores the rest of that drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HorizontalScrollRectChild:ScrollRect
{
	private bool isSelf;

	public override void OnBeginDrag(PointerEventData eventData) {
		Vector2 tempVector2 = eventData.delta;
		isSelf = false;
		if (horizontal)
		{
			if (Mathf.Abs(tempVector2.x) > Mathf.Abs(tempVector2.y))
			{
				isSelf = true;
				base.OnBeginDrag(eventData);
			}
			else
			{
				StopMovement();
			}
		}
	}
	public override void OnDrag(PointerEventData eventData)
	{
		if (isSelf)
		{
			base.OnDrag(eventData);
		}
	}
	public override void OnEndDrag(PointerEventData eventData)
	{
		if (isSelf)
		{
			base.OnEndDrag(eventData);
		}
	}
}
