/*
 * Closes its own masked window with a push-out-to-top, ease-in-back animation, whichever of its
 * three buttons is clicked.
 */
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class LDRemindView : SelbenexView {
	public Button CloseBtn;
	public Button EnsureBtn;
	public Button mCloseBut;
	void Start () {
		CloseBtn.onClick.AddListener (CloseMe);
		EnsureBtn.onClick.AddListener (CloseMe);
		mCloseBut.onClick.AddListener (CloseMe);
	}

	void CloseMe () {
		ViewManager.inst.HideMaskWindow (gameObject, null, Transition.PushOutToTop, SelbenexTweenCurves.TweenMethod.easeInBack,false, true);
	}
}
