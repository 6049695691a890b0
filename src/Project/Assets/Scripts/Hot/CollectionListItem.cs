/*
 * Shows one row in a favourites list: its title, image and publish time. Tapping the row opens a
 * detail screen, and the collection button removes it from the favourites. Removal sends
 * removeCollection and at the same moment removes the row's data from the parent list view,
 * without waiting for the server; the success callback does nothing, and errors go to HandleError.
 */
using System;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class CollectionListItem : SelbenexCachedListViewItem , ISelbenexHttpReciever
{
    public Image mImage;
    public Text title, articleText ;
    public Button mCollectionBut ,clickBtn ;
    private JsonData  mData ;

    private SelbenexImageDownloader mDownloader;
    private SelbenexHttpRequest mRequest ;

    void Awake()
    {
		mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
		mRequest.SetReciever (this);
        mDownloader = mImage.gameObject.AddComponent<SelbenexImageDownloader>();
    }

    void Start()
    {
        clickBtn.onClick.AddListener ( showDetail ) ;
        mCollectionBut.onClick.AddListener(OnClickCollectionBut);
    }

    public override  void UpdateViewWithData (object data, int index)
    {
        mData = data as JsonData;
        title.text = mData.optString("title");
        // The image download starts only when the imgurl entry is not null; otherwise the image
        // keeps whatever it showed before.
        if (mData["imgurl"] != null)
            mDownloader.Download(mData.optString("imgurl"), 0);
        articleText.text = "发布时间：" + mData.optString("publish_time");

    }

    #region OnClick
    
    /// <summary>
    ///     取消收藏
    /// </summary>
    private void OnClickCollectionBut()
    {
    	RequestRemoveCollection () ;
        // The row is removed locally and at once, matched by its data object, so it stays gone
        // even if the request later fails.
        this.gameObject.GetComponent<SelbenexCachedListViewItem>().ViewParent.GetComponent<SelbenexCachedListView>().RemoveDataAndUpdateView(mData);
    }
    
    private void showDetail ()
    {
    	// show_type "4" opens FashionMom with the data set on its component. Any other value opens
    	// KnowledgeDetail with the data passed through ShowWindow.
    	if (mData.optString("show_type").Equals("4"))
    	{
            GameObject obj = SelbenexUtil.Instantiate("UIPrefabs/Healthy/SocialEntertainment/FashionMom");
            FashionMom r = obj.GetComponent<FashionMom>();
            r.mData = mData;
            ViewManager.inst.ShowWindow(obj, null,Transition.PushInFromRight, SelbenexTweenCurves.TweenMethod.Linear);
    	}
    	else 
    	{
            GameObject obj = SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail");
            ViewManager.inst.ShowWindow(obj,mData);
    	}
    }
    #endregion

	private void RequestRemoveCollection ()
	{
		JsonData _data = new JsonData();
        _data["userid"] = MireDex.userInfo.getUid();
        _data["token"] = MireDex.userInfo.getToken();
        // The server is given the row's "id" as kid.
        _data["kid"] = mData.optString("id");
		
		mRequest.RequestUrlByPost("/webservice/removeCollection", _data, "1") ;
	}

	#region implemented abstract members of SelbenexBaseReciever

	public void OnRequestSuccess (string url, LitJson.JsonData data)
	{
		if (url.Equals("/webservice/removeCollection"))
		{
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
