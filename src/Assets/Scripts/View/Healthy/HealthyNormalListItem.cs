/*
 * Binds one reusable article cell to a JsonData item: thumbnail, title, author and a favourite
 * toggle. The toggle's current state is read from its own label text. OnClickCollectionBut sends
 * an add or remove request depending on whether the label shows 收藏 or 已收藏, and OnRequestSuccess
 * flips the icon and label once the server confirms. Tapping the cell opens a detail window with
 * the same item data.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Selbenex;
using LitJson;
using UnityEngine.UI;
using UnityEngine.Events;

public class HealthyNormalListItem : SelbenexCachedListViewItem , ISelbenexHttpReciever
{
	public Image mCollectionImage;
	public RawImage mImage;
	public Text title;
	public Text articleText;
	public Text collectionText;
	public Button mCollectionBut;
	public Button clickBtn;
	public Sprite mYSCImg;
	public Sprite mWSCImg;
	private JsonData mData;
	private SelbenexImageDownloader mDownloader;
	private SelbenexHttpRequest mRequest;

	private void Awake()
	{
		mRequest = this.gameObject.AddComponent<SelbenexHttpRequest>();
		mRequest.SetReciever (this);
		mDownloader = mImage.gameObject.AddComponent<SelbenexImageDownloader> ();
	}

	// Use this for initialization
	void Start () {
		clickBtn.onClick.AddListener (showDetail);
		mCollectionBut.onClick.AddListener (OnClickCollectionBut);


	}

	//data为json数据,为满足复杂形式可自定义
	public override void UpdateViewWithData(object data, int index)
	{
		// Cells are reused, so each visible field is overwritten here from the new item.
		mData = data as JsonData;
		mDownloader.Download (mData.optString ("imgurl"), 0);
		title.text = mData.optString("title");
		articleText.text = "作者：" + mData.optString("author");
		// Values other than "0" or "1" leave the icon and label from the cell's previous binding.
		if ("0".Equals (mData.optString ("is_collect"))) {
			mCollectionImage.sprite = mWSCImg;
			collectionText.text = "收藏";
		} else if ("1".Equals (mData.optString ("is_collect"))) {
			mCollectionImage.sprite = mYSCImg;
			collectionText.text = "已收藏";
		}
	}

	void OnClickCollectionBut(){
		if ("收藏".Equals (collectionText.text)) {
			string toolType = mData.optString ("tool_type");
			// Items with tool_type "4" are favourited with type "4"; all others use type "1".
			if ("4".Equals (toolType)) {
				RequestAddCollection ("4");
			}else
				RequestAddCollection ("1");
		} else if ("已收藏".Equals (collectionText.text)) {
			RequestRemoveCollection ();
		}
	}


//	显示详情页
	void showDetail(){

		GameObject zhish = SelbenexUtil.Instantiate ("UIPrefabs/Repository/KnowledgeDetail");
		ViewManager.inst.ShowWindow (zhish, mData, Transition.PushInFromBottom, null, true);
	}

	//	请求收藏接口
	void RequestAddCollection(string type){
		// Nothing is sent when JudgeLogin returns false.
		if (RalraRix.JudgeLogin ()) {
			JsonData data = new JsonData ();
			data ["userid"] = MireDex.userInfo.getUid ();
			data ["token"] = MireDex.userInfo.getToken ();
			data ["kid"] = mData.optString ("id");
			data ["type"] = type;
			mRequest.RequestUrlByPost ("/webservice/addCollection", data, "1");
		}
	}

	//	取消收藏接口
	void RequestRemoveCollection(){
		if (RalraRix.JudgeLogin ()) {
			JsonData data = new JsonData ();
			data ["userid"] = MireDex.userInfo.getUid ();
			data ["token"] = MireDex.userInfo.getToken ();
			data ["kid"] = mData.optString ("id");
			mRequest.RequestUrlByPost ("/webservice/removeCollection", data, "1");
		}
	}

	/// <summary>
	/// The icon and label change only after the server succeeds; on error they are left as they
	/// were.
	/// </summary>
	public  void OnRequestSuccess(string url, JsonData data){
		if (url.Equals ("/webservice/addCollection")) {
			mCollectionImage.sprite = mYSCImg;
			collectionText.text = "已收藏";
		} else if (url.Equals ("/webservice/removeCollection")) {
			mCollectionImage.sprite = mWSCImg;
			collectionText.text = "收藏";
		}
	}

	public  void OnRequestError(string url, string status, string msg){
		RalraRix.HandleError (status, msg);
	}

	public  void OnRequestStart(string url){
	}

	public  void OnRequestEnd(string url){
	}
}
