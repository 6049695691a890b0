/*
 * Shows the group's consultations with status "1" as a paged pull-to-refresh list of 15 rows per
 * page. Pulling the header, or receiving the BC_REPLY_DOCTOR_BY_GROUP_SUCCESS broadcast, reloads
 * page 1, and pulling the footer requests nextPageIndex. HandlData uses the page number the server
 * echoes back to decide whether to replace or append rows, then moves nextPageIndex past it.
 */
using Selbenex;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class DoctorNoHandlFragment : SelbenexView, ISelbenexHttpReciever
{
    private SelbenexHttpRequest request;

    private SelbenexCachedListView mListView;
    private GameObject consulationPrefab;
    private List<object> mDataList = new List<object>();

    /// <summary>
    /// This is the page the next footer pull asks for; 1 means a full reload.
    /// </summary>
    private int nextPageIndex = 1;

    private void Awake()
    {

        mListView = GetComponentInChildren<SelbenexCachedListView>();
        consulationPrefab = SelbenexUtil.GetPrefab("UIPrefabs/Main/Doctor/ConsulationNoHandlCell");
        // The listener is added in Awake and removed in OnDestroy, so a destroyed fragment
        // receives no broadcasts.
        Messenger.AddListener("BC_REPLY_DOCTOR_BY_GROUP_SUCCESS", replyDoctorByGroupSuccess);

        // The request is created in Awake so it exists when Start sends the first request.
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("BC_REPLY_DOCTOR_BY_GROUP_SUCCESS", replyDoctorByGroupSuccess);
    }

    private void Start()
    {
        mListView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
        mListView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
        requestConsulationList(1);
    }

    private void OnHeaderPullUpdate()
    {
        nextPageIndex = 1;
        requestConsulationList(1);
    }


    private void OnFooterPullUpdate()
    {
        requestConsulationList(nextPageIndex);
    }

    private void replyDoctorByGroupSuccess()
    {
        OnHeaderPullUpdate();
    }

    private void requestConsulationList(int PageIndex)
    {
        JsonData srcData = new JsonData();
        srcData["token"] = MireDex.userInfo.getToken();
        srcData["userid"] = MireDex.userInfo.getUid();
        srcData["now_page"] = PageIndex;
        srcData["page_size"] = 15;
        srcData["group_id"] = MireDex.group_id;
        srcData["status"] = "1";
        request.RequestUrlByPost("/webservice/getConsultationListByGroupId", srcData, "1");
    }

    private void HandlData(JsonData data)
    {
        JsonData tempData = data["list"];
        // The server's now_page, not the page that was requested, picks the branch. For example,
        // now_page 1 replaces all rows, while now_page 3 appends and leaves nextPageIndex at 4
        // after the increment below.
        nextPageIndex = data.optInt("now_page");
        SelbenexUtil.Log("asdfa======nextPageIndex=" + nextPageIndex);
        if (nextPageIndex == 1)
        {
            mDataList.Clear();
            for (int i = 0; i < tempData.Count; i++)
            {
                JsonData temp = tempData[i];
                // Each row is tagged with operation_type "group" before it reaches the list.
                temp["operation_type"] = "group";
                mDataList.Add(temp);
            }
            mListView.InitWith(mDataList, consulationPrefab, false);
        }
        else
        {

            List<object> cache_mDataList = new List<object>();
            for (int i = 0; i < tempData.Count; i++)
            {
                JsonData temp = tempData[i];
                temp["operation_type"] = "group";
                cache_mDataList.Add(temp);
            }
            mListView.AddListDataAndUpdateView(cache_mDataList);
        }
        nextPageIndex++;
        mListView.NotifyHeaderLoaded();
        // The footer is told whether this page had any rows.
        mListView.NotifyFooterLoaded(tempData.Count > 0);
    }

    #region 网络请求

    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/getConsultationListByGroupId".Equals(url))
        {
            SelbenexUtil.Log("获取医生工作站咨询问题列表完成 === " + data.ToJson());
            HandlData(data);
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

    #endregion
}
