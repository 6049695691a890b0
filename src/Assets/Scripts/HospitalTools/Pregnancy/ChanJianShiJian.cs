/*
 * Loads the full prenatal check list each time this view is shown and fills the cached list view
 * with ChanJianSJCell rows. Awake finds the list view, adds the request component and registers
 * this view as its receiver. Start loads the row prefab. OnViewShown sends the request, and
 * OnRequestSuccess turns the response into list data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Selbenex;
using UnityEngine.UI;
using LitJson;


public class ChanJianShiJian : SelbenexHttpRequestView {

	private SelbenexHttpRequest mHttpRequest;
	private SelbenexCachedListView mListView;
	private GameObject ItemPrefab;

	private void Awake ()
	{
		mListView = GetComponentInChildren<SelbenexCachedListView>();

		mHttpRequest = gameObject.AddComponent<SelbenexHttpRequest> ();
		mHttpRequest.SetReciever (this);
	}
	// Use this for initialization
	void Start () {
		ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/HospitalTools/Pregnancy/ChanJianSJCell");

	}

	public override void OnViewShown(object data, object result)
	{
		RequestListData (0);
	}

	private void RequestListData(int PageIndex)
	{
		JsonData jd = new JsonData();
		jd ["token"] = MireDex.userInfo.getToken ();
		jd ["userid"] = MireDex.userInfo.getUid ();
		// Always asks for page 1 with up to 100 items, so the list has no paging.
		jd ["now_page"] = (1);
		jd ["page_size"] = 100;
		mHttpRequest.RequestUrlByPost ("/webservice/getPrenatalCheckList", jd, "1");



	}
	
	public override void OnRequestSuccess (string url, JsonData data)
	{
		// Matches the path posted in RequestListData.
		if ("/webservice/getPrenatalCheckList".Equals (url)) {
			Debug.Log("ToChanjianshijian"+data.ToJson());
			// Expects the response to hold a "list" array.
			JsonData list = data ["list"];
			
			List<object> objectList = new List<object> ();
			for (int i = 0; i < list.Count; ++i) {
				objectList.Add (list [i]);
			}
			
			// Replaces the whole list, so each time the view is shown the rows are rebuilt.
			mListView.InitWith (objectList, ItemPrefab, false);
			
			
		}
	}
	
	public override void OnRequestError (string url, string status,string msg)
	{
		// On error the list keeps whatever it showed before.
		RalraRix.HandleError(status, msg);
	}
	
	public override void OnRequestStart (string url)
	{
	}
	
	public override void OnRequestEnd (string url)
	{
	}
}
