/*
 * Renders one saved-collection entry in a cached list view and lets the user open it or remove it.
 * UpdateViewWithData stores the row's JsonData, and both button handlers read it later. The remove
 * button posts a request through the HTTP component created in Awake. Only when that request
 * succeeds does the cell ask its parent list view to drop that same data object and refresh.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Selbenex;
using LitJson;
using System;

public class NewCollectionCell : SelbenexCachedListViewItem, ISelbenexHttpReciever
{
    public Text title;
    public Button clickBtn;
    public Button mCollectionBut;

    private JsonData mData;
    private SelbenexHttpRequest mRequest;

    private void Awake()
    {
        // Created in Awake, so the request component and its receiver exist before Start wires the
        // buttons that use it.
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
    }

    private void Start()
    {
        clickBtn.onClick.AddListener(showDetail);
        mCollectionBut.onClick.AddListener(OnClickCollectionBut);
    }

    public override void UpdateViewWithData(object data, int index)
    {
        // Keeps the row object by reference; the success handler later passes this same reference
        // back to the list view.
        mData = data as JsonData;

        title.text = mData.optString("title");
    }

    private void OnClickCollectionBut()
    {
        RequestRemoveCollection();
    }

    private void showDetail()
    {
        // A show_type of "4" opens a native view keyed by the item id, and any exception from that
        // call is swallowed. Every other type opens the item's url in a web view titled with the
        // item's title.
        if (mData.optString("show_type").Equals("4"))
        {
            try
            {
                SelbenexNativeManager.inst.PushToFashionMomView(mData.optString("id"));
            }
            catch
            {
            }
        }
        else
        {
            SelbenexNativeManager.inst.StartWebViewFromMobile(mData.optString("url"), mData.optString("title"), "0");
        }
    }

    private void RequestRemoveCollection()
    {
        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        data["kid"] = mData.optString("id");
        mRequest.RequestUrlByPost("/webservice/removeCollection", data, "1");
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/removeCollection"))
        {
            // Walks from this cell up to its parent list view and removes the stored row data, so
            // the row disappears only after the server reports success.
            gameObject.GetComponent<SelbenexCachedListViewItem>().ViewParent.GetComponent<SelbenexCachedListView>().RemoveDataAndUpdateView(mData);
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {

    }
}
