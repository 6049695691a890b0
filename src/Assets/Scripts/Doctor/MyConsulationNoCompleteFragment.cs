using UnityEngine;
using LitJson;
using System;
using System.Collections.Generic;
using Selbenex;

public class MyConsulationNoCompleteFragment : SelbenexView ,ISelbenexHttpReciever {

	private SelbenexHttpRequest request;

	private SelbenexCachedListView mListView;

	private int nextPageIndex=1;

	private List<object> mDataList;

	private JsonData chatIdList;

	private GameObject consulationPrefab;

	void Awake()
	{
		mListView = GetComponentInChildren<SelbenexCachedListView>();
		mDataList = new List<object>();
		chatIdList = new JsonData ();
		consulationPrefab = SelbenexUtil.GetPrefab("UIPrefabs/Main/Doctor/ConsulationNoHandlCell");
		SelbenexNativeManager.inst.RegisterOperationCallback(SelbenexNativeManager.inst.mGetUnReadMsgNumberByGroupId, new Callback<string, string>(GetUnReadMsgNumberByGroupSuccess));
		request = gameObject.AddComponent<SelbenexHttpRequest>();
		request.SetReciever(this);
	}

	void OnDestroy(){
		SelbenexNativeManager.inst.UnregisterOperationCallback(SelbenexNativeManager.inst.mGetUnReadMsgNumberByGroupId, new Callback<string, string>(GetUnReadMsgNumberByGroupSuccess));
	}
	void Start () {
		mListView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
		mListView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
		requestConsulationList(1);
	}

	private void GetUnReadMsgNumberByGroupSuccess(string status, string resultData){
		SelbenexUtil.Log (status + "=====status==resultData == " +resultData);
		if ("0".Equals(status) ) {
			JsonData data =LitJson.JsonMapper.ToObject(resultData);
			JsonData groupListUnReadCount = data ["list"];
			if (groupListUnReadCount.Count != chatIdList.Count ) {
				SelbenexUtil.Log (groupListUnReadCount.Count + "===list.Count不相等，表示有错误 ====chatIdList.Count====" + chatIdList.Count);
				return;
			}
			for (int i = 0; i < groupListUnReadCount.Count; i++) {
				JsonData item = groupListUnReadCount [i];
				SelbenexUtil.Log ("item ========== "+ item.ToJson());
				string key = (string)chatIdList[i];
				JsonData da = new JsonData ();
				da ["rc_group_id"] = key;
				da ["unreadCount"] = item.optString(key);
				Messenger.Broadcast("BC_GET_UNREADNUMBER_BY_DOCTOR_GROUP_SUCCESS", da);
			}

		}else if ("2".Equals(status) ) {
			OnHeaderPullUpdate();
		}
	}

	private void OnHeaderPullUpdate()
	{
		nextPageIndex =1;
		requestConsulationList(1);
	}

	private void OnFooterPullUpdate()
	{
		requestConsulationList(nextPageIndex);
	}

	private void requestConsulationList(int PageIndex){
		JsonData data = new JsonData ();
		data ["token"] =MireDex.userInfo.getToken();
		data ["userid"] = MireDex.userInfo.getUid ();
		data ["now_page"] = PageIndex;
		data ["page_size"] = 15;
		data ["status"] = "1,2";

		request.RequestUrlByPost("/webservice/getConsultationListByDoctorId", data, "1");
	}
	//获取列表成功，处理数据
	private void HandlData(JsonData data){
		///holdList为未处理的列表
		JsonData holdList =data ["list"];
		nextPageIndex = data.optInt ("now_page");
		SelbenexUtil.Log("asdfa======nextPageIndex="+nextPageIndex);
		if (nextPageIndex == 1) {//第一页，即刷新，先清空list
			mDataList.Clear();
			chatIdList.Clear();
			for (int i = 0; i < holdList.Count; i++) {
				JsonData item = holdList [i];
				item ["operation_type"] = "private";
				mDataList.Add(item);
				chatIdList.Add (item.optString ("rc_group_id"));
			}
			mListView.InitWith(mDataList, consulationPrefab);
		}else{

			List<object> tempList = new List<object> ();
			for (int i = 0; i < holdList.Count ; i++) {
				JsonData item = holdList[i];
				item ["operation_type"] = "private";
				tempList.Add(item);
				chatIdList.Add (item.optString ("rc_group_id"));
			}

			//Update Infinite ListView
			mListView.AddListDataAndUpdateView(tempList);
		}

		nextPageIndex = nextPageIndex + 1;
		mListView.NotifyHeaderLoaded();
		mListView.NotifyFooterLoaded(holdList.Count>0);

		if (holdList != null && holdList.Count > 0) {
			
			SelbenexUtil.Log ("==id=== "+chatIdList.ToJson());
			SelbenexNativeManager.inst.GetUnReadMsgNumberByGroup (chatIdList.ToJson());
		}

	}


	#region ISelbenexHttpReciever implementation

	public void OnRequestSuccess(string url, LitJson.JsonData data)
	{
		if ("/webservice/getConsultationListByDoctorId".Equals (url)) {
			SelbenexUtil.Log("获取医生个人咨询问题列表完成nohand === "+data.ToJson());
			HandlData (data);
		}
	}

	public void OnRequestStart(string url)
	{
		ViewManager.inst.ShowLoading ();

	}

	public void OnRequestEnd(string url)
	{
		ViewManager.inst.HideLoading ();
	}

	public void OnRequestError(string url,string status, string msg)
	{
		RalraRix.HandleError(status, msg);
	}

	#endregion
}
