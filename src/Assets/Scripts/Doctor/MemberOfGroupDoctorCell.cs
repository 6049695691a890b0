using UnityEngine;
using LitJson;
using UnityEngine.UI;
using Selbenex;

public class MemberOfGroupDoctorCell : SelbenexCachedListViewItem {

	public Text tv_name; //名字
	public RawImage iv_user; //头像
	public Button btn_delete;

	public JsonData mData;

	private SelbenexImageDownloader mImageDownloader;

	void Start() {
		btn_delete.onClick.AddListener (mClickDeleteEvent);
	}

	private void mClickDeleteEvent(){
		SelbenexUtil.Log (mData.ToJson () + "===========点击删除=======" + mData.optString ("doctor_id"));
		Messenger.Broadcast("BC_DELETE_DOCTOR_GROUP_MEMBER", mData.optString("doctor_id"));
	}

	public override void UpdateViewWithData (object data, int index)
	{
			btn_delete.gameObject.SetActive (false);
		if (data != null) {
			mData = (JsonData)data;
		}
		showData ();
	}

	private void showData(){
		if (mImageDownloader == null) {
			mImageDownloader = iv_user.gameObject.AddComponent<SelbenexImageDownloader> ();
		}
		tv_name.text = mData.optString("name");
		mImageDownloader.Download (mData.optString("imgurl"),0);
		if (!mData.optString ("doctor_id").Equals (mData.optString ("create_id"))) {
			SelbenexUtil.Log (mData.optString ("doctor_id") + "===========这不是创建者=======" + mData.optString ("create_id"));
			if ("0".Equals (mData.optString ("type"))) {
				btn_delete.gameObject.SetActive (false);
			} else if ("1".Equals (mData.optString ("type"))) {
				btn_delete.gameObject.SetActive (true);
			}
		} else {
			SelbenexUtil.Log (mData.optString ("doctor_id") + "===========这是创建者=======" + mData.optString ("create_id"));
			
		}
	}
}
