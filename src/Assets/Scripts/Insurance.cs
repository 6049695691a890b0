/*
 * Insurance home screen. It holds the member's policy record, loads a paged knowledge list into a
 * cached list view, and routes its buttons to the policy, claim, consultation chat and an external
 * page. OnViewShown either takes a passed policy record or requests one from getMemberInsurance,
 * and on its first call it loads page 1 of the list for code K60. Pull-to-refresh resets to page 1
 * and pull-up asks for the next page; OnRequestSuccess uses nextPageIndex to decide whether the
 * rows replace the list or are appended to it.
 */
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Insurance : SelbenexView, ISelbenexHttpReciever
{
    public Button CloseBtn;
    string QuarelioUrl = "https://claims.example/app/";
    SelbenexHttpRequest _request;
    public Button OpenUrlBtn;
    public Button LipeiBtn;
    public Button MyInsurance;
    public Button btn_tw_or_more_register;
    /// <summary>
    /// Last requested page; when it is 1, the next list reply replaces the rows instead of
    /// appending them.
    /// </summary>
    int nextPageIndex = 1;
    public SelbenexCachedListView listView;
    GameObject ItemPrefab;
    Dictionary<string, string> dicData;

    /// <summary>
    /// 0 until the first OnViewShown and 1 afterwards, so the initial list request happens only
    /// once for this view instance.
    /// </summary>
    int isFirstShow;

    public GameObject MaskPanel;
    /// <summary>
    /// Policy record; null means the member has none yet, which ClickLipei and ClickMyInsurance
    /// both check.
    /// </summary>
    LitJson.JsonData mData;

    public RawImage Banner;
    SelbenexImageDownloader mDownloader;
    void Awake()
    {
        ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/Healthy/HealthyNormalListItem");
        mDownloader = Banner.gameObject.AddComponent<SelbenexImageDownloader>();
    }

    void Start()
    {
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
        CloseBtn.onClick.AddListener(CloseMe);
        OpenUrlBtn.onClick.AddListener(OpenQuarelioUrl);
        MyInsurance.onClick.AddListener(ClickMyInsurance);
        LipeiBtn.onClick.AddListener(ClickLipei);
        btn_tw_or_more_register.onClick.AddListener(mClickRegistenrConsulationEvent);

        listView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
        listView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);

        mDownloader.Download("insuranceBanner.jpg", 2);
    }

    public override void OnViewShown(System.Object data, System.Object result)
    {
        //如果返回来的data是null 给按钮置灰 否则 给按钮置白
        if (data != null)
        {
            // A passed record enables MyInsurance at once; without one the button stays disabled
            // until getMemberInsurance replies.
            mData = (LitJson.JsonData)data;
            MyInsurance.interactable = true;
        }
        else
        {
            MyInsurance.interactable = false;
            //发送获取个人保险信息的请求
            RequstInsurance();
        }

        if (isFirstShow == 0)
        {
            isFirstShow = 1;
            Dictionary<string, string> dicData = new Dictionary<string, string>();
            dicData.Add("title", "疾病介绍");
            dicData.Add("code", "K60");
            this.dicData = dicData;
            RequestListData(1);
        }

        // Any non-null result hides MaskPanel if it is showing.
        if (result != null)
        {
            Debug.Log("返回了一个信息,关闭MaskPanel");
            if (MaskPanel.activeSelf)
            {
                MaskPanel.SetActive(false);
            }
        }

    }

    void mClickRegistenrConsulationEvent()
    {
        //判断用户是否登录;
        if (RalraRix.JudgeLogin(true))
        {
            SelbenexUtil.Log("点击了保健咨询聊天");
            SelbenexNativeManager.inst.StartCustomerServiceChat("YOUR_CUSTOMER_SERVICE_ID", "示例保险咨询", RalraRix.getUserNameByCustomerService());
        }
    }
    void ClickLipei()
    {
        if (mData == null)
        {
            ViewManager.inst.ShowToast("请先填写保单信息");
        }
        else
        {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Insurance/ClaimView"), mData);
        }
    }

    void OnHeaderPullUpdate()
    {
        // Refresh resets nextPageIndex before the request so that the reply replaces the list.
        nextPageIndex = 1;
        RequestListData(1);
    }
    void OnFooterPullUpdate()
    {
        // The page number advances before the request, so the reply is appended; for example,
        // three pull-ups after a refresh request now_page 4.
        nextPageIndex++;
        RequestListData(nextPageIndex);
    }

    void RequestListData(int PageIndex)
    {
        JsonData data = new JsonData();
        // Logged-out users still send userid and token, but as empty strings.
        if (MireDex.isLogin == 1)
        {
            data["userid"] = (JsonData)MireDex.userInfo.getUid();
            data["token"] = (JsonData)MireDex.userInfo.getToken();
        }
        else
        {
            data["userid"] = (JsonData)string.Empty;
            data["token"] = (JsonData)string.Empty;
        }

        data["type_code"] = (JsonData)dicData["code"];
        data["keyword"] = (JsonData)string.Empty;
        data["now_page"] = (JsonData)PageIndex;
        data["page_size"] = (JsonData)20;
        _request.RequestUrlByPost("/webservice/getKnowledgeList", data, "1");
    }

    void RequstInsurance()
    {
        JsonData data = new JsonData();
        data["userid"] = (JsonData)MireDex.userInfo.getUid();
        data["token"] = (JsonData)MireDex.userInfo.getToken();
        _request.RequestUrlByPost("/webservice/getMemberInsurance", data, "1");
    }

    void CloseMe()
    {
        ViewManager.inst.HideWindow(gameObject);
    }

    public void OnRequestError(string url, string status, string msg)
    {
        // Ends both pull indicators; the footer gets false, the same flag an empty successful page
        // produces.
        RalraRix.HandleError(status, msg);
        listView.NotifyHeaderLoaded();
        listView.NotifyFooterLoaded(false);
    }

    public void OnRequestSuccess(string url, LitJson.JsonData data)
    {
        if (url.Equals("/webservice/getKnowledgeList"))
        {
            Debug.Log("请求到的获取知识库list" + data.ToJson());
            JsonData list = data["list"];
            List<object> newList = new List<object>();
            for (int i = 0; i < list.Count; i++)
            {
                JsonData Item = list[i];
                // Each row gets the first three characters of the list code (K60 stays K60), the
                // list title, and its index within this page, so indices restart at 0 on every
                // appended page.
                string type_code = dicData["code"].ToString().Substring(0, 3);
                Item["code"] = type_code;
                Item["SubTitle"] = dicData["title"];
                Item["InDex"] = i;
                newList.Add(Item);
            }


            if (nextPageIndex == 1)
            {
                Debug.Log("进入初始化Cell");
                listView.InitWith(newList, ItemPrefab);
            }
            else
            {
                Debug.Log("进入添加Cell");
                listView.AddListDataAndUpdateView(newList);
            }
            listView.NotifyHeaderLoaded();
            // The footer flag is false only when this page returned no rows.
            listView.NotifyFooterLoaded(newList.Count > 0);


        }
        else if (url.Equals("/webservice/getMemberInsurance"))
        {
            MyInsurance.interactable = true;
            // A null reply shows MaskPanel; otherwise the reply's insurance field becomes mData
            // for the claim and policy buttons.
            if (data == null)
            {
                MaskPanel.SetActive(true);
            }
            else
            {
                mData = data["insurance"];
                Debug.Log("请求到的个人保险信息为~~~~~~" + data.ToJson());
            }
        }
    }


    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }

    void OpenQuarelioUrl()
    {
        Application.OpenURL(QuarelioUrl);
    }

    void ClickMyInsurance()
    {
        // With no record the agreement window opens; with one, the policy view opens with that
        // record.
        if (mData == null)
        {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Insurance/Agreement"));
        }
        else
        {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Insurance/Mysurance"), mData);
        }

    }
}
