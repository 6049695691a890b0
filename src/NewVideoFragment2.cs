/*
 * Shows a paged video list in a cached list view with pull-to-refresh header and footer. A header
 * pull, the initial Start and the "BC_REPLY_DOCTOR_BY_GROUP_SUCCESS" message all request page 1. A
 * footer pull requests nextPageIndex. HandlData uses the page number in the response to decide
 * between replacing the list and appending to it. It then sets nextPageIndex to that page plus
 * one.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Selbenex;
using UnityEngine.Events;
using System.Security.Cryptography;


public class NewVideoFragment2 : SelbenexView,ISelbenexHttpReciever
{
	private SelbenexHttpRequest request;
	private List<object> mDataList = new List<object> ();
	private SelbenexCachedListView mListView;
	private GameObject mPrefab;
	/// <summary>
	/// The next page to request; set from the response's now_page plus one in HandlData.
	/// </summary>
	private int nextPageIndex = 1;

	private void Awake() {
		mListView = GetComponentInChildren<SelbenexCachedListView>();
		mPrefab = SelbenexUtil.GetPrefab("UIPrefabs/Main/BabyVideo/BabyVideoCell");
		// Removed in OnDestroy so the message does not reach a destroyed view.
		Messenger.AddListener("BC_REPLY_DOCTOR_BY_GROUP_SUCCESS", replyDoctorByGroupSuccess);
		request = gameObject.AddComponent<SelbenexHttpRequest>();
		request.SetReciever(this);
	}
	private void OnDestroy() {
		Messenger.RemoveListener("BC_REPLY_DOCTOR_BY_GROUP_SUCCESS", replyDoctorByGroupSuccess);
	}

	private void Start() {
		// Header and footer must be added before the first load, because HandlData and the error
		// path notify both.
		mListView.AddHeader (SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
		mListView.AddFooter (SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
		requestConsulationList(1);
	}
	private void OnHeaderPullUpdate() {
		nextPageIndex = 1;
		requestConsulationList (1);
	}
	private void OnFooterPullUpdate() {
		requestConsulationList (nextPageIndex);
	}

	private void replyDoctorByGroupSuccess(){
		OnHeaderPullUpdate ();
	}
	private void requestConsulationList(int PageIndex)
	{
		JsonData data = new JsonData ();
		data ["token"] = MireDex.userInfo.getToken ();
		data ["userid"] = MireDex.userInfo.getUid ();
		data ["now_page"] = PageIndex;
        data["page_size"] = 15;
		data ["type"] = "1";
		// pre_type is sent only when the user status is not empty.
		if (!string.IsNullOrEmpty(RalraRix.GetUserStatus())) {
			data ["pre_type"] = RalraRix.GetUserStatus ();//状态
		}
		request.RequestUrlByPost ("/webservice/getVideoList", data, "1");
	}

	//获取 到了
	private void HandlData(JsonData data)
	{
		JsonData jarray = data ["list"];
		// The page number comes from the response, not from the request that was sent.
		nextPageIndex = data.optInt ("now_page");
		SelbenexUtil.Log ("asdfa======nextPageIndex=" + nextPageIndex);
		// Page 1 replaces all data and reinitializes the view; any other page is appended.
		if (nextPageIndex == 1) {
			mDataList.Clear ();
			for (int i = 0; i < jarray.Count; i++) {
				JsonData item = jarray [i];
				mDataList.Add (item);
			}

			mListView.InitWith (mDataList, mPrefab, false);
		} else {
			
				List<object> addArray = new List<object> ();
				for (int i = 0; i < jarray.Count; i++) {
					JsonData item = jarray [i];
					addArray.Add (item);
				}

				mListView.AddListDataAndUpdateView (addArray);
		}
		// A response with now_page 2 makes the next footer pull ask for page 3.
		nextPageIndex ++;

		mListView.NotifyHeaderLoaded ();
		// An empty page tells the footer there is no more data.
		mListView.NotifyFooterLoaded (jarray.Count>0);
	}
	#region  http请求数据回调
	public void OnRequestSuccess(string url, JsonData data){
		if ("/webservice/getVideoList".Equals (url)) {
			SelbenexUtil.Log ("获取宝贝计划数据列表1完成 === " + data.ToJson ());

			HandlData (data);
		}
	}

	public void OnRequestStart(string url){

		ViewManager.inst.ShowLoading ();
	}

	public void OnRequestEnd(string url){

		ViewManager.inst.HideLoading ();
	}

	public void OnRequestError(string url, string status, string msg){
		RalraRix.HandleError(status, msg);
		// Both pull indicators are stopped so the list does not stay in a loading state; the
		// footer is marked as having no more data.
		if ("/webservice/getVideoList".Equals (url)) {
			mListView.NotifyHeaderLoaded ();
			mListView.NotifyFooterLoaded (false);
		}
	}

	#endregion
}
