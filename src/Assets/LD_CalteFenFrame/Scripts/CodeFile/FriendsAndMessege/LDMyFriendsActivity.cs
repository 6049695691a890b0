/*
 * Fetches the signed-in user's friend list each time the view is shown and fills a cached table
 * view with it. OnViewShown records an optional click type, RequestFriendList posts the uid and
 * token, and the reply's "list" array goes to HandlerJson, which builds matching data and prefab
 * lists for the table. The request object and prefabs are set up in Start, which OnViewShown
 * depends on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Selbenex;
using LitJson;

public class LDMyFriendsActivity : SelbenexView,ISelbenexHttpReciever {
	public Button btn_add;
	public JsonData mFriendData;
	public RectTransform headerTrans;

	SelbenexHttpRequest request;
	SelbenexCachedTableView mListView;
	GameObject FriendTitlePrefab;
	GameObject FriendPrefab;

	List<object> mDataList = new List<object>();
	List<GameObject> mPrefabList = new List<GameObject>();

	/// <summary>
	/// The value "ChooseFamilyRole" leaves out the title row.
	/// </summary>
	string mClickType=string.Empty;//点击进入当前界面的类型  ChooseFamilyRole
	
	void Awake(){
		Messenger.AddListener ("HideLDMyFriendsActivity", HideGameObject);

		// On iPhone X the header moves down 48 units and becomes 176 (88*2) tall.
		if (RalraRix.isiPhoneX ()) {
			headerTrans.anchoredPosition3D=new Vector2(0,48);
			headerTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 88*2);
		}
	}
	void OnDestroy(){
		Messenger.RemoveListener ("HideLDMyFriendsActivity", HideGameObject);
	}
	
	void Start(){

		btn_add.onClick.AddListener (mClickAddFriendEvent);
		
		mListView = this.GetComponentInChildren<SelbenexCachedTableView>();
		FriendTitlePrefab=SelbenexUtil.GetPrefab ("UIPrefabs/FriendsAndMessege/FriendTitleCell");
		FriendPrefab=SelbenexUtil.GetPrefab ("UIPrefabs/FriendsAndMessege/FriendCell");

		request=gameObject.AddComponent<SelbenexHttpRequest>();
		request.SetReciever(this);
	}
	
	override public void OnViewShown(System.Object data , System.Object result){
		
		if(data!=null){
			mClickType=(string)data;
		}

		RequestFriendList ();
	}
	
	void RequestFriendList(){
		JsonData data= new JsonData();
		data["userid"]=MireDex.userInfo.getUid();
		data["token"]=MireDex.userInfo.getToken();
		
		request.RequestUrlByPost("/webservice/getFriendList", data,"1");
		
	}
	
	void mClickAddFriendEvent(){
		ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/FriendsAndMessege/AddFriendActivity"),null,Transition.PushInFromBottom, null);
	}
	
	void HideGameObject(){
		ViewManager.inst.HideWindow(this.gameObject,null,Transition.PushOutToBottom,null);
	}
	//网络请求失败
	public void OnRequestError(string url, string status, string msg){
		RalraRix.HandleError(status,msg);
	}
	//网络请求成功
	public void OnRequestSuccess(string url, JsonData data){
		switch(url){
		case "/webservice/getFriendList":
			SelbenexUtil.Log("获取好友列表: "+data.ToJson());
			HandlerJson(data["list"]);
			break;
		}
	}
	//开始请求
	public void OnRequestStart(string url){
		ViewManager.inst.ShowLoading();
	}
	//请求结束
	public void OnRequestEnd(string url){
		ViewManager.inst.HideLoading();
	}
	
	
	void HandlerJson(JsonData data){

		mFriendData = data;

		mDataList.Clear();
		mPrefabList.Clear();

		if (!"ChooseFamilyRole".Equals (mClickType)) {
			// The title row is an empty record paired with the title prefab, so friends begin at
			// index 1, or at 0 in "ChooseFamilyRole" mode.
			mDataList.Add (new JsonData ());
			mPrefabList.Add (FriendTitlePrefab);
		}

		for (int i = 0; i < data.Count; i++) {
			JsonData json=data[i];
			// The click type is written into each record so the detail view can branch on
			// "mClickType".
			json["mClickType"]=mClickType;
			mDataList.Add (json);
			mPrefabList.Add (FriendPrefab);

			//存储聊天信息
			string remarks = data [i].optString ("description");
			string friendUuid=data[i].optString("id");
			if(!string.IsNullOrEmpty(remarks)){
				MessageUtil.StorageCacheData("reamrks"+friendUuid,remarks);
			}
			MessageUtil.StorageCacheData("nickname"+friendUuid,data[i].optString("nickname"));
			MessageUtil.StorageCacheData("imageurl"+friendUuid,data[i].optString("imgurl"));
		}
		// Both lists are built in step and have equal length, so index i of one matches index i of
		// the other.
		mListView.InitTableViewWith (mDataList, mPrefabList);
	}
}
