/*
 * Fetches up to 50 fashion-mom entries from page 1 and shows them in a horizontal centered list.
 * Awake creates the request component and loads the item prefab before Start sends the request. On
 * success, the first entry's title fills mTitleText, each entry is wrapped as {index, data} and
 * appended to the data list, and listView is built from that list with one prefab for every item.
 */
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class FashionMomTest : SelbenexView, ISelbenexHttpReciever
{
    [HideInInspector]
    public List<object> data = new List<object>();

    public Text mTitleText;
    public SelbenexHorizontalListViewCenter listView;
    public GameObject GallaryView;
    private SelbenexHttpRequest _request;

    private GameObject ItemPrefab;

    private void Awake()
    {
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);

        ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/Healthy/SocialEntertainment/FashionImageTest");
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

    public void OnRequestSuccess(string url, JsonData mData)
    {
        if (url.Equals("/webservice/getFashionMomList"))
        {
            // Uses Debug.Log, whereas the sibling views log responses through Debug.LogError.
            Debug.Log("获取时尚孕妇的数据是：" + mData.ToJson());
            JsonData mJsonData = mData["list"];

            List<GameObject> view = new List<GameObject>();

            // The title comes from element 0 only, not from each entry.
            JsonData mJsonData1 = mJsonData[0];
            mTitleText.text = mJsonData1.optString("title");

            for (int i = 0; i < mJsonData.Count; i++)
            {
                JsonData mJsonData2 = new JsonData();
                mJsonData2["index"] = i;
                mJsonData2["data"] = mJsonData[i];
                data.Add(mJsonData2);
            }

            listView.InitWith(data, ItemPrefab);
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    /// <summary>
    /// Request start and end are ignored here, so no loading indicator is shown for this view.
    /// </summary>
    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }
}
