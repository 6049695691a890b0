/*
 * Shows the signed-in user's achievements in a cached list. Awake attaches an HTTP request
 * component with this view as its receiver and loads the cell prefab. Start then posts the user id
 * and token if the login check passes. On success for that URL the returned "list" array is copied
 * into a plain object list and handed to the list view with the cell prefab. Request start and end
 * show and hide the loading indicator, and errors go to the shared handler.
 */
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;

public class MyAchieve : Selbenex.SelbenexView, Selbenex.ISelbenexHttpReciever
{
    public Selbenex.SelbenexCachedListView listView;
    private GameObject ItemPrefab;
    private Selbenex.SelbenexHttpRequest _request;


    void Awake() {
        _request = base.gameObject.AddComponent<Selbenex.SelbenexHttpRequest>();
        _request.SetReciever(this);

        ItemPrefab = Selbenex.SelbenexUtil.GetPrefab("UIPrefabs/PersonCenter/MyAchieveCell");
    }

    // Use this for initialization
    void Start() {
        RequestListData();
    }

    void RequestListData() {
        // When this check fails no request is sent and the list view is never filled.
        if (RalraRix.JudgeLogin(false)) {
            var data = new JsonData();
            data["userid"] = MireDex.userInfo.getUid();
            data["token"] = MireDex.userInfo.getToken();
            _request.RequestUrlByPost("/webservice/getAchievements", data, "1");
        }
    }

    #region ISelbenexHttpReceiver
    public void OnRequestSuccess(string url, JsonData data) {
        Debug.LogError("我的成就---"+data.ToJson());
        if (url.Equals("/webservice/getAchievements")) {
            var lists = data["list"];
            List<object> listAll = new List<object>();
            for (int i = 0; i < lists.Count; i++) {
                listAll.Add(lists[i]);
            }

            listView.InitWith(listAll, ItemPrefab, false);
        }
    }

    public void OnRequestError(string url, string status, string msg) {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url) {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url) {
        ViewManager.inst.HideLoading();
    }
    #endregion
}
