/*
 * Confirmation dialog whose two buttons act the same. Each broadcasts
 * BC_DOCTOR_GROUP_STATUS_CHANGE with 1, which closes the creating form, then hides this mask
 * window.
 */
using UnityEngine;
using Selbenex;
using UnityEngine.UI;

public class DialogCreateWorkStation : SelbenexView {
	public Button btn_ok;
	public Button btn_cancel;
	// Use this for initialization
	void Start () {
		btn_ok.onClick.AddListener (mClickOkEvent);
		btn_cancel.onClick.AddListener (mClickCancelEvent);
	}

	private void mClickCancelEvent()
	{

		Messenger.Broadcast<int>("BC_DOCTOR_GROUP_STATUS_CHANGE", 1);
		ViewManager.inst.HideMaskWindow(this.gameObject, null, Transition.PushOutToTop, null, false, true);

	}

	private void mClickOkEvent()
	{
		mClickCancelEvent ();
	}
}
