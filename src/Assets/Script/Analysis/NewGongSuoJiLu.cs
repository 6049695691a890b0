/*
 * Runs a contraction timer and shows the recorded contractions as rows. Start fetches up to 50
 * saved records, and OnRequestSuccess appends one row for each. The record button toggles isStart.
 * The first press starts CountDownForTwoMinute and notes the start time. A second press, or the
 * timer reaching 120 seconds, calls mAddPerfabToBottom, which adds a row, posts the record through
 * SaveRecord and resets the timer. mStartTime holds this session's start times so that the
 * interval between consecutive recordings can be computed.
 */
using UnityEngine;
using System.Collections;
using Selbenex;
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine.UI;

public class NewGongSuoJiLu : SelbenexView,ISelbenexHttpReciever
{
	/// <summary>
	/// Elapsed seconds of the current recording, raised by the timer coroutine and reset to 0 in
	/// mAddPerfabToBottom.
	/// </summary>
	private int seconds = 0;

	public Button closeBtn;
	public Button mRecordBut;
	public Text mTimeText;
	public Text mAleartText;
	public Text mButText;
	public Image mRingImage;
	public Image mButtonImage;
	public LayoutElement mBottomElement;
	public RectTransform mBottomTrans;
	public RectTransform mContentRect;
	public ScrollRect mScrollRect;

	private SelbenexHttpRequest mHttpRequest;

	private Coroutine 			CountDownCoroutine;						//计时协程

	/// <summary>
	/// Holds only start times recorded in this session, not rows loaded from the server, so the
	/// first local recording always shows "-" as its interval.
	/// </summary>
	private List<DateTime> mStartTime = new List<DateTime>();
	string startTimeHMS;
	DateTime startDateTime;
	/// <summary>
	/// True when the next press should start timing, false when it should stop.
	/// </summary>
	private bool isStart = true;
	private int mSpaceTime = 5;

	void Awake(){
		// Created in Awake so the request already exists when Start calls GetRecordList; responses
		// come back through this view's ISelbenexHttpReciever methods.
		mHttpRequest = this.gameObject.AddComponent<SelbenexHttpRequest> ();
		mHttpRequest.SetReciever (this);

		closeBtn.onClick.AddListener (mClickCloseEvent);
	}

	void Start(){
		mRecordBut.onClick.AddListener (mRecordButAction);
		mRingImage.fillAmount = 0;
		GetRecordList ();
	}

	void ShowHelp(){
		JsonData data = new JsonData ();
		data ["title"] = "如何记录宫缩";
		data ["url"] = "http://app.example//webservice/viewHelp?code=T80";

		ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/Repository/KnowledgeDetail"), data, Transition.PushInFromBottom);
	}

	//开始和停止
	void mRecordButAction(){
		if (isStart) {

			mButText.text = "结束";

			CountDownCoroutine = StartCoroutine(CountDownForTwoMinute());

			startTimeHMS = DateTime.Now.ToString ("HH:mm:ss");
			startDateTime = DateTime.Now;

		} else {
			// Stopping the coroutine first keeps it from later reaching 120 seconds and adding a
			// second row for the same contraction.
			StopCoroutine ();
			mAddPerfabToBottom();
		}
		isStart = !isStart;
	}

	IEnumerator CountDownForFiveSecond(){
		while (mSpaceTime > 0) {
			mSpaceTime -= 1;
			yield return new WaitForSeconds (1);
		}
		mSpaceTime = 5;
	}

	IEnumerator CountDownForTwoMinute(){
		while (seconds < 120) {
			seconds = seconds + 1;
			mTimeText.text = SelbenexTimeManager.getMiniteAndSecondFromInt (seconds);

			// The ring fills over two minutes; at 30 seconds it is 0.25.
			mRingImage.fillAmount = seconds / 120f;
			yield return new WaitForSeconds (1);
		}

		// At the 120-second limit the coroutine saves the row and flips isStart itself, because no
		// button press did.
		mAddPerfabToBottom();
		isStart = !isStart;
	}

