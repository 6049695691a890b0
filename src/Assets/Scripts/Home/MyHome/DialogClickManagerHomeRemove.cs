using Selbenex;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenex {
public class DialogClickManagerHomeRemove : SelbenexView {

	public Text Content;

	public Text YesButtonText;

	public Button BtnYes;

	public Button BtnNo;

	[HideInInspector]
	public Callback<object> OnClickYes;

	[HideInInspector]
	public Callback<object> OnClickNo;

	[HideInInspector]
	public object data;

	public override void OnViewShown(object data, object result) {
		if (BtnYes) {
			BtnYes.onClick.AddListener (ClickedYes);
		} 

		if (BtnNo) {
			BtnNo.onClick.AddListener (ClickedNo);
		} 
	}

	public void SetYesButText(string content) {
		if (string.IsNullOrEmpty(content) || YesButtonText == null) {
			return;
		}

		YesButtonText.text = content;
	}

	private void ClickedYes() {
		if (OnClickYes != null) {
			OnClickYes (data);
		}
		ViewManager.inst.HideMaskWindow (gameObject, null, Transition.PushOutToTop, SelbenexTweenCurves.TweenMethod.easeInBack, false, true);
	}

	private void ClickedNo() {
		if (OnClickNo != null) {
			OnClickNo (data);
		}
		ViewManager.inst.HideMaskWindow (gameObject, null, Transition.PushOutToTop, SelbenexTweenCurves.TweenMethod.easeInBack, false, true);
	}
}

}
