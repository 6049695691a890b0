using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class LDClaimCHoose : SelbenexView {
	public Button btn_next;
	public Toggle tg_1;
	public Toggle tg_2;
	public Toggle tg_3;
	private JsonData mData;
	string OpenInsuranceLoadImgUiId;
	private string type = "0";

	
	void Start() {

		//监听toggle的选项改变
		tg_1.onValueChanged.AddListener (mTg1ChangeEvent);
		tg_2.onValueChanged.AddListener (mTg2ChangeEvent);
		tg_3.onValueChanged.AddListener (mTg3ChangeEvent);
		//btn_next
		btn_next.onClick.AddListener(mClickNextEvent);

	}

	//当弹出这个界面时候的回调函数
	public override void OnViewShown (object data, object result)
	{
		//获取回传的json数据
		if (null!=data) {
			mData = (JsonData)data;
			Debug.LogWarning ("个人保险信息数据为~~~~" + mData.ToJson());
		} else {
			// Without data this view closes, since the next button reads fields from mData.
			ViewManager.inst.HideWindow (gameObject);
		}
	}
	
	void OnDestroy () {
		// Unregisters only when a native screen was opened and its event is still registered.
		if (OpenInsuranceLoadImgUiId != null && Messenger.eventTable.ContainsKey (OpenInsuranceLoadImgUiId))
		{
			SelbenexNativeManager.inst.UnregisterOperationCallback (OpenInsuranceLoadImgUiId, mLoadImgFInish);
		}
	}
	//下一步按钮事件的回调函数
	private void mClickNextEvent() {
		// "0" means no toggle has been checked yet; the handlers set type only when a toggle turns
		// on.
		if ("0".Equals (type)) {
			ViewManager.inst.ShowToast ("请先选择保险类型");
		} else {
			string type_code = mData.optString ("type_code");
			if (string.IsNullOrEmpty (type_code)) {
				Debug.LogError ("type_code is null");
			} else {
				//顺便把类型带过去哈
				mData["type"] = type;
				if ("1".Equals (type_code)) {
					//跳转到填写信息界面
					ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Insurance/ClaimApply"), mData, Transition.PushInFromBottom);
				} else if ("2".Equals (type_code)) {
					// Reads back the type stored just above, so the native upload screen receives
					// the chosen toggle's value.
					OpenInsuranceLoadImgUiId = SelbenexNativeManager.inst.OpenInsuranceLoadImgUi (mData.optString ("type"), mData.optString ("regist_no"));
					SelbenexNativeManager.inst.RegisterOperationCallback (OpenInsuranceLoadImgUiId, mLoadImgFInish);
				}
			}
		}
	}

	/// <summary>
	/// Called when the native image upload finishes; closes this view.
	/// </summary>
	void mLoadImgFInish (string arg1, string arg2)
	{
		ViewManager.inst.HideWindow (gameObject);
	}
	/// <summary>
	/// 当第1个toggle选项被点击
	/// </summary>
	/// <param name="arg0">If set to <c>true</c> arg0.</param>
	private void mTg1ChangeEvent(bool arg0) {
		if (arg0) {
			SelbenexUtil.Log ("选中了tg1 ======== ");
			type = "1";
		}
	}

	/// <summary>
	/// 当第2个toggle选项被点击
	/// </summary>
	/// <param name="arg0">If set to <c>true</c> arg0.</param>
	private void mTg2ChangeEvent(bool arg0) {
		if (arg0) {
			SelbenexUtil.Log ("选中了tg2 ======== ");
			type = "2";
		}
	}

	/// <summary>
	/// 当第3个toggle选项被点击
	/// </summary>
	/// <param name="arg0">If set to <c>true</c> arg0.</param>
	private void mTg3ChangeEvent (bool arg0) {
		if (arg0) {
			SelbenexUtil.Log ("选中了tg3 ======== ");
			type = "3";
		}
	}
}
