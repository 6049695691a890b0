/*
 * A UI entry that shows one system message from a JSON record and lets the user agree to or reject
 * a request. SetMsg stores the record, sizes the bubble to the text, loads the sender image and
 * calls JudgeTypeAndShow to choose the icon and the button state from "ConversationType". A click
 * on the button goes one of two ways: type 5 opens a friend-apply dialog and waits for a messenger
 * event, and other types ask yes or no and post an audit request whose reply comes back through
 * OnRequestSuccess. SetMsg must run before any click, because every handler reads mData.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using LitJson;
using Selbenex;

public class SystemSendMsg : SelbenexView, ISelbenexHttpReciever
{
	public Text tv_msg;

	public Text tv_senduser_name;

	public Image iv_msg_bg;

	public Image iv_other_img;

	public Image iv_bg;

	public Image iv_type;

	public Button btn_operation;

	public Texture2D add_friend;

	public Texture2D system_msg;

	public Texture2D follow_msg;

	/// <summary>
	/// Height of one text line, used by GetTextLine to turn the preferred height into a line count.
	/// </summary>
	private float height = 30f;

	private JsonData mData;

	private SelbenexHttpRequest request;

	/// <summary>
	/// Holds 1 for agree or 2 for reject, so OnRequestSuccess knows which label to show when the
	/// reply arrives.
	/// </summary>
	private int isAgree;

	/// <summary>
	/// Makes sure the messenger subscription is added once and is removed in OnDestroy only if it
	/// was added.
	/// </summary>
	private bool isListening;

	private void Start()
	{
		// The request component belongs to this object, and its replies come back to the
		// ISelbenexHttpReciever methods below.
		this.request = base.gameObject.AddComponent<SelbenexHttpRequest>();
		this.request.SetReciever(this);
	}

	/// <summary>
	/// Called by the messenger with "1" for agree; any other value is shown as rejected. The button
	/// is also made non-interactable.
	/// </summary>
	private void mOperationSuccess(string type)
	{
		this.btn_operation.interactable = false;
		if ("1".Equals(type))
		{
			this.tv_senduser_name.text = this.mData.optString("nickname") + "(已同意)";
		}
		else
		{
			this.tv_senduser_name.text = this.mData.optString("nickname") + "(已拒绝)";
		}
	}

	public void SetMsg(JsonData data)
	{
		this.mData = data;
		this.btn_operation.onClick.AddListener(new UnityAction(this.mCLickOperationEvent));
		this.tv_msg.text = data.optString("Content");
		// With height 30, a preferred height of 45 gives 1 line and 75 gives 2, because the
		// division truncates.
		int textLine = this.GetTextLine();
		if (textLine != 1)
		{
			// Preferred height plus 68 is the bubble height, and the outer background is 54
			// taller. For example, 60 gives 128 and 182.
			float num = this.tv_msg.preferredHeight + 68f;
			this.iv_bg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num + 54f);
			this.iv_msg_bg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num);
		}
		else
		{
			float num2 = this.tv_msg.preferredHeight + 68f;
			this.iv_bg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num2 + 54f);
			this.iv_msg_bg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num2);
			// Only a single-line message shrinks the bubble to the text width plus 40 of padding.
			this.iv_msg_bg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, this.tv_msg.preferredWidth + 40f);
			this.tv_msg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, this.tv_msg.preferredWidth);
		}
		this.iv_other_img.gameObject.AddComponent<SelbenexImageDownloader>().Download(data.optString("imgurl"), 0);
		this.tv_senduser_name.text = data.optString("nickname");
		this.JudgeTypeAndShow(data.optInt("ConversationType"));
	}

	private void mCLickOperationEvent()
	{
		// Type 5 uses its own dialog and learns the result from a messenger event rather than from
		// this object's request.
		if (this.mData.optInt("ConversationType") == 5)
		{
			if (!this.isListening)
			{
				Messenger.AddListener<string>("FRIENF_appply_operation_success", new Callback<string>(this.mOperationSuccess));
				this.isListening = true;
			}
			ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Messege/DialogFriendApply"), this.mData, Transition.PushInFromTop, null, false);
		}
		else
		{
			ViewManager.inst.ShowDialog("您是否同意", new Callback<object>(this.OnclickYes), new Callback<object>(this.OnclickNo), null, string.Empty);
		}
	}

	private void OnDestroy()
	{
		if (this.isListening)
		{
			Messenger.RemoveListener<string>("FRIENF_appply_operation_success", new Callback<string>(this.mOperationSuccess));
			this.isListening = false;
		}
	}

	private void OnclickYes(object data)
	{
		this.RequestAuditMedicalApply(1);
		this.isAgree = 1;
	}

	private void OnclickNo(object data)
	{
		this.RequestAuditMedicalApply(2);
		this.isAgree = 2;
	}

	/// <summary>
	/// Types 1–4 and 6 show an icon and turn the button off. Types 5 and 7 keep it on unless
	/// audit_status is already "1" or "2". Any other type changes nothing.
	/// </summary>
	private void JudgeTypeAndShow(int type)
	{
		switch (type)
		{
		case 1:
		case 2:
		case 3:
		case 4:
			this.btn_operation.enabled = false;
			this.iv_type.sprite = RalraRix.CreateSp(this.system_msg, 0f, 0f);
			break;
		case 5:
			this.btn_operation.enabled = true;
			this.iv_type.sprite = RalraRix.CreateSp(this.add_friend, 0f, 0f);
			if ("1".Equals(this.mData.optString("audit_status")))
			{
				this.tv_senduser_name.text = this.mData.optString("nickname") + "(已同意)";
				this.btn_operation.enabled = false;
			}
			else if ("2".Equals(this.mData.optString("audit_status")))
			{
				this.tv_senduser_name.text = this.mData.optString("nickname") + "(已拒绝)";
				this.btn_operation.enabled = false;
			}
			break;
		case 6:
			this.btn_operation.enabled = false;
			this.iv_type.sprite = RalraRix.CreateSp(this.follow_msg, 0f, 0f);
			break;
		case 7:
			this.btn_operation.enabled = true;
			if ("1".Equals(this.mData.optString("audit_status")))
			{
				this.tv_senduser_name.text = this.mData.optString("nickname") + "(已同意)";
				this.btn_operation.enabled = false;
			}
			else if ("2".Equals(this.mData.optString("audit_status")))
			{
				this.tv_senduser_name.text = this.mData.optString("nickname") + "(已拒绝)";
				this.btn_operation.enabled = false;
			}
			break;
		}
	}

	private int GetTextLine()
	{
		return (int)(this.tv_msg.preferredHeight / this.height);
	}

	private void RequestAuditMedicalApply(int type)
	{
		// If the user is not logged in, nothing is sent and the label stays as it is.
		if (MireDex.isLogin == 0)
		{
			return;
		}
		JsonData jsonData = new JsonData();
		jsonData["token"] = MireDex.userInfo.getToken();
		jsonData["userid"] = MireDex.userInfo.getUid();
		jsonData["message_id"] = this.mData.optString("MessageId");
		// 1 means agree and 2 means reject, the same codes JudgeTypeAndShow reads from
		// audit_status.
		jsonData["audit_status"] = type;
		this.request.RequestUrlByPost("/webservice/auditMedicalApply", jsonData, "1");
	}

	public void OnRequestSuccess(string url, JsonData data)
	{
		// Replies from other URLs are ignored.
		if ("/webservice/auditMedicalApply".Equals(url))
		{
			if (this.isAgree == 1)
			{
				this.tv_senduser_name.text = this.mData.optString("nickname") + "(已同意)";
			}
			else if (this.isAgree == 2)
			{
				this.tv_senduser_name.text = this.mData.optString("nickname") + "(已拒绝)";
			}
		}
	}

	public void OnRequestError(string url, string status, string msg)
	{
		RalraRix.HandleError(status, msg);
	}

	public void OnRequestStart(string url)
	{
	}

	public void OnRequestEnd(string url)
	{
	}
}
