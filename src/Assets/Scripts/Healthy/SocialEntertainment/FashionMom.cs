/*
 * Shows one fashion-mom article as an image gallery and lets the user collect or uncollect it.
 * When pushType is "main", Start first fetches a single entry from the list endpoint, stores it as
 * mData and then runs showDetail; otherwise mData must already be set before Start. showDetail
 * sets up the collection button from "is_collect" and requests the detail, whose "list" fills the
 * gallery. Every response comes back through OnRequestSuccess and is routed by comparing the url
 * string, and the collection label and flag change only there, after the server succeeds.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FashionMom : SelbenexView, ISelbenexHttpReciever
{
    [HideInInspector]
    public List<object> galleryData = new List<object>();
    public SelbenexGalleryHorizontalCenter gallery;
    public GameObject GallaryView;
    private List<GameObject> view = new List<GameObject>();
    public Text mCollectionText;
    public Button mCollectionBut;
    private SelbenexHttpRequest _request;
    private GameObject prefab;
    [HideInInspector]
    public JsonData mData;
    /// <summary>
    /// Chooses between the add and remove requests on the next button click; it only changes in
    /// OnRequestSuccess.
    /// </summary>
    private bool isCollection;
    public Sprite mYSCImg;
    public Sprite mWSCImg;
    public string pushType;

    private void Awake()
    {
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);

        prefab = SelbenexUtil.GetPrefab("UIPrefabs/Healthy/SocialEntertainment/FashionImage");
    }

    private void Start()
    {
        if ("main".Equals(pushType))
        {
            RequestShiShangYunfu();
        }
        else
        {
            showDetail();
        }

    }

    private void showDetail()
    {
        if (mData == null)
        {
            return;
        }
        // The listener is added on each showDetail call; in both start modes showDetail runs once.
        mCollectionBut.onClick.AddListener(OnClickCollectionBut);
        // If "is_collect" is neither "0" nor "1", the label is left as it is and isCollection
        // keeps its false default.
        if ("0".Equals(mData.optString("is_collect")))
        {
            mCollectionText.text = "未收藏";
            isCollection = false;
        }
        else if ("1".Equals(mData.optString("is_collect")))
        {
            mCollectionText.text = "已收藏";
            isCollection = true;
        }
        RequestFashionMomDetail();
    }

    private void OnClickCollectionBut()
    {
        if (isCollection)
        {
            RequestRemoveCollection();
        }
        else
        {
            RequestAddCollection();
        }
    }

    /// <summary>
    /// Only the add request sends "type" ("4"); the remove request identifies the article by "kid"
    /// alone.
    /// </summary>
    private void RequestAddCollection()
    {
        JsonData mJson = new JsonData();
        mJson["userid"] = (JsonData)MireDex.userInfo.getUid();
        mJson["token"] = (JsonData)MireDex.userInfo.getToken();
        mJson["kid"] = (JsonData)mData.optString("id");
        mJson["type"] = (JsonData)"4";
        _request.RequestUrlByPost("/webservice/addCollection", mJson);
    }

    private void RequestRemoveCollection()
    {
        JsonData mJson = new JsonData();
        mJson["userid"] = (JsonData)MireDex.userInfo.getUid();
        mJson["token"] = (JsonData)MireDex.userInfo.getToken();
        mJson["kid"] = (JsonData)mData.optString("id");
        _request.RequestUrlByPost("/webservice/removeCollection", mJson);
    }

    private void RequestFashionMomDetail()
    {
        JsonData mJson = new JsonData();
        mJson["userid"] = (JsonData)MireDex.userInfo.getUid();
        mJson["token"] = (JsonData)MireDex.userInfo.getToken();
        mJson["id"] = (JsonData)mData.optString("id");
        _request.RequestUrlByPost("/webservice/getFashionMomDetail", mJson);
    }

    // 从首页的时尚孕妇请求数据
    private void RequestShiShangYunfu()
    {
        JsonData mJson = new JsonData();
        // Logged-out users send empty userid and token instead of omitting the fields.
        if (MireDex.isLogin == 1)
        {
            mJson["userid"] = (JsonData)MireDex.userInfo.getUid();
            mJson["token"] = (JsonData)MireDex.userInfo.getToken();
        }
        else
        {
            mJson["userid"] = (JsonData)string.Empty;
            mJson["token"] = (JsonData)string.Empty;
        }
        // Page 1 with page size 1, plus "get_one", asks for a single entry; the handler uses only
        // element 0.
        mJson["get_one"] = (JsonData)"1";
        mJson["now_page"] = 1;
        mJson["page_size"] = 1;
        _request.RequestUrlByPost("/webservice/getFashionMomList", mJson);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/addCollection"))
        {
            mCollectionText.text = "已收藏";
            isCollection = true;
        }
        else if (url.Equals("/webservice/removeCollection"))
        {
            mCollectionText.text = "未收藏";
            isCollection = false;
        }
        else if (url.Equals("/webservice/getFashionMomDetail"))
        {
            Debug.LogError("得到的详情是：" + data.ToJson());
            JsonData mJsonData = data["list"];
            // Each detail image is wrapped with its position so FashionImage.OnUpdateView can read
            // it under "data", and the same prefab is added once per item. Both lists are appended
            // to, never cleared.
            for (int i = 0; i < mJsonData.Count; i++)
            {
                JsonData mData1 = new JsonData();
                mData1["index"] = i;
                mData1["data"] = mJsonData[i];
                galleryData.Add(mData1);
                view.Add(prefab);
            }

            gallery.InitWith(galleryData, view);
        }
        else if ("/webservice/getFashionMomList".Equals(url))
        {
            Debug.LogError("main 得到的详情是：" + data.ToJson());
            JsonData mJsonData = data["list"];
            // A missing or empty list shows a toast and stops, so mData stays unset and showDetail
            // never runs.
            if (mJsonData == null || mJsonData.Count < 1)
            {
                ViewManager.inst.ShowToast("小贴士没有找到文章");
                return;
            }
            mData = mJsonData[0];
            showDetail();
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        // Errors from every endpoint go to the shared handler, with no per-url handling.
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url)
    {
        // The loading indicator is shown at the start of every request and hidden in OnRequestEnd.
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }
}
