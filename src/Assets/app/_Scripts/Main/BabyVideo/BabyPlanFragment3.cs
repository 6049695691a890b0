/*
 * Shows a paged list of video entries, 15 per page, fetched by POST from /webservice/getVideoList
 * into a cached list view with pull-down and pull-up loaders. Awake finds the list view, loads the
 * cell prefab, subscribes to a broadcast and creates the HTTP request component; Start adds the
 * header and footer loaders and asks for page 1. Pull-down and the broadcast reset paging and
 * reload page 1, while pull-up asks for nextPageIndex. Replies reach HandlData through
 * OnRequestSuccess; it replaces the list on page 1 and appends on any other page, then advances
 * nextPageIndex from the page number the server echoes. The request start and end callbacks show
 * and hide the shared loading indicator.
 */
using UnityEngine;
using Selbenex;
using LitJson;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BabyPlanFragment3 : SelbenexView,ISelbenexHttpReciever
{
    private SelbenexHttpRequest request;
    SelbenexCachedListView mListView;
    GameObject mPrefab;
    List<object> mDataList = new List<object>();

    /// <summary>
    /// Starts at 1; after each reply it becomes the server's now_page plus one, so the footer asks
    /// for the following page.
    /// </summary>
    private int nextPageIndex = 1;

    void Awake()
    {
        mListView = GetComponentInChildren<SelbenexCachedListView>();
        mPrefab = SelbenexUtil.GetPrefab("UIPrefabs/Main/BabyVideo/BabyVideoCell");
        // OnDestroy removes this with the same message name and delegate, so the two must change
        // together.
        Messenger.AddListener("BC_REPLY_DOCTOR_BY_GROUP_SUCCESS", replyDoctorByGroupSuccess);
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        // Makes the interface callbacks below receive this request's results.
        request.SetReciever(this);
    }
    void OnDestroy()
    {
        Messenger.RemoveListener("BC_REPLY_DOCTOR_BY_GROUP_SUCCESS", replyDoctorByGroupSuccess);
    }
    // Use this for initialization
    void Start()
    {
        mListView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
        mListView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
        requestConsulationList(1);
    }
    //下拉刷新
    void OnHeaderPullUpdate()
    {
        // HandlData overwrites this from the reply, but resetting here means a footer pull made
        // before that reply arrives asks for page 1, not a later page.
        nextPageIndex = 1;
        requestConsulationList(1);
    }
    void OnFooterPullUpdate()
    {
        requestConsulationList(nextPageIndex);
    }

    //提出成功
    void replyDoctorByGroupSuccess()
    {
        OnHeaderPullUpdate();
    }

    void requestConsulationList(int PageIndex)
    {
        JsonData data = new JsonData();
        data["token"] = MireDex.userInfo.getToken();
        data["userid"] = MireDex.userInfo.getUid();
        data["now_page"] = PageIndex;
        data["page_size"] = 15;
        data["type"] = "1";
        data["pre_type"] = "3";
        request.RequestUrlByPost("/webservice/getVideoList", data, "1");
    }
    void HandlData(JsonData data)
    {
        JsonData resultArray = data["list"];
        // Example: a reply with now_page 2 takes the else branch below and appends its rows, and
        // nextPageIndex ends at 3.
        nextPageIndex = data.optInt("now_page");
        SelbenexUtil.Log("asdfa======nextPageIndex=" + nextPageIndex);
        // Page 1 clears the stored rows and rebuilds the view from scratch, so a refresh never
        // keeps stale rows.
        if (nextPageIndex == 1)
        {
            mDataList.Clear();
            for (int i = 0; i < resultArray.Count; i++)
            {
                JsonData _data = resultArray[i];
                mDataList.Add(_data);
            }
            mListView.InitWith(mDataList, mPrefab, false);
        }
        else
        {
            List<object> newDataList = new List<object>();
            for (int i = 0; i < resultArray.Count; i++)
            {
                JsonData _data = resultArray[i];
                newDataList.Add(_data);
            }
            mListView.AddListDataAndUpdateView(newDataList);
        }
        nextPageIndex++;
        mListView.NotifyHeaderLoaded();
        // Passes false when the page came back empty and true otherwise.
        mListView.NotifyFooterLoaded(resultArray.Count > 0);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        // Replies for any other URL are ignored.
        if ("/webservice/getVideoList".Equals(url))
        {
            SelbenexUtil.Log("获取宝贝计划数据列表3完成 === " + data.ToJson());
            HandlData(data);
        }
    }

    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }

    public void OnRequestError(string url, string status, string msg)
    {

        // Paging state is left untouched on error, so the next footer pull repeats the same page.
        RalraRix.HandleError(status, msg);
    }
}
