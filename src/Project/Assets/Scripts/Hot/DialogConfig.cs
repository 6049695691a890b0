/*
 * Confirm dialog: OK broadcasts "BC_OK_TO_LOGOUT" and then closes; Cancel only closes, pushing out
 * to the top.
 */
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class DialogConfig : SelbenexView
{
	public Button btn_ok , btn_cancel ;
    void Start()
    {
		btn_ok.onClick.AddListener ( mClickOkEvent );
		btn_cancel.onClick.AddListener ( mClickCancelEvent );
	}

	private void mClickCancelEvent ()
	{
		ViewManager.inst.HideMaskWindow(gameObject, null, Transition.PushOutToTop, null, false) ;
	}

	private void mClickOkEvent ()
	{
		// The broadcast is sent before the dialog closes.
		Messenger.Broadcast ("BC_OK_TO_LOGOUT") ;
		this.mClickCancelEvent();
	}
}
