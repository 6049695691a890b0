/*
 * Loads a paged present list from "/webservice/getPresentList" and shows it in a child cached list
 * view with PresentCell rows. Awake wires the HTTP request to this receiver and finds the list
 * view. Start adds a pull-to-refresh header and a load-more footer, then requests page 1 after a
 * 0.2 s delay. Responses rebuild the list for page 1 and append to it for later pages.
 */
using System;
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PresentItem2 : SelbenexHttpRequestView
{
	private SelbenexCachedListView mListView;
	private GameObject ItemPrefab;
	private SelbenexHttpRequest mHttpRequest;
	private JsonData mOrderData;
	private int nextPageIndex = 1;

	private void Awake()
	{
		// SetReciever routes the request's callbacks to the OnRequest overrides below.
		mHttpRequest = gameObject.AddComponent<SelbenexHttpRequest>();
		mHttpRequest.SetReciever(this);
		mListView = GetComponentInChildren<SelbenexCachedListView>();
		ItemPrefab = SelbenexUtil.GetPrefab ("UIPrefabs/VirtualShop/PresentCell");
	}

	void Start(){
		mListView.AddHeader (SelbenexUtil.Instantiate ("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
		mListView.AddFooter (SelbenexUtil.Instantiate ("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
		StartCoroutine (RalraRix.DelayToInvokeDo (() => {
			RequestListData (1);
		}, 0.2f));
	}

	private void RequestListData(int PageIndex) {
		JsonData list_param = new JsonData ();
		list_param ["token"] = MireDex.userInfo.getToken();
		list_param ["userid"] = MireDex.userInfo.getUid();
		list_param ["now_page"] = PageIndex;
		// Nine is the requested page size; each element of the returned "list" becomes one
		// PresentCell row, which only renders elements that are arrays.
		list_param ["page_size"] = 9;
		mHttpRequest.RequestUrlByPost ("/webservice/getPresentList", list_param, "1");
	}
		
	#region 底部加载更多和顶部下拉刷新
	private void OnHeaderPullUpdate() {
		nextPageIndex = 1;//下拉刷新就把nextPageIndex = 1
		RequestListData (1);
	}
	/// <summary>
	/// nextPageIndex is bumped before the request, so a footer pull after page 1 asks for page 2,
	/// and the response is then appended.
	/// </summary>
	private void OnFooterPullUpdate() {//上拉加载更多就是nextPageIndex++
		nextPageIndex ++;
		RequestListData (nextPageIndex);
	}
	#endregion



	#region 接收服务器数据
	public override void OnRequestSuccess (string url, LitJson.JsonData data)
	{
		if (url.Equals ("/webservice/getPresentList"))
		{
			Debug.Log ("商品列表：" + url + "\n" + data.ToJson ());
			JsonData Datas = data["list"];
			List<System.Object> ListData = new List<System.Object>();
			for (int i = 0; i < Datas.Count; i++)
			{
				ListData.Add(Datas[i]);
			}
			if (nextPageIndex == 1) {
				mListView.InitWith (ListData, ItemPrefab, false);
			} else {
				mListView.AddListDataAndUpdateView (ListData);
			}
			mListView.NotifyHeaderLoaded ();
			mListView.NotifyFooterLoaded (ListData.Count > 0);
		}
	}
	public override void OnRequestError(string url, string status, string msg)
	{
		RalraRix.HandleError (status, msg);
		mListView.NotifyHeaderLoaded ();
		mListView.NotifyFooterLoaded (false);
	}
	public override void OnRequestStart (string url)
	{
	}
	public override void OnRequestEnd (string url)
	{
	}
	#endregion
}
