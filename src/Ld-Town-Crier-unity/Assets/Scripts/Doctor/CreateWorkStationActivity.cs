/*
 * Form for creating a workstation. It checks that a name, an introduction and an address from the
 * native picker are present, then posts them to /webservice/addGroup. Address picking goes through
 * SelbenexNativeManager, whose callback stores the returned JSON in addressData and shows the
 * province, city and district joined together. A server reply carrying a group opens a
 * confirmation dialog. This view hides itself only when the BC_DOCTOR_GROUP_STATUS_CHANGE
 * broadcast arrives, which DialogCreateWorkStation sends from either of its buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class CreateWorkStationActivity : SelbenexView, ISelbenexHttpReciever {
	public Button btn_create;
	public InputField et_name;
	public InputField et_introduce;
	public Button btn_address;
	public Text tv_address;

	private SelbenexHttpRequest mRequest;

	/// <summary>
	/// Stays null until a pick succeeds, and the create button refuses to send while it is null. A
	/// later pick replaces it.
	/// </summary>
	private JsonData addressData;

	/// <summary>
	/// Operation id returned by the native picker, kept so the callback can be unregistered under
	/// the same id.
	/// </summary>
	private string AreaStrFromMobileId;
	// Use this for initialization
	void Start () {
		// Removed again in OnDestroy, so the broadcast cannot reach this view after it is
		// destroyed.
		Messenger.AddListener<int>("BC_DOCTOR_GROUP_STATUS_CHANGE", createSuccessDialog);
		mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
		mRequest.SetReciever(this);
		btn_create.onClick.AddListener(mClickCreateEvent);
		btn_address.onClick.AddListener(SelectCity);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener<int>("BC_DOCTOR_GROUP_STATUS_CHANGE", createSuccessDialog);
	}

	// 创建成功弹窗
	private void createSuccessDialog(int arg1)
	{
		ViewManager.inst.HideWindow(this.gameObject,null,Transition.PushOutToBottom,null,true, true);
	}
	// 点击创建的点击事件
	private void mClickCreateEvent(){
		if (string.IsNullOrEmpty (et_name.text)) {
			ViewManager.inst.ShowToast ("请输入工作站名称！");
			return;
		}
		if (string.IsNullOrEmpty (et_introduce.text)) {
			ViewManager.inst.ShowToast ("请输入工作站简介！");
			return;
		}
		if (addressData == null) {
			ViewManager.inst.ShowToast ("请选择地址！");
			return;
		}
		JsonData requestData = new JsonData ();
		requestData ["token"] = MireDex.userInfo.getToken ();
		requestData ["userid"] = MireDex.userInfo.getUid ();
		requestData ["name"] = et_name.text;
		requestData ["description"] = et_introduce.text;
		requestData ["province"] = addressData.optString ("province");
		requestData ["city"] = addressData.optString ("city");
		// The picker's district key is sent under the server field name area.
		requestData ["area"] = addressData.optString ("district");
		SelbenexUtil.Log ("" + et_name.text);
		mRequest.RequestUrlByPost ("/webservice/addGroup", requestData, "1");
	}
	// 选择地址
	private void SelectCity(){
		// The picker opens only when JudgeLogin(false) returns true.
		if (RalraRix.JudgeLogin (false)) {
			AreaStrFromMobileId = SelbenexNativeManager.inst.SelectAreaFromMobile ();
			SelbenexNativeManager.inst.RegisterOperationCallback (AreaStrFromMobileId, AreaSelectedHandler);
		}
	}

	private void AreaSelectedHandler(string result, string resultData) {
		// Result codes: 0 carries the address JSON, 1 shows a retry toast, and 2 changes nothing,
		// keeping any earlier address.
		if("0".Equals(result)) {
			Debug.Log("选择的地区数据为~~~" + resultData);
			JsonData mJasonData = JsonMapper.ToObject (resultData);
			addressData = mJasonData;
			string mString = mJasonData.optString ("province") + mJasonData.optString ("city") + mJasonData.optString ("district");
			tv_address.text = mString;
		} else if("1".Equals(result)) {
			ViewManager.inst.ShowToast ("选择失败,请重试");

		} else if("2".Equals(result)) {

			// 取消

		}
		// Runs after every result code, so each pick leaves exactly one registration behind at
		// most.
		SelbenexNativeManager.inst.UnregisterOperationCallback (AreaStrFromMobileId, AreaSelectedHandler);
	}
	public void OnRequestError (string url, string status, string msg)
	{
		RalraRix.HandleError(status,msg);
	}

	public void OnRequestSuccess (string url, JsonData data)
	{
		if ("/webservice/addGroup".Equals (url)) {
			SelbenexUtil.Log("创建成功返回结果 === "+ data.ToJson());


			// A reply without a group shows nothing and leaves the form open.
			if (data != null && data ["group"] != null) {
				ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/Doctor/DialogCreateWorkstation"), null, Transition.PushInFromTop, null, false);
			}
		}
	}
	public void OnRequestStart (string url)
	{
		ViewManager.inst.ShowLoading();
	}
	public void OnRequestEnd (string url)
	{
		ViewManager.inst.HideLoading();
	}
}
