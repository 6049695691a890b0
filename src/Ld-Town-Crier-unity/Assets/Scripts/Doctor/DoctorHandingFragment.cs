/*
 * Paged list of a group's consultations, requested from /webservice/getConsultationListByGroupId
 * with status "2", 15 per page, for MireDex.group_id. Pulling the header reloads page 1 and
 * pulling the footer requests nextPageIndex. A BC_REPLY_DOCTOR_BY_GROUP_SUCCESS broadcast also
 * reloads from page 1. Each returned row is tagged with operation_type "group" before it reaches
 * the cell prefab.
 */
using UnityEngine;
using Selbenex;
using System.Collections.Generic;
using LitJson;

public class DoctorHandingFragment : SelbenexView, ISelbenexHttpReciever {
	private SelbenexHttpRequest request;
	private SelbenexCachedListView mListView;
	private List<object> mDataList = new List<object> ();
	private GameObject consulationPrefab;
	// 下一页的条目
	private int nextPageIndex = 1;
	void Awake()
	{
		mListView = GetComponentInChildren<SelbenexCachedListView> ();
		consulationPrefab = SelbenexUtil.GetPrefab ("UIPrefabs/Main/Doctor/ConsulationNoHandlCell");
		Messenger.AddListener ("BC_REPLY_DOCTOR_BY_GROUP_SUCCESS", replyDoctorByGroupSuccess);
		request = gameObject.AddComponent<SelbenexHttpRequest> ();
		request.SetReciever (this);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener ("BC_REPLY_DOCTOR_BY_GROUP_SUCCESS", replyDoctorByGroupSuccess);
	}

	// Use this for initialization
	void Start () {
		mListView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"),OnHeaderPullUpdate);
		mListView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"),OnFooterPullUpdate);
		requestConsulationList (1);
	}

	// 头部刷新
	private void OnHeaderPullUpdate()
	{
		// Reset here, although HandlData then recomputes it from the reply.
		nextPageIndex = 1;
		requestConsulationList (1);
	}

	// 尾部刷新
	private void OnFooterPullUpdate()
	{
		requestConsulationList (nextPageIndex);
	}

	// 回复医生成功
	private void replyDoctorByGroupSuccess()
	{
		OnHeaderPullUpdate ();
	}

	// 申请列表数据
	private void requestConsulationList(int PageIndex)
	{
		
		JsonData jsonData = new JsonData ();

		jsonData["token"] = MireDex.userInfo.getToken();
		jsonData["userid"] = MireDex.userInfo.getUid();
		jsonData["now_page"] = PageIndex;
		jsonData["page_size"] = 15;
		jsonData["group_id"] = MireDex.group_id;
		//医生名字的搜索的状态 1为正在申请 2 已处理 3 已转诊 不传则为全部
		jsonData["status"] = "2";
		request.RequestUrlByPost ("/webservice/getConsultationListByGroupId", jsonData, "1");
	}

	private void HandlData(JsonData data){
		JsonData datalist = data ["list"];
		// The page number comes from the reply, not the request. A reply for page 1 rebuilds the
		// list; any other page appends.
		nextPageIndex = data.optInt ("now_page");
		SelbenexUtil.Log ("asdfa======nextPageIndex=" + nextPageIndex);
		if (nextPageIndex == 1) {
			mDataList.Clear ();
			for (int i = 0; i < datalist.Count; i++) {
				JsonData datato = datalist[i];
				// The tag is written into the reply's own JsonData row before the row is handed to
				// the list.
				datato["operation_type"] = "group";
				mDataList.Add (datato);
			}
			mListView.InitWith (mDataList, consulationPrefab);
		} else {
			List <object> newList = new List<object> ();
			for (int i = 0; i < datalist.Count; i++) {
				JsonData datato = datalist[i];
				datato["operation_type"] = "group";
				newList.Add (datato);
			}
			mListView.AddListDataAndUpdateView (newList);
		}
		// Example: a reply for page 2 sets nextPageIndex to 3, which the next footer pull
		// requests.
		nextPageIndex++;

		mListView.NotifyHeaderLoaded ();
		// Passes false when the page came back empty and true otherwise.
		mListView.NotifyFooterLoaded (datalist.Count>0);

	}

	public void OnRequestSuccess (string url, JsonData data)
	{
		if ("/webservice/getConsultationListByGroupId".Equals (url)) {
			SelbenexUtil.Log ("获取医生工作站咨询问题列表完成 === " + data.ToJson ());
			HandlData (data);
		}
	}

	public void OnRequestStart (string url)
	{
		ViewManager.inst.ShowLoading ();
	}

	public void OnRequestEnd (string url)
	{
		ViewManager.inst.HideLoading ();
	}

	public void OnRequestError (string url, string status, string msg)
	{
		RalraRix.HandleError(status,msg);
	}
}
