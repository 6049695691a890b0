/*
 * Shows one chat bubble for a message the local user sent, sizes the bubble to its text and spins
 * a send indicator beside it. SetMsg lays out the bubble, loads the avatar and starts the spin.
 * For a new message (isHistory "0") it then calls SendMsg, which builds the payload in InitSendMsg
 * and hands it to the native bridge. The bridge returns a request id, and the reply for that id
 * comes back in OnReceiveMessage, which stops the spin and shows the outcome. For a history
 * message, the stored MessageSentStatus decides the indicator instead. The pointer handlers and
 * Update only track a long press.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using LitJson;
using Selbenex;

public class MineSendMsg : SelbenexView, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	public Text tv_msg;

	public Text tv_send_state;

	public Image iv_msg_bg;

	public Image iv_bg;

	public Image iv_img;

	public Image iv_send_animation;

	public Texture2D send_failure;

	/// <summary>
	/// Line height assumed by GetTextLine: a preferredHeight of 70 gives 70 / 32 = 2 lines.
	/// </summary>
	private float height = 32f;

	private bool isDown;

	private float lastIsDownTime;

	private float delay = 0.5f;

	private string status = "0";

	private SelbenexTweener tweener;

	/// <summary>
	/// The callback is keyed by the id that SendMessageToMobile returns, so each send gets its own
	/// reply.
	/// </summary>
	private void SendMsg(JsonData data)
	{
		JsonData jsonData = this.InitSendMsg(data);
		SelbenexUtil.Log("发送的消息是 == " + jsonData.ToJson(), new object[0]);
		string resID = SelbenexNativeManager.inst.SendMessageToMobile(jsonData.ToJson());
		SelbenexNativeManager.inst.RegisterOperationCallback(resID, new Callback<string, string>(this.OnReceiveMessage));
	}

	/// <summary>
	/// Only ConversationType, TargetId and Content come from the input; the sender's nickname and
	/// image URL are added from the current user, inside the nested Content object.
	/// </summary>
	private JsonData InitSendMsg(JsonData data1)
	{
		JsonData jsonData = new JsonData();
		jsonData["ConversationType"] = data1.optString("ConversationType");
		jsonData["TargetId"] = data1.optString("TargetId");
		jsonData["MessageType"] = "KJ_TxtMsg";
		JsonData jsonData2 = new JsonData();
		jsonData2["Content"] = data1.optString("Content");
		jsonData2["nickname"] = MireDex.userInfo.getNickName();
		jsonData2["imgurl"] = MireDex.userInfo.getImgurl();
		jsonData["Content"] = jsonData2;
		return jsonData;
	}

	private void OnReceiveMessage(string resultState, string resultData)
	{
		SelbenexUtil.Log("\"REJECTED_BY_BLACKLIST\"收到发送消息的反馈信息了" + resultData, new object[0]);
		// The spin is stopped before the result is checked, so a result state other than "0" or
		// "1" leaves a still indicator showing.
		this.iv_send_animation.gameObject.GetComponent<SelbenexRotateTweener>().enabled = false;
		if ("0".Equals(resultState))
		{
			this.iv_send_animation.gameObject.SetActive(false);
		}
		else if ("1".Equals(resultState))
		{
			// Uses the failure texture's lower-left 30 by 30 pixels, with the pivot at the corner
			// and 1 pixel per unit.
			this.iv_send_animation.sprite = Sprite.Create(this.send_failure, new Rect(0f, 0f, 30f, 30f), Vector2.zero, 1f);
			// The reply data is compared with its JSON quotes included.
			if ("\"REJECTED_BY_BLACKLIST\"".Equals(resultData))
			{
				ViewManager.inst.ShowToast("对方已经拒绝接受您的消息！");
			}
			else
			{
				ViewManager.inst.ShowToast("消息发送失败！");
			}
		}
	}

	public void SetMsg(JsonData data)
	{
		SelbenexUtil.Log("在这而去设置显示----------Content------------------------------- " + data.ToJson(), new object[0]);
		this.tv_msg.text = data.optString("Content");
		SelbenexUtil.Log(this.tv_msg.text + "===tv_msg.text=在消息这一块去设置消息 == " + data.ToJson(), new object[0]);
		int textLine = this.GetTextLine();
		// For multi-line text only the heights change and the bubble keeps its layout width.
		// GetTextLine returns 0 when the text is shorter than one line, and that case also takes
		// this branch.
		if (textLine != 1)
		{
			float num = this.tv_msg.preferredHeight + 68f;
			this.iv_bg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num);
			this.iv_msg_bg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num);
		}
		else
		{
			float num2 = this.tv_msg.preferredHeight + 68f;
			this.iv_bg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num2);
			this.iv_msg_bg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, this.tv_msg.preferredWidth + 40f);
			this.iv_msg_bg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num2);
			this.iv_send_animation.rectTransform.pivot = new Vector2(1f, 1f);
			this.iv_send_animation.rectTransform.anchorMin = new Vector2(1f, 1f);
			this.iv_send_animation.rectTransform.anchorMax = new Vector2(1f, 1f);
			SelbenexUtil.Log(num2 + "==========a  ==== " + this.iv_msg_bg.rectTransform.localPosition.y, new object[0]);
			// This reads the bubble width set just above, so it must come after that resize. With
			// a 160 wide bubble, the indicator sits at x = -(160 + 160) = -320 from its top-right
			// anchor.
			this.iv_send_animation.rectTransform.localPosition = new Vector3(-(this.iv_msg_bg.rectTransform.rect.width + 150f + 10f), 100f, 0f);
			this.iv_send_animation.rectTransform.localScale = new Vector3(1f, 1f, 1f);
			this.tv_msg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, this.tv_msg.preferredWidth);
		}
		this.iv_img.gameObject.AddComponent<SelbenexImageDownloader>().Download(data.optString("ming_img_url"), 0);
		// The spin starts before the branch below; a new message relies on OnReceiveMessage to
		// stop it.
		SelbenexTweener.BeginRotateTween(this.iv_send_animation.gameObject, new Vector3(0f, 360f, 0f), 0f, 360f, null, 1f, true, 0f, null);
		// Any isHistory value other than "0" counts as history. A stored status of "2" shows the
		// failure icon, and any other status hides the indicator.
		if ("0".Equals(data.optString("isHistory")))
		{
			this.SendMsg(data);
		}
		else
		{
			string text = data.optString("MessageSentStatus");
			if ("2".Equals(text))
			{
				this.iv_send_animation.sprite = Sprite.Create(this.send_failure, new Rect(0f, 0f, 30f, 30f), Vector2.zero, 1f);
			}
			else
			{
				this.iv_send_animation.gameObject.SetActive(false);
			}
		}
	}

	private int GetTextLine()
	{
		SelbenexUtil.Log(this.tv_msg.text + "===tv_msg.text=== == " + this.tv_msg.preferredHeight, new object[0]);
		SelbenexUtil.Log("行数 == " + (int)(this.tv_msg.preferredHeight / this.height), new object[0]);
		// The cast truncates, so a height from 32 up to just under 64 counts as one line.
		return (int)(this.tv_msg.preferredHeight / this.height);
	}

	/// <summary>
	/// Records when the press began; Update clears the flag once 0.5 seconds have passed. Releasing
	/// the pointer does not clear it, but leaving the bubble does.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData)
	{
		this.isDown = true;
		this.lastIsDownTime = Time.time;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		this.isDown = false;
	}

	private void Update()
	{
		if (this.isDown && Time.time - this.lastIsDownTime > this.delay)
		{
			this.isDown = false;
		}
	}
}
