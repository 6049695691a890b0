/*
 * When raycastTarget is on, clicks only hit this Image inside its PolygonCollider2D, with the
 * screen point converted to world space through the event camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class PolygonImage : Image {
	private PolygonCollider2D Polygon;
	void Awake(){
		if (this.raycastTarget) {
			Polygon=GetComponent<PolygonCollider2D>();
		}
	}
	public override bool IsRaycastLocationValid (Vector2 screenPoint, Camera eventCamera)
	{		
		if (this.raycastTarget) {
			return Polygon.OverlapPoint (eventCamera.ScreenToWorldPoint (screenPoint));
		}
		return base.IsRaycastLocationValid (screenPoint, eventCamera);
	}
}
