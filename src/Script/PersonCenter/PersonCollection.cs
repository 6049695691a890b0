/*
 * Shows the user's saved collection as a paged list with pull-down refresh and pull-up loading.
 * Awake creates the HTTP request component and registers this view as its receiver. Start adds the
 * header and footer and asks for page 1 after a 0.2 second delay. Replies arrive in
 * OnRequestSuccess, where the shared nextPageIndex decides whether the list is rebuilt or
 * extended. The loading indicator is shown and hidden through the request start and end callbacks.
 */
using Selbenex;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PersonCollection : SelbenexView, ISelbenexHttpReciever
{
    //返回按钮
    public Button backHealthyBtn;
    //收藏的listview
    public SelbenexCachedListView listView;

    //item资源
    private GameObject ItemPrefab;
    //http请求
    private SelbenexHttpRequest _request;

    //这个变量标识是不是第一次进入这个界面
    int isFirstShow;

    //标记listview下一个页码应该多少
    private int nextPageIndex = 1;

    void Awake()
    {
        // SetReciever must run before any request is sent, or the success, error, start and end
        // callbacks would not reach this view.
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
        backHealthyBtn.onClick.AddListener(backToHealthyPanel);

        ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/PersonCenter/CollectionListItem");
        

    }


    void Start()
    {

        listView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
        listView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);

        StartCoroutine(RalraRix.DelayToInvokeDo(() =>
        {
            RequestListData(1);
        }, 0.2f));
    }

    public override void OnViewShown(object data, object result)
    {
    }


    /// <summary>
    /// 请求数据
    /// </summary>
    void RequestListData(int PageIndex)
    {
        JsonData obj = new JsonData();
        obj["userid"] = MireDex.userInfo.getUid();
        obj["token"] = MireDex.userInfo.getToken();
        // Pages are numbered from 1, and each page asks for at most 20 items.
        obj["now_page"] = PageIndex;
        obj["page_size"] = 20;
        
        _request.RequestUrlByPost("/webservice/getMyCollection",obj,"1");
    }

    /// <summary>
    /// 向下拉刷新
    /// </summary>
    void OnHeaderPullUpdate()
    {
        // Resetting to 1 before the request makes OnRequestSuccess treat the reply as a fresh list
        // and call InitWith instead of appending.
        nextPageIndex = 1;
        RequestListData(1);
    }

    /// <summary>
    /// 向上刷新
    /// </summary>
    void OnFooterPullUpdate()
    {
        // For example, after the first page nextPageIndex goes from 1 to 2 and that reply is
        // appended. An error does not roll the index back, so the next pull asks for the page
        // after it.
        nextPageIndex++;
        RequestListData(nextPageIndex);
    }

    //返回健康首页
    void backToHealthyPanel()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToRight);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/getMyCollection"))
        {
            Debug.LogError("请求到的获取知识库list"+data.ToJson());
            JsonData json = data["list"];

            //创建一个list
            List<object> tempListData = new List<object>();

            for (int i = 0; i < json.Count; i++)
            {
                tempListData.Add(json[i]);
            }


            // The branch follows nextPageIndex at the moment the reply arrives, not the page
            // number that was sent.
            if (nextPageIndex == 1)
            {
                listView.InitWith(tempListData, ItemPrefab, false);
            }
            else
            {
                listView.AddListDataAndUpdateView(tempListData);
            }


            listView.NotifyHeaderLoaded();
            // The footer is told more data may follow only when this page held at least one item.
            // An empty page passes false.
            listView.NotifyFooterLoaded(tempListData.Count > 0);





        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
        listView.NotifyHeaderLoaded();
        // On failure both indicators are released, and the footer gets false as it would for an
        // empty page.
        listView.NotifyFooterLoaded(false);
    }


    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }

}
