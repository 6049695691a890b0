/*
 * Loads a paged list of videos for one gallery page and shows it in a cached list view with a
 * pull-to-refresh header and a pull-to-load-more footer. Start and header pulls request page 1,
 * footer pulls request nextPageIndex, and HandlData either replaces or appends rows from each
 * response. The list also reloads from page 1 whenever BC_REPLY_DOCTOR_BY_GROUP_SUCCESS is
 * broadcast.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Selbenex;
using LitJson;


public class BabyPlanFragment1 : SelbenexView, ISelbenexHttpReciever {

    SelbenexHttpRequest request;
    SelbenexCachedListView mListView;
    GameObject mPrefab;

    List<object> mDataList = new List<object>();
    int nextPageIndex = 1;//课程列表分页加载参数

    void Awake() {
        mListView = GetComponentInChildren<SelbenexCachedListView>();
        mPrefab = SelbenexUtil.GetPrefab("UIPrefabs/Main/BabyVideo/BabyVideoCell");
        //添加监听回复医生消息后的消息
        Messenger.AddListener("BC_REPLY_DOCTOR_BY_GROUP_SUCCESS", replyDoctorByGroupSuccess);

        // The request component reports back through this class's ISelbenexHttpReciever methods.
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
    }

    void OnDestroy() {
        // Removes the listener added in Awake so the broadcast no longer reaches a destroyed view.
        Messenger.RemoveListener("BC_REPLY_DOCTOR_BY_GROUP_SUCCESS", replyDoctorByGroupSuccess);
    }

    void Start() {
        mListView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
        mListView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
        requestConsulationList(1);

    }
    void OnHeaderPullUpdate() {
        nextPageIndex = 1;
        requestConsulationList(1);
    }

    void OnFooterPullUpdate() {
        requestConsulationList(nextPageIndex);
    }

    private void replyDoctorByGroupSuccess() {
        OnHeaderPullUpdate();
    }

    /// <summary>
    /// Asks for 15 rows of page PageIndex; type and pre_type are fixed at 1 for this fragment.
    /// </summary>
    private void requestConsulationList(int PageIndex) {
        JsonData data = new JsonData();
        data["token"] = MireDex.userInfo.getToken();
        data["userid"] = MireDex.userInfo.getUid();
        data["now_page"] = PageIndex;
        data["page_size"] = 15;
        data["type"] = "1";
        data["pre_type"] = "1";//备孕
        request.RequestUrlByPost("/webservice/getVideoList", data, "1");
    }

    private void HandlData(JsonData data) {
        JsonData list = data["list"];
        // The response's now_page, not the requested index, decides whether to replace or append.
        // Example: a page 2 response with 15 rows is appended, and nextPageIndex becomes 3.
        nextPageIndex = data.optInt("now_page");
        SelbenexUtil.Log("asdfa======nextPageIndex=" + nextPageIndex);
        if (nextPageIndex == 1) {
            mDataList.Clear();
            for (int i = 0; i < list.Count; i++) {
                JsonData mJsonData = list[i];
                mDataList.Add(mJsonData);
            }
            mListView.InitWith(mDataList, mPrefab, false);
        } else {
            List<object> _addList = new List<object>();
            for (int i = 0; i < list.Count; i++) {
                JsonData mJsonData = list[i];
                _addList.Add(mJsonData);
            }
            mListView.AddListDataAndUpdateView(_addList);
        }
        nextPageIndex++;
        mListView.NotifyHeaderLoaded();
        // Tells the footer whether this page returned any rows.
        mListView.NotifyFooterLoaded(list.Count > 0);

    }

    public void OnRequestSuccess(string url, JsonData data) {

        // Only the video list URL is handled; responses for other URLs are ignored.
        if ("/webservice/getVideoList".Equals(url)) {
            SelbenexUtil.Log("获取宝贝计划数据列表1完成 === " + data.ToJson());
            HandlData(data);
        }
    }





    /// <summary>
    /// Shows the loading overlay for each request; OnRequestEnd hides it again.
    /// </summary>
    public void OnRequestStart(string url) {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url) {
       ViewManager.inst.HideLoading();
    }

    public void OnRequestError(string url, string status, string msg) {
        RalraRix.HandleError(status, msg);
    }

}
