/*
 * Shows a paged list of articles for one category, whose title and code arrive as a dictionary the
 * first time the view is shown. Page 1 is requested then and again on each header pull, and each
 * footer pull asks for the next page. Results come back through the receiver callbacks.
 * nextPageIndex decides there whether the list is rebuilt or extended. The search button opens a
 * separate search window for the same category.
 */
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class FashionPregnantHealthyArticleList : SelbenexView, ISelbenexHttpReciever
{
	public Button backHealthyBtn;//返回按钮
	public Button mSearchBut;//搜索按钮
    public Text headTitle;//标题

    public SelbenexCachedListView listView;
    private GameObject ItemPrefab;
    private Dictionary<string, string> dicData;
    private SelbenexHttpRequest _request;

    void Awake()
    {
        // The request component lives on this same object, and registering this view as its
        // receiver routes every result and error back to the callbacks below.
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
        mSearchBut.onClick.AddListener(OnClickSearchBut);
        backHealthyBtn.onClick.AddListener(backToHealthyPanel);
        ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/Healthy/SocialEntertainment/FashionPregnantCell");
    }

    void Start()
    {
        listView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
        listView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
    }

    /// <summary>
    /// Stays 0 until the first show, so showing the view again later neither reloads the list nor
    /// replaces dicData.
    /// </summary>
    private int isFirstShow = 0;
    /// <summary>
    /// The page most recently asked for; while it is 1 the next successful response replaces the
    /// list instead of appending to it.
    /// </summary>
    private int nextPageIndex=1;

    public override void OnViewShown(object data, object result)
    {
        if (isFirstShow == 0)
        {
            isFirstShow = 1;
            dicData = data as Dictionary<string, string>;
            // The incoming dictionary must carry both "title" and "code", since later requests
            // read "code" from it.
            headTitle.text = dicData["title"];
            RequestListData(1);
        }
    }

    private void RequestListData(int PageIndex)
    {
        JsonData SendData = new JsonData();
        // Guests still send the userid and token fields, but empty.
        if (MireDex.isLogin == 1)
        {
            SendData["userid"] = MireDex.userInfo.getUid();
            SendData["token"] = MireDex.userInfo.getToken();
        }
        else
        {
            SendData["userid"] = string.Empty;
            SendData["token"] = string.Empty;
        }
        SendData["type_code"] = dicData["code"];
        SendData["keyword"] = string.Empty;
        // Pages are counted from 1, twenty items each.
        SendData["now_page"] = PageIndex;
        SendData["page_size"] = 20;
        _request.RequestUrlByPost("/webservice/getKnowledgeList",SendData, "1");
    }

    private void OnHeaderPullUpdate()
    {
        nextPageIndex = 1;
        RequestListData(1);
    }

    private void OnFooterPullUpdate()
    {
        // The counter moves before the request, so pulls after the first page ask for page 2, then
        // 3, and so on.
        nextPageIndex++;
        RequestListData(nextPageIndex);
    }

    /// <summary>
    /// 回到健康页面
    /// </summary>
    private void backToHealthyPanel() 
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToRight, SelbenexTweenCurves.TweenMethod.Linear, true);
    }

    /// <summary>
    /// 点击搜索页面
    /// </summary>
    private void OnClickSearchBut()
    {
        JsonData SendData = new JsonData();
        if (MireDex.isLogin == 1)
        {
            SendData["userid"] = MireDex.userInfo.getUid();
            SendData["token"] = MireDex.userInfo.getToken();
        }
        else
        {
            SendData["userid"] = string.Empty;
            SendData["token"] = string.Empty;
        }
        SendData["type_code"] = dicData["code"];
        SendData["title"] = dicData["title"];
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/SocialSearch"), SendData, Transition.PushInFromBottom);
    }

    /// <summary>
    /// 返回数据成功
    /// </summary>
    /// <param name="url"></param>
    /// <param name="data"></param>
    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/getKnowledgeList"))
        {
            Debug.LogError("请求到的获取知识库list"+ data.ToJson());
            JsonData datas = data["list"];
            List<object> list = new List<object>();
            for (int i = 0; i < datas.Count; i++)
            {
                JsonData data2 = datas[i];
                // Each item is tagged with only the first three characters of the category code,
                // for example "K5001" becomes "K50". InDex counts from 0 within this page only.
                string code = dicData["code"].ToString().Substring(0, 3);
                data2["code"] = code;
                data2["SubTitle"] = dicData["title"];
                data2["InDex"] = i;
                list.Add(data2);
            }
             if (nextPageIndex == 1)
            {
                // Page 1 rebuilds the list from the item prefab loaded in Awake.
                listView.InitWith(list, ItemPrefab);
            }
            else
            {
                listView.AddListDataAndUpdateView(list);
            }
            listView.NotifyHeaderLoaded();
            // An empty page passes false, which ends the footer's loading state without more
            // items.
            listView.NotifyFooterLoaded(list.Count > 0);
        }
    }

    /// <summary>
    /// 失败
    /// </summary>
    /// <param name="url"></param>
    /// <param name="status"></param>
    /// <param name="msg"></param>
    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
        // Both pull indicators are released on failure as well, so a failed pull does not leave
        // them spinning.
        listView.NotifyHeaderLoaded();
        listView.NotifyFooterLoaded(false);
    }

    /// <summary>
    /// 开始
    /// </summary>
    /// <param name="url"></param>
    public void OnRequestStart(string url)
    {
        // The loading overlay shown here is hidden again in OnRequestEnd.
        ViewManager.inst.ShowLoading();
    }

    /// <summary>
    /// 结束
    /// </summary>
    /// <param name="url"></param>
    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }
}
