/*
 * Shows how far an insurance claim has progressed. When shown, it takes the policy JSON passed in,
 * keeps it and fills in the policy number and insured name. On Start it downloads the banner and
 * posts the user's id and token to the claim-status endpoint. The status number in the reply marks
 * that many steps as done. The next-step button stays hidden unless that status is below 7.
 * Clicking next forwards the same JSON to the claim-choose window.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class LDClaimProgressView : SelbenexView, ISelbenexHttpReciever  {
	public Image[] progressImg;
	public Image[] lingImg;
	public RawImage Banner;
	public Button btn_next;
	public Text tv_insurance_order;
	public Text tv_insurance_name;
	public Sprite already_complete_circular;
	public Sprite already_complete_line;
	private SelbenexHttpRequest request;
	private JsonData mData;
	private SelbenexImageDownloader mDownloader;

	void Start() {
		request = gameObject.AddComponent<SelbenexHttpRequest>();
		request.SetReciever(this);
		//下一步按钮的点击事件
		btn_next.onClick.AddListener(mClickNextEvent);
		//开始的时候先隐藏此按钮
		btn_next.gameObject.SetActive(false);
		//图片下载
		mDownloader = Banner.gameObject.AddComponent<SelbenexImageDownloader>();
		// The query value is the current second (0–59), so at second 7 the URL ends in
		// "?random=7".
		mDownloader.Download ("insuranceBanner.jpg?random=" + System.DateTime.Now.Second + string.Empty, 2);
		RequestData ();
	}
	//下一步按钮的点击事件
	private void mClickNextEvent() {
		// Writes into the JSON object received in OnViewShown, so the claim-choose window gets the
		// policy fields plus this type code.
		mData["type_code"] = "2";
		ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Insurance/ClaimChoose"), mData, Transition.PushInFromBottom);
	}
	//当弹出这个界面时候的回调函数
	public override void OnViewShown (object data, object result)
	{
		//获取回传的json数据
		if (null!=data) {
			mData = (JsonData)data;
			tv_insurance_order.text = "保单号：" + mData.optString ("policy_no");
			tv_insurance_name.text = "被保人：" + mData.optString ("name");
		}
	}
	//请求数据
	void RequestData() {
		JsonData temJson = new JsonData ();
		temJson ["userid"] = MireDex.userInfo.getUid();
		temJson ["token"] = MireDex.userInfo.getToken();
		request.RequestUrlByPost ("/webservice/checkMemberClaimStatus", temJson, "1");
	}
	//处理接收到的json数据
	void HandJSon (JsonData data) {
		//1为已投保，2为已申请，3为预审通过，4为预审未通过，
		//5为理赔资料已上传，6为理赔审批通过，7为已赔付
		int mIndex = data.optInt ("status", 1);
		// Statuses 1–6 reveal the button; status 7 (paid) leaves it hidden.
		if (mIndex < 7) {
			btn_next.gameObject.SetActive (true);
		}
		// Status 3 marks progressImg[0..2] complete and recolours their labels.
		for (int i = 0; i < mIndex; i++) {
			progressImg[i].sprite = already_complete_circular;
			progressImg[i].GetComponentInChildren<Text> ().color = SelbenexConst.COLORCLAIM_PROGRESS_ALREADY_COLOR;
			// This guard skips line images for any index at or beyond lingImg's length.
			if (i < lingImg.Length) {
				lingImg[i].sprite = already_complete_line;
			}
		}
	}
	//请求失败的回调函数
	public void OnRequestError(string url, string status, string msg)
	{
		SelbenexUtil.Log(status + "=========statusmsg === " + msg);
		RalraRix.HandleError (status, msg);
	}
	//请求成功的回调函数
	public void OnRequestSuccess(string url, JsonData data)
	{
		SelbenexUtil.Log ("asdfasdfasdf======" + data.ToJson ());
		//处理json数据
		HandJSon (data);
	}
	//正在请求的回调函数
	public void OnRequestStart(string url)
	{
		// Shown here and hidden in OnRequestEnd, bracketing the request.
		ViewManager.inst.ShowLoading();
	}
	//请求结束的回调
	public void OnRequestEnd(string url)
	{
		ViewManager.inst.HideLoading ();
	}
}
