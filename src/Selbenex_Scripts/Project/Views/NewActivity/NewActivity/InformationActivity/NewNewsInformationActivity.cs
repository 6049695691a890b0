/*
 * Shows a paged news list that loads five entries per page from the daily-information web service.
 * Start wires the pull-down header and pull-up footer of the cached table view, then asks for page
 * 1. The request callbacks come back to OnRequestSuccess, which either rebuilds the whole list or
 * appends to it. nextPageIndex is shared between the pull handlers and the response handler: each
 * response sets it from the server's page number and moves it one page ahead, so the next footer
 * pull asks for the following page.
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
public class NewNewsInformationActivity : SelbenexView,ISelbenexHttpReciever {
	/// <summary>
	/// Table view whose header and footer loading indicators must be closed after every list
	/// response or error.
	/// </summary>
	public SelbenexCachedTableView listView;
	public Button btn_back;
    public Button btn_home;

    /// <summary>
    /// Page to ask for on the next footer pull. It starts at 1, and each successful response
    /// overwrites it with the page after the one returned.
    /// </summary>
    private int nextPageIndex = 1;
	private GameObject ItemPrefab;
	private SelbenexHttpRequest _request;
	/// <summary>
	/// mDataList and mPrefabList run in parallel: entry i of one belongs to the NewsItem object at
	/// entry i of the other. They are refilled only when page 1 comes back.
	/// </summary>
	private List<object> mDataList = new List<object>();
	private List<GameObject> mPrefabList = new List<GameObject>();

    private int isFirstShow;
    private JsonData mData;

	public NewNewsInformationActivity () {
	}
	
	void Start () {
		// The request component reports to this view through the ISelbenexHttpReciever callbacks
		// below, so it must be set up before the first RequestListData call.
		_request = gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);

		listView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
		listView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
		btn_back.onClick.AddListener(mClickBackEvent);
        btn_home.onClick.AddListener (mClickHomeEvent);

        RequestListData(nextPageIndex);

        // The last id is cached only when it is non-empty, so an empty value never replaces one
        // stored earlier.
        if(!string.IsNullOrEmpty(MireDex.userInfo.getLast_kid())){
            RalraRix.StorageCacheData("KEY_NEWS_LAST_KID", MireDex.userInfo.getLast_kid());
        }
        //假数据
        mData = new JsonData();
        for (int i = 0; i < 5; i++) {
            JsonData list = new JsonData();

            for (int j = 0; j < 5; j++) {
                JsonData data = new JsonData();
                data["title"] = "第" + i + "期第" + j + "个新闻";
                list.Add(data);
            }
            mData.Add(list);
        }
	}

    void OnDestroy() {
    }

    private void OnHeaderPullUpdate()
	{
		// Pulling the header always restarts at page 1, which makes the response handler rebuild
		// the list instead of appending to it.
		nextPageIndex = 1;
		RequestListData (1);
	}

	private void OnFooterPullUpdate()
	{
		RequestListData(nextPageIndex);
	}

    private void mClickHomeEvent() {
        RalraRix.BackToMainUi();
    }

	private void mClickBackEvent()
	{
		ViewManager.inst.HideWindow (this.gameObject);
	}

	
	

	private void RequestListData(int PageIndex)
	{
		JsonData data = new JsonData();
        // Signed-in users send their id and token. Anyone else sends empty strings for both, so
        // the request still carries both keys.
        if (MireDex.isLogin == 1) {
            data["userid"] = MireDex.userInfo.getUid();
            data["token"] = MireDex.userInfo.getToken();
        } else {
            data["userid"] = "";
            data["token"] = "";
        }
        data["now_page"] = PageIndex;
		data["page_size"] = 5;
		_request.RequestUrlByPost("/webservice/getDailyInformationList", data);
		
	}

	public void OnRequestError (string url, string status, string msg)
	{
		// Only list errors close the pull indicators, with no more pages reported. Errors from any
		// URL still go to the shared error handler.
		if ("/webservice/getDailyInformationList".Equals(url)) {
			listView.NotifyHeaderLoaded();
			listView.NotifyFooterLoaded(false);
		}
		 RalraRix.HandleError(status, msg);
	}

	public void OnRequestSuccess (string url, JsonData data)
	{
        if ("/webservice/getDailyInformationList".Equals(url)) {
            Debug.LogError("请求到的孕期小报list" + data.ToJson());
            try {
                //孕期小报 列表
                JsonData date_list = data["list"];
                // The page number comes from the server, not from what was requested, so the
                // append-or-rebuild choice follows the response.
                nextPageIndex = data.optInt("now_page");

                if (nextPageIndex == 1) {
                    mDataList.Clear();
                    mPrefabList.Clear();
                    for (int i = 0; i < date_list.Count; i++) {
                        JsonData date_itemList = date_list[i]["know_list"];
                        JsonData itemData = date_list[i];
                        Debug.LogError(date_itemList.Count + "----------------" + date_itemList.ToJson());
                        GameObject p = SelbenexUtil.Instantiate("UIPrefabs/Main/NewsItem");
                        NewsItem prefab = p.GetComponent<NewsItem>();
						// Each item's height grows by 138 for every know_list entry past the
						// first, on a base of 510. For example, three entries give 2*138+510 =
						// 786.
						prefab.mNewsRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (date_itemList.Count - 1) * 138 + 510);
                        mDataList.Add(itemData);
                        mPrefabList.Add(p);
                    }
                    listView.InitTableViewWith(mDataList, mPrefabList);
                    // After page 1 comes back, the next footer pull asks for page 2.
                    nextPageIndex++;
                } else {

                    List<object> mDataList_h = new List<object>();
                    List<GameObject> mPrefabList_h = new List<GameObject>();
                    for (int i = 0; i < date_list.Count; i++) {
                        JsonData date_itemList = date_list[i]["know_list"];
                        JsonData itemData = date_list[i];
                        if (date_itemList.Count > 0) {
                            Debug.Log(date_itemList.Count + "-23223---------------" + date_itemList.ToJson());
                        }
                        GameObject p = SelbenexUtil.Instantiate("UIPrefabs/Main/NewsItem");
                        NewsItem prefab = p.GetComponent<NewsItem>();
						prefab.mNewsRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (date_itemList.Count - 1) * 138 + 510);
                        mDataList_h.Add(itemData);
                        mPrefabList_h.Add(p);
                        // Items are appended one at a time: the temporary lists hold a single
                        // entry for this call and are cleared right after it.
                        listView.AddListDataAndUpdateTableView(mDataList_h, mPrefabList_h);
                        mDataList_h.Clear();
                        mPrefabList_h.Clear();
                    }
                    // The page number moves ahead only when this page had entries, so an empty
                    // page is asked for again on the next pull.
                    if (date_list != null && date_list.Count > 0) {
                        SelbenexUtil.Log("mPrefabList========" + mPrefabList_h.Count);

                        nextPageIndex++;
                    }
                }

                listView.NotifyHeaderLoaded();
                // The footer is told more data may exist only if this page was non-empty.
                listView.NotifyFooterLoaded((date_list.Count > 0));
            }

            catch {

            }

        }
	}

	public void OnRequestStart (string url)
	{
		// OnRequestStart and OnRequestEnd bracket each request with the shared loading overlay.
		ViewManager.inst.ShowLoading();
	}

	public void OnRequestEnd (string url)
	{
		ViewManager.inst.HideLoading();
	}
}
