/*
 * Shows a paged list of experts for the category passed in on first show, with pull-down refresh
 * and pull-up loading. nextPageIndex is shared state: the pull handlers set it before requesting,
 * and OnRequestSuccess reads it to replace the list on page 1 or append to it otherwise. The
 * search button opens another window with the category's code and title.
 */
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class MedicalZjListActivity : SelbenexView, ISelbenexHttpReciever
{
    public Button mSearchBut;

    public Text headTitle;

    public SelbenexCachedListView listView;

    private GameObject ItemPrefab;

    private Dictionary<string, string> dicData;

    private SelbenexHttpRequest _request;

    /// <summary>
    /// Stays 0 until the first OnViewShown; later shows keep the loaded list and ignore their data.
    /// </summary>
    private int isFirstShow;
    /// <summary>
    /// The page most recently requested; it decides whether a reply replaces or extends the list.
    /// </summary>
    private int nextPageIndex = 1;

    private void Awake()
    {
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
        mSearchBut.onClick.AddListener(OnClickSearchBut);
        // Loaded once and reused by the list view for every cell.
        ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/New/Medical/MedicalZjListCell");
    }

    private void Start()
    {
        listView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
        listView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
    }

    public override void OnViewShown(object data, object result)
    {
        if (isFirstShow == 0)
        {
            isFirstShow = 1;
            // The data must be a Dictionary<string,string> holding title, type and code; any other
            // type makes this cast null and the next line throw.
            dicData = data as Dictionary<string, string>;
            headTitle.text = dicData["title"];
            RequestListData(1);
        }
    }

    private void RequestListData(int PageIndex)
    {
        var jsonData = new JsonData();
        jsonData["userid"] = MireDex.userInfo.getUid();
        jsonData["token"] = MireDex.userInfo.getToken();
        jsonData["now_page"] = PageIndex;
        jsonData["page_size"] = 5;
        // Requests five entries per page, filtered by the category type given on first show.
        jsonData["type"] = dicData["type"];

        _request.RequestUrlByPost("/webservice/getExpertList", jsonData, "1");
    }

    private void OnHeaderPullUpdate()
    {
        nextPageIndex = 1;
        RequestListData(1);
    }

    private void OnFooterPullUpdate()
    {
        // Example: after page 1, the first pull-up requests page 2, and its reply is appended
        // rather than replacing the list.
        nextPageIndex++;
        RequestListData(nextPageIndex);
    }

    private void OnClickSearchBut()
    {
        var jsonData = new JsonData();
        // Credentials are sent only when isLogin is 1; any other value sends empty strings.
        if (MireDex.isLogin == 1)
        {
            jsonData["userid"] = MireDex.userInfo.getUid();
            jsonData["token"] = MireDex.userInfo.getToken();
        }
        else
        {
            jsonData["userid"] = string.Empty;
            jsonData["token"] = string.Empty;
        }
        jsonData["type_code"] = dicData["code"];
        jsonData["title"] = dicData["title"];

        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/SocialSearch"), jsonData,
            Transition.PushInFromBottom);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/getExpertList"))
        {
            Debug.LogError("请求到的获取知识库list" + data.ToJson());
            var list = data["list"];
            var listData = new List<object>();
            for (var i = 0; i < list.Count; i++)
            {
                var jsondata = list[i];
                // Each entry gets the list title and its index within this page, which restarts at
                // 0 on each page. It also gets a url copied from desc_url, which the cell opens on
                // click.
                jsondata["SubTitle"] = dicData["title"];
                jsondata["InDex"] = i;
                jsondata["url"] = jsondata.optString("desc_url");
                listData.Add(jsondata);
            }
            if (nextPageIndex == 1)
            {
                listView.InitWith(listData, ItemPrefab, false);
            }
            else
            {
                listView.AddListDataAndUpdateView(listData);
            }
            listView.NotifyHeaderLoaded();
            // An empty page reports to the footer that no more data was loaded.
            listView.NotifyFooterLoaded(listData.Count > 0);
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
        listView.NotifyHeaderLoaded();
        // Both pull indicators are released on failure, so the list does not stay in a loading
        // state.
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
