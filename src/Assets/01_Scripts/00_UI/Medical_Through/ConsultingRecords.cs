/*
 * Shows the member's consultations in pages of twenty from getConsultationListByMemberId. A
 * pull-down or the ConsultingRecordsRequestData message resets to page 1, and a pull-up increments
 * nextPageIndex and requests the next page. The reply rebuilds or extends the list depending on
 * nextPageIndex. Each successful page load then requests the doctor id list, stores it in MireDex
 * and passes it to the native side to fetch unread message counts.
 */
using UnityEngine;
using Selbenex;
using LitJson;
using System.Collections.Generic;

public class ConsultingRecords :SelbenexView,ISelbenexHttpReciever {
	SelbenexHttpRequest request;
	SelbenexCachedListView mListView;
	private GameObject FriendPrefab;

	string mClipboardManagerId;

	// 医生的编号
	string mMyDoctorCode;

	// 请求的第几页
	int nextPageIndex = 1;

	// 绑定控件
	void Awake () {
		mListView = GetComponentInChildren<SelbenexCachedListView> ();
		FriendPrefab = SelbenexUtil.GetPrefab
		("UIPrefabs/MedicalThrough/ConsultingCell");

		request = gameObject.AddComponent<SelbenexHttpRequest> ();
		request.SetReciever (this);

		Messenger.AddListener ("ConsultingRecordsRequestData", RequestConsulting);
	}

	void OnDestroy () {
		Messenger.RemoveListener ("ConsultingRecordsRequestData", RequestConsulting);
	}

	void Start () {
		mListView.AddHeader (SelbenexUtil.Instantiate ("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
		mListView.AddFooter (SelbenexUtil.Instantiate ("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
	}

	void OnHeaderPullUpdate () {
		nextPageIndex = 1;
		RequestListData (1);
	}

	void OnFooterPullUpdate () {
		// OnRequestSuccess decides between append and rebuild from nextPageIndex alone, so it has
		// to change before the request goes out.
		nextPageIndex++;
		RequestListData (nextPageIndex);
	}

	void RequestListData (int PageIndex) {
		JsonData requestData = new JsonData ();
		requestData ["userid"] = MireDex.userInfo.getUid ();
		requestData ["token"] = MireDex.userInfo.getToken();
		requestData ["now_page"] = PageIndex;
		requestData ["page_size"] = 20;

		request.RequestUrlByPost ("/webservice/getConsultationListByMemberId", requestData, "1");
	}

	/// <summary>
	/// Sends the same request as a pull-down refresh; it runs when the Messenger event registered
	/// in Awake fires.
	/// </summary>
	void RequestConsulting () {
		nextPageIndex = 1;
		JsonData requestData = new JsonData ();
		requestData ["userid"] = MireDex.userInfo.getUid ();
		requestData ["token"] = MireDex.userInfo.getToken();
		requestData ["now_page"] = 1;
		requestData ["page_size"] = 20;

		request.RequestUrlByPost ("/webservice/getConsultationListByMemberId", requestData, "1");
	}

	void RequestAllDoctorList () {
		JsonData requestData = new JsonData ();
		requestData ["userid"] = MireDex.userInfo.getUid ();
		requestData ["token"] = MireDex.userInfo.getToken();

		request.RequestUrlByPost ("/webservice/getAllDoctorIdList", requestData, "1");
	}

	// OnRequestSuccess  请求数据成功
	public void OnRequestSuccess (string url, JsonData data) {
		if ("/webservice/getConsultationListByMemberId".Equals (url)) {
			Debug.Log ("咨询列表是：   " + data.ToJson ());
			JsonData dList = data ["list"];
			List<object> peopleList = new List<object> ();
			for (int i = 0; i < dList.Count; i++) {
				peopleList.Add (dList [i]);
			}
			// Page 1 replaces the list: after pulling up to page 3 and then down, nextPageIndex is
			// 1 again and the reply rebuilds the list from scratch.
			if (nextPageIndex == 1) {
				mListView.InitWith (peopleList, FriendPrefab, true);
			} else {
				mListView.AddListDataAndUpdateView (peopleList);
			}

			// 让刷新停止
			mListView.NotifyHeaderLoaded ();
			// The footer is told whether this page returned any rows.
			mListView.NotifyFooterLoaded (peopleList.Count > 0);

			RequestAllDoctorList ();
		}

		if ("/webservice/getAllDoctorIdList".Equals (url)) {
			Debug.Log ("所有的医生id是 " + data.ToJson ());
			MireDex.mAllDoctorListStr = data.ToJson ();
			try {
				// Any exception from the native call is swallowed, so the list stays usable.
				SelbenexNativeManager.inst.GetDoctorUnReadMsgNumber (MireDex.mAllDoctorListStr);
			} catch {
			}
		}
	}

	public void OnRequestStart (string url) {
		ViewManager.inst.ShowLoading ();
	}

	public void OnRequestEnd (string url) {
		ViewManager.inst.HideLoading ();
	}

	// 请求失败统一处理
	public void OnRequestError (string url, string status, string msg) {
		RalraRix.HandleError (status, msg);
	}
}
