/*
 * Shows a paged list of music records, fetched by POST from /webservice/getFetalRecordList with
 * type code T020104 at ten per page, in a cached list view with a pull-to-refresh header and a
 * load-more footer. Start, both pulls and the UpdateMusic4 message funnel into RequestListData.
 * nextPageIndex, read when each response lands, chooses between replacing the rows and appending
 * them.
 */
using System;
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.Events;


public class MorningMusic4 : SelbenexView, ISelbenexHttpReciever {

	public SelbenexCachedListView listView;
	
	GameObject ItemPrefab;
	SelbenexHttpRequest _request;
	
	int isFirstShow;
	string type = "1";
	int nextPageIndex = 1;

	void Awake()
	{
		_request = this.gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);
		
		ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/HospitalTools/Pregnancy/TaiJiaoMusicCell");

		Messenger.AddListener("UpdateMusic4", UpdateData);
	}
	
	void OnDestroy(){
		Messenger.RemoveListener("UpdateMusic4", UpdateData);
	}
	
	/// <summary>
	/// Does the same reset as a header pull: page 1 is requested, and its response goes to
	/// InitWith.
	/// </summary>
	void UpdateData(){
		nextPageIndex = 1;
		RequestListData (1);
	}

	void Start()
	{
		listView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
		listView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);

		RequestListData (1);
	}

	void RequestListData(int PageIndex){
		JsonData data = new JsonData ();
		if (MireDex.isLogin == 1) {
			data ["userid"] = MireDex.userInfo.getUid ();
			data ["token"] = MireDex.userInfo.getToken ();
		} else {
			data ["userid"] = string.Empty;
			data ["token"] = string.Empty;
		}
		data ["type_code"] = "T020104";
		
		data ["now_page"] = PageIndex; //scrollndex
		
		data ["page_size"] = 10;
		_request.RequestUrlByPost("/webservice/getFetalRecordList", data, "1");
	}

	void OnHeaderPullUpdate(){
		nextPageIndex = 1;
		RequestListData (1);
	}

	/// <summary>
	/// For example, after page 1 and two footer pulls the field is 3, so now_page 3 is requested
	/// and its rows are appended.
	/// </summary>
	void OnFooterPullUpdate(){
		nextPageIndex ++;
		RequestListData (nextPageIndex);
	}

    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/getFetalRecordList"))
        {

            UnityEngine.Debug.LogError("请求到的胎教音乐list" + data.ToJson());

            JsonData lists = data["list"];
            List<object> list = new List<object>();
            for (int i = 0; i < lists.Count; i++)
            {
                list.Add(lists[i]);
            }

            if (nextPageIndex == 1)
            {
                listView.InitWith(list, ItemPrefab, false);
            }
            else
            {
                listView.AddListDataAndUpdateView(list);
            }
            listView.NotifyHeaderLoaded();
            listView.NotifyFooterLoaded((list.Count > 0));
        }
    }

    /// <summary>
    /// Releases both pull indicators after the error is passed on, giving the footer false as an
    /// empty page would.
    /// </summary>
    public void OnRequestError (string url, string status, string msg)
	{
        RalraRix.HandleError (status,msg);
        listView.NotifyHeaderLoaded();
		listView.NotifyFooterLoaded(false);
	}
	
	public void OnRequestStart(string url)
	{
    }
	
	public void OnRequestEnd(string url)
	{
    }
}
