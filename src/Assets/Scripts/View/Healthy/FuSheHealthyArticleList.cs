/*
 * Shows a paged list of knowledge articles for one category and refreshes it by pull gestures. The
 * category title and code arrive as a dictionary in the first OnViewShown, which sets the header
 * and requests page 1. Pulling the header reloads page 1, and pulling the footer requests the next
 * page. Replies come back through the ISelbenexHttpReciever callbacks, where OnRequestSuccess tags
 * each item with category details and either replaces or appends the list depending on
 * nextPageIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Selbenex;
using LitJson;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class FuSheHealthyArticleList : SelbenexView , ISelbenexHttpReciever
{
	public Button backHealthyBtn;
	public Button mSearchBut;
	public Text headTitle;
	public SelbenexCachedListView listView;
	private GameObject ItemPrefab;
	private Dictionary<string,string> dicData;
	private SelbenexHttpRequest _request;
	/// <summary>
	/// Guards OnViewShown so the data is taken and the first request sent only on the first show;
	/// dicData must be set before either pull callback can build a request.
	/// </summary>
	private int isFirstShow = 0;
	private int nextPageIndex = 1;// 正在加载的页


	void Awake () {
		_request = base.gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);
		mSearchBut.onClick.AddListener (OnClickSearchBut);
		backHealthyBtn.onClick.AddListener(backToHealthyPanel);
		ItemPrefab = SelbenexUtil.GetPrefab ("UIPrefabs/Healthy/JibingFangKOngCell");
	}

	// Use this for initialization
	void Start () {
		listView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
		listView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
	}

	public override void OnViewShown(object data, object result)
	{
		if (isFirstShow == 0) {
			isFirstShow = 1;
			dicData = data as Dictionary<string, string>;
			headTitle.text = dicData ["title"];
			RequestListData (1);
		}
	}

	//	请求医院知识库列表
	private void RequestListData(int PageIndex){
		JsonData data = new JsonData ();
		// Signed-out users send empty userid and token strings.
		if (MireDex.isLogin == 1) {
			data ["userid"] = MireDex.userInfo.getUid ();
			data ["token"] = MireDex.userInfo.getToken ();
		} else {
			data ["userid"] = "";
			data ["token"] = "";
		}
		data ["type_code"] = dicData ["code"];
		data ["keyword"] = string.Empty;
		data ["now_page"] = PageIndex;
		data ["page_size"] = 20;
		_request.RequestUrlByPost ("/webservice/getKnowledgeList", data, "1");
	}

	private void OnHeaderPullUpdate()
	{
		nextPageIndex = 1;
		RequestListData (1);
	}
	private void OnFooterPullUpdate()
	{
		// Incremented before the request, so nextPageIndex names the page being fetched when its
		// reply arrives.
		++nextPageIndex;
		RequestListData (nextPageIndex);
	}

	private void backToHealthyPanel()
	{
		ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToRight, SelbenexTweenCurves.TweenMethod.Linear, true );
	}

	void OnClickSearchBut(){
		JsonData dic = new JsonData ();
		if (MireDex.isLogin == 1) {
			dic ["userid"] = MireDex.userInfo.getUid ();
			dic ["token"] = MireDex.userInfo.getToken ();
		} else {
			dic ["userid"] = "";
			dic ["token"] = "";
		}
		dic ["type_code"] = dicData ["code"];
		dic ["title"] = dicData ["title"];
		GameObject shequousuo = SelbenexUtil.Instantiate ("UIPrefabs/HospitalTools/SocialSearch");
		ViewManager.inst.ShowWindow (shequousuo, dic, Transition.PushInFromBottom, null, true);
	}




	public  void OnRequestSuccess(string url, JsonData data){
		if(url.Equals("/webservice/getKnowledgeList")){
			Debug.LogError ("请求到的获取知识库list" + data.ToJson ());
			JsonData jsonData = data ["list"];
			List<object> mReopts = new List<object> ();
			for (int i = 0; i < jsonData.Count; i++) {
				JsonData itemdata = jsonData [i];
				// Keeps the first three characters of the category code, e.g. "K1001" becomes
				// "K10"; a code shorter than three characters would make Substring throw.
				string code = dicData ["code"].ToString ().Substring (0, 3);
				itemdata ["code"] = code;
				itemdata ["SubTitle"] = dicData ["title"];
				itemdata ["InDex"] = i;
				mReopts.Add (itemdata);
			}
			// Page 1 replaces the whole list; later pages are appended.
			if (nextPageIndex == 1) {
				Debug.Log ("进入初始化Cell");
				listView.InitWith (mReopts, ItemPrefab, false);
			} else {
				Debug.Log ("进入添加Cell");
				listView.AddListDataAndUpdateView (mReopts);
			}
			listView.NotifyHeaderLoaded ();
			// An empty page reports false to the footer; an error below does the same.
			listView.NotifyFooterLoaded (mReopts.Count > 0);
		}
	}

	public  void OnRequestError(string url, string status, string msg){
		RalraRix.HandleError (status, msg);
		listView.NotifyHeaderLoaded ();
		listView.NotifyFooterLoaded (false);
	}

	/// <summary>
	/// The loading overlay brackets every request this view sends.
	/// </summary>
	public  void OnRequestStart(string url){
		ViewManager.inst.ShowLoading ();
	}

	public  void OnRequestEnd(string url){
		ViewManager.inst.HideLoading();
	}
}
