/*
 * Receives present-list HTTP responses and feeds them into a cached list view, showing a loading
 * overlay from request start to request end.
 */
using System;
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PresentItem1 : SelbenexHttpRequestView
{
	private SelbenexCachedListView mListView;
	private GameObject ItemPrefab;
	private SelbenexHttpRequest mHttpRequest;
	private JsonData mOrderData;
	private int nextPageIndex = 1;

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
			// A nextPageIndex of 1 means a fresh load, so the view is rebuilt with the item
			// prefab; higher pages are appended.
			if (nextPageIndex == 1) {
				mListView.InitWith (ListData, ItemPrefab, false);
			} else {
				mListView.AddListDataAndUpdateView (ListData);
			}
			mListView.NotifyHeaderLoaded ();
			// An empty page passes false to the footer, and the error path below also ends both
			// pull indicators.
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
		ViewManager.inst.ShowLoading ();
	}
	public override void OnRequestEnd (string url)
	{
		ViewManager.inst.HideLoading ();
	}
	#endregion
}
