/*
 * Shows one paged list of questions fetched from /webservice/getEnQuestionList, sending the type
 * field with every request. Pulling the header reloads page 1 and pulling the footer asks for the
 * next page; an "ExpertsAnswerAskSuccess" message also triggers a reload. nextPageIndex is shared
 * by the request side and OnRequestSuccess, which uses it to choose between replacing and
 * appending rows.
 */
using Selbenex;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ExpertsAnswerAll : SelbenexView,ISelbenexHttpReciever {
    public SelbenexCachedListView listView;
    public string type;
    private GameObject ItemPrefab;
    private SelbenexHttpRequest _request;
    private int nextPageIndex = 1;

    private void Awake()
    {
        // The request component is added at runtime and this view registers as its receiver, so
        // the four callbacks below get each result.
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
        ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/New/ExpertsAnswer/ExpertsAnswerCell");
        Messenger.AddListener("ExpertsAnswerAskSuccess", ExpertsAnswerAskSuccess);
    }

	private void OnDestroy()
	{
		// Unsubscribes so the messenger stops calling into a destroyed view.
		Messenger.RemoveListener ("ExpertsAnswerAskSuccess", ExpertsAnswerAskSuccess);
    }
	private void ExpertsAnswerAskSuccess()
	{
        OnHeaderPullUpdate();
	}
	void Start ()
    {
        listView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
        listView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
        RequestListData(nextPageIndex);
    }
    #region Action
    private void RequestListData(int PageIndex)
    {
        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        data["type"] = type;
        data["now_page"] = PageIndex;
        // Each request asks for 20 rows.
        data["page_size"] = 20;
        _request.RequestUrlByPost("/webservice/getEnQuestionList", data, "1");
    }

    private void OnHeaderPullUpdate()
    {
        nextPageIndex = 1;
        RequestListData(1);
    }

    private void OnFooterPullUpdate()
    {
        // The counter moves before the request, so the response handler already sees the page
        // being loaded; after two footer pulls from page 1 it is 3.
        nextPageIndex++;
        RequestListData(nextPageIndex);
    }
    #endregion

    #region ISelbenexHttpReciever implementation
    public void OnRequestSuccess(string url, JsonData data) {
        if (url.Equals("/webservice/getEnQuestionList"))
        {
            Debug.LogError("请求到的所有的list" + data.ToJson());
            JsonData jarray = data["list"];
            List<object> jlist = new List<object>();
            for (int i = 0; i < jarray.Count; i++)
            {
                jlist.Add(jarray[i]);
            }
            // Page 1 rebuilds the list with the cell prefab; any later page is appended to the
            // rows already shown.
            if (nextPageIndex == 1)
            { 
                listView.InitWith(jlist, ItemPrefab, false);
            }
            else
            {         
                listView.AddListDataAndUpdateView(jlist);
            }
            listView.NotifyHeaderLoaded();
            // Passes true only when the page returned at least one row; an empty list passes
            // false.
            listView.NotifyFooterLoaded(jlist.Count > 0);
        }
    }

    public void OnRequestError(string url, string status, string msg) {
        RalraRix.HandleError(status, msg);
        // Both pull indicators are finished on failure, and the footer gets false, as it does for
        // an empty page.
        listView.NotifyHeaderLoaded();
        listView.NotifyFooterLoaded(false);
    }

    public void OnRequestStart(string url) {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url) {
        ViewManager.inst.HideLoading();
    }
    #endregion
}
