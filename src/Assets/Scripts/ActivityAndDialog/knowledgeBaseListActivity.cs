/*
 * Shows a paged list of knowledge articles for one category, whose "code" and "title" arrive in
 * the dictionary passed to OnViewShown. Awake wires the buttons and the HTTP component, Start
 * attaches a pull-to-refresh header and a load-more footer, and the first show requests page 1.
 * Replies come back through OnRequestSuccess, which tags each item and then either rebuilds the
 * list or appends to it, depending on nextPageIndex. That field is shared with the pull handlers
 * and the error path.
 */
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 知识库列表
/// </summary>
public class knowledgeBaseListActivity : SelbenexView, ISelbenexHttpReciever {

	[Header("返回健康Ui界面按钮")]
	public Button backHealthyBtn;
	[Header("右上角搜索按钮")]
	public Button mSearchBut;
	[Header("右上角主页按钮")]
	public Button btn_home;

	[Header("头部标题")]
	public Text headTitle;

	public SelbenexCachedListView listView;

	private GameObject ItemPrefab;

	/// <summary>
	/// Set once on the first show and must hold "code" and "title". Every list request and the
	/// search button read it.
	/// </summary>
	Dictionary<string, string>dicData;
	SelbenexHttpRequest _request;
	/// <summary>
	/// Stays 0 until the first OnViewShown and is 1 afterwards, so later shows keep the loaded list
	/// instead of requesting again.
	/// </summary>
	int isFirstShow = 0;
	/// <summary>
	/// Page of the latest list request. A reply while this is 1 replaces the list, and a higher
	/// value means the reply is appended.
	/// </summary>
	private int nextPageIndex = 1;
	void Awake()
	{
		// Replies to requests made by this view come back through the ISelbenexHttpReciever
		// methods below.
		_request = gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);
		mSearchBut.onClick.AddListener (OnClickSearchBut);
		backHealthyBtn.onClick.AddListener (backToHealthyPanel);

		btn_home.onClick.AddListener (mClickHomeEvent);
		ItemPrefab = SelbenexUtil.GetPrefab ("UIPrefabs/New/Common/knowledgeBaseListCell");
	}

	void Start()
	{
		listView.AddHeader (SelbenexUtil.Instantiate ("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
		listView.AddFooter (SelbenexUtil.Instantiate ("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
	}
	public override void OnViewShown (object data, object result)
	{
		if (isFirstShow == 0) {
			isFirstShow = 1;
			dicData = data as Dictionary<string, string>;
			headTitle.text = dicData["title"];
			RequestListData (1);
		}
	}

	private void RequestListData(int PageIndex) {
		//"type_code":"D","keyword":"宝宝辅食","title:"儿童"
		JsonData list_param = new JsonData ();
		// Signed-out users still get the list: the request goes out with empty credentials.
		if (MireDex.isLogin == 1) {
			list_param ["userid"] = MireDex.userInfo.getUid();
			list_param ["token"] = MireDex.userInfo.getToken();
		} else {
			list_param ["userid"] = string.Empty;
			list_param ["token"] = string.Empty;
		}
		list_param ["type_code"] = dicData["code"];
		list_param ["keyword"] = string.Empty;
		list_param ["now_page"] = PageIndex;
		// The page size is fixed at 20, so each footer pull asks for the next 20 items.
		list_param ["page_size"] = 20;
		_request.RequestUrlByPost ("/webservice/getKnowledgeList", list_param,"1");
	}


	#region 底部加载更多和顶部下拉刷新
	private void OnHeaderPullUpdate() {
		nextPageIndex = 1;//下拉刷新就把nextPageIndex = 1
		RequestListData (1);
	}
	private void OnFooterPullUpdate() {//上拉加载更多就是nextPageIndex++
		// Incremented before the request is sent. OnRequestError steps it back, so a failed
		// load-more asks for the same page on the next pull.
		nextPageIndex ++;
		RequestListData (nextPageIndex);
	}
	#endregion

	void mClickHomeEvent(){
		RalraRix.BackToMainUi ();
	}
	void backToHealthyPanel()
	{
		ViewManager.inst.HideWindow (gameObject, null, Transition.PushOutToBottom, null, true, true);
	}
	private void OnClickSearchBut()
	{
		JsonData list_params = new JsonData ();
		if (MireDex.isLogin == 1) {
			list_params ["userid"] = MireDex.userInfo.getUid();
			list_params ["token"] = MireDex.userInfo.getToken();
		} else {
			list_params ["userid"] = string.Empty;
			list_params ["token"] = string.Empty;
		}
		list_params ["type_code"] = dicData["code"];
		// Passes this category's code and title on to the search window.
		list_params ["title"] = dicData["title"];
		ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/HospitalTools/SocialSearch"), list_params, Transition.PushInFromBottom, null, true);
	}


	#region 接收服务器数据
	public void OnRequestSuccess (string url, JsonData data)
	{
		if (url.Equals ("/webservice/getKnowledgeList"))
		{
			Debug.LogError ("请求到的获取知识库list" + data.ToJson ());
			JsonData Datas = data["list"];
			List<System.Object> ListData = new List<System.Object>();
			for (int i = 0; i < Datas.Count; i++){
				JsonData items = Datas [i];
				// Only the first three characters of the page's code are copied onto each item.
				string strCode = dicData["code"].ToString().Substring(0,3);
				items["code"] = strCode;
				// The cell's detail view prefers SubTitle, so articles open under the category
				// title rather than their own.
				items["SubTitle"] = dicData["title"];
				// This index restarts at 0 for every page, so it is not a position in the whole
				// list.
				items ["InDex"] = i;
				ListData.Add(items);
			}
			// Page 1, from the first show or a header pull, replaces the list. Pages 2 and later
			// are appended.
			if (nextPageIndex == 1) {
				listView.InitWith (ListData, ItemPrefab, false);
			} else {
				listView.AddListDataAndUpdateView (ListData);
			}
			listView.NotifyHeaderLoaded ();
			// Passes whether this page returned any items; for example, an empty page 3 reports
			// false.
			listView.NotifyFooterLoaded (ListData.Count > 0);
		}
	}
	public void OnRequestError(string url, string status, string msg)
	{
		RalraRix.HandleError (status, msg);
		// Never drops below 1; for example, a failed pull for page 3 sets it back to 2.
		if (nextPageIndex > 1) {
			nextPageIndex --;
		}
		listView.NotifyHeaderLoaded ();
		listView.NotifyFooterLoaded (false);
	}
	public void OnRequestStart (string url)
	{
		ViewManager.inst.ShowLoading ();
	}
	public void OnRequestEnd (string url)
	{
		ViewManager.inst.HideLoading ();
	}
	#endregion
}