	//添加预设到底部
	void mAddPerfabToBottom(){
		  
		// Recordings of one second or less add no row and send no request, but the reset at the
		// end still runs.
		if (seconds > 1) {
			GameObject bottomCell = SelbenexUtil.Instantiate ("UIPrefabs/New/SmallTool/NewGongSuoJiLuCell");
			GSJLTime mGSJL = bottomCell.GetComponent<GSJLTime> ();

			mStartTime.Add (startDateTime);

			string continueStr = SelbenexTimeManager.getMinAndSecFromInt (seconds);

			mGSJL.mStartTime.text = startTimeHMS;
			mGSJL.mContinueTime.text = continueStr;

			SaveRecord (startDateTime.ToString ("yyyy-MM-dd HH:mm:ss"),continueStr);

			if (mStartTime.Count == 1) {
				mGSJL.mSpaceTime.text = "-";
			} else {

				// Compares the newest start time with the one before it.
				string intervalStr = SelbenexTimeManager.DateDiff (mStartTime [mStartTime.Count-1], mStartTime [mStartTime.Count - 2]);
				Debug.LogError (intervalStr);
				mGSJL.mSpaceTime.text = intervalStr;

				mGSJL.SetGongSuoStatus (intervalStr);
																	
				// Minutes are parsed from the text before '分', so this depends on the format
				// DateDiff returns; an interval under 5 minutes shows the pink warning, anything
				// longer shows the grey reminder.
				int index = intervalStr.IndexOf ('分');
				int minutes  = int.Parse (intervalStr.Substring(0,index));
				if (minutes < 5) {
					mAleartText.text = "与上次宫缩间隔小于5分钟，可能是临产征兆，准爸妈需要注意哟！";
					mAleartText.color = new Color32 (255, 174, 199, 255);
				} else {
					
					mAleartText.text = "宫缩间隔较长，还需等待，注意记录宫缩哟！";
					mAleartText.color = new Color32 (153, 153, 153, 255);
				}
			}
		
			SelbenexUtil.InsertToParent (mBottomTrans, bottomCell, 1);
			bottomCell.transform.localScale = Vector3.one;

			// After more than three rows, the list grows by 88 per row and the content adds 646
			// for the area above; 5 rows give 440 and 1086.
			if (mBottomTrans.childCount > 3) {
				mBottomTrans.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical,mBottomTrans.childCount * 88);
				mBottomElement.minHeight = mBottomTrans.childCount * 88;
				mContentRect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical,mBottomTrans.childCount * 88 + 646);
			}
		}

		mButText.text = "开始";
		mTimeText.text = "00:00";
		mRingImage.fillAmount = 0;
		seconds = 0;
	}

	void SaveRecord(string start,string continueStr){

		JsonData data = new JsonData();
		data ["userid"] = MireDex.userInfo.getUid();
		data ["token"] = MireDex.userInfo.getToken();

		data ["start_time"] = start;
		data ["duration"] = continueStr;

		mHttpRequest.RequestUrlByPost ("/webservice/addContractionRecord",data,"1");
	}

	void GetRecordList(){
		JsonData data = new JsonData();
		data ["userid"] = MireDex.userInfo.getUid();
		data ["token"] = MireDex.userInfo.getToken();

		// Only the first page of 50 records is requested, so older records are not shown.
		data ["now_page"] = 1;
		data ["page_size"] = 50;

		mHttpRequest.RequestUrlByPost ("/webservice/getContractionList",data,"1");
	}

	/// <summary>
	/// 请求成功回调
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="data">Data.</param>
	public void OnRequestSuccess(string url,JsonData data){

		if (url.Equals ("/webservice/getContractionList")) {

			Debug.Log ("获取会员宫缩记录列表" + data.ToJson ());
			JsonData list = data["list"];
			// A missing or empty list leaves the view unchanged.
			if (list == null || list.Count ==0) {
				return;
			}
			for (int i = 0; i < list.Count; i ++) {

				JsonData itemData = list [i];

				GameObject bottomCell = SelbenexUtil.Instantiate ("UIPrefabs/New/SmallTool/NewGongSuoJiLuCell");
				GSJLTime mGSJL = bottomCell.GetComponent<GSJLTime> ();

				mGSJL.mStartTime.text = itemData.optString ("start_time");
				mGSJL.mContinueTime.text = itemData.optString ("duration");
				// The interval comes from the server as supplied, unlike local rows, which compute
				// it from mStartTime.
				mGSJL.mSpaceTime.text = itemData.optString ("interval_time");

				mGSJL.SetGongSuoStatus (itemData.optString ("interval_time"));

				SelbenexUtil.AttachToParent (mBottomTrans, bottomCell);

				if (mBottomTrans.childCount > 3) {
					mBottomTrans.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical,mBottomTrans.childCount * 88);
					mBottomElement.minHeight = mBottomTrans.childCount * 88;
					mContentRect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical,mBottomTrans.childCount * 88 + 646);
				}
			}
		}else if(url.Equals("/webservice/addContractionRecord")){

			ViewManager.inst.ShowToast ("记录成功~");
		}
	}

	public void OnRequestError(string url,string status,string msg) {
		// All request errors are passed to the shared handler with their status and message.
		RalraRix.HandleError(status,msg);
	}

	public void OnRequestStart(string url){
	}

	public void OnRequestEnd(string url){
	}

	//关闭界面
	void mClickCloseEvent(){
		ViewManager.inst.HideWindow (gameObject, null, Transition.PushOutToBottom);
	}

	/// <summary>
	/// The Coroutine call inside resolves to Unity's StopCoroutine overload, not this method.
	/// Clearing the handle makes repeated calls harmless.
	/// </summary>
	void StopCoroutine(){
		if(CountDownCoroutine != null){
			StopCoroutine(CountDownCoroutine);
			CountDownCoroutine = null;
		}
	}
}
