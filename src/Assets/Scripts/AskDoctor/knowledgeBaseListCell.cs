/*
 * Binds one knowledge-base article row in a cached list view and lets the user toggle whether it
 * is collected. UpdateViewWithData stores the row's JsonData, starts the image download and sets
 * the title, author and collect icon. The collect button then posts an add or remove request, and
 * the success callback flips the icon and label. Tapping the row opens the article's url in a
 * native web view.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class knowledgeBaseListCell : SelbenexCachedListViewItem,ISelbenexHttpReciever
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
	/// <summary>
	/// Row data from the latest UpdateViewWithData. The button handlers read it, so they assume the
	/// row has been bound.
	/// </summary>
	private JsonData mData;
	private SelbenexImageDownloader mDownloader;

	private SelbenexHttpRequest mRequest;
	void Awake()
	{
		mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
		mRequest.SetReciever(this);
		mDownloader = mImage.gameObject.AddComponent<SelbenexImageDownloader>();
	}
	void Start()
	{
		clickBtn.onClick.AddListener (showDetail);
		mCollectionBut.onClick.AddListener (OnClickCollectionBut);
	}

	public override void UpdateViewWithData(object data, int index)
	{
		mData = data as JsonData;
		mDownloader.Download(mData.optString("imgurl"), 0);
		title.text=mData.optString ("title");
		articleText.text = "作者："+mData.optString ("author");
		// Only "0" and "1" are handled. Any other is_collect leaves whatever icon and label the
		// row already showed.
		if ("0".Equals(mData.optString("is_collect"))) {
			mCollectionImage.sprite = mWSCImg;
			collectionText.text = "收藏";
		} else if ("1".Equals(mData.optString("is_collect"))) {
			mCollectionImage.sprite = mYSCImg;
			collectionText.text = "已收藏";
		}
	}
	/// <summary>
	/// 收藏按钮响应事件.
	/// </summary>
	private void OnClickCollectionBut() {
		// The label text doubles as the collected state, so the request follows what the row
		// shows, not mData.
		if ("收藏".Equals(collectionText.text)) {
			string type = mData.optString ("tool_type");
			// A tool_type of "4" is sent as collection type "4"; every other value is sent as "1".
			if ("4".Equals (type)) {
				RequestAddCollection ("4");
			} else {
				RequestAddCollection ("1");
			}
		} else if ("已收藏".Equals(collectionText.text)) {
			RequestRemoveCollection();
		}
	}

	private void showDetail(){
		string mtitle;
		// SubTitle, added by the list screen, takes priority over the article's own title.
		if (mData.Keys.Contains ("SubTitle")) {
			mtitle = mData ["SubTitle"].ToString ();
		}else if (mData.Keys.Contains ("title")) {
			mtitle = mData ["title"].ToString ();
		} else {
			mtitle = string.Empty;
		}
		SelbenexNativeManager.inst.StartWebViewFromMobile (mData.optString ("url"), mtitle,"0");

	}
		
	private void RequestAddCollection(string type) {
		// Nothing is sent unless JudgeLogin(false) returns true.
		if (RalraRix.JudgeLogin (false)) {
			JsonData list_params = new JsonData ();
			list_params ["userid"] = MireDex.userInfo.getUid();
			list_params ["token"] = MireDex.userInfo.getToken();
			list_params ["kid"] = mData.optString("id");
			list_params ["type"] = type;
			mRequest.RequestUrlByPost ("/webservice/addCollection", list_params,"1");
		}
	}

	private void RequestRemoveCollection() {
		if (RalraRix.JudgeLogin (false)) {
			JsonData list_params = new JsonData ();
			list_params ["userid"] = MireDex.userInfo.getUid();
			list_params ["token"] = MireDex.userInfo.getToken();
			list_params ["kid"] = mData.optString("id");
			mRequest.RequestUrlByPost ("/webservice/removeCollection", list_params,"1");
		}
	}

	public void OnRequestSuccess (string url, JsonData data)
	{
		// The row changes only after the server confirms. On an error the icon and label stay as
		// they were.
		if (url.Equals ("/webservice/addCollection")) {
			mCollectionImage.sprite = mYSCImg;
			collectionText.text = "已收藏";
		} else if (url.Equals ("/webservice/removeCollection")) {
			mCollectionImage.sprite = mWSCImg;
			collectionText.text = "收藏";
		}
	}

	public void OnRequestError(string url, string status, string msg)
	{
		RalraRix.HandleError (status, msg);
	}

	public void OnRequestStart(string url)
	{
	}

	public void OnRequestEnd(string url)
	{
	}
}
