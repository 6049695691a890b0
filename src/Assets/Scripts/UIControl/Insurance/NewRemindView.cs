/*
 * A notice popup: closing it hides it as a mask window, and confirming swaps it for the agreement
 * page.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

public class NewRemindView : SelbenexView {
	
	public Button CloseBtn;
	public Button EnsureBtn;
	
	void Start () {
		CloseBtn.onClick.AddListener (CloseMe);
		EnsureBtn.onClick.AddListener (EnterInsuranceInfo);
	}

	/// <summary>
	/// 跳转到用户须知界面
	/// </summary>
	private void EnterInsuranceInfo() {
		// This popup is hidden with no transition before the agreement page slides in from the
		// bottom.
		ViewManager.inst.HideWindow(gameObject,null,Transition.None);
		ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/Insurance/ReceiveInsurance/AgreementActivity"), null, Transition.PushInFromBottom);
	}

	private void CloseMe() {
		ViewManager.inst.HideMaskWindow(gameObject,null,Transition.PushOutToTop,SelbenexTweenCurves.TweenMethod.easeInBack,false,true);
	}
}
