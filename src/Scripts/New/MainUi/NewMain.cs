/*
 * Main home screen. A horizontal gallery of panels drives a bottom strip and a dot indicator
 * through scroll callbacks, and Update eases the strip into place after a swipe ends. The screen
 * shows a due-date countdown and opens several windows from buttons, most of them only after
 * JudgeLogin passes. One HTTP helper serves three endpoints, dispatched by URL in
 * OnRequestSuccess: daily counts, insurance membership and version info. Messenger listeners are
 * added in Awake and Start and removed in OnDestroy. The update-data broadcast reloads the counts
 * and the version info.
 */
using LitJson;
using System;
using System.Collections.Generic;
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class NewMain : SelbenexView, ISelbenexMainUIScrollListener, ISelbenexHttpReciever {
	/// <summary>
	/// Static, so the value outlives this view. It is set to false by the first successful
	/// insurance reply, and later OnViewShown calls then skip the insurance request.
	/// </summary>
	public static bool NeedInsurance = true;
	private JsonData InsuranceData;
	private SelbenexHttpRequest mRequest;
	/// <summary>
	/// 数据列表
	/// </summary>
	public List<System.Object> galleryData = new List<System.Object> ();
	/// <summary>
	/// 每个滑动块
	/// </summary>
	public List<GameObject> view = new List<GameObject> ();

	/// <summary>
	/// 按钮列表
	/// </summary>
	public Button btn_letter_tool;
	public Button mPAndCDetailsBut;
	public Button btn_insurance_consulation;
	public Button btn_baby_query;
	public Button btn_news;

	public RectTransform rectTransformButtom;
	public RectTransform rectTransformDot;
	public Text tv_bizuo_number;
	public Text tv_recipes_number;
	public Text tv_week_and_day;
	public Text tv_due_data;
	public GameObject go_shadow;

	/// <summary>
	/// 滑动控制
	/// </summary>
	public SelbenexGalleryHorizontalMainUi gallery;

	/// <summary>
	/// mSpeedX, mIsManualScrolling and mTargetPositionX are set together in scrollend and consumed
	/// by Update's easing of the bottom strip.
	/// </summary>
	private float mSpeedX = 0;
	private bool mIsManualScrolling = false;
	private float mTargetPositionX = 0;



	protected void Awake () {
		mRequest = gameObject.AddComponent<SelbenexHttpRequest> ();
		mRequest.SetReciever (this);
		mPAndCDetailsBut.onClick.AddListener (OnClickPAndCDetails);
		btn_letter_tool.onClick.AddListener (OnClickLetterToolEvent);
		btn_insurance_consulation.onClick.AddListener (mClickInsuranceConsulation);
		btn_baby_query.onClick.AddListener (mClickBabyQueryEvent);
		btn_news.onClick.AddListener (mClickNewsEvent);
		Messenger.AddListener<int> ("BC_MAINUI_OTHER_DIAPLAY", mOtherDiaplay);
		Messenger.AddListener ("BC_CLOSE_MAINUI_OPEN_UI", mUiCliseEvent);
	}

	private void OnDestroy () {
		Messenger.RemoveListener<int> ("BC_MAINUI_OTHER_DIAPLAY", mOtherDiaplay);
		Messenger.RemoveListener ("BC_CLOSE_MAINUI_OPEN_UI", mUiCliseEvent);
		Messenger.RemoveListener ("BC_NOTIFY_NEWMAIN_UPDATE_DATA", NotifyUpdateData);
	}

	// Use this for initialization
	void Start () {
		initData ();
		initView ();
		gallery.SetOnScroolListener (this);

		StartCoroutine (RalraRix.DelayToInvokeDo (() => {
			if (RalraRix.JudgeLogin ()) {
			}
		}, 0.2f));
		// A logged-in user with no due date, whose reg type is neither "2" nor "8", is sent to the
		// info form with the back button hidden.
		if (MireDex.isLogin == 1 && string.IsNullOrEmpty (MireDex.userInfo.getDue_date ()) && MireDex.userInfo.getReg_type () != "2" && MireDex.userInfo.getReg_type () != "8") {
			RalraRix.ChangeTitle (BackButStatus.Hide);
			ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/New/MineCenter/FilloutInfo"), "register", Transition.PushInFromBottom);
		}
		Messenger.AddListener ("BC_NOTIFY_NEWMAIN_UPDATE_DATA", NotifyUpdateData);
		RequestDayFoodAndBizuoNumber ();
	}

	private void NotifyUpdateData () {
		//预留更新本页面的接口。
		RequestDayFoodAndBizuoNumber ();
		RequestVersionInfo ();
	}

	void initView () {
		Vector3 pos = rectTransformButtom.localPosition;
		// Panels are 750 units wide. Start index 1 puts the strip at x minus 750, matching
		// gallery.InitWith(..., 1) and showDot(1).
		scrollBottom (new Vector3 (pos.x - 1 * 750, pos.y, pos.z));

		showDot (1);
	}

	public override void OnViewShown (System.Object data, System.Object result) {
		RalraRix.ChangeTitle (BackButStatus.ShowIsDot);

		showView ();
		showData ();
		// The insurance request runs only when all of these hold: reg type is not 2, 8, 7, 21, 22
		// or 23; NeedInsurance is still true; and the account's activate flag is "1".
		if (MireDex.userInfo.getReg_type () != "2" && MireDex.userInfo.getReg_type () != "8") {
			if (MireDex.userInfo.getReg_type () == "7" || MireDex.userInfo.getReg_type () == "21" || MireDex.userInfo.getReg_type () == "22" || MireDex.userInfo.getReg_type () == "23") {
			} else {
				if (NeedInsurance) {
					if (MireDex.userInfo.GetActivate () == "1")
						RequestInsurance ();
				}

			}
		}
	}

	private void showView () {
	}

	private void showData () {
		if (MireDex.isLogin == 1 && !string.IsNullOrEmpty (MireDex.userInfo.getDue_date ())) {
			string value = MireDex.userInfo.getDue_date () + " 00:00:00";

			long duetime = KJTimeManager.getSecondEndFromString (value);
			long today = KJTimeManager.GetTimeFromDataTime (System.DateTime.Now);
			// The difference is divided by one day in milliseconds and truncated toward zero, then
			// clamped to 0..280. For example, 10.5 days left shows 10, and a past due date shows
			// 0.
			long due_date = (duetime - today) / (24 * 60 * 60 * 1000);
			if (due_date < 0) {
				due_date = 0;
			}
			if (due_date > 280) {
				due_date = 280;
			}
			tv_week_and_day.text = MireDex.userInfo.getDue_Week () + "周" + MireDex.userInfo.getDue_Day () + "天";
			tv_due_data.text = due_date.ToString ();
		} else {
			tv_week_and_day.text = "0周0天";
			tv_due_data.text = "0";
		}
	}

	/// <summary>
	/// Requests the day food and bizuo number.
	/// </summary>
	void RequestDayFoodAndBizuoNumber () {
		// Uses the same condition as showData: without a login and a due date there are no week
		// and day values to send.
		if (MireDex.isLogin == 0 || string.IsNullOrEmpty (MireDex.userInfo.getDue_date ())) {
			return;
		}
		JsonData param = new JsonData ();
		param ["userid"] = MireDex.userInfo.getUid ();
		param ["token"] = MireDex.userInfo.getToken ();
		param ["due_date"] = MireDex.userInfo.getDue_date ();
		param ["type"] = "1";
		param ["week"] = MireDex.userInfo.getDue_Week ();
		param ["day"] = MireDex.userInfo.getDue_Day ();
		mRequest.RequestUrlByPost ("/webservice/getKpushKnowledgeList", param, "1");
	}

	void RequestInsurance () {
		if (MireDex.isLogin == 0) {
			return;
		}

		JsonData param = new JsonData ();
		param ["userid"] = MireDex.userInfo.getUid ();
		param ["token"] = MireDex.userInfo.getToken ();
		mRequest.RequestUrlByPost ("/webservice/getMemberInsurance", param, "1");
	}


	void RequestVersionInfo () {
		JsonData param = new JsonData ();
		// Sends an empty parameter object. The reply is handled in the getVersionInfo branch of
		// OnRequestSuccess.
		mRequest.RequestUrlByPost ("/webservice/getVersionInfo", param, "1");
	}



	private void mUiCliseEvent () {
		// The shadow is shown on the close broadcast and hidden on the other-display broadcast.
		go_shadow.SetActive (true);
	}

	private void mOtherDiaplay (int arg1) {
		go_shadow.SetActive (false);
	}

	private void OnClickLetterToolEvent () {
		RalraRix.ChangeTitle (BackButStatus.Hide);
		ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/New/SmallTool/SmallTool"));
	}

	private void OnClickPAndCDetails () {
		if (RalraRix.JudgeLogin ()) {
			ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/New/MustDo/NewMustDo"));
			RalraRix.ChangeTitle (BackButStatus.Hide);
		}
	}
	private void mClickInsuranceConsulation () {
		if (RalraRix.JudgeLogin ()) {
			SelbenexNativeManager.inst.StartCustomerServiceChat ("INSURANCE_SERVICE_ID", "示例保险咨询", RalraRix.getUserNameByCustomerService ());
		}
	}

	private void mClickBabyQueryEvent () {
		if (RalraRix.JudgeLogin ()) {

			JsonData param = new JsonData ();
			param ["title"] = "新生儿筛查结果查询";
			param ["url"] = "http://service.example/webservice/neonatalScreeningIndex?a=1";
			GameObject knowledgedetail = SelbenexUtil.Instantiate ("UIPrefabs/New/Common/NewKnowledgeDetail");
			ViewManager.inst.ShowWindow (knowledgedetail, param);
		}
	}
	private void mClickNewsEvent () {
		if (RalraRix.JudgeLogin ()) {
			ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/New/Entertainment/NewNewsInformationActivity"));
			RalraRix.ChangeTitle (BackButStatus.Hide);
		}
	}

	private void initData () {
		// Each view gets its index. Only views 0 to 4 get an animation name, and any view beyond 4
		// carries the index alone.
		for (int i = 0; i < view.Count; i++) {
			JsonData data = new JsonData ();
			data ["index"] = i;

			switch (i) {
			case 0:
				data ["animationName"] = "MainUiInsurance";
				break;
			case 1:
				data ["animationName"] = "MainUiPreVention";
				break;
			case 2:
				data ["animationName"] = "MainUiMedical";
				break;
			case 3:
				data ["animationName"] = "MainUiEntertainment";
				break;
			case 4:
				data ["animationName"] = "MainUiShopingMall";
				break;
			}

			galleryData.Add (data);
		}

		gallery.InitWith (galleryData, view, 1);
	}

	void scrollBottom (Vector3 position) {
		rectTransformButtom.localPosition = position;
	}

	public void scrolling (float v, int direction) {
		Vector3 pos = rectTransformButtom.localPosition;
		// v is the gallery's per-callback delta, added directly so the strip tracks the drag.
		pos.x += v;
		scrollBottom (pos);
	}

	public void scrollend (int index) {
		Vector3 pos = rectTransformButtom.localPosition;

		// Target x is index times -750, so index 2 gives -1500. The strip then eases there at half
		// the gallery's speed.
		mTargetPositionX = index * -750;
		mIsManualScrolling = true;
		mSpeedX = gallery.mSpeedX * 0.5f;
		showDot (index);
	}

	void showDot (int index) {
		Vector3 pos = rectTransformDot.localPosition;
		// Each dot step is 48 units, so index 3 puts the marker at x 144.
		pos.x = index * 48;
		rectTransformDot.localPosition = pos;
	}

	private void Update () {
		if (mIsManualScrolling) {
			Vector3 pos = rectTransformButtom.localPosition;
			// Mathf.Lerp clamps its factor to 0..1, so each frame moves the strip a share of the
			// remaining distance set by mSpeedX times deltaTime. Within 0.01 of the target, the
			// strip snaps to it exactly and easing stops.
			pos.x = Mathf.Lerp (pos.x, mTargetPositionX, mSpeedX * Time.deltaTime);
			rectTransformButtom.localPosition = pos;
			if (Mathf.Abs (rectTransformButtom.localPosition.x - mTargetPositionX) < 0.01f) {
				mIsManualScrolling = false;
				pos.x = mTargetPositionX;
				rectTransformButtom.localPosition = pos;
			}
		}
	}

	/// <summary>
	/// Handlers the meiri data.
	/// </summary>
	/// <param name="data">Data.</param>
	void HandMeiriData (JsonData data) {
		tv_bizuo_number.text = data.optString ("daily_cnt");
		tv_recipes_number.text = data.optString ("recipes_cnt");
	}

	public void OnRequestError (string url, string status, string msg) {
		// Errors are only shown as a toast, with no retry.
		ViewManager.inst.ShowToast (msg);
	}

	public void OnRequestSuccess (string url, JsonData data) {
		if ("/webservice/getKpushKnowledgeList".Equals (url)) {
			HandMeiriData (data);

		} else if (url.Equals ("/webservice/getMemberInsurance")) {
			NeedInsurance = false;
			InsuranceData = data ["insurance"];
			// The remind window appears when the reply has no insurance object, the account is
			// activated, its reg type is not "2", and needHide is false.
			if (InsuranceData == null && MireDex.userInfo.GetActivate () == "1" && MireDex.userInfo.getReg_type () != "2" && MireDex.needHide == false) {
				ViewManager.inst.ShowMaskWindow (SelbenexUtil.Instantiate ("UIPrefabs/New/Insurance/NewRemindView"), null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
			}
		} else if (url.Equals ("/webservice/getVersionInfo")) {
			JsonData versionData = data ["version"];
			int version_code = versionData.optInt ("version_code");
			// The cache key depends on the server code: code 124 gives "mVersion124". The update
			// prompt is shown only while nothing is cached under that key.
			MireDex.mVersion = "mVersion" + version_code;
			string version = Application.version;
			string versionStr = "";
			// Dots are stripped before parsing, so "1.2.4" becomes 124 and is compared with
			// version_code. Application.version must therefore contain only digits and dots for
			// int.Parse to succeed.
			versionStr = version.Replace (".", string.Empty);
			int currentVersion = int.Parse (versionStr);
			if (version_code > currentVersion) {
				//保留到下一次强制升级
				string nextTimeHideTimer = RalraRix.GetCacheData (MireDex.mVersion);
				if (string.IsNullOrEmpty (nextTimeHideTimer)) {
					ViewManager.inst.ShowMaskWindow (SelbenexUtil.Instantiate ("UIPrefabs/Main/VersionView"), versionData, Transition.Popup, SelbenexTweenCurves.TweenMethod.easeOutBack, false);
				}
			} else {
				if (RalraRix.JudgeLogin ()) {
				}
				// needHide becomes true only when the installed build is newer than the server
				// code. Equal versions set it to false.
				if (currentVersion > version_code) {
					MireDex.needHide = true;
				} else {
					MireDex.needHide = false;
				}
			}
			// Any exception from the native call is caught and discarded, so the version handling
			// above still stands.
			try {
				SelbenexNativeManager.inst.SendiOSisHiden (MireDex.getLocalIsBig ());
			} catch {

			}
		}
	}

	public void OnRequestStart (string url) {
		ViewManager.inst.ShowLoading ();
	}

	public void OnRequestEnd (string url) {
		ViewManager.inst.HideLoading ();
	}
}
