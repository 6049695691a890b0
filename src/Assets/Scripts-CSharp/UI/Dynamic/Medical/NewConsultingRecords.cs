using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;

public class NewConsultingRecords : SelbenexView, ISelbenexHttpReciever
{
    private SelbenexHttpRequest request;
    private SelbenexCachedListView mListView;
    private GameObject FriendPrefab;

    private string mClipboardManagerId;

    private string mMyDoctorCode;

    private int nextPageIndex = 1;

    private void Awake()
    {
        mListView = GetComponentInChildren<SelbenexCachedListView>();
        FriendPrefab = SelbenexUtil.GetPrefab("UIPrefabs/New/Medical/NewMedicalThrough/NewConsultingRecordsCell");
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
        Messenger.AddListener("ConsultingRecordsRequestData", RequestConsulting);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("ConsultingRecordsRequestData", RequestConsulting);
    }

    private void Start()
    {
        mListView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
        mListView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
    }

    private void OnHeaderPullUpdate()
    {
        nextPageIndex = 1;
        RequestListData(1);
    }

    private void OnFooterPullUpdate()
    {
        nextPageIndex++;
        RequestListData(nextPageIndex);
    }

    private void RequestListData(int PageIndex)
    {
        var jsonData = new JsonData();
        jsonData["userid"] = MireDex.userInfo.getUid();
        jsonData["token"] = MireDex.userInfo.getToken();
        jsonData["now_page"] = PageIndex;
        jsonData["page_size"] = 20;

        request.RequestUrlByPost("/webservice/getConsultationListByMemberId", jsonData, "1");
    }

    private void RequestConsulting()
    {
        var jsonData = new JsonData();
        jsonData["userid"] = MireDex.userInfo.getUid();
        jsonData["token"] = MireDex.userInfo.getToken();
        jsonData["now_page"] = 1;
        jsonData["page_size"] = 20;

        request.RequestUrlByPost("/webservice/getConsultationListByMemberId", jsonData, "1");
    }

    private void RequestAllDoctorList()
    {
        var jsonData = new JsonData();
        jsonData["userid"] = MireDex.userInfo.getUid();
        jsonData["token"] = MireDex.userInfo.getToken();

        request.RequestUrlByPost("/webservice/getAllDoctorIdList", jsonData, "1");
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/getConsultationListByMemberId".Equals(url))
        {
            var list = data["list"];
            Debug.Log("咨询列表是：   " + data.ToJson());
            var listData = new List<object>();
            for (var i = 0; i < list.Count; i++)
            {
                listData.Add(list[i]);
            }
            if (nextPageIndex == 1)
            {
                mListView.InitWith(listData, FriendPrefab, true);
            }
            else
            {
                mListView.AddListDataAndUpdateView(listData);
            }

            mListView.NotifyHeaderLoaded();
            mListView.NotifyFooterLoaded(listData.Count > 0);
            RequestAllDoctorList();
        }

        if ("/webservice/getAllDoctorIdList".Equals(url))
        {
            Debug.Log("所有的医生id是 " + data.ToJson());
            MireDex.mAllDoctorListStr = data.ToJson();
            try
            {
                SelbenexNativeManager.inst.GetDoctorUnReadMsgNumber(MireDex.mAllDoctorListStr);
            }
            catch
            {
            }
        }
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
