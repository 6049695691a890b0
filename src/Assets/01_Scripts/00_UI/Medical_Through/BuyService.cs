/*
 * Sells one paid question to a doctor and runs the payment in three steps. OnViewShown shows the
 * doctor's name, picture and per-question price, using price_vip when the user's activate flag is
 * "1". OnClickPayButton posts getPrePayInfo; its reply's pay_no is kept, and the whole reply goes
 * to the native payment call, whose result returns through CallPayFinish. A "0" result posts
 * checkPayResult with the same pay_no and type, and a "SUCCESS" code reveals mAskGame, whose
 * button opens AskQuestions with the same doctor data and then hides this window.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class BuyService : SelbenexView,ISelbenexHttpReciever {
	public Button WeiChatTog;
	public Button AliPayTog;
	public Button mPayButton;
	public Button mStartAsk;

	public GameObject mAskGame;

	public RawImage mHeaderImage;
	public Text mNameText;
	public Text mPriceText;
	public Text mPriceText1;

	public Image mWeiChatImage;
	public Image mAliPayImage;



	public Sprite img_select;
	public Sprite img_no_select;

	SelbenexHttpRequest request;
	SelbenexImageDownloader mHeaderDownloader;

	/// <summary>
	/// These values are sent as type to getPrePayInfo and checkPayResult; PayType starts at the
	/// first, and SelectWeiChat and SelectAliPay assign the same strings as literals.
	/// </summary>
	const string PAY_TYPE_WEIXINPAI = "1";
	const string PAY_TYPE_ALIPAY = "2";
	//可调用android端的支付基类
	string CallPayFromMobileId;
	string PayType = PAY_TYPE_WEIXINPAI;

	/// <summary>
	/// Taken from the getPrePayInfo reply and sent back unchanged to checkPayResult, so
	/// verification refers to the same order.
	/// </summary>
	string pay_no;
	JsonData mData;

	void Awake () {
		request = gameObject.AddComponent<SelbenexHttpRequest> ();
		request.SetReciever (this);

		mPayButton.onClick.AddListener (OnClickPayButton);
		mStartAsk.onClick.AddListener (OnClickStartAskButton);
		WeiChatTog.onClick.AddListener (SelectWeiChat);
		AliPayTog.onClick.AddListener (SelectAliPay);

		mHeaderDownloader = mHeaderImage.gameObject.AddComponent<SelbenexImageDownloader> ();
	}

	void OnDestroy () {
		SelbenexNativeManager.inst.UnregisterOperationCallback (CallPayFromMobileId, CallPayFinish);
	}

	public override void OnViewShown (object data, object result) {
		if (data == null) {
			return;
		}
		mData = (JsonData)data;
		mNameText.text = mData.optString ("name");
		mHeaderDownloader.Download (mData.optString ("imgurl"), 0);

		// OnClickPayButton applies the same activate check to choose the amount, so the price
		// shown and the amount charged come from the same field.
		if (MireDex.userInfo.GetActivate () == "1") {
			this.mPriceText.text = mData.optString ("price_vip") + "元/次";
			this.mPriceText1.text = mData.optString ("price_vip") + "元/次";
		} else {
			this.mPriceText.text = mData.optString ("price") + "元/次";
			this.mPriceText1.text = mData.optString ("price") + "元/次";
		}
	}


	void OnClickPayButton () {
		if (RalraRix.JudgeLogin (false)) {
			if (string.IsNullOrEmpty (PayType)) {
				ViewManager.inst.ShowToast ("请选择支付类型");
				return;	
			}

			//			支付类型 微信支付=1 支付宝=2  惠农豆=3  ,医生视频=4 预约管理费=5  ,童医宣言捐助=6
			JsonData requestData = new JsonData ();
			requestData ["userid"] = MireDex.userInfo.getUid ();
			requestData ["token"] = MireDex.userInfo.getToken ();
			// The user's WeChat or Alipay choice travels separately in type; body carries the
			// doctor_id.
			requestData ["pay_type"] = "4";

			if (MireDex.userInfo.GetActivate () == "1") {
				requestData ["amount"] = this.mData.optString ("price_vip");
			} else {
				requestData ["amount"] = this.mData.optString ("price");
			}
			requestData ["type"] = PayType;
			requestData ["body"] = this.mData.optString ("doctor_id");

			request.RequestUrlByPost ("/webservice/getPrePayInfo", requestData, "1");
		}
	}

	//点击进入下一个界面
	void OnClickStartAskButton () {
		ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate("UIPrefabs/MedicalThrough/AskQuestions"), mData, Transition.PushInFromBottom, null, true);
		// The hide runs 0.5 s later in a coroutine rather than at once, and any exception it
		// throws is swallowed.
		StartCoroutine( RalraRix.DelayToInvokeDo (() => {
			try {
				ViewManager.inst.HideWindow (this.gameObject, null, Transition.PushOutToBottom, null, true, true);
			} catch {
			}
		}, 0.5f));
	}


	void SelectWeiChat () {
		PayType = "1";
		mWeiChatImage.sprite = img_select;
		mAliPayImage.sprite = img_no_select;
	}

	void SelectAliPay () {
		PayType = "2";
		mWeiChatImage.sprite = img_no_select;
		mAliPayImage.sprite = img_select;
	}

	void CallPayFinish (string resultStatus, string result) {
		// Only status "0" continues to server verification; "1", "4" and "5" show a dialog, other
		// values show nothing, and the callback is unregistered in every case.
		if ("0".Equals (resultStatus)) {
			SelbenexUtil.Log("支付成功，去调用服务器验证");
			JsonData serverRequestData = new JsonData ();
			serverRequestData ["userid"] = MireDex.userInfo.getUid ();
			serverRequestData ["token"] = MireDex.userInfo.getToken ();
			SelbenexUtil.Log("支付成功，去调用服务器验证000");
			serverRequestData ["pay_no"] = this.pay_no;
			SelbenexUtil.Log("支付成功，去调用服务器验证111");
			serverRequestData ["type"] = PayType;
			SelbenexUtil.Log("支付成功，去调用服务器验证222");

			SelbenexUtil.Log("支付成功，去调用服务器验证1212312");
			request.RequestUrlByPost ("/webservice/checkPayResult", serverRequestData, "1");

		} else if ("1".Equals (resultStatus)) {
			ViewManager.inst.ShowDialog ("支付失败,请重新支付~");
		} else if ("4".Equals (resultStatus)) {
			ViewManager.inst.ShowDialog ("请安装微信~");
		} else if ("5".Equals (resultStatus)) {
			ViewManager.inst.ShowDialog ("请安装支付宝~");
		}
		SelbenexNativeManager.inst.UnregisterOperationCallback (CallPayFromMobileId, CallPayFinish);
	}

	#region ISelbenexHttpReciever implementation

	public void OnRequestSuccess (string url, JsonData data) {
		if (url.Equals ("/webservice/getPrePayInfo")) {
			SelbenexUtil.Log("获取成功==============" + data.ToJson());

			// pay_no is saved before the native call so CallPayFinish can send it; the reply must
			// contain pay_info.
			this.pay_no = data ["pay_info"].optString ("pay_no");
			// The returned id is registered at once so the payment result reaches CallPayFinish.
			CallPayFromMobileId = SelbenexNativeManager.inst.CallPayFromMobile (PayType, data.ToJson());
			SelbenexNativeManager.inst.RegisterOperationCallback (CallPayFromMobileId, CallPayFinish);

		} else if ("/webservice/checkPayResult".Equals (url)) {
			SelbenexUtil.Log("支付成功，去调用服务器验证asdasdasdaesd");
			SelbenexUtil.Log("验证返回数据成功==============" + data.ToJson());

			var v_code = data ["pay_info"].optString ("code");
			if ("SUCCESS".Equals (v_code)) {
				// Showing mAskGame exposes the start-ask button wired in Awake.
				this.mAskGame.SetActive (true);
			} else {
				ViewManager.inst.ShowDialog ("验证失败,请联系客服~");
			}
		}
	}

	public void OnRequestError (string url, string status, string msg) {
		RalraRix.HandleError (status,msg);
	}

	public void OnRequestStart (string url) {
		ViewManager.inst.ShowLoading ();
	}

	public void OnRequestEnd (string url) {
		ViewManager.inst.HideLoading ();
	}

	#endregion

	// 平滑移动动画
	public override void OnCoveredAnimation () {
		// Slides the window 187 units left while another window covers it; OnResumeAnimation plays
		// the reverse move, both over 0.4 s.
		SelbenexTweener.BeginPosTween (this.gameObject, Vector3.zero, new Vector3 (-187f, 0f, 0f), OnTransitionEnd, 0.4f);
	}

	// 平滑移动动画
	public override void OnResumeAnimation () {
		SelbenexTweener.BeginPosTween (this.gameObject, new Vector3 (-187f, 0f, 0f), Vector3.zero, OnTransitionEnd, 0.4f);
	}
}
