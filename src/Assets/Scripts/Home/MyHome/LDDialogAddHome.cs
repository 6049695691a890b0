using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class LDDialogAddHome : SelbenexView , ISelbenexHttpReciever {
	public Button btn_create, btn_back, btn_select_role;
	public Text tv_role, tv_role_init;
	public InputField et_home_name, et_create_user_identity;
	public Image iv_bg;

	private string roleId;

	private SelbenexHttpRequest request;
	private List<object> textData;

	void Start () {
		btn_back.onClick.AddListener (mClickBackEvent);
		btn_create.onClick.AddListener (mClickCreateEvent);
		btn_select_role.onClick.AddListener (mClickSelectRoleEvent);

		request = gameObject.AddComponent<SelbenexHttpRequest>();
		request.SetReciever (this);
		InitData ();
	}

	/// <summary>
	/// 点击选择角色事件
	/// </summary>
	void mClickSelectRoleEvent()
	{
		GameObject obj = SelbenexUtil.Instantiate ("UIPrefabs/MyHome/DialogSelectRole");
		obj.GetComponent<LDDIalogSelectRole> ().SetOnResultCallback (mSelectRoleSuccess);
		ViewManager.inst.ShowWindow (obj, textData, Transition.PushInFromBottom, null, true);
	}

	void mSelectRoleSuccess(JsonData data)
	{
		if (data != null) {
			tv_role_init.text = string.Empty;
			tv_role.text = data.optString ("text");
			roleId = data.optString ("value");
		}
	}

	//请求家庭角色接口
	void InitData()
	{
		JsonData js = new JsonData ();
		js ["userid"] = MireDex.userInfo.getUid ();
		js ["token"] = MireDex.userInfo.getToken ();
		js ["code"] = "FAMILY_ROLE";
		request.RequestUrlByPost ("/webservice/getDictionary", js, "1");
	}

	void mClickCreateEvent()
	{
		if (string.IsNullOrEmpty (et_home_name.text)) {
			ViewManager.inst.ShowToast ("家的名称不能为空！");
			return;
		}

		if (et_home_name.text.Length>10) {
			ViewManager.inst.ShowToast ("家的名称不能超过十个字符！");
			return;
		}

		if (string.IsNullOrEmpty (roleId)) {
			ViewManager.inst.ShowToast ("请选择家庭角色！");
			return;
		}

		JsonData js = new JsonData ();
		js ["userid"] = MireDex.userInfo.getUid ();
		js ["token"] = MireDex.userInfo.getToken ();
		js ["role"] = roleId;
		js ["name"] = et_home_name.text;
		request.RequestUrlByPost ("/webservice/createFamily", js, "1");
	}

	void mClickBackEvent()
	{
		ViewManager.inst.HideMaskWindow (gameObject, null, Transition.PushOutToTop, null, true, true);
	}

	public void OnRequestError (string url, string status, string msg)
	{
		RalraRix.HandleError (status, msg);
	}

	public void OnRequestSuccess (string url, JsonData data)
	{
		if ("/webservice/getDictionary".Equals(url)) {
			JsonData list = data ["list"];
			textData = new List<object> ();
			for (int i = 0; i < list.Count; i++) {
				textData.Add (list [i]);
			}
		}else if("/webservice/createFamily".Equals(url)){
			mClickBackEvent ();
		}
	}

	public void OnRequestStart (string url)
	{

	}

	public void OnRequestEnd (string url)
	{

	}

	public override void OnCoveredAnimation ()
	{
	}

	public override void OnResumeAnimation ()
	{
	}
}
