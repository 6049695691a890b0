/*
 * Shows the current user's activation codes in a cached list view and offers back, home and
 * purchase-notes buttons. Each time the view is shown, it posts the user id and token to the
 * activation-code endpoint. The response's list array is then copied element by element into a
 * List<object>, which initializes the list view with the ActivateCodeCell prefab.
 */
using UnityEngine.UI;
using Selbenex;
using UnityEngine;
using LitJson;
using System.Collections.Generic;


public class NewMyActivationActivity : SelbenexView, ISelbenexHttpReciever
{
	public Button btn_pay;
	public Button btn_back;
	public Button btn_home;
	private SelbenexHttpRequest  request;
	public SelbenexCachedListView listview;
	private GameObject ItemPrefab;
	private string ClipboardManagerId;
	
	void Start()
	{
		btn_pay.onClick.AddListener (mCLickActivationEvent);
		btn_back.onClick.AddListener (mClickBackEvent);
		btn_home.onClick.AddListener (mClickHomeEvent);
		// The cell prefab is loaded once here and reused for every list refresh in
		// HandlerActivateList.
		ItemPrefab = SelbenexUtil.GetPrefab ("UIPrefabs/Main/ActivateCodeCell");
		// 请求
		
		request = gameObject.AddComponent<SelbenexHttpRequest>();
		request.SetReciever(this);
	}
	
	public override void OnViewShown(object data, object result)
	{
		// Requests again on every show, so the list reflects the server each time the window
		// opens.
		InitData();
	}
	
	
	private void InitData()
	{
		JsonData data = new JsonData ();
		data ["userid"] = MireDex.userInfo.getUid();
		data ["token"] = MireDex.userInfo.getToken();
		request.RequestUrlByPost("/webservice/getActivateCodeByMemberId", data,"1");
		
	}
	
	private void mClickHomeEvent() 
	{
		
		RalraRix.BackToMainUi ();
	}
	
	private void mClickBackEvent() 
	{
		ViewManager.inst.HideWindow (gameObject, null, Transition.PushOutToBottom, null, true,true);
	}
	
	private void mCLickActivationEvent() 
	{
		JsonData data = new JsonData ();
		// Opens the shared knowledge-detail window for a fixed help entry; typeCode and the code
		// in the url name the same entry.
		data ["title"] = "购买须知";
		data ["url"] = "http://app.example//webservice/viewHelp?code=K103";
		data ["typeCode"] = "K103";
		ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate("UIPrefabs/New/Common/NewKnowledgeDetail"), data, Transition.PushInFromBottom, null, true);
	}
	
	
	private void HandlerActivateList(JsonData data)
	{
		
		// Expects a list array in the response; each element becomes one row's data, kept as its
		// JsonData.
		JsonData llist = data["list"];
		List<object> list = new List<object>();
		
		for (int i=0; i < llist.Count; i++)
		{
			list.Add(llist[i]);
		}
		listview.InitWith(list,ItemPrefab, false);
	}
	
	public void OnRequestError(string url, string status, string msg)
	{
		SelbenexUtil.Log("错误==================" + msg);
		RalraRix.HandleError(status, msg);
		
	}
	
	public void OnRequestSuccess(string url, JsonData data)
	{
		// Only this endpoint's response is handled; any other successful url is ignored.
		if ("/webservice/getActivateCodeByMemberId".Equals(url))
		{
			SelbenexUtil.Log ("获取激活码链表成功"+data.ToJson());
			HandlerActivateList(data);
			
			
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
}
