/*
 * Lists up to 50 fashion-mom entries from page 1 as tiles under mContentTransform. Start sends the
 * request, and the success handler recycles any existing children before adding one
 * FashionMomViewImage per entry. Every request shows the loading indicator until OnRequestEnd
 * hides it.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class FashionMomView : SelbenexView, ISelbenexHttpReciever
{
    public RectTransform mContentTransform;
    private SelbenexHttpRequest _request;

    private void Awake()
    {
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
    }

    private void Start()
    {
        RequestListData();
    }

    private void RequestListData()
    {
        JsonData mJson = new JsonData();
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
        mJson["now_page"] = 1;
        mJson["page_size"] = 50;
        _request.RequestUrlByPost("/webservice/getFashionMomList", mJson);
    }

    public void OnRequestSuccess(string url, LitJson.JsonData mData)
    {
        if (url.Equals("/webservice/getFashionMomList"))
        {
            Debug.LogError("mData[\"list\"] " + mData["list"].ToJson());
            // Clears earlier tiles first, so a repeated response replaces the list instead of
            // duplicating it.
            SelbenexUtil.RecycleChildrenFrom(mContentTransform);
            JsonData mJsonData = mData["list"];
            for (int i = 0; i < mJsonData.Count; i++)
            {
                GameObject mPrefab = SelbenexUtil.Instantiate("UIPrefabs/Healthy/SocialEntertainment/FashionMomViewImage");
                FashionMomViewImage mFashionMomViewImage = mPrefab.GetComponent<FashionMomViewImage>();
                // mData is assigned right after Instantiate, before the tile's Start runs, and
                // Start reads mData to choose the image.
                mFashionMomViewImage.mData = mJsonData[i];
                SelbenexUtil.AttachToParent(mContentTransform, mPrefab);
            }
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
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
