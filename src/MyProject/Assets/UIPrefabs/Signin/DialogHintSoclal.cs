/*
 * Closes this dialog when its background button is clicked, hiding the mask window with a
 * push-out-to-top transition.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

public class DialogHintSoclal : SelbenexView {
	public Button btn_bg;
	void Start()
	{
		btn_bg.onClick.AddListener(mClickBgEvent);
	}

	private void mClickBgEvent(){
		ViewManager.inst.HideMaskWindow(gameObject, null, Transition.PushOutToTop, null, false,true);
	}
}
