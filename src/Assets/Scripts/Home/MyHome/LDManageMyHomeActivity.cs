using System;
using System.Collections.Generic;
using UnityEngine;
using Selbenex;
using LitJson;
using UnityEngine.UI;

public class LDManageMyHomeActivity : SelbenexView , ISelbenexHttpReciever {
	public Button btn_back;
	private SelbenexCachedTableView mListView;
	private GameObject itemPrefab;

	private SelbenexHttpRequest request;
	private JsonData mData;

	[HideInInspector]
	public bool isCreate;

	private List<object> textData = new List<object>();
	private List<GameObject> prefabList = new List<GameObject>();

	void Awake()
	{
		SelbenexNativeManager.inst.RegisterOperationCallback (SelbenexNativeManager.inst.mGetFamilyUnReadMsgNumberId, RequestFamilyUnReadNumberFromMobile);
	}

	void OnDestroy()
	{
		SelbenexNativeManager.inst.UnregisterOperationCallback(SelbenexNativeManager.inst.mGetFamilyUnReadMsgNumberId, RequestFamilyUnReadNumberFromMobile);
	}

	void Start () {
		mListView = GetComponentInChildren<SelbenexCachedTableView> ();
		itemPrefab = SelbenexUtil.GetPrefab ("UIPrefabs/MyHome/MyHomeCell");
		request = gameObject.AddComponent<SelbenexHttpRequest>();
		request.SetReciever (this);
		btn_back.onClick.AddListener (mClickBackEvent);
		RequestFamilyRole ();
	}

	public override void OnViewShown(object data, object result)
	{
		RequestListData ();
	}

	void mClickBackEvent() {
		ViewManager.inst.HideWindow (gameObject, null, Transition.PushOutToBottom, null, true, true);
	}

	void RequestListData() {
		isCreate = false;
		JsonData js = new JsonData ();
		js ["userid"] = MireDex.userInfo.getUid ();
		js ["token"] = MireDex.userInfo.getToken ();
		request.RequestUrlByPost ("/webservice/getFamilyListByMemberId", js, "1");
	}

	//获得所有家庭信息
	void RequestAllFamilyList() {
		if (1 == MireDex.isLogin) {
			JsonData js = new JsonData ();
			js ["userid"] = MireDex.userInfo.getUid ();
			js ["token"] = MireDex.userInfo.getToken ();
			request.RequestUrlByPost ("/webservice/getAllFamilyMemberList", js, "1");
		}
	}
	void RequestFamilyUnReadNumberFromMobile(string result, string resultData){
		Debug.LogError("RequestFamilyUnReadNumberFromMobile-------->" + resultData);
		JsonData mJsonData = JsonMapper.ToObject(resultData);
		JsonData mUnReadData = mJsonData["List"];
		Messenger.Broadcast<JsonData>("FamilyUnReadNumberFromMobile", mUnReadData);
	}

	void RequestFamilyRole()
	{
		JsonData js = new JsonData ();
		js ["userid"] = MireDex.userInfo.getUid ();
		js ["token"] = MireDex.userInfo.getToken ();
		js ["code"] = "FAMILY_ROLE";
		request.RequestUrlByPost ("/webservice/getDictionary", js, "1");
	}

	public void OnRequestError (string url, string status, string msg)
	{
		SelbenexUtil.Log (status + "=== status=url ==" + url);
		RalraRix.HandleError (status, msg);
	}

	public void OnRequestSuccess (string url, JsonData data)
	{
		if ("/webservice/getFamilyListByMemberId".Equals(url)) {
			Debug.Log("家庭列表数据为~~~~~" + data.ToJson());
			HandlerJson (data ["list"]);

			RequestAllFamilyList ();
		} else if ("/webservice/deleteFamily".Equals (url)) {
			RequestListData ();
		} else if(url.Equals("/webservice/getAllFamilyMemberList")){
			Debug.Log ("GET_ALL_FAMILY_LIST  " + data.ToJson());
			try
			{
				SelbenexNativeManager.inst.GetFamilyUnReadMsgNumber(data.ToJson());
			}
			catch
			{
			}
		} else if ("/webservice/getDictionary".Equals (url)) {
			JsonData mRoleData = data ["list"];
			for (int i = 0; i < mRoleData.Count; i++) {
				MireDex.mFamilyRoleData.Add (mRoleData [i]);
			}
		}
	}

	public void OnRequestStart (string url)
	{

	}

	public void OnRequestEnd (string url)
	{

	}

	void HandlerJson(JsonData data){
		mData = data;

		textData.Clear ();
		prefabList.Clear ();
		for(int i = 0; i < mData.Count; i++){
			textData.Add (mData [i]);
			prefabList.Add (itemPrefab);

			if (MireDex.userInfo.getUid().Equals(mData[i].optString("create_id"))) {
				isCreate = true;
			}
		}
		mListView.InitTableViewWith (textData, prefabList);
	}
}
