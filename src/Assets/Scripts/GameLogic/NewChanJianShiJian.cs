/*
 * Loads the user's prenatal check list from /webservice/getPrenatalCheckList each time the view is
 * shown. It fills a cached list view with one NewChanJianShijianCell prefab per returned item.
 * Request, response and error handling all go through the SelbenexHttpRequest added in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using Selbenex;
using LitJson;
using UnityEngine.UI;

public class NewChanJianShiJian : SelbenexHttpRequestView
{
    public Button closeBtn;
    SelbenexHttpRequest mHttpRequest;
    SelbenexCachedListView mListView;
    GameObject ItemPrefab;

    void Awake()
    {
        mListView = GetComponentInChildren<SelbenexCachedListView>();
        mHttpRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mHttpRequest.SetReciever(this);
        // The cell prefab is loaded once and reused for every row the list builds.
        ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/New/SmallTool/NewChanJianShijianCell");
        closeBtn.onClick.AddListener(mClickCloseEvent);
    }

    void mClickCloseEvent()
    {
       ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom, null, true, true);
    }

    public override void OnViewShown(object data, object result)
    {
        // Runs on every show, so the list is refetched and rebuilt each time the view opens.
        RequestListData(0);
    }

    void RequestListData(int PageIndex) {
        JsonData json = new JsonData();
        json["token"] = MireDex.userInfo.getToken();
        json["userid"] = MireDex.userInfo.getUid();
        // Always requests page 1 with up to 100 entries, so any items past the first 100 are not
        // shown.
        json["now_page"] = 1;
        json["page_size"] = 100;
        mHttpRequest.RequestUrlByPost("/webservice/getPrenatalCheckList", json, "1");
    }

    public override void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/getPrenatalCheckList".Equals(url))
        {
            Debug.Log("ToChanjianshijian" + data.ToJson());
            JsonData array = data["list"];
            // Copies the JsonData array into a List<object> for InitWith; each element later
            // reaches a cell's UpdateViewWithData as JsonData.
            List<object> list = new List<object>();
            for (int i = 0; i < array.Count; i++)
            {
                list.Add(array[i]);
            }
            mListView.InitWith(list, ItemPrefab, false);
        }
    }

    public override void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }
    public override void OnRequestStart(string url)
    {
        
    }

    public override void OnRequestEnd(string url)
    {
       
    }
}
