using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class LDDialogJoinHome : SelbenexView , ISelbenexHttpReciever {
	public Button btn_select_role, btn_join_name, btn_back;
	public Text tv_role, tv_role_init;
	public InputField et_invite_code;

	private SelbenexHttpRequest request;
	private List<object> textData;
	private string roleId;

	void Start () {
		btn_join_name.onClick.AddListener (mClickJoinEvent);
		btn_back.onClick.AddListener (mClickBackEvent);
		btn_select_role.onClick.AddListener (mClickSelectRoleEvent);

		request = gameObject.AddComponent<SelbenexHttpRequest>();
		request.SetReciever (this);
		InitData ();
	}

	void InitData()
	{
		JsonData js = new JsonData ();
		js ["userid"] = MireDex.userInfo.getUid ();
		js ["token"] = MireDex.userInfo.getToken ();
		js ["code"] = "FAMILY_ROLE";
		request.RequestUrlByPost ("/webservice/getDictionary", js, "1");
	}
		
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

	void mClickBackEvent()
	{
		ViewManager.inst.HideMaskWindow (gameObject, null, Transition.PushOutToTop, null, false, true);
	}

	void mClickJoinEvent()
	{
		if (string.IsNullOrEmpty (et_invite_code.text)) {
			ViewManager.inst.ShowToast ("请输入邀请码");
			return;
		}

		if (string.IsNullOrEmpty (roleId)) {
			ViewManager.inst.ShowToast ("请选择家庭角色！");
			return;
		}

		JsonData js = new JsonData ();
		js ["userid"] = MireDex.userInfo.getUid ();
		js ["token"] = MireDex.userInfo.getToken ();
		js ["invite_code"] = et_invite_code.text;
		js ["role"] = roleId;
		request.RequestUrlByPost ("/webservice/joinFamilyByInviteCode", js, "1");
	}

	public void OnRequestError (string url, string status, string msg)
	{
		RalraRix.HandleError (status, msg);
	}

	public void OnRequestSuccess (string url, JsonData data)
	{
		if ("/webservice/getDictionary".Equals(url)) {
			HandlerJson1(data ["list"]);
		}

		if ("/webservice/joinFamilyByInviteCode".Equals(url)) {
			ViewManager.inst.ShowToast ("成功加入家庭");
			mClickBackEvent ();
		}
	}

	public void OnRequestStart (string url)
	{
		if ("/webservice/joinFamilyByInviteCode".Equals(url)) {
			ViewManager.inst.ShowLoading ();
		}
	}

	public void OnRequestEnd (string url)
	{
		if ("/webservice/joinFamilyByInviteCode".Equals (url)) {
			ViewManager.inst.HideLoading ();
		}
	}

	private void HandlerJson1(JsonData data)
	{
		textData = new List<object> ();
		SelbenexUtil.LogError ("data == ====================================" + data.ToJson ());
		for(int i = 0; i < data.Count; i++){
			textData.Add (data[i]);
		}
	}

	public override void OnCoveredAnimation ()
	{
	}

	public override void OnResumeAnimation ()
	{
	}
}
