/*
 * A Unity view that shows a paged list of daily information entries fetched by HTTP POST, with
 * pull-to-refresh at the top and load-more at the bottom. Start creates the request component with
 * this view as its receiver, attaches the header and footer, and asks for the first page.
 * OnRequestSuccess builds one NewsItem prefab per entry. A page-1 response replaces the table
 * contents, while any later page is appended. nextPageIndex is taken from the server's now_page
 * and then advanced, so header pulls reset it and footer pulls continue from it.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;
using Selbenex;
using System;
public class LdNewsInformationActivity : SelbenexView, ISelbenexHttpReciever
{
    /// 请求的数据链表
    private List<object> mDataList = new List<object>();
    /// 请求的数据链表
    private List<GameObject> mPrefabList = new List<GameObject>();

    /// 静态数据
    private JsonData mData;
    /// <summary>
    /// Created in Start; RequestListData depends on it, so no request can be sent before Start has
    /// run.
    /// </summary>
    private SelbenexHttpRequest _request;
    /// <summary>
    /// The next page to request, e.g. a response with now_page 2 and some items leaves it at 3.
    /// </summary>
    private int nextPageIndex = 1;
    public SelbenexCachedTableView listView;
    public Button btn_back;

    //新闻item
    private GameObject ItemPrefab;

    private int isFirstShow = 0;

    // Use this for initialization
    void Start () {
        // The component must exist and have its receiver set before RequestListData on the next
        // lines, or the callbacks would not reach this view.
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);

        listView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
        listView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);

        btn_back.onClick.AddListener(mClickBackEvent);
        RequestListData(nextPageIndex);

        // The last kid is cached only when it is non-empty, so an empty value never overwrites a
        // stored one.
        if (!string.IsNullOrEmpty(MireDex.userInfo.getLast_kid()))
        {
            RalraRix.StorageCacheData("KEY_NEWS_LAST_KID", MireDex.userInfo.getLast_kid());
        }

        // Builds five arrays of five entries each, titled by their outer and inner index.
        mData = new JsonData();
        for (int i = 0; i < 5; i++)
        {
            JsonData newsItemData = new JsonData();

            for (int j = 0; j < 5; j++)
            {

                JsonData mDataItem = new JsonData();
                mDataItem["title"]="第" + i + "期第" + j + "个新闻";
                newsItemData.Add(mDataItem);
            }
            mData.Add(newsItemData);
        }
    }
    
    /// <summary>
    /// Destroy
    /// </summary>
    void OnDestroy()
    {
    }

    /// <summary>
    /// Downs the pull updata.
    /// </summary>
    private void OnHeaderPullUpdate()
    {
        // Resetting here keeps later footer pulls continuing from page 2 after a refresh.
        nextPageIndex = 1;
        RequestListData(1);
    }

    /// <summary>
    /// Ups the pull updata.
    /// </summary>
    private void OnFooterPullUpdate()
    {
        RequestListData(nextPageIndex);
    }


    /// <summary>
    /// Clicks the back event.
    /// </summary>
    private void mClickBackEvent()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom, null, true, true);
    }

    private void RequestListData(int PageIndex)
    {
        JsonData data = new JsonData();
        // Logged-out requests still send both keys, with empty strings.
        if (MireDex.isLogin == 1)
        {
            data["userid"] = MireDex.userInfo.getUid();
            data["token"] = MireDex.userInfo.getToken();
        }
        else
        {
            data["userid"] = string.Empty;
            data["token"] = string.Empty;
        }
        // Each page asks for five entries.
        data["now_page"] = PageIndex;
        data["page_size"] = 5;

        // This path must match the string compared in OnRequestSuccess, or the response is
        // ignored.
        _request.RequestUrlByPost("/webservice/getDailyInformationList", data, "1");


    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status,msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/getDailyInformationList"))
        {
            Debug.LogError("请求到的孕期小报list" + data.ToJson());
            // Any exception while reading the response, such as a missing "list" key, is
            // swallowed, and the header and footer notifications below are then skipped.
            try
            {
                JsonData infoList = data["list"];
                // The server's now_page, not the page that was requested, decides between
                // replacing and appending.
                nextPageIndex = data.optInt("now_page");

                // Page 1 clears both lists and rebuilds the whole table from the new entries.
                if (nextPageIndex == 1)
                {
                    mDataList.Clear();
                    mPrefabList.Clear(); 

                    for (int i = 0; i < infoList.Count; i++)
                    {
                        JsonData knowList = infoList[i]["know_list"];
                        JsonData mFirstData = infoList[i];

                        Debug.LogError(knowList.Count + "----------------" + knowList.ToJson());
                        GameObject mPrefabImage = SelbenexUtil.Instantiate("UIPrefabs/Main/NewsItem");

                        NewsItem mNewsItem = mPrefabImage.GetComponent<NewsItem>();

                        // Height is 520 for the first know_list entry plus 138 for each further
                        // one, e.g. 3 entries give 2*138+520 = 796.
                        mNewsItem.mNewsRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (knowList.Count-1)*138+520);

                        mDataList.Add(mFirstData);
                        mPrefabList.Add(mPrefabImage);
                    }

                    listView.InitTableViewWith(mDataList, mPrefabList);
                    nextPageIndex++;

                }
                else
                {
                   // These lists hold only the new page, so AddListDataAndUpdateTableView receives
                   // just the rows to append.
                   List< object> mDataList0 = new List<object>();
                 List<GameObject> mPrefabList0 = new List<GameObject>();

                    for (int i = 0; i < infoList.Count; i++)
                    {
                        JsonData knowList = infoList[i]["know_list"];
                        JsonData mFirstData = infoList[i];

                        Debug.LogError(knowList.Count + "----------------" + knowList.ToJson());
                        GameObject mPrefabImage = SelbenexUtil.Instantiate("UIPrefabs/Main/NewsItem");

                        NewsItem mNewsItem = mPrefabImage.GetComponent<NewsItem>();

                        mNewsItem.mNewsRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (knowList.Count - 1) * 138 + 520);

                        mDataList0.Add(mFirstData);
                        mPrefabList0.Add(mPrefabImage);
                    }

                    // An empty page adds nothing and leaves nextPageIndex unchanged, so the next
                    // footer pull asks for that page again.
                    if (infoList != null && infoList.Count > 0)
                    {
                        SelbenexUtil.Log("mPrefabList========" + mPrefabList0.Count);
                        listView.AddListDataAndUpdateTableView(mDataList0, mPrefabList0);
                        nextPageIndex++; 
                    }
           
                }
                listView.NotifyHeaderLoaded();
                // The footer is told whether this response contained any entries.
                listView.NotifyFooterLoaded(infoList.Count > 0);


            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// 提示Loading
    /// </summary>
    /// <param name="url">URL.</param>
    public void OnRequestStart(string url)
    {
        // Paired with OnRequestEnd, which hides the same loading indicator.
        ViewManager.inst.ShowLoading();
    }

    /// <summary>
    /// 关闭Loading
    /// </summary>
    /// <param name="url">URL.</param>
    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }


   

   

  
}
