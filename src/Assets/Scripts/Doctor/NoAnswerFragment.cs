using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class NoAnswerFragment : SelbenexView,ISelbenexHttpReciever {

	private SelbenexHttpRequest request;

	private SelbenexCachedListView mListView;

	private GameObject FriendPrefab;

	private List<object> mDataList = new List<object>();

	private string mClipboardManagerId;

	private string mMyDoctorCode;

	void Awake()
	{
		mListView = GetComponentInChildren<SelbenexCachedListView>();
		FriendPrefab = SelbenexUtil.GetPrefab ("UIPrefabs/Main/Doctor/MyDoctorCell");

		request = gameObject.AddComponent<SelbenexHttpRequest>();
		request.SetReciever(this);
	}

	void OnDestroy()
	{
	}

	void Start () {


	}
		

	private void RequestFriendList(){
		JsonData data = new JsonData ();
		data["userid"] = MireDex.userInfo.getUid ();
		data["token"] = MireDex.userInfo.getToken ();

		request.RequestUrlByPost("/webservice/getMyDoctorList", data, "1");
	}


	private void RequestMyDoctorCode(){
		JsonData data = new JsonData ();
		data ["userid"] = MireDex.userInfo.getUid ();
		data ["token"] = MireDex.userInfo.getToken ();

		request.RequestUrlByPost("/webservice/addDoctorInviteCode",data,"1");
	}
	#region ISelbenexHttpReciever implementation

	public void OnRequestSuccess(string url, LitJson.JsonData data)
	{
	}

	public void OnRequestStart(string url)
	{
		ViewManager.inst.ShowLoading ();
	}

	public void OnRequestEnd(string url)
	{
		ViewManager.inst.HideLoading ();
	}

	public void OnRequestError(string url,string status, string msg)
	{
		RalraRix.HandleError(status, msg);
	}

	#endregion
}
