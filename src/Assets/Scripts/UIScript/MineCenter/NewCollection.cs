/*
 * Loads the user's collection from the server page by page into a cached list view that has
 * pull-to-refresh and pull-to-load-more. A header pull resets to page 1 and reloads. A footer pull
 * increments nextPageIndex and appends the next page. OnRequestSuccess checks nextPageIndex to
 * choose between replacing the list and appending to it. A first load runs 0.2 s after Start, and
 * a login-success broadcast reloads page 1. No request is sent while the user is logged out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class NewCollection : SelbenexView, ISelbenexHttpReciever
{
	public SelbenexCachedListView listView;
	private GameObject ItemPrefab;
    SelbenexHttpRequest _request;
    private int nextPageIndex = 1;

    void Awake()
    {
	    _request = gameObject.AddComponent<SelbenexHttpRequest>();
	    _request.SetReciever(this);
        ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/New/MineCenter/NewCollectionCell");
        // Paired with RemoveListener in OnDestroy, so the broadcast stops reaching this view once
        // it is destroyed.
        Messenger.AddListener("bc_login_success", JudgeIsLogin);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("bc_login_success", JudgeIsLogin);
    }

    void JudgeIsLogin() {
        RequestListData(1);
    }

	void Start () {
		listView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
		listView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
        base.StartCoroutine(RalraRix.DelayToInvokeDo(new System.Action(()=>{
            RequestListData(1);
        }), 0.2f));
    }

    private void RequestListData(int PageIndex) {
        if (MireDex.isLogin == 0) {
            // When logged out, nothing is sent and no request callback runs.
            return;
        }
        JsonData parms = new JsonData();
		parms["userid"] = MireDex.userInfo.getUid();
		parms["token"] = MireDex.userInfo.getToken();
        parms["now_page"] = PageIndex;
        parms["page_size"] = 20;
        _request.RequestUrlByPost("/webservice/getMyCollection", parms,"1");
    }

    void OnHeaderPullUpdate() {
        nextPageIndex = 1;
        RequestListData(1);
    }

    void OnFooterPullUpdate() {
        nextPageIndex++;
        RequestListData(nextPageIndex);
    }

    #region HTTP
	public void OnRequestSuccess (string url, JsonData data){
        if (url.Equals("/webservice/getMyCollection")) {
            JsonData JsonDatalist = data["list"];
			List<object> tempList = new List<object>();
            for(int i = 0; i < JsonDatalist .Count; i++) {
				tempList.Add(JsonDatalist [i]);
			}
            // For example, after two footer pulls nextPageIndex is 3, so the returned items are
            // appended rather than replacing the list.
            if (nextPageIndex == 1) {
                listView.InitWith(tempList, ItemPrefab, false);
            }
            else {
                listView.AddListDataAndUpdateView(tempList);
            }
            listView.NotifyHeaderLoaded();
            // An empty page tells the footer there is nothing more to load.
            listView.NotifyFooterLoaded(tempList.Count > 0);
        }
    }

	public void OnRequestError (string url, string status, string msg){
		RalraRix.HandleError(status, msg);
        // Both indicators are released on error, so neither pull stays in its loading state.
        listView.NotifyHeaderLoaded();
        listView.NotifyFooterLoaded(false);
    }

	public void OnRequestStart (string url){
    }

	public void OnRequestEnd (string url){
    }
    #endregion
}
