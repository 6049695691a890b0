/*
 * Yes/no dialog. OK broadcasts BC_JIESAN_GROUP_DOCTOR and then, like cancel, hides the mask window
 * passing "1" as its result. Cancel broadcasts nothing.
 */
using UnityEngine;
using Selbenex;
using UnityEngine.UI;

public class DialogDIsslotionWorkstation : SelbenexView {
	public Button btn_ok;
	public Button btn_cancel;
	// Use this for initialization
	void Start () {
		btn_ok.onClick.AddListener (mClickOkEvent);
		btn_cancel.onClick.AddListener (mClickCancelEvent);
	}

	private void mClickCancelEvent()
	{
		ViewManager.inst.HideMaskWindow(this.gameObject, "1", Transition.PushOutToTop, null, false, true);
	}

	private void mClickOkEvent()
	{
		Messenger.Broadcast("BC_JIESAN_GROUP_DOCTOR");
		mClickCancelEvent ();
	}

}
