using UnityEngine;
using LitJson;
using System;
using System.Collections.Generic;
using Selbenex;

public class MyConsulationCompleteFragment : SelbenexView ,ISelbenexHttpReciever {


	private SelbenexHttpRequest request;

	private SelbenexCachedListView mListView;

	private GameObject consulationPrefab;

	private int nextPageIndex=1;

	private List<object> mDataList =new List<object>();

	void Awake()
	{
		mListView = GetComponentInChildren<SelbenexCachedListView>();
		SelbenexNativeManager.inst.RegisterOperationCallback(SelbenexNativeManager.inst.mGetUnReadMsgNumberByGroupId, new Callback<string, string>(GetUnReadMsgNumberByGroupSuccess));
		consulationPrefab = SelbenexUtil.GetPrefab("UIPrefabs/Main/Doctor/ConsulationNoHandlCell");
		request = gameObject.AddComponent<SelbenexHttpRequest>();
		request.SetReciever(this);
	}

	void OnDestroy(){
		Messenger.RemoveListener ("fileForExhibition", FileforExhiobitionSuccess);
		SelbenexNativeManager.inst.UnregisterOperationCallback(SelbenexNativeManager.inst.mGetUnReadMsgNumberByGroupId, new Callback<string, string>(GetUnReadMsgNumberByGroupSuccess));

	}
	void Start () {
		Messenger.AddListener ("fileForExhibition", FileforExhiobitionSuccess);
		mListView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
		mListView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
		requestConsulationList(1);
	}

	private void FileforExhiobitionSuccess(){
		requestConsulationList (1);
	}

	private void GetUnReadMsgNumberByGroupSuccess(string status, string resultData){
		if ("2".Equals(status) ) {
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
		data ["status"] = "3";

		request.RequestUrlByPost("/webservice/getConsultationListByDoctorId", data, "1");
	}
	//获取列表成功，处理数据
	private void HandlData(JsonData data){
		JsonData holdList =data ["list"];
		nextPageIndex = data.optInt ("now_page");
		SelbenexUtil.Log ("complete======nextPageIndex=" + nextPageIndex);
		if (nextPageIndex == 1) {//第一页，即刷新，先清空list
			mDataList.Clear();
			for (int i = 0; i < holdList.Count; i++) {
				JsonData item = holdList [i];
				item ["operation_type"] = "private";
				mDataList.Add(item);
			}
			SelbenexUtil.Log ("complete======="+mDataList.Count);
			mListView.InitWith(mDataList, consulationPrefab);
		}else{

			List<object> tempList = new List<object> ();
			for (int i = 0; i < holdList.Count ; i++) {
				JsonData item = holdList[i];
				item ["operation_type"] = "private";
				tempList.Add(item);
			}
				
			//Update Infinite ListView
			mListView.AddListDataAndUpdateView(tempList);
		}
	
		nextPageIndex = nextPageIndex + 1;
		mListView.NotifyHeaderLoaded();
		mListView.NotifyFooterLoaded(holdList.Count>0);
	}
	#region ISelbenexHttpReciever implementation

	public void OnRequestSuccess(string url, LitJson.JsonData data)
	{
		if ("/webservice/getConsultationListByDoctorId".Equals (url)) {
			SelbenexUtil.Log("获取医生个人咨询问题列表完成complete === "+data.ToJson());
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
