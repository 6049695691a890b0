/*
 * Shows a paged video list, fifteen per page, in a cached list view, and reloads it from page 1
 * when a reply-success broadcast arrives. Awake finds the list view, loads the cell prefab,
 * subscribes to the broadcast and creates the request component. Start then wires the pull
 * handlers and asks for page 1. Responses pass through HandlData, which rebuilds the list on page
 * 1, appends on any later page, and keeps nextPageIndex one page ahead of the server's page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

/// <summary>
/// Add the script to the GameObject of the prefab that needs to display.
/// </summary>
public class NewVideoFragment1 : SelbenexView,ISelbenexHttpReciever {
	private SelbenexHttpRequest request;

    private SelbenexCachedListView mListView;
    private GameObject mPrefab;

	private List<object> mDataList = new List<object> ();

	//分页
	private int nextPageIndex = 1;

	public NewVideoFragment1 () {
	}

    void Awake() {
        mListView = GetComponentInChildren<SelbenexCachedListView>();
        mPrefab = SelbenexUtil.GetPrefab("UIPrefabs/Main/BabyVideo/BabyVideoCell");

		// This subscription is paired with the RemoveListener in OnDestroy, so the callback is
		// dropped when the view is destroyed.
		Messenger.AddListener("BC_REPLY_DOCTOR_BY_GROUP_SUCCESS", replyDoctorByGroupSuccess);
		request = gameObject.AddComponent<SelbenexHttpRequest>();
		request.SetReciever(this);
    }

	void OnDestroy()
	{
		Messenger.RemoveListener("BC_REPLY_DOCTOR_BY_GROUP_SUCCESS", replyDoctorByGroupSuccess);
	}
	
	void Start () {
		mListView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
		mListView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);

		requestConsulationList (1);
	}

	private void OnHeaderPullUpdate()
	{
		nextPageIndex = 1;
		requestConsulationList(1);
	}

	private void OnFooterPullUpdate()
	{
		requestConsulationList(nextPageIndex);
	}

	//请求网络
	private void replyDoctorByGroupSuccess()
	{
		// A broadcast goes through the same path as a header pull: it resets to page 1 and
		// rebuilds the list.
		OnHeaderPullUpdate();
	}

	private void requestConsulationList(int PageIndex)
	{
		JsonData data = new JsonData();
		data["token"] = MireDex.userInfo.getToken();
		data["userid"] = MireDex.userInfo.getUid();

        data["now_page"] = PageIndex;
		data["page_size"] = 15;

        // The request always sends type "2". pre_type is added only when the user status is
        // non-empty.
        data["type"] = "2";

        if (!string.IsNullOrEmpty(RalraRix.GetUserStatus())) {
            data["pre_type"] = RalraRix.GetUserStatus();
        }

        request.RequestUrlByPost("/webservice/getVideoList", data);
        SelbenexUtil.Log("====" + data.ToJson());
	}

	void HandlData (JsonData data)
	{
		JsonData dataList = data ["list"];
		// The server's page number sets both the rebuild-or-append choice and the next page to
		// request.
		nextPageIndex = data.optInt ("now_page");
		SelbenexUtil.Log ("asdfa======nextPageIndex=" + nextPageIndex);
		if (nextPageIndex == 1) {
			mDataList.Clear ();
			for (int i = 0; i < dataList.Count; i++) {
				JsonData itemData = dataList [i];
				mDataList.Add (itemData);
			}
				
            // On page 1, all rows are replaced, and reUsePosition set to false keeps the old
            // scroll position from being reused.
            mListView.InitWith (mDataList, mPrefab, reUsePosition:false);
		} else {
			List<object> dataList_h = new List<object> ();
			for (int i = 0; i < dataList.Count; i++) {
				JsonData itemData = dataList [i];
				dataList_h.Add (itemData);
			}

            mListView.AddListDataAndUpdateView (dataList_h);


        }

        // The page number moves ahead even after an empty page. For example, a response for page 3
        // makes the next footer pull ask for page 4.
        nextPageIndex++;

        mListView.NotifyHeaderLoaded();
		mListView.NotifyFooterLoaded(dataList.Count > 0);

    }

	public void OnRequestSuccess (string url, JsonData data)
	{
        if ("/webservice/getVideoList".Equals(url)) {
            SelbenexUtil.Log("获取宝贝计划数据列表1完成 === " + data.ToJson());
            HandlData(data);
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

	public void OnRequestError (string url, string status, string msg)
	{
		// The shared error handler runs for every URL. Only video-list failures close the pull
		// indicators, with no more pages reported.
		RalraRix.HandleError(status, msg);
		if ("/webservice/getVideoList".Equals(url)) {
			mListView.NotifyHeaderLoaded();
			mListView.NotifyFooterLoaded(false);
		}
	}

}
