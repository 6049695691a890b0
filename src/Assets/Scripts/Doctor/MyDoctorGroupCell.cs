using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class MyDoctorGroupCell : SelbenexCachedListViewItem {

	public Button btn_add_doctor;

	public JsonData mData;

	void Start() {
		btn_add_doctor.onClick.AddListener (mClickAddBabyEvent);
	}
		
	public override void UpdateViewWithData (object data, int index)
	{
		mData = (JsonData)data;
		showData ();
	}

	private void showData(){
		if ("0".Equals (mData.optString ("type"))) {
			btn_add_doctor.GetComponentInChildren<Text> ().text = "邀请医生";
		} else if ("1".Equals (mData.optString ("type"))) {
			btn_add_doctor.GetComponentInChildren<Text> ().text = "解散工作站";
		}
	}

	private void mClickAddBabyEvent(){
		if (RalraRix.JudgeLogin (false)) {
			if("0".Equals(mData.optString("type"))){
				JsonData jsonData = new JsonData ();
				jsonData ["mClickType"] = "groupDoctor";
				jsonData ["group_id"] = mData.optString ("group_id");
				ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/FriendsAndMessege/AddFriendActivity"), jsonData, Transition.PushInFromBottom, null, true);
			}else if("1".Equals(mData.optString("type"))){
				ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate ("UIPrefabs/Main/Doctor/DialogDIsslotionWorkstation"),null, Transition.PushInFromTop,null ,false);
			}
		}
	}

}
