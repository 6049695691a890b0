/*
 * Shows a chat bubble for a message from the other party. Its text comes from the "msg" field
 * rather than "Content", and it loads the sender's avatar from "TargetImg". As with the user's own
 * bubbles, a press held for over 0.5 seconds is detected; here it only logs the bubble's position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using LitJson;
using Selbenex;

public class OtnerSendMsg : SelbenexView, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	public Text tv_msg;

	public Image iv_msg_bg;

	public Image iv_other_img;

	public Image iv_bg;

	/// <summary>
	/// The line height here is 30 rather than 32: a preferredHeight of 45 gives 45 / 30 = 1 line,
	/// and 60 gives 2.
	/// </summary>
	private float height = 30f;

	private bool isDown;

	private float lastIsDownTime;

	private float delay = 0.5f;

	public void SetMsg(JsonData data)
	{
		this.tv_msg.text = data.optString("msg");
		int textLine = this.GetTextLine();
		// Multi-line text only changes heights. Single-line text also narrows the bubble to the
		// text width plus 40, for example 100 becomes 140, and fits the label to the exact text
		// width.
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
			this.iv_msg_bg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num2);
			this.iv_msg_bg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, this.tv_msg.preferredWidth + 40f);
			this.tv_msg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, this.tv_msg.preferredWidth);
		}
		this.iv_other_img.gameObject.AddComponent<SelbenexImageDownloader>().Download(data.optString("TargetImg"), 0);
	}

	private int GetTextLine()
	{
		SelbenexUtil.Log("行数 == " + (int)(this.tv_msg.preferredHeight / this.height), new object[0]);
		return (int)(this.tv_msg.preferredHeight / this.height);
	}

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
		// The flag is cleared at once, so the log fires only once per press.
		if (this.isDown && Time.time - this.lastIsDownTime > this.delay)
		{
			SelbenexUtil.Log("昌按做显示去=================" + base.transform.position, new object[0]);
			this.isDown = false;
		}
	}
}
