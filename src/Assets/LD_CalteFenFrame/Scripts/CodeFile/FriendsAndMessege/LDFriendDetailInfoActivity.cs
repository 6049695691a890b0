/*
 * Shows one user's profile from a JSON record handed in when the view opens. From it the viewer
 * can add or delete the friend, toggle the blacklist, edit a remark, open the user's space, or
 * start a chat. OnViewShown stores the record in mData and ShowData draws it. Each action builds a
 * POST body from the current user's uid and token plus the record's "id", and sends it through the
 * one shared request object. Replies come back to OnRequestSuccess, which switches on the URL,
 * writes the new state into mData and the local fields, and redraws. Deleting takes two steps: the
 * button opens a confirmation dialog, and the removal request goes out only when the
 * "bc_BC_DELETE_FRIEND_HOME" message arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class LDFriendDetailInfoActivity : SelbenexView, ISelbenexHttpReciever {
	public Text tv_friend_name;
	public Text tv_remark;
	public Text tv_friend_space;
	public Text tv_operation;
	public RawImage iv_friend_img;
	public Button btn_send_msg;
	public Button btn_friend_operation;
	public Button btn_space;
	public Button btn_save_remark;
	public Button btn_blacklist;
	public Image iv_blacklist;
	public Image iv_remove_blacklist;
	public Image iv_remark;
	/// <summary>
	/// Set by OnViewShown; every action handler reads its "id", so it must be filled before any
	/// button is used.
	/// </summary>
	public JsonData mData;

	string is_friend;		//0:不是好友，1:表示好友

	string remark;		//备注
	/// <summary>
	/// Any value other than "0" counts as blacklisted, both for the icons and for which request a
	/// click sends.
	/// </summary>
	string isBlackList="0";//0：未加入黑名单  1已经加入黑名单

	SelbenexHttpRequest request;

	void Awake(){
		// Created in Awake so it exists before any click or reply; the message listener added
		// below is removed again in OnDestroy.
		request = gameObject.AddComponent<SelbenexHttpRequest>();
		request.SetReciever(this);
		Messenger.AddListener ("bc_BC_DELETE_FRIEND_HOME", mConfirmToDeleteFriend);

		btn_blacklist.onClick.AddListener (mClickBlackListEvent);
		btn_friend_operation.onClick.AddListener(mClickOperationEvent);
		btn_space.onClick.AddListener (mClickSpaceEvent);
		btn_send_msg.onClick.AddListener (mCLickSendMsgEvent);
		btn_save_remark.onClick.AddListener (mclickSaveRemarkEvent);
	}
	void OnDestroy(){
		Messenger.RemoveListener ("bc_BC_DELETE_FRIEND_HOME", mConfirmToDeleteFriend);
	}
	void Start(){

		// Registration type "2" hides the chat button, and "2" or "8" hides the add/delete button;
		// ShowData later decides the chat button again from friendship and the same "2" check.
		if ("2".Equals (MireDex.userInfo.getReg_type())) {
			btn_send_msg.gameObject.SetActive(false);
		}
		if (MireDex.userInfo.getReg_type () != "2" && MireDex.userInfo.getReg_type () != "8") {
			btn_friend_operation.gameObject.SetActive (true);
		} else {
			btn_friend_operation.gameObject.SetActive (false);
		}
		
	}
	override public void OnViewShown(System.Object data , System.Object result){
		// A null argument keeps the previous record and display unchanged.
		if(data!=null){
			mData=(JsonData)data;
			ShowData();
		}
	}

	void mClickBlackListEvent(){
		JsonData data = new JsonData();
		data ["userid"] = MireDex.userInfo.getUid ();
		data ["token"] = MireDex.userInfo.getToken ();
		data ["friend_id"] = mData.optString("id");
		// Asks for the opposite of the current state: "0" sends type "1" to add, anything else
		// sends "0" to remove; the icons change only when the reply arrives.
		if("0".Equals(isBlackList)){
			data ["type"] = "1";
		}else{
			data ["type"] = "0";
		}
		request.RequestUrlByPost ("/webservice/addOrRemoveBlack", data, "1");

	}
	void BlackListFriend(){
		
	}
	
	void mclickSaveRemarkEvent(){
		// The dialog opens with empty text and hands the entered value to OnclickInputFieldSave.
		ViewManager.inst.ShowInputFieldDialog(string.Empty, OnclickInputFieldSave, "保存");
	}
	void OnclickInputFieldSave(System.Object data){
		string note=data.ToString();
		JsonData jd = new JsonData ();
		jd ["userid"] = MireDex.userInfo.getUid ();
		jd ["token"] = MireDex.userInfo.getToken ();
		jd ["friend_id"] = mData.optString("id");
		jd ["note"] = note;
		// The labels are not touched here; they are updated from the note the server returns.
		request.RequestUrlByPost ("/webservice/editNote", jd, "1");
	}
	void mClickSpaceEvent(){
		// "mClickType" is the tag the friend list writes into each record; "myDoctor" opens the
		// doctor detail window with the whole record, otherwise the native user centre is opened
		// by id.
		if (mData.optString ("mClickType").Equals ("myDoctor")) {
			ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/Doctor/DoctorUserDetail"), mData, Transition.PushInFromBottom, null);
		} else {
			SelbenexNativeManager.inst.PushOtherCenterView(mData.optString ("id"));
		}
	}
	
	void mCLickSendMsgEvent(){
		if (RalraRix.JudgeLogin ()) {
			string uuid = mData.optString ("id");
			string nickname;
			// A non-empty remark is used as the chat title in place of the nickname, the same rule
			// ShowData uses for the name label.
			if(!string.IsNullOrEmpty(mData.optString("description"))){
				nickname=mData.optString("description");
			}else{
				nickname=mData.optString("nickname");
			}
			string imgUrl = mData.optString ("imgurl");
			MessageUtil.StartChatInterface(uuid, nickname, imgUrl, string.Empty);
		}
	}
	
	/// <summary>
	/// Run only by the broadcast message, and acts on this view's current mData.
	/// </summary>
	void mConfirmToDeleteFriend(){
		
		//删除好友
		JsonData data = new JsonData ();
		data ["userid"] = MireDex.userInfo.getUid ();
		data ["token"] = MireDex.userInfo.getToken ();
		data ["friend_id"] = mData.optString("id");
		SelbenexUtil.Log ("开始添加好友数 ===================================="+data.ToJson());
		request.RequestUrlByPost ("/webservice/removeFriend", data, "1");
	}
	
	void mClickOperationEvent(){
		if (RalraRix.JudgeLogin ()) {
			
			// For a friend, shows the confirmation dialog; for anyone else, sends an add request
			// right away.
			if("1".Equals(is_friend)){
				ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/FriendsAndMessege/DialogDeleteFriend"),mData,Transition.PushInFromTop,null);
			}else{
				AddData();
			}
		}
	}
	
	void AddData(){
		JsonData data= new JsonData();
		data["userid"]=MireDex.userInfo.getUid();
		data["token"]=MireDex.userInfo.getToken();
		data["friend_id"]=mData.optString("id");
		
		// Sends a friend request only; on success just a toast is shown and is_friend stays
		// unchanged.
		request.RequestUrlByPost("/webservice/addFriend", data,"1");
	}
	void ShowData(){
		// A missing "is_friend" is read as "0" (not a friend).
		is_friend=mData.optString("is_friend","0");
		isBlackList=mData.optString("is_black");
		SHowBlackList ();

		iv_friend_img.gameObject.AddComponent<SelbenexImageDownloader> ().Download(mData.optString("imgurl"), 0);

		if ("1".Equals(is_friend)) {
			// When a remark exists it fills the name, the remark and the "的主页" space label;
			// otherwise the nickname is used and the remark label keeps its old text.
			if(!string.IsNullOrEmpty(mData.optString("description"))){//如果有备注

				tv_friend_name.text=mData.optString("description");
				remark=mData.optString("description");
				tv_remark.text=mData.optString("description");
				tv_friend_space.text=mData.optString("description")+"的主页";
			}else{
				tv_friend_name.text=mData.optString("nickname");
				tv_friend_space.text=mData.optString ("nickname")+"的主页";
			}
			iv_remark.gameObject.SetActive(true);
			tv_operation.color=SelbenexConst.COLOR_DELETE_FRIEND_TEXT_COLOR;
			tv_operation.text="删除好友";
			if("2".Equals(MireDex.userInfo.getReg_type())){
				SelbenexUtil.Log("影藏来了111 --==== "+MireDex.userInfo.getReg_type());
				btn_send_msg.gameObject.SetActive(false);
			}else{
				btn_send_msg.gameObject.SetActive(true);
			}

		} else {
			// Non-friends get the nickname, no remark icon, the add-friend label and no chat
			// button.
			tv_friend_name.text=mData.optString("nickname");
			tv_friend_space.text=mData.optString ("nickname")+"的主页";
			iv_remark.gameObject.SetActive(false);
			tv_operation.color=SelbenexConst.COLOR_ADD_FRIEND_TEXT_COLOR;
			tv_operation.text="加为好友";

			btn_send_msg.gameObject.SetActive(false);
		}

	}
	void SHowBlackList(){
		// Exactly one of the two icons is shown.
		if ("0".Equals (isBlackList)) {
			iv_blacklist.gameObject.SetActive(true);
			iv_remove_blacklist.gameObject.SetActive(false);
		} else {
			iv_remove_blacklist.gameObject.SetActive(true);
			iv_blacklist.gameObject.SetActive(false);
		}
	}
	//网络请求失败
	public void OnRequestError(string url, string status, string msg){
		RalraRix.HandleError(status,msg);
	}
	//网络请求成功
	public void OnRequestSuccess(string url, JsonData data){
		SelbenexUtil.Log("操作成功了=============================================== ");
		// Replies from URLs not listed here are ignored.
		switch(url){
		case "/webservice/removeFriend":
			// Marks the user as not a friend and redraws, which switches the button back to adding
			// and hides chat.
			mData ["is_friend"] = "0";
			ShowData ();
			break;
		case "/webservice/addFriend":
			ViewManager.inst.ShowToast("您已成功发送添加好友申请，请等待对方回复！");
			break;
		case "/webservice/editNote":
			// The stored description is updated too, so a later chat or redraw uses the new
			// remark.
			remark=data.optString("note");
			mData["description"] = remark;
			tv_remark.text = data.optString("note");
			tv_friend_name.text = remark;
			tv_friend_space.text = remark + "的空间";
			break;

		case "/webservice/addOrRemoveBlack":
			// The server's value becomes the new state and is saved into the record.
			isBlackList=data.optString("is_black");
			mData["is_black"]=isBlackList;
			SHowBlackList();
			break;
		}
	}
	//开始请求
	public void OnRequestStart(string url){
		// Every request is bracketed by the loading overlay, which is hidden in OnRequestEnd.
		ViewManager.inst.ShowLoading();
	}
	//请求结束
	public void OnRequestEnd(string url){
		ViewManager.inst.HideLoading();
	}
}
