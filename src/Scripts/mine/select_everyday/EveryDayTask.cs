/*
 * Loads the daily task list from /webservice/getTasks with type "1" and fills a cached list view
 * with AchieveTaskCell items. The first load runs from Start after a 0.2 second delay. Later loads
 * are triggered by "mUpdateTaskView" messages, but the first such message is ignored. Every
 * request shows a loading indicator while it runs, and the listener added in Awake is removed in
 * OnDestroy.
 */
using Selbenex;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class EveryDayTask : SelbenexView , ISelbenexHttpReciever
{
    public SelbenexCachedListView listView;
    private SelbenexHttpRequest _request;
    private GameObject ItemPrefab;

    /// <summary>
    /// This is zero until the first "mUpdateTaskView" message arrives. That message only sets it to
    /// 1, and every later message reloads the list.
    /// </summary>
    int mFirst;

    private void Awake()
    {
        _request = base.gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
        ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/PersonCenter/AchieveTaskCell");

        // Paired with RemoveListener in OnDestroy so a destroyed view does not keep receiving
        // updates.
        Messenger.AddListener("mUpdateTaskView", UpdateData);
    }

    void UpdateData()
    {
        if (mFirst==0)
        {
            mFirst = 1;
        }else
        {
            RequestListData();
        }
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("mUpdateTaskView", UpdateData);
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(RalraRix.DelayToInvokeDo(() =>
        {
            RequestListData();
        }, 0.2f));
    }

    private void RequestListData()
    {
        JsonData mRequestData = new JsonData();
        mRequestData["userid"] = MireDex.userInfo.getUid();
        mRequestData["token"] = MireDex.userInfo.getToken();
        mRequestData["type"] = "1";
        _request.RequestUrlByPost("/webservice/getTasks", mRequestData, "1");
    }

    #region request

    public void OnRequestSuccess(string url, JsonData data)
    {
        Debug.Log("每日任务返回数据-----" + data.ToJson());
        if (url.Equals("/webservice/getTasks"))
        {
            JsonData json = data["list"];
            List<object> mData = new List<object>();
            // Each element of "list" is copied into a plain object list for InitWith. An empty
            // list gives an empty view.
            for (int i = 0; i < json.Count; i++)
            {
                mData.Add(json[i]);
            }
            listView.InitWith(mData, ItemPrefab, false);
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

    #endregion

}
