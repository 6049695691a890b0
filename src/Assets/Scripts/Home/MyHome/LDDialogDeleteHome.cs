using UnityEngine;
using LitJson;
using Selbenex;
using UnityEngine.UI;

public class LDDialogDeleteHome : SelbenexView {
	public Button btn_ok, btn_cancel;
	public Text tv_home;

	private JsonData mData;

	void Start()
	{
		btn_ok.onClick.AddListener (mClickOkEvent);
		btn_cancel.onClick.AddListener (mClickCancelEvent);
	}

	public override void OnViewShown (object data, object result)
	{
		if (data != null) {
			mData = (JsonData)data;
            if (MireDex.userInfo.getUid().Equals(mData.optString("create_id")))
            {
                tv_home.text = "确定解散“" + mData.optString("name") + "”家庭吗";
            }
            else
            {
                tv_home.text = "确定退出“" + mData.optString("name") + "”家庭吗";
            }
        }
	}

	void mClickCancelEvent() {
		ViewManager.inst.HideMaskWindow (gameObject, null, Transition.PushOutToTop, null, true, true);
	}

	void mClickOkEvent() {
		Messenger.Broadcast<JsonData> ("bc_delete_home_confirm_ok", mData);
		mClickCancelEvent ();
	}
}
