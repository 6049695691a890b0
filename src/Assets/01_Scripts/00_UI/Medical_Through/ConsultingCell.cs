/*
 * List cell for one consultation. UpdateViewWithData stores the row and sets a status label and
 * colour, and a tap opens a different screen for each status. When the row has an rc_group_id,
 * Start subscribes HandleTheUnReaderNumber to a Messenger event named by that id, and OnDestroy
 * removes it. Start reads mData, so UpdateViewWithData must run first. Unread counts show for
 * status "2", and for status "3" only while no evaluate_score exists.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class ConsultingCell : SelbenexCachedListViewItem {

	public Image mImage;
	public Text mUnReadNumber;
	public Button mBackBut;
	public Text mQuestionText;
	public Text mStatusText;
	JsonData mData;
	/// <summary>
	/// Green is used only for a finished, rated consultation; every other status uses processColor.
	/// </summary>
	Color completeColor = new Color32 (95, 186, 81, 255);
	Color processColor = new Color32 (255, 131, 101, 255);

	void Awake () {
		mBackBut.onClick.AddListener (mClickToDetailInfoEvent);
	}

	// 让容器调用让他绑定点消息消息事件 Start函数在CreateViewCell的时候调用
	void Start () {
		// The subscription is skipped whenever the event table already holds this group id, so
		// only the first cell for that id subscribes.
		if (!string.IsNullOrEmpty (mData.optString ("rc_group_id")) && !Messenger.eventTable.ContainsKey (mData.optString ("rc_group_id"))) {
			Messenger.AddListener<JsonData> (mData.optString ("rc_group_id"), HandleTheUnReaderNumber);
		}
	}

	void OnDestroy () {
		if (!string.IsNullOrEmpty (mData.optString ("rc_group_id")) && Messenger.eventTable.ContainsKey (mData.optString ("rc_group_id"))) {
			Messenger.RemoveListener<JsonData> (mData.optString ("rc_group_id"), HandleTheUnReaderNumber);
		}

	}

	void HandleTheUnReaderNumber (JsonData UnReadeNumber) {
		Debug.LogError ("ConsultingCell  " + UnReadeNumber.ToJson () + mData.optString ("rc_group_id"));
		// memberUnread is read as an object keyed by rc_group_id; optInt with this cell's id gives
		// its count.
		JsonData unReadList = UnReadeNumber ["memberUnread"];
		string status = mData.optString ("status");
		if ("2".Equals (status)) {
			mImage.gameObject.SetActive (true);
			RalraRix.ShowUnReadCount (mUnReadNumber, mImage, unReadList.optInt ((mData.optString ("rc_group_id"))));
		} else if ("3".Equals (status)) {
			//已完成
			if (string.IsNullOrEmpty (mData.optString ("evaluate_score"))) {
				mImage.gameObject.SetActive (true);
				RalraRix.ShowUnReadCount (mUnReadNumber, mImage, unReadList.optInt ((mData.optString ("rc_group_id"))));
			} else {
				mImage.gameObject.SetActive (false);
			}
		}
	}

	public override void UpdateViewWithData (object data, int index) {
		mData = (JsonData)data;

		string status = mData.optString ("status");
		// Status "0" shows not asked, "1" waiting, "2" in consultation, and "3" awaiting rating or
		// completed depending on evaluate_score; any other value leaves the label unchanged.
		if (status == "0") {
			this.mStatusText.text = "未提问";
			mStatusText.color = processColor;
		} else if (status == "1") {
			this.mStatusText.text = "等待中";
			mStatusText.color = processColor;
		} else if (status == "2") {
			this.mStatusText.text = "咨询中";
			mStatusText.color = processColor;
		} else if (status == "3") {
			//已完成
			if (string.IsNullOrEmpty (mData.optString ("evaluate_score"))) {
				this.mStatusText.text = "待评价";
				mStatusText.color = processColor;
			} else {
				this.mStatusText.text = "已完成";
				mStatusText.color = completeColor;
			}
		}
		// The unread badge is hidden on every bind and reappears only when an unread event
		// arrives.
		mImage.gameObject.SetActive (false);
		this.mQuestionText.text = mData.optString ("content");
	}

	void mClickToDetailInfoEvent () {
		// Status "0" reopens the question form, "1" shows SubmitQuestion with type 1, "2" starts a
		// native group chat, and "3" opens MessageActivity with doctor and member details and
		// clears unread marks for group_id.
		string status = mData.optString ("status");
		if (status == "0") {
			ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate("UIPrefabs/MedicalThrough/AskQuestions"), mData, Transition.PushInFromBottom, null, true);
		} else if (status == "1") {
			GameObject obj = SelbenexUtil.Instantiate ("UIPrefabs/MedicalThrough/SubmitQuestion");
			obj.GetComponent<SubmitQuestion> ().type = 1;
			ViewManager.inst.ShowMaskWindow (obj, null, Transition.FadeIn, null, false);
		} else if (status == "2") {
			SelbenexNativeManager.inst.startGroupChatFromMobile (mData.optString ("rc_group_id"), "3qwertyuiopljkhgfdsazxc"+mData.optString("doctor_name"), mData.optString ("id"), mData.optString ("doctor_name"), mData.optString ("doctor_imgurl"), mData.optString("doctor_id"));
		} else if (status == "3") {

			JsonData mAwakeData = new JsonData ();
			mAwakeData ["TargetId"] = mData.optString ("id");
			mAwakeData ["friendName"] = mData.optString ("doctor_name");

			mAwakeData ["TargetImg"] = mData.optString ("doctor_imgurl");
			mAwakeData ["send_img"] =  mData.optString ("member_imgurl");
			mAwakeData ["send_userid"] = mData.optString ("member_id");
			mAwakeData ["evaluate_score"] = mData.optString ("evaluate_score");

			ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate("UIPrefabs/Messege/MessageActivity"), mAwakeData, Transition.PushInFromBottom, null, true);
			SelbenexNativeManager.inst.ClearAllMessagesUnreadStatusFromMobile ("KJ_Group",mData.optString ("group_id"));
		}
	}
}
