/*
 * Shows an incoming article message with its title, author, the sender's avatar ("TargetImg") and
 * the article image ("imgurl"). SetMsg stores the message data, and a tap opens the
 * KnowledgeDetail window with that same data, so SetMsg must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using LitJson;
using Selbenex;

public class OtnerKnawledgeMsg : SelbenexView
{
	public Text tv_title;

	public Text tv_author;

	public Image iv_article;

	public Image iv_user_img;

	public Button btn_bg;

	private float height = 30f;

	private bool isDown;

	private float lastIsDownTime;

	private float delay = 0.5f;

	private JsonData mData;

	private void Start()
	{
		this.btn_bg.onClick.AddListener(new UnityAction(this.mCLickMsgEvent));
	}

	private void mCLickMsgEvent()
	{
		GameObject win = SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail");
		// The whole message JsonData is passed as the window's data.
		ViewManager.inst.ShowWindow(win, this.mData, Transition.PushInFromBottom, null, true);
	}

	public void SetMsg(JsonData data)
	{
		SelbenexUtil.Log("==============这是文章消息=====" + data.ToJson(), new object[0]);
		this.mData = data;
		this.tv_title.text = this.mData.optString("title");
		this.tv_author.text = this.mData.optString("author");
		this.iv_user_img.gameObject.AddComponent<SelbenexImageDownloader>().Download(this.mData.optString("TargetImg"), 0);
		this.iv_article.gameObject.AddComponent<SelbenexImageDownloader>().Download(this.mData.optString("imgurl"), 0);
	}
}
