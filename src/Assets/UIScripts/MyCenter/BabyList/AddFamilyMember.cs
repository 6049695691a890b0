/*
 * Its close button hides this view's own game object as a mask window, sliding it out to the top
 * with linear easing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using LitJson;
using Selbenex;

public class AddFamilyMember : SelbenexView
{
	public Button CloseBtn;

	private void Start()
	{
		this.CloseBtn.onClick.AddListener(new UnityAction(this.CloseMe));
	}

	private void CloseMe()
	{
		ViewManager.inst.HideMaskWindow(base.gameObject, null, Transition.PushOutToTop, SelbenexTweenCurves.TweenMethod.Linear, true, true);
	}
}
