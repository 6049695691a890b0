/*
 * Shows a paged list of prenatal-education items from "/webservice/getFetalRecordList". On its
 * first display the view reads a JSON argument. If that argument has "key_word", it sends a
 * keyword search; otherwise it picks the header title from "type_code" and requests page 1 of that
 * type. Replies come back through the ISelbenexHttpReciever methods on this same object.
 * nextPageIndex, set by the pull handlers before each request, decides whether a reply replaces
 * the list or is added to it.
 */
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class TaiJiaoYinYue : SelbenexView, ISelbenexHttpReciever
{
    public Text headTitle;
    public SelbenexCachedListView listView;
    private GameObject ItemPrefab;
    private SelbenexHttpRequest _request;

    /// <summary>
    /// Stays 0 until the first OnViewShown and is then set to 1, so later displays of the view send
    /// no request and keep the loaded list.
    /// </summary>
    private int isFirstShow = 0;//只要开始第一次请求数据之后 就不在请求了

    /// <summary>
    /// Starts as "1" until OnViewShown stores the caller's type_code here; every request sends it
    /// as type_code.
    /// </summary>
    private string type = "1";//当前的导航类型
    /// <summary>
    /// Shared with OnRequestSuccess: 1 makes a reply rebuild the list, and any higher value adds
    /// the reply to the end.
    /// </summary>
    private int nextPageIndex = 1;

    void Awake()
    {
        // The request component sits on this GameObject and reports back to this view through the
        // receiver callbacks below.
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
        ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/HospitalTools/Pregnancy/TaiJiaoMusicCell");
    }

    // Use this for initialization
    void Start()
    {
    }

    public override void OnViewShown(object data, object result)
    {
        
        if (isFirstShow == 0)//只有第一次打开这个界面时才去请求网络
        {
            isFirstShow = 1;
            // data must be a LitJson JsonData, or the cast throws.
            JsonData json = (JsonData) data;
            // A key_word key marks a search: the title is fixed and the keyword is passed on to
            // the request.
            if (json.Keys.Contains("key_word"))
            {
                headTitle.text = "胎教音乐";
                type = json.optString("type_code");

                RequestListData(1, true, json.optString("key_word"));

            }
            else
            {
                
                // Any other code leaves headTitle showing whatever text it already had.
                if (json.optString("type_code").Equals("T0101"))
                {
                    headTitle.text = "胎教音乐";
                }
                else if (json.optString("type_code").Equals("T0102"))
                {
                    headTitle.text = "胎教故事";
                    

                }
                else if (json.optString("type_code").Equals("T0202"))
                {
                    headTitle.text = "早教故事";

                }
                
                type = json.optString("type_code");//判断导航的类型
             
                RequestListData(1,false);//不管在那个界面，都需要去重新请求数据
            }
        }
    }

    private void RequestListData(int PageIndex,bool isMainactivity  = false,string key_word = null)
    {
        JsonData request = new JsonData();

        // Logged-out users send an empty userid and token instead of skipping the request.
        if (MireDex.isLogin == 1)
        {
            request["userid"] = MireDex.userInfo.getUid();
            request["token"] = MireDex.userInfo.getToken();
        }
        else
        {
            request["userid"] = string.Empty;
            request["token"] = string.Empty;
        }
		
        request["type_code"] = type;//表示类型code
        request["now_page"] = PageIndex;
        request["page_size"] = 10;


        // The keyword is added only when isMainactivity is true, so the pull handlers, which pass
        // neither argument, send no keyword.
        if (isMainactivity)//表示现在是从首页进来的，需要搜索
        {
            request["keyword"] = key_word;//表示关键字
        }
	    SelbenexUtil.Log("key_word ===== " + key_word);
        _request.RequestUrlByPost ("/webservice/getFetalRecordList", request);	
    }

    private void OnHeaderPullUpdate()
    {
        // Reset before requesting so OnRequestSuccess rebuilds the list instead of adding to it.
        nextPageIndex = 1;
        RequestListData(1);
    }

    private void OnFooterPullUpdate()
    {
        // Incremented before the request so the reply is added to the list; for example, after
        // page 1 a pull asks for page 2.
        ++nextPageIndex;
        RequestListData(nextPageIndex);
    }


    #region ISelbenexHttpReciever implementation

    public void OnRequestSuccess(string url, JsonData data)
    {
        // Replies for any other URL are ignored.
        if (url.Equals("/webservice/getFetalRecordList"))
        {
            Debug.LogError("请求到的胎教音乐list" + data.ToJson());
            
            JsonData Jdata = data["list"];

            // The JsonData array is copied element by element into a List<object>, the form the
            // list view methods take.
            List<object> listData = new List<object>();

            for (int i = 0; i < Jdata.Count; ++i)
            {
                listData.Add(Jdata[i]);
            }

            if (nextPageIndex == 1)
            {
                listView.InitWith(listData, ItemPrefab);
            }
            else
            {
                listView.AddListDataAndUpdateView(listData);
            }

            listView.NotifyHeaderLoaded();
            // Both pull indicators are released after each reply, and the footer gets false when
            // the page came back empty.
            listView.NotifyFooterLoaded(listData.Count > 0);
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
       RalraRix.HandleError(status, msg);
        // On failure the indicators are still released, and the footer is given false.
        listView.NotifyHeaderLoaded();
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

    #endregion
}
