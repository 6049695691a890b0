/*
 * Confirm dialog that receives a JsonData as view data and shows its content field. On OK it
 * broadcasts that same object as BC_DIALOG_CONFIG_OK, then closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class DialogFileForExhibitionConfig : SelbenexView {
	public Button btn_ok;
	public Button btn_cancel;
	public Text tv_content;
	private JsonData mData;
	// Use this for initialization
	void Start () {
		btn_ok.onClick.AddListener (mClickOkEvent);
		btn_cancel.onClick.AddListener (mClickCancelEvent);
	}

	private void mClickCancelEvent()
	{

		ViewManager.inst.HideMaskWindow(this.gameObject, null, Transition.PushOutToTop, null, false, true);

	}

	public override void OnViewShown (object data, object result)
	{
		if (data != null) {
			mData = (JsonData)data;
			// Missing or empty content shows an error toast and closes the dialog at once instead
			// of showing it.
			if (!string.IsNullOrEmpty(mData.optString("content"))) {
				tv_content.text = mData.optString("content");
			}
			else
			{
				ViewManager.inst.ShowToast("数据异常！");
				mClickCancelEvent();
			}

		}
	}

	private void mClickOkEvent()
	{
		Messenger.Broadcast<JsonData> ("BC_DIALOG_CONFIG_OK",mData);
		mClickCancelEvent ();
	}
}
