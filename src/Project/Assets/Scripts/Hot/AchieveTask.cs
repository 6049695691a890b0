/*
 * Loads the achievement-task list from the server into a cached list view. Awake creates the HTTP
 * request component, sets this object as its receiver, loads the cell prefab and subscribes to
 * "mUpdateTaskView". Start and each such broadcast post a getTasks request. The success callback
 * copies the returned "list" array into a plain object list and rebuilds the list view from it.
 * OnDestroy removes the subscription so the broadcast does not reach a destroyed view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

using Selbenex;

public class AchieveTask : SelbenexView  , ISelbenexHttpReciever
{
    public SelbenexCachedListView listView;
    private GameObject ItemPrefab;
	
	private SelbenexHttpRequest _request ;
	
    void Awake()
    {
		_request = gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever ( this ) ;
		
		ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/PersonCenter/AchieveTaskCell");
    	// Subscribes in Awake, so a broadcast sent when the parent view is shown can arrive before
    	// this object's Start has made its own request.
    	Messenger.AddListener ( "mUpdateTaskView" , UpdateData ) ;
    }
    
   private void UpdateData()
    {
    	RequestListData () ;	
    }

	void OnDestroy ()
	{
    	Messenger.RemoveListener ( "mUpdateTaskView" , UpdateData ) ;
	}

	void Start()
	{
		RequestListData () ;
	}

	private void RequestListData ()
	{
		JsonData data = new JsonData() ;

		data["userid"] = MireDex.userInfo.getUid();
		data["token"] = MireDex.userInfo.getToken();
		data["type"] = "2";
		
		_request.RequestUrlByPost ( "/webservice/getTasks" , data , "1" ) ;
	}

	#region implemented abstract members of SelbenexBaseReciever
	public void OnRequestSuccess (string url, JsonData data)
	{
		if (url.Equals("/webservice/getTasks"))
		{
			// Expects the response to carry a "list" array; each element is passed to its cell
			// unchanged as JsonData.
			JsonData arr = data["list"];
			List<object> dataList = new List<object>() ;
			for (int i = 0; i < arr.Count; i++)
			{
				dataList.Add(arr[i]);
			}
			// Every successful response replaces the whole list rather than merging into it.
			this.listView.InitWith(dataList, ItemPrefab, false);
		}
	}

	public void OnRequestError (string url, string status, string msg)
	{
		RalraRix.HandleError(status,msg);	
	}

	public void OnRequestStart (string url)
	{
	}

	public void OnRequestEnd (string url)
	{
	}
	#endregion
}
