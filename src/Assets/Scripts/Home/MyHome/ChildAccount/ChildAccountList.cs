/*
 * Shows the family's sub-member accounts and lets the user add one by choosing a role in a dialog.
 * On Start it asks the server for the member list, but only if the login check passes, and for the
 * role dictionary. Every response comes back through OnRequestSuccess, which picks its branch by
 * URL. The collected role entries are passed to the role dialog, and the chosen role's value is
 * posted together with the family id from the view data. A successful add reloads the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class ChildAccountList : SelbenexView, ISelbenexHttpReciever
{
	//返回健康界面
	public Button backHealthyBtn;
	public Button mAddChildAccount;
	public SelbenexCachedListView listView;

	GameObject ItemPrefab;
	SelbenexHttpRequest _request;
	/// <summary>
	/// Role entries from the getDictionary response, appended as they arrive and handed to the role
	/// dialog as its view data.
	/// </summary>
	List<object> textData = new List<object>();
	/// <summary>
	/// Family record passed in through OnViewShown; its "id" is sent as family_id when adding a
	/// member.
	/// </summary>
	JsonData mHomeData;

	void Awake()
	{
		_request = gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);
		mAddChildAccount.onClick.AddListener(onClickAddChildAccountNumber);
		backHealthyBtn.onClick.AddListener(backToHealthyPanel);
		ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/MyHome/ChildAccountCell");
	}


	void Start()
	{
		if(RalraRix.JudgeLogin(false))
		{
			RequestListData();
		}
		// Roles are requested whether or not the login check passed.
		RequestFamilyRoleList();
	}

	public override void OnViewShown(object data, object result)
	{
		if (data != null)
		{
			mHomeData = (JsonData)data;
		}
	}

	//点击"返回键"
	void backToHealthyPanel()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToRight, SelbenexTweenCurves.TweenMethod.Linear, true, true);
    }

	void onClickAddChildAccountNumber()
	{
		GameObject obj = SelbenexUtil.Instantiate ("UIPrefabs/MyHome/DialogSelectRole");
		// The dialog calls back with the chosen role entry, or with null when no cell was found.
		obj.GetComponent<LDDIalogSelectRole> ().SetOnResultCallback (mSelectRoleSuccess);
		ViewManager.inst.ShowMaskWindow(obj, textData, Transition.PushInFromBottom, null, true);
	}

	void mSelectRoleSuccess(JsonData selectData)
	{
		if (selectData == null)
		{
			return;
		}
		Debug.LogError (selectData.ToJson());
		// Only the entry's "value" field is sent, as family_role.
		RequestAddChildAccountNumber(selectData.optString("value"));
	}

	void RequestListData()
	{
		JsonData js = new JsonData();
		js ["userid"] = MireDex.userInfo.getUid ();
		js ["token"] = MireDex.userInfo.getToken ();
		_request.RequestUrlByPost ("/webservice/getSonMemberList", js, "1");
	}

	void RequestAddChildAccountNumber(string role)
	{
		JsonData js = new JsonData();
		js["userid"] = MireDex.userInfo.getUid();
		js["token"] = MireDex.userInfo.getToken();
		// mHomeData is set only when OnViewShown received non-null data.
		js["family_id"] = mHomeData.optString("id");
		js["family_role"] = role;
		_request.RequestUrlByPost("/webservice/addSonMember", js, "1");
	}

	void RequestFamilyRoleList()
	{
		JsonData js = new JsonData();
		js["userid"] = MireDex.userInfo.getUid();
		js["token"] = MireDex.userInfo.getToken();
		js["code"] = "FAMILY_ROLE";
		_request.RequestUrlByPost("/webservice/getDictionary", js, "1");
	}

	public void OnRequestSuccess(string url, JsonData data)
	{
		// The URLs compared here are the same strings the three Request methods post to.
		if (url.Equals ("/webservice/getSonMemberList")) {
			JsonData list = data ["list"];
			List<object> objOfNumber = new List<object> ();
			for (int i = 0; i < list.Count; i++) {
				objOfNumber.Add (list [i]);
			}
			Debug.LogError (url + data.ToJson ());
			listView.InitWith (objOfNumber, ItemPrefab, false);
		} else if ("/webservice/addSonMember".Equals (url)) {
			// Fetches the list again so the new member appears.
			RequestListData ();
			Debug.LogError (url);
		} else if ("/webservice/getDictionary".Equals(url)){
			JsonData mRoleData = data["list"];
			for(int i = 0; i < mRoleData.Count; i++){
				textData.Add(mRoleData[i]);
			}
		}
	}

	public void OnRequestError(string url, string status, string msg)
	{
		RalraRix.HandleError(status, msg);
	}

	public void OnRequestStart(string url)
	{

	}

	public void OnRequestEnd(string url)
	{

	}

	public override void OnCoveredAnimation()
	{

	}

	public override void OnResumeAnimation()
	{

	}
}
