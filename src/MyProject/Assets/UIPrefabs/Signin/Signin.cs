/*
 * Runs a daily sign-in calendar window. It shows the month in view plus two cloned calendars for
 * the months before and after it, sends sign-in and monthly sign-in-list requests, and marks days
 * from the replies. Start keeps the "on" reminder sprite and calls Init, which clones the calendar
 * panel twice, fills all three grids, wires the buttons and creates the HTTP request component;
 * replies come back through OnRequestSuccess and OnRequestError. DateForShow is the shared month
 * anchor: navigation shifts it and tweens the panels, then ResetCalendar snaps them home and
 * redraws around it. Each list reply is sent to a grid by comparing its first entry's date with
 * the first day of DateForShow and of its neighbouring months.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;
using System.Collections;
using System.Collections.Generic;

public class UserSignin : SelbenexView, ISelbenexHttpReciever {
	public Image RemindImage;
	public Button RemindBtn;
	public Sprite RemindOff;
	/// <summary>
	/// Taken from RemindImage at Start, so the sprite set in the inspector counts as the "on"
	/// state.
	/// </summary>
	private Sprite RemindOn;
	public Button LastMonthBtn,NextMonthBtn;
	public Text LianxuQiandao;
	public Transform DateGrid;
	public Button SigninBtn;
	public Sprite AlreadySign;
	public Button RewardRule;
	public Button CloseBtn;

	[HideInInspector]
	public AnimationCurve TweenCurve;

	/// <summary>
	/// The month in the centre panel; the neighbouring grids and the reply routing are all one
	/// month either side of it.
	/// </summary>
	private DateTime DateForShow;
	/// <summary>
	/// Clones of DateGrid's parent made in Init; the last child of each is its day grid and child 3
	/// is its streak text.
	/// </summary>
	private Transform LastMonth, NextMonth;
	/// <summary>
	/// Consecutive sign-in days from the latest list reply, raised by one locally after a sign-in.
	/// </summary>
	private int days;
	//用于显示上个月和下个月的初始位置
	private Vector3 last, now, next;
	public Color Normal_Color,Signin_Color;

	/// <summary>
	/// 请求
	/// </summary>
	private SelbenexHttpRequest _request;
	/// <summary>
	/// Stays 0 until the first error is handled, so the login window can only open on the first
	/// error.
	/// </summary>
	private int isFirstLoad;
	
	void Start () {
		TweenCurve = SelbenexTweenCurves.TweenMethod.easeOutBack; 
		RemindOn = RemindImage.sprite;
		Init();
		
	}

	void Disposs() {
		RemindImage = null;
		RemindBtn = null;
		RemindOff = null;
		RemindOn = null;
		LastMonthBtn = null;
		NextMonthBtn = null;
		LianxuQiandao = null;
		DateGrid = null;
		SigninBtn = null;
		AlreadySign = null;
		RewardRule = null;
		LastMonth = null;
		NextMonth = null;
	}
	
	/// <summary>
	/// Lays the month out as a Sunday-first grid with cell index day + firstday - 1, where firstday
	/// is DayOfWeek of the 1st (Sunday is 0). For a 31-day month starting on Wednesday (3), cells
	/// 0-2 are hidden, cells 3-33 show 1-31 and the rest are hidden. The first child of the grid's
	/// parent gets the year-month caption.
	/// </summary>
	void ShowDate(DateTime date, Transform Grid) {
		Text month = Grid.parent.GetChild (0).GetComponent<Text> ();
		month.text = date.ToString("yyyy年M月");
		DateTime first = new DateTime(date.Year, date.Month, 1);
		int firstday = (int)first.DayOfWeek;
		// The last day of the month, found by going to the 1st of the next month and stepping back
		// one day, e.g. 28 or 29 for February.
		int total = (int)first.AddMonths(1).AddDays(-1).Day;
		for (int i = firstday - 1; i >= 0; i--) {
			Grid.GetChild(i).gameObject.SetActive(false);
		}
		int day = 1;
		for (; day < total + 1; day++) {
			Grid.GetChild(day + firstday - 1).gameObject.SetActive(true);
			Text tmpday = Grid.GetChild(day + firstday - 1).GetChild(0).GetComponent<Text>();
			tmpday.enabled = true;
			tmpday.text = day.ToString();
		}
		// The fill loop leaves day at total + 1, so this starts at the cell just after the last
		// date.
		for (int i = day + firstday -1; i < Grid.childCount; i++) {
			Grid.GetChild(i).gameObject.SetActive(false);
		}
	}

	void CloseMe(){
		LastMonth.gameObject.SetActive(false);
		ViewManager.inst.HideWindow(gameObject,null,Transition.PushOutToRight,SelbenexTweenCurves.TweenMethod.Linear,true,true);
	}
	/// <summary>
	/// Moves back one month: the previous-month clone slides to the centre and the main panel
	/// slides right. ResetCalendar runs when the main tween ends, and the list for the new
	/// DateForShow is requested right away.
	/// </summary>
	void ShowLastMonth(){
		DateForShow=DateForShow.AddMonths(-1);
		SelbenexTweener.BeginPosTween (LastMonth.gameObject, last, now, null, 0.4f, false, 0F, TweenCurve);
		SelbenexTweener.BeginPosTween (DateGrid.parent.gameObject , now ,next, new Callback (ResetCalendar), 0.4f , false , 0f , TweenCurve);
		NextMonth.localPosition = last;
		RequstForSigninList (DateForShow);
	}
	void ShowNextMoth(){
		// Because && binds tighter than ||, this reads as an earlier month of the same year or any
		// earlier year, so navigation never goes past the current month.
		if (DateForShow.Year == DateTime.Now.Year && DateForShow.Month<DateTime.Now.Month || DateForShow.Year<DateTime.Now.Year) {
			DateForShow=DateForShow.AddMonths(1);
			SelbenexTweener.BeginPosTween (NextMonth.gameObject, next, now, null, 0.4f, false, 0F, TweenCurve);
			SelbenexTweener.BeginPosTween (DateGrid.parent.gameObject , now ,last, new Callback (ResetCalendar), 0.4f , false , 0f , TweenCurve);
			LastMonth.localPosition = next;
			RequstForSigninList (DateForShow);
		}
		// Checked again after the move, so the next button and the clone's child 2 hide once the
		// current month is reached.
		if (DateForShow.Year == DateTime.Now.Year && DateForShow.Month<DateTime.Now.Month || DateForShow.Year<DateTime.Now.Year) {
			NextMonthBtn.gameObject.SetActive(true);
			NextMonth.GetChild(2).gameObject.SetActive(true);
		} else {
			NextMonthBtn.gameObject.SetActive(false);
			NextMonth.GetChild(2).gameObject.SetActive(false);
		}
	}
	//在动画过后对日历回到原位进行初始化，以便于展示上一月和下一月
	void ResetCalendar() {
		DateGrid.parent.localPosition = now;
		LastMonth.localPosition = last;
		NextMonth.localPosition = next;
		// The grids are redrawn only after the tween has returned the panels to their home
		// positions.
		ShowDate(DateForShow.AddMonths(-1), LastMonth.GetChild (LastMonth.childCount - 1));
		ShowDate (DateForShow.AddMonths (1), NextMonth.GetChild (NextMonth.childCount - 1) );
		ShowDate(DateForShow, DateGrid);
		// Shows the next button again when the month in view is earlier than the current one.
		if (DateForShow.Year == DateTime.Now.Year && DateForShow.Month < DateTime.Now.Month || DateForShow.Year < DateTime.Now.Year) {
			if( !NextMonthBtn.gameObject.activeSelf){
				NextMonthBtn.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Toggles the reminder by comparing sprites and stores "On" or "Off" under "Remind", which
	/// Init reads back.
	/// </summary>
	void SigninRemind()
	{
		if(RemindImage.sprite == RemindOff)
		{
			RemindImage.sprite = RemindOn;
			PlayerPrefs.SetString ("Remind", "On");
        } else {
			RemindImage.sprite = RemindOff;
			PlayerPrefs.SetString ("Remind", "Off");
		}
	}

	/// <summary>
	/// Only sends when RalraRix.JudgeLogin(false) is true; it posts today's local date, and the
	/// reply is handled under the addSignRecord branch.
	/// </summary>
	void DoSignin(){
		if (RalraRix.JudgeLogin (false)) {
			JsonData datas = new JsonData ();
			datas ["userid"] = MireDex.userInfo.getUid ();
			datas ["token"] = MireDex.userInfo.getToken ();
			datas ["sign_date"] = DateTime.Now.ToString ("yyyy-MM-dd");
			datas ["sign_type"] = "1";//1表示每日签到;2表示补签
			_request.RequestUrlByPost ("/webservice/addSignRecord", datas, "1");
		}
	}
	/// <summary>
	/// Restyles the child at LastMonth.childCount - 2 of the given panel. The clones are copies of
	/// DateGrid's parent, so every panel passed in has the same child count. The button is disabled
	/// so it can't be pressed again.
	/// </summary>
	void AlreadySignUI(Transform Calendar){
		Calendar.GetChild (LastMonth.childCount - 2).GetComponent<Image> ().sprite = AlreadySign;
		Text alreadyRecieved = Calendar.GetChild (LastMonth.childCount - 2).transform.GetChild (0).GetComponent <Text> ();
		alreadyRecieved.text = "已签到";
		alreadyRecieved.color = new Color (1f, 1f, 1f);
		Calendar.GetChild (LastMonth.childCount - 2).GetComponent<Button> ().enabled = false;
	}

	#region 初始化  
	/// <summary>
	/// The clones must exist before the ShowDate calls below, because their grids are drawn here.
	/// Their positions are set 0.3 s later, and last, now and next stay zero vectors until then.
	/// </summary>
	void Init() {
		LastMonth = GameObject.Instantiate (DateGrid.parent.gameObject, DateGrid.parent.parent ).transform;
		LastMonth.name = "LastCalendar";
		NextMonth = GameObject.Instantiate (DateGrid.parent.gameObject, DateGrid.parent.parent ).transform;
		NextMonth.name = "NextCalendar";
        Invoke("OPen3Calendar",0.3f);
		DateForShow = DateTime.Now;
		ShowDate (DateTime.Now.AddMonths (-1), LastMonth.GetChild (LastMonth.childCount - 1));
		ShowDate (DateTime.Now.AddMonths (1), NextMonth.GetChild (NextMonth.childCount - 1));
		ShowDate (DateTime.Now, DateGrid);
		// A missing key is saved as "On"; any stored value other than "On" switches the image to
		// RemindOff.
		if( PlayerPrefs.HasKey( "Remind")){
			string remind = PlayerPrefs.GetString ("Remind");
			if (remind == "On") {
				
			} else {
				RemindImage.sprite = RemindOff;
			}
		} else {
			PlayerPrefs.SetString ("Remind", "On");
		}
		RemindBtn.onClick.AddListener(SigninRemind);
		SigninBtn.onClick.AddListener(DoSignin);
		LastMonthBtn.onClick.AddListener(ShowLastMonth);
		NextMonthBtn.onClick.AddListener(ShowNextMoth);
		CloseBtn.onClick.AddListener(CloseMe);
		// Hidden at first because DateForShow starts at the current month.
		NextMonthBtn.gameObject.SetActive(false);
		// Called after DateForShow is set, since the first requests are built around it.
		NetInit();
	}
	
	void NetInit()
	{
		// The request component is added at runtime with this object as its receiver.
		_request = gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);
		StartCoroutine (Get3monthSignList (DateForShow));
	}
	/// <summary>
	/// Puts the clones 750 units left and right of the main panel at its y and z, then stores the
	/// three spots as tween endpoints.
	/// </summary>
	void OPen3Calendar(){
		Vector3 CalendarPosition = DateGrid.parent.localPosition;
		CalendarPosition.Set (-750f, CalendarPosition.y, CalendarPosition.z);
		LastMonth.localPosition = CalendarPosition;
		CalendarPosition.Set (750f, CalendarPosition.y, CalendarPosition.z);
		NextMonth.localPosition = CalendarPosition;
		last = LastMonth.localPosition;
        now = DateGrid.parent.localPosition;
        next = NextMonth.localPosition;
	}
	/// <summary>
	/// Requests the current month, then the previous month, then the next month, waiting one
	/// end-of-frame between them.
	/// </summary>
	IEnumerator Get3monthSignList(DateTime datetime){
		RequstForSigninList (datetime);
		DateTime datetimelast = datetime.AddMonths (-1);
		DateTime datetimenext = datetime.AddMonths(1);
		yield return new WaitForEndOfFrame ();
		RequstForSigninList (datetimelast);
		yield return new WaitForEndOfFrame ();
		RequstForSigninList (datetimenext);
	}
	#endregion
	/// <summary>
	/// The streak text is shown only from two days up and is copied to both clones so every panel
	/// matches; otherwise all three are cleared.
	/// </summary>
	void ShowContinueDays(){
		if (days > 1) {
			string tempstring = "连续签到" + days.ToString () + "天啦~";
			LianxuQiandao.text = tempstring;
			LastMonth.GetChild (3).GetComponent<Text> ().text = tempstring;
			NextMonth.GetChild (3).GetComponent<Text> ().text = tempstring;
		} else {
			Debug.Log (days+"连续签到的天数");
			LianxuQiandao.text = string.Empty;
			LastMonth.GetChild (3).GetComponent<Text> ().text = string.Empty;
			NextMonth.GetChild (3).GetComponent<Text> ().text = string.Empty;
		}
	}
	/// <summary>
	/// Posts year_month as a four-digit year and a two-digit month; nothing is sent if not logged
	/// in.
	/// </summary>
	void RequstForSigninList(DateTime datetime)
	{
		if (RalraRix.JudgeLogin (false)) {
			JsonData datas = new JsonData ();
			datas ["userid"] = MireDex.userInfo.getUid ();
			datas ["token"] = MireDex.userInfo.getToken ();
			datas ["year_month"] = datetime.ToString ("yyyy-MM");
			_request.RequestUrlByPost ("/webservice/getSignListByYM", datas, "1");
		}
	}

	public override void OnCoveredAnimation()
	{
	}

	public override void OnResumeAnimation()
	{
	}
	#region request res
    		/// <summary>
    		/// On the first error only, status "9000" or "9008" opens the Login window, and "9008"
    		/// also sets MireDex.isLogin to 0. isFirstLoad becomes 1 whatever the status, so later
    		/// errors only show the toast.
    		/// </summary>
    		public void OnRequestError(string url, string status, string msg)
		{
		if (isFirstLoad == 0) {
			if ("9000".Equals (status)) {
				GameObject DialogToast = SelbenexUtil.Instantiate ("UIPrefabs/Login/Login");
				ViewManager.inst.ShowWindow (DialogToast,null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeOutBack, false);
			} else if ("9008".Equals (status)) {
				GameObject DialogToast = SelbenexUtil.Instantiate ("UIPrefabs/Login/Login");
				MireDex.isLogin = 0;
				ViewManager.inst.ShowWindow (DialogToast,null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeOutBack, false);
			}
			isFirstLoad = 1;
		}
			ViewManager.inst.ShowToast (msg);
		}
		//datetime最开始总是获取当前的数据，获取当前日期的数据，包括当月的数据有多少天，时间格式有对应的函数转换
		public void OnRequestSuccess(string url, JsonData data)
		{
			if(url.Equals("/webservice/getSignListByYM")){
				JsonData siginList = data ["list"];
				if (siginList.Count > 0) {
					Transform Calendar = null;
					DateTime listMonth = DateForShow;
					// This match only works when the first entry is dated on the 1st of the month.
					// If nothing matches, Calendar stays null, the loop is skipped, and the streak
					// below still updates.
					if (siginList [0] ["sign_date"].ToString () == DateForShow.ToString ("yyyy-MM-01")) {
						Calendar = DateGrid;
					} else if (siginList [0] ["sign_date"].ToString () == DateForShow.AddMonths (-1).ToString ("yyyy-MM-01")) {
						Calendar = LastMonth.GetChild (LastMonth.childCount - 1);
						listMonth = DateForShow.AddMonths (-1);
					} else if (siginList [0] ["sign_date"].ToString () == DateForShow.AddMonths (1).ToString ("yyyy-MM-01")) {
						Calendar = NextMonth.GetChild (NextMonth.childCount - 1);
						listMonth = DateForShow.AddMonths (1);
					} else {
						Debug.LogError ("没有取到有用的月份，日期为  " + siginList [0] ["sign_date"].ToString ());
					}
					string today = DateTime.Now.ToString ("yyyy-MM-dd");
					DateTime first = new DateTime (listMonth.Year, listMonth.Month, 1);//该列表所属月份的第一天
					int firstday = (int)first.DayOfWeek;//计算该月第一天是这周的第几天
					for (int i = 0; Calendar != null && i < siginList.Count; i++) {
						if (!string.IsNullOrEmpty (siginList [i] ["status"].ToString ())) {
							int dateIndex = int.Parse (siginList [i] ["sign_day"].ToString ());//获取签到的是这个月中的多少天
							dateIndex = dateIndex + firstday - 1;//进行偏移，转换成传过来的日历中的天数
							// Status "1" turns the cell image on in Signin_Color; any other
							// non-empty status turns it off in Normal_Color. Each change is made
							// only when the image's current state differs.
							if (siginList [i] ["status"].ToString () == "1") {
								if (firstday >= 0) {
									// Uses the same mapping as ShowDate, e.g. firstday 3 and
									// sign_day 10 give cell 12.
									Image tmpImage = Calendar.GetChild (dateIndex).GetComponent<Image> ();
									if (!tmpImage.isActiveAndEnabled) {
										tmpImage.enabled = true;
										tmpImage.transform.GetChild (0).GetComponent<Text> ().color = Signin_Color;
									}
								} else {
									Debug.LogError ("该月第一天的Index小于0，请检查逻辑错误，要在调用该函数前先调用ShowDate()");
								}
								// A signed entry dated today switches all three panels to the
								// signed-in state.
								if (siginList [i] ["sign_date"].ToString () == today) {
									AlreadySignUI (DateGrid.parent);
									AlreadySignUI (LastMonth);
									AlreadySignUI (NextMonth);
								}
							} else {
								Image tmpImage = Calendar.GetChild (dateIndex).GetComponent <Image> ();
								if (tmpImage.isActiveAndEnabled) {
									tmpImage.enabled = false;
									tmpImage.transform.GetChild (0).GetComponent<Text> ().color = Normal_Color;
								}
							}

						} else {
							Debug.LogError ("返回的签到状态为空,status为————"+ siginList [i] ["status"].ToString ());
						}
					}
				} else {
					Debug.LogError ("获取到的签到list数量为0");
				}
				// Read on every list reply, so the last reply to arrive sets the streak.
				JsonData continue_day = data ["continue_days"];
				days = int.Parse (continue_day.ToString ());
				ShowContinueDays ();
			} else if (url.Equals("/webservice/addSignRecord")) {
				// All panels are restyled and the success box gets the reply data.
				AlreadySignUI (DateGrid.parent);
				AlreadySignUI (LastMonth);
			AlreadySignUI (NextMonth);
			GameObject DialogToast = SelbenexUtil.Instantiate ("UIPrefabs/Signin/SucessBox");
			ViewManager.inst.ShowMaskWindow(DialogToast,data, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeOutBack, true);
				// If another month is in view, jump back to the current month and redraw all three
				// grids so that today's cell exists in DateGrid.
				if (DateForShow.Year != DateTime.Now.Year || DateForShow.Month != DateTime.Now.Month) {
						DateForShow = DateTime.Now;
						ShowDate (DateTime.Now.AddMonths (-1), LastMonth.GetChild (LastMonth.childCount - 1));
						ShowDate (DateTime.Now.AddMonths (1), NextMonth.GetChild (NextMonth.childCount - 1));
						ShowDate (DateTime.Now, DateGrid);
				}
				DateTime firsttime = new DateTime (DateForShow.Year, DateForShow.Month, 1);//展示日期的第一天
				int firstday = (int)firsttime.DayOfWeek;//从第一天起算，计算展示日期的第一天是这周的第几天
				// Today's cell, e.g. a month whose 1st is Friday (5) gives cell 14 on the 10th.
				int currentIndex = firstday + DateTime.Now.Day - 1;
				DateGrid.GetChild (currentIndex).GetComponent<Image> ().enabled = true;
				DateGrid.GetChild (currentIndex).GetChild (0).GetComponent<Text> ().color = Signin_Color;
				// The streak is raised locally and not requested again.
				days ++;
				ShowContinueDays ();
			Debug.LogError ("签到返回的数据：===="+data.ToJson());
			// Balances update only when a field is present; its optString value is parsed as an
			// int.
			if(data ["general_money"] !=null){
				MireDex.userInfo.setGeneral_money (int.Parse(data.optString ("general_money")));
			}
			if(data["crystal_money"] != null){
				MireDex.userInfo.setCrystal_money (int.Parse(data.optString ("crystal_money")));
			}
			}
		}

	public void OnRequestStart(string url) { }
	public void OnRequestEnd(string url) { }
	#endregion

	/// <summary>
	/// References are cleared first, then unused assets are unloaded.
	/// </summary>
	void OnDestroy () {
		Disposs();
		Resources.UnloadUnusedAssets ();
	}
}
