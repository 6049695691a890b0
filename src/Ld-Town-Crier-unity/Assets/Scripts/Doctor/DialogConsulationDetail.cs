/*
 * Message dialog that shows the string passed as view data in tv_content and closes itself with an
 * upward transition when OK is pressed.
 */
using UnityEngine;
using Selbenex;
using LitJson;
using UnityEngine.UI;

public class DialogConsulationDetail : SelbenexView {
	public Button btn_ok;
	public Text tv_content;
	// Use this for initialization
	void Start () {
		btn_ok.onClick.AddListener (mClickOkEvent);
	}

	public override void OnViewShown (object data, object result)
	{
		if (data != null) {
			tv_content.text = (string)data;
		}
	}

	private void mClickOkEvent()
	{
		ViewManager.inst.HideMaskWindow(this.gameObject, null, Transition.PushOutToTop, null, false, true);
	}
}
