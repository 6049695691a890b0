/*
 * The close button hides this masked window with a push-out animation. Confirm hides it without
 * transition, then pushes the agreement window in from below.
 */
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class RemindView : SelbenexView {
	public Button CloseBtn;
	public Button EnsureBtn;
	void Start () {
		CloseBtn.onClick.AddListener (CloseMe);
		EnsureBtn.onClick.AddListener (EnterInsuranceInfo);
	}

	void EnterInsuranceInfo () {
		ViewManager.inst.HideWindow (gameObject, null, Transition.None, null, true, true);
		//进入申请界面
		ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/Insurance/Agreement"), null, Transition.PushInFromBottom);
	}

	void CloseMe () {
		ViewManager.inst.HideMaskWindow (gameObject, null, Transition.PushOutToTop, SelbenexTweenCurves.TweenMethod.easeInBack, false, true);
	}
}
