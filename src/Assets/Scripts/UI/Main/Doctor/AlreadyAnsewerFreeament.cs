/*
 * Backs the already-answered-questions view. Awake finds the child cached list view, loads the
 * doctor cell prefab, and attaches an HTTP request component that reports back to this view. Both
 * request methods post the current user's id and token to a webservice path through that
 * component. The receiver callbacks show the loading overlay when a request starts, hide it when
 * it ends, and pass any error status and message to RalraRix.HandleError.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

/// <summary>
/// 已答复问题
/// </summary>
public class AlreadyAnsewerFreeament : SelbenexView, ISelbenexHttpReciever
{

    SelbenexHttpRequest request;
    SelbenexCachedListView mListView;

    GameObject FriendPrefab;
    List<System.Object> mDataList = new List<System.Object>();
    private string mClipboardManagerId;
    private string mMyDoctorCode;

    void Awake()
    {
        mListView = GetComponentInChildren<SelbenexCachedListView>();
        FriendPrefab = SelbenexUtil.GetPrefab("UIPrefabs/Main/Doctor/MyDoctorCell");

        // The request component has to exist and have this receiver set before either request
        // method can post, which is why it is created here in Awake.
        request = this.gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);

    }
    private void OnDestroy()
    {

    }


    void Start()
    {

    }

    private void RequestFriendList()
    {
        JsonData logDat = new JsonData();
        logDat["userid"] = MireDex.userInfo.getUid();
        logDat["token"] = MireDex.userInfo.getToken();
        request.RequestUrlByPost("/webservice/getMyDoctorList", logDat, "1");
    }

    private void RequestMyDoctorCode()
    {
        JsonData logDat = new JsonData();
        logDat["userid"] = MireDex.userInfo.getUid();
        logDat["token"] = MireDex.userInfo.getToken();
        request.RequestUrlByPost("/webservice/addDoctorInviteCode", logDat, "1");
    }

    public void OnRequestSuccess(string url, JsonData data)
    {

    }

    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

}
