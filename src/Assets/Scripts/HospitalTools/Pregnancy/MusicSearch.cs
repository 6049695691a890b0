/*
 * Searches a media list by keyword within one type code and pages through the results. OnViewShown
 * maps the incoming code to placeholder text and stores it as type. The search button stores the
 * keyword and requests page 1. Header pulls request page 1 again and footer pulls request the next
 * page. nextPageIndex, contentStr and type are shared by these handlers. OnRequestSuccess uses
 * nextPageIndex to choose between replacing the rows and appending to them, then clears the pull
 * indicators.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Selbenex;
using UnityEngine.UI;
using LitJson;

public class MusicSearch : SelbenexHttpRequestView
{
    public Button mSearchBut;
    public Text mPlaceHolder;
    public InputField mSearchInput;
    private SelbenexCachedListView mListView;
 
    private GameObject ItemPrefab;
    private SelbenexHttpRequest mRequest;
    /// <summary>
    /// Page of the latest request; the success handler reads it to decide whether to replace or
    /// append.
    /// </summary>
    private int nextPageIndex = 1;

    /// <summary>
    /// Stays null if OnViewShown gets null or an unknown code, and is then sent as type_code.
    /// </summary>
    private string type;

    /// <summary>
    /// Keyword from the last search press; pulls reuse it, so text that was typed but not searched
    /// is not sent. It is null before the first search.
    /// </summary>
    private string contentStr;

    private void Awake()
    {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);

        mListView = GetComponentInChildren<SelbenexCachedListView>();
        ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/HospitalTools/Pregnancy/TaiJiaoMusicCell");

        mSearchBut.onClick.AddListener(mOnClickSearchBut);
    }

    private void Start()
    {
        // The header pull reloads from page 1 and the footer pull loads the next page.
        mListView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
        mListView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
    }

    public override void OnViewShown(object data, object result)
    {
        if (data != null)
        {
            // object.Equals matches only a string equal to one of these codes; any other value
            // leaves the placeholder and type unchanged.
            if (data.Equals("T0101"))
            {
                mPlaceHolder.text = "胎教音乐";
                type = "T0101";
            }
            else if (data.Equals("T0102"))
            {
                mPlaceHolder.text = "胎教故事";
                type = "T0102";
            }
            else if (data.Equals("T0202"))
            {
                mPlaceHolder.text = "早教故事";
                type = "T0202";
            }

            else if (data.Equals("T020101"))
            {
                mPlaceHolder.text = "亲子活动";
                type = "T020101";
            }
            else if (data.Equals("T020102"))
            {
                mPlaceHolder.text = "认知学习";
                type = "T020102";
            }
            else if (data.Equals("T020103"))
            {
                mPlaceHolder.text = "身体律动";
                type = "T020103";
            }
            else if (data.Equals("T020104"))
            {
                mPlaceHolder.text = "生活习惯";
                type = "T020104";
            }

        }

    }


    private void mOnClickSearchBut()
    {
        contentStr = mSearchInput.text;
        nextPageIndex = 1;
        RequestListData(1, contentStr);
    }

    private void RequestListData(int PageIndex, string content)
    {
        JsonData jd = new JsonData();
        // Users who are not logged in send empty strings for both fields.
        if (MireDex.isLogin == 1)
        {
            jd["userid"] = MireDex.userInfo.getUid();
            jd["token"] = MireDex.userInfo.getToken();
        }
        else
        {
            jd["userid"] = string.Empty;
            jd["token"] = string.Empty;
        }
        jd["keyword"] = content;
        jd["type_code"] = type;
        jd["now_page"] = PageIndex;
        // Pages hold 10 items, so the footer pulls through the results 10 at a time.
        jd["page_size"] = 10;
        mRequest.RequestUrlByPost("/webservice/getFetalRecordList", jd, "1");
    }

    private void OnHeaderPullUpdate()
    {
        nextPageIndex = 1;
        RequestListData(1, contentStr);
    }

    private void OnFooterPullUpdate()
    {
        // Incremented before the request: after page 1, the next footer pull asks for page 2 and
        // the one after that for page 3.
        nextPageIndex++;
        RequestListData(nextPageIndex, contentStr);
    }


    public override void OnRequestSuccess(string url, JsonData data)
    {

        if (url.Equals("/webservice/getFetalRecordList"))
        {

            Debug.LogError("请求到的获取知识库list" + data.ToJson());
            JsonData list = data["list"];

            List<object> objectList = new List<object>();
            for (int i = 0; i < list.Count; ++i)
            {
                objectList.Add(list[i]);
            }

            // Page 1, from a search or header pull, replaces the rows; later pages are appended.
            if (nextPageIndex == 1)
            {
                mListView.InitWith(objectList, ItemPrefab, false);

            }
            else
            {
                mListView.AddListDataAndUpdateView(objectList);
            }

            mListView.NotifyHeaderLoaded();
            // An empty page passes false to the footer notifier.
            mListView.NotifyFooterLoaded(objectList.Count > 0);



        }

    }



    public override void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
        // Both pull indicators are cleared on error, and the footer gets false.
        mListView.NotifyHeaderLoaded();
        mListView.NotifyFooterLoaded(false);
    }

    public override void OnRequestStart(string url)
    {
    }

    public override void OnRequestEnd(string url)
    {
    }
}
