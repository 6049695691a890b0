/*
 * Lists the user's achievement tasks, built from AchieveTaskCell items. Awake sets up the HTTP
 * request and subscribes UpdateData to the "mUpdateTaskView" message. Start requests the list
 * after a 0.2 second delay. Each successful reply rebuilds the whole list, and OnDestroy removes
 * the listener so later messages don't reach a destroyed view.
 */
using Selbenex;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class YiLiaoDangAn : SelbenexView,ISelbenexHttpReciever
{
	//item资源
	public SelbenexCachedListView listView;
	GameObject ItemPrefab;
    //http请求
	private SelbenexHttpRequest _request;

    //这个变量标识是不是第一次进入这个界面
    int mFirst;

	void Awake()
	{
		_request = gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);

		ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/PersonCenter/AchieveTaskCell");

        Messenger.AddListener("mUpdateTaskView", UpdateData);
	}

    private void UpdateData()
    {
        // The first "mUpdateTaskView" message only moves mFirst from 0 to 1 and sends no request.
        // Every later message requests the list again.
        if (mFirst == 0)
        {
            mFirst = 1;
        }
        else
        {
            RequestListData();
        }
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("mUpdateTaskView", UpdateData);
    }

    void Start()
	{
        StartCoroutine(RalraRix.DelayToInvokeDo(() =>
        {
            RequestListData();
        }, 0.2f));
    }

	/// <summary>
	/// 请求获取listview
	/// </summary>
	void RequestListData()
	{
		JsonData obj = new JsonData();
		obj["userid"] = MireDex.userInfo.getUid();
		obj["token"] = MireDex.userInfo.getToken();
        //type类型 1,代表成就任务 2 每日任务
		obj["type"] = "1";
		_request.RequestUrlByPost("/webservice/getTasks",obj,"1");
	}


	public void OnRequestSuccess(string url, JsonData data)
	{
        Debug.Log("每日任务返回数据-----" + data.ToJson());
        if (url.Equals("/webservice/getTasks"))
		{
			JsonData json = data["list"];
			//创建一个list
			List<object> tempListData = new List<object>();
			for (int i = 0;i < json.Count;i++)
			{
				
				tempListData.Add(json[i]);
			}
			// There is no paging here, so every reply replaces the list entirely.
			listView.InitWith(tempListData,ItemPrefab);

		}
	}

	public void OnRequestError(string url, string status, string msg)
	{
		// Errors are only reported, and the current list is left as it was.
		RalraRix.HandleError(status, msg);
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
