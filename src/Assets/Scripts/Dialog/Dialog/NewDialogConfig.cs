/*
 * Logout confirmation dialog: OK broadcasts "BC_OK_TO_LOGOUT" and then closes the mask window
 * through the cancel path, while cancel only closes it.
 */
using Selbenex;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 退出时的界面
/// </summary>
public class NewDialogConfig : SelbenexView {

	public Button btn_ok;
	public Button btn_cancel;

	void Start () {
		btn_ok.onClick.AddListener (mClickOkEvent);
		btn_cancel.onClick.AddListener (mClickCancelEvent);
	}
	void mClickCancelEvent(){
		ViewManager.inst.HideMaskWindow (gameObject, null, Transition.PushOutToTop, null, false, true);
	}
	void mClickOkEvent(){
		Messenger.Broadcast ("BC_OK_TO_LOGOUT");
		mClickCancelEvent ();
	}
}
