/*
 * Shows a message type label from the "text" field and forwards a tap to the enclosing
 * DialogSelectMsgType's mClickBackEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class MsgTypeSelectCell : SelbenexCachedListViewItem
{
	public Text tv_msg_type;

	public Button btn_bg;

	private JsonData mData;

	private DialogSelectMsgType dialogSelectMsgType;

	private void Start()
	{
		this.btn_bg.onClick.AddListener(new UnityAction(this.mCLickTypeEvent));
	}

	private void mCLickTypeEvent()
	{
		this.dialogSelectMsgType.mClickBackEvent();
	}

	public override void UpdateViewWithData(object data, int index)
	{
		this.mData = (JsonData)data;
		this.tv_msg_type.text = this.mData.optString("text");
		// The dialog reference is set only here, so the cell must be bound before it is tapped.
		this.dialogSelectMsgType = this.ViewParent.GetComponentInParent<DialogSelectMsgType>();
	}
}
