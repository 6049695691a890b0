/*
 * Searches the server for users matching the text typed in the phone field and shows the results
 * as paged cells in a cached table view. A search click stores the key, resets the page to 1 and
 * posts a request; pulling the footer posts the next page with the same stored key. Successful
 * searchFriend responses pass their "list" array to HandlerJson, which tags every row with the
 * click type (and the group id in groupDoctor mode). Page 1 replaces the table and later pages
 * append to it. In groupDoctor mode the view listens for the add-doctor broadcast and closes
 * itself when it arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;
using System.Collections.Generic;

public class LDAddFriendActivity : SelbenexView,ISelbenexHttpReciever {
	
	public Button btn_search;
	public InputField et_phone;
	public SelbenexCachedTableView mListView;

	GameObject FriendPrefab;
	SelbenexHttpRequest request;

	/// <summary>
	/// Stored on a search click, so footer requests for later pages reuse the same key even if the
	/// input text changes afterwards.
	/// </summary>
	string search_key_code;//搜索条件
	List<object> mDataList = new List<object>();
	List<GameObject> mPrefabList = new List<GameObject>();
	/// <summary>
	/// HandlerJson advances this only after a non-empty page: after pages 1 and 2 each return rows,
	/// the next footer pull asks for page 3.
	/// </summary>
	int now_page=1;//搜索的页码
	/// <summary>
	/// Holds the default until OnViewShown reads a value from the data passed in.
	/// </summary>
	string mClickType="myFriend";//点击查看空间的类型 myFriend  groupDoctor群聊天界面添加医生
	string group_id;//如果mClickType为groupDoctor 需要添加医生的group_id
	
	void Awake(){
		btn_search.onClick.AddListener (mClickSearchEvent);
		request=gameObject.AddComponent<SelbenexHttpRequest>();
		request.SetReciever(this);
		FriendPrefab=SelbenexUtil.GetPrefab ("UIPrefabs/FriendsAndMessege/FriendCell");
	}
	void Start(){
		mListView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
	}
	override public void OnViewShown(System.Object data , System.Object result){
		// With null data the view keeps its defaults and registers no broadcast listener.
		if(data!=null){
			JsonData json=(JsonData)data;
			mClickType=json.optString("mClickType");
			group_id=json.optString("group_id");

			if("groupDoctor".Equals(mClickType)){
				Messenger.AddListener("BC_ADD_DOCTOR_GROUP_SUCCESS",addDoctorToGroupSuccess);
			}
		}
	}
	void OnDestroy(){
		// The listener is only added in groupDoctor mode, so removal is attempted only when the
		// event table holds that key.
		if(Messenger.eventTable.ContainsKey("BC_ADD_DOCTOR_GROUP_SUCCESS")){
			SelbenexUtil.Log("销毁广播=============");
			Messenger.RemoveListener("BC_ADD_DOCTOR_GROUP_SUCCESS",addDoctorToGroupSuccess);
		}
	}
	void addDoctorToGroupSuccess(){
		ViewManager.inst.HideWindow(this.gameObject,null,Transition.PushOutToBottom,null);
	}
	void OnFooterPullUpdate(){
		RequestListData();
	}
	void RequestListData(){
		JsonData data= new JsonData();
		data["userid"]=MireDex.userInfo.getUid();
		data["token"]=MireDex.userInfo.getToken();
		data["phone"]=search_key_code;
		data["now_page"]=now_page;
		data["page_size"]=15;

		// The reg_type filter is sent only in groupDoctor mode; myFriend searches omit it.
		if("groupDoctor".Equals(mClickType)){
			data["reg_type"]="2";
		}
		
		SelbenexUtil.Log(" ======="+data.ToJson());

		request.RequestUrlByPost("/webservice/searchFriend", data,"1");
		
	}
	void mClickSearchEvent(){
		if(string.IsNullOrEmpty(et_phone.text)){
			ViewManager.inst.ShowToast("搜索信息不能为空");
			return;
		}
		search_key_code=et_phone.text;
		// Resetting to page 1 makes HandlerJson replace the table instead of appending to it.
		now_page = 1;
		RequestListData();
	}
	//网络请求失败
	public void OnRequestError(string url, string status, string msg){
		RalraRix.HandleError(status,msg);
	}
	//网络请求成功
	public void OnRequestSuccess(string url, JsonData data){
		SelbenexUtil.Log("搜索好友成功了 1212======================================================= ");
		switch(url){
		case "/webservice/searchFriend":
			SelbenexUtil.Log("搜索好友成功了 ======================================================= "+data.ToJson());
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
		
		// Page 1 rebuilds both lists and reinitialises the table; any later page builds fresh
		// lists that are appended to the existing rows.
		if(now_page==1){
			mDataList.Clear();
			mPrefabList.Clear();

			for (int i = 0; i < data.Count; i++) {
				JsonData json=data[i];
				// Each row carries the current mode, plus group_id in groupDoctor mode, so the
				// cell built from it knows which context it was opened from.
				json["mClickType"]=mClickType;
				if("groupDoctor".Equals(mClickType)){
					json["group_id"]=group_id;
				}
				mDataList.Add (json);
				mPrefabList.Add (FriendPrefab);
			}
			Debug.Log ("进入初始化Cell");
			mListView.InitTableViewWith (mDataList, mPrefabList);
		}else{
			List<object> list=new List<object>();
			List<GameObject> prefabList=new List<GameObject>();
			for (int i = 0; i < data.Count; i++) {
				JsonData json=data[i];
				json["mClickType"]=mClickType;
				if("groupDoctor".Equals(mClickType)){
					json["group_id"]=group_id;
				}
				list.Add(json);
				prefabList.Add (FriendPrefab);
			}
			mListView.AddListDataAndUpdateTableView(list,prefabList);
		}
		// An empty page leaves now_page unchanged, so the next footer pull requests the same page
		// again.
		if (data != null && data.Count > 0) {
			now_page++;
		}
		// The footer is told whether this page returned any rows.
		mListView.NotifyFooterLoaded(data.Count > 0);
	}
}
