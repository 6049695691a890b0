/*
 * Filters a friend list handed in by the caller locally as the user types, without any network
 * request. OnViewShown stores the array, or an empty array when none is given. Every change to the
 * search field rebuilds the table from the entries whose nickname or description contains the
 * text. Start finds the child table view and loads the cell prefabs.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;
using System.Collections.Generic;

public class LDSearchMyFriendActivity : SelbenexView {

	public Button btn_cancel;
	public InputField et_search_info;

	SelbenexCachedTableView mListView;
	GameObject FriendTitlePrefab;
	GameObject FriendPrefab;

	JsonData mFriendData;

	List<object> mDataList = new List<object>();
	List<GameObject> mPrefabList = new List<GameObject>();

	void Start(){
		btn_cancel.onClick.AddListener (mCLickCancelEvent);
		et_search_info.onValueChanged.AddListener (mSearchInfoChangeEvent);

		mListView = this.GetComponentInChildren<SelbenexCachedTableView>();
		FriendTitlePrefab=SelbenexUtil.GetPrefab ("UIPrefabs/FriendsAndMessege/FriendTitleCell");
		FriendPrefab=SelbenexUtil.GetPrefab ("UIPrefabs/FriendsAndMessege/FriendCell");

		mDataList = new List<object>();
	}
	override public void OnViewShown(System.Object data , System.Object result){
		
		if (data != null) {
			mFriendData = (JsonData)data;
		} else {
			// An empty array gives Count 0, so the filter loop runs zero times and typing shows an
			// empty table.
			mFriendData = new JsonData ();
			mFriendData.SetJsonType (JsonType.Array);
		}
	}
	void mCLickCancelEvent(){
		ViewManager.inst.HideWindow(this.gameObject,null,Transition.PushOutToBottom,null);
	}
	void mSearchInfoChangeEvent(string v){
		// Both lists are cleared on every change, so the table is rebuilt from scratch rather than
		// narrowed.
		mDataList.Clear();
		mPrefabList.Clear();
		
			if(!string.IsNullOrEmpty(v)){
			for (int i = 0; i < mFriendData.Count; i++) {
				JsonData json = mFriendData [i];

				// Contains is case-sensitive: "Li" matches "Lily" but not "lily".
				if (json.optString ("nickname").Contains (v)	//昵称
				           ||json.optString ("description").Contains (v)) {		//备注
					mDataList.Add (json);
					mPrefabList.Add (FriendPrefab);
				}
			}
		}

		// This also runs when the text is empty, which clears the table.
		mListView.InitTableViewWith (mDataList, mPrefabList);
	}
}
