/*
 * Shows a pregnancy weight chart and lets the user post new weight records. On start it reads the
 * user's weight and height, sets up the axis labelers, two gray reference series and a user
 * series, then requests the user's weight records; the reply fills the user series. An input panel
 * slides in to collect a date and a weight. After validation the record is posted, and on success
 * the view shows a range message, requests the list again and slides the panel away. Both requests
 * share one HTTP component, and OnRequestSuccess tells the replies apart by URL.
 */
using UnityEngine;
using Selbenex;
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine.UI;

public class NewGraphWeight : SelbenexView,ISelbenexHttpReciever
{
	public Text mInfo;
	public Text mLastData;
	public WMG_Axis_Graph graph;

	public Button btnCommitData;
	public Button btnHelp;
	public Button btnConfirmData;
	public Button btnCloseInput;

	public SelbenexDateInput dateInput;
	public InputField numberInput;
	public GameObject mInputPanel;
	public GameObject mContent;
	public TiZhongData mWeightData;

	public LDScrollRectChild Weightscroll;
	public ScrollRect gallery;

	private WMG_Series seriesUser;
	private SelbenexHttpRequest mRequest;
	/// <summary>
	/// Whole-kilogram floor of the user's weight. It is the y-axis minimum and the base for every y
	/// label.
	/// </summary>
	private int xValue = 0;
	private RectTransform mContentRect;

	Color yLabelColor = new Color32(255, 144, 177,255);
	private Color standardColor = Color.gray;
	private Color userColor = new Color32 (126, 89, 192, 255);

	private float weight = -1;
	private float height = -1;
	/// <summary>
	/// The y-axis span in kg. With AxisNumTicks at 26, ticks fall 25 / 25 = 1 kg apart.
	/// </summary>
	private int xAddValue = 25;										//增加X坐标的距离
	private int nodeWidth = 30;		//结点宽高

	void Awake(){
		mRequest = this.gameObject.AddComponent<SelbenexHttpRequest> ();
		mRequest.SetReciever (this);

		btnCommitData.onClick.AddListener (ShowCommitData);
		btnHelp.onClick.AddListener (ShowHelp);
		btnConfirmData.onClick.AddListener (CommitData);
		btnCloseInput.onClick.AddListener (HiddenCommitData);

		mContentRect = mContent.transform as RectTransform;

		Weightscroll.scrollRect = gallery;
	}

	void Start(){
		dateInput.text = System.DateTime.Now.ToString("yyyy-MM-dd");
		float.TryParse(MireDex.userInfo.getWeight (),out weight);
		float.TryParse(MireDex.userInfo.getHeight (),out height);
		// Divides the stored height by 100, e.g. 165 becomes 1.65.
		height = height/100;

		// The cast truncates, e.g. 52.8 gives 52, so the y-axis runs from 52 to 77.
		xValue = (int)weight;
		// The delay runs setGraphWithData first, so seriesUser exists before the list reply
		// reaches InitGraphWithData.
		StartCoroutine (RalraRix.DelayToInvokeDo (() => {
			setGraphWithData ();
			RequestWeightRecordList ();
		}, 0.2f));
	}

	public override void OnViewShown (object data, object result)
	{
		// Moves the content to x = -70 × due week, keeping y, e.g. week 10 gives x = -700.
		SelbenexTweener.BeginPosTween (mContent, new Vector3 (mContentRect.localPosition.x, mContentRect.localPosition.y, 0), new Vector3 ((-70 * MireDex.userInfo.getDue_Week()), mContentRect.localPosition.y, 0), null, 0f);
	}

	///体重信息输入框确认按钮
	void CommitData(){
		if (string.IsNullOrEmpty(dateInput.text)) {
			ViewManager.inst.ShowDialog ("请输入正确的数据");
			return;
		}

		float recordNumber;
		// The weight must parse and lie within 0–500 inclusive. A parse failure and an
		// out-of-range value show the same dialog.
		if (float.TryParse (numberInput.text, out recordNumber)) {
			if (float.Parse(numberInput.text) < 0.0f ||
				float.Parse(numberInput.text) > 500) {
				ViewManager.inst.ShowDialog ("抱歉，您输入的体重不合理~");
				return;
			}
		} else {
			ViewManager.inst.ShowDialog ("抱歉，您输入的体重不合理~");
			return;
		}

		// Both dates are compared as longs, and a record date later than now is rejected.
		long now = SelbenexTimeManager.getLongFromDateTime (DateTime.Now);
		long clickDate = SelbenexTimeManager.getLongFromYMDStr (dateInput.text);
		if (clickDate > now) {
			ViewManager.inst.ShowDialog ("抱歉，不可以记录往后的日期~");
			return;
		}

		// Sends the raw input text as the weight, not the parsed number.
		RequestAddWeightRecord (numberInput.text);
	}

	///请求体重列表
	void RequestWeightRecordList(){
		JsonData data = new JsonData ();

		data ["userid"] = MireDex.userInfo.getUid();
		data ["token"] = MireDex.userInfo.getToken();
		data ["due_date"] = MireDex.userInfo.getDue_date();

		// Only page 1 is ever requested, so records beyond the page size are not fetched.
		data ["now_page"] = 1;
		data ["page_size"] = 280;                                      //一开始请求280天数据

		mRequest.RequestUrlByPost ("/webservice/getWeightList",data,"1");
	}

	///记录体重值
	void RequestAddWeightRecord(string v){
		JsonData data = new JsonData ();

		data ["userid"] = MireDex.userInfo.getUid();
		data ["token"] = MireDex.userInfo.getToken();

		data ["record_date"] = dateInput.text;
		data ["due_date"] = MireDex.userInfo.getDue_date ();

		data ["weight"] = v;

		mRequest.RequestUrlByPost ("/webservice/addWeightRecord",data,"1");
	}

	void ShowCommitData(){
		// Slides the input panel from x = 750 to 0. HiddenCommitData runs the reverse tween.
		SelbenexTweener.BeginPosTween (mInputPanel,new Vector3 (750,0,0),new Vector3 (0,0,0), null, 0.2f);
	}
	void HiddenCommitData(){
		SelbenexTweener.BeginPosTween (mInputPanel,new Vector3 (0,0,0),new Vector3 (750,0,0), null, 0.2f);
		// Re-centres the content on the due week, as OnViewShown does.
		SelbenexTweener.BeginPosTween (mContent, new Vector3 (mContentRect.localPosition.x, mContentRect.localPosition.y, 0), new Vector3 ((-70 * MireDex.userInfo.getDue_Week()), mContentRect.localPosition.y, 0), null, 0f);

	}

	void ShowHelp(){
		SelbenexNativeManager.inst.StartWebViewFromMobile ("http://app.example//webservice/viewHelp?code=T70","如何测量腹围","0");
	}

	/// ///生成图表
	void setGraphWithData(){
		graph.axisWidth = 3;
		graph.xAxis.AxisMinValue = 0;
		// 0–40 weeks with 11 ticks puts one tick every 4 weeks, which matches XAxisLabeler
		// printing labelIndex × 4.
		graph.xAxis.AxisMaxValue = 40;
		graph.xAxis.AxisNumTicks = 11;
		graph.xAxis.axisLabelLabeler = new WMG_Axis.AxisLabelLabeler (XAxisLabeler);

		graph.yAxis.AxisMinValue = xValue;
		graph.yAxis.AxisMaxValue = xValue + xAddValue;
		graph.yAxis.AxisNumTicks = 26;
		graph.yAxis.AxisLabelColor = yLabelColor;
		graph.yAxis.axisLabelLabeler = new WMG_Axis.AxisLabelLabeler (YAxisLabeler);
		graph.theTooltip.tooltipLabeler = new WMG_Graph_Tooltip.TooltipLabeler(Labeler);

		// The three series are created only when neither value equals -1; otherwise seriesUser
		// stays null.
		if (weight != -1 && height != -1) {

			WMG_Series series2 = graph.addSeries ();
			series2.seriesName = "体重下限";
			series2.lineColor = standardColor;
			series2.pointWidthHeight = nodeWidth;
			series2.pointColor = standardColor;
			// Lower-bound points come from getVector2List(false) and upper-bound points from
			// getVector2List(true), both drawn in gray.
			List<Vector2> itemList = mWeightData.getVector2List (false);
			for (int i = 0; i < itemList.Count; i++) {
				series2.pointValues.Add (itemList[i]);
			}

			WMG_Series series3 = graph.addSeries ();
			series3.seriesName = "体重上限";
			series3.lineColor = standardColor;
			series3.pointWidthHeight = nodeWidth;
			series3.pointColor = standardColor;
			List<Vector2> itemList2 = mWeightData.getVector2List (true);
			for (int i = 0; i < itemList2.Count; i++) {
				series3.pointValues.Add (itemList2[i]);
			}

			seriesUser = graph.addSeries ();
			seriesUser.seriesName = "用户体重";
			seriesUser.lineColor = userColor;
			seriesUser.pointWidthHeight = nodeWidth;
			seriesUser.pointColor = userColor;
		}
	}

	string YAxisLabeler(WMG_Axis axis, int labelIndex)
	{
		// Each label index adds kilograms to the base, e.g. xValue 52 and index 3 give "55 KG".
		return (xValue + labelIndex).ToString() + " KG ";
	}

	string XAxisLabeler(WMG_Axis axis, int labelIndex)
	{
		// Index 5 gives week 20.
		return ("孕" + ((labelIndex) * 4).ToString() + "周");
	}
	string Labeler(WMG_Series aSeries, WMG_Node aNode)
	{
		Vector2 nodeVec = aSeries.getNodeValue (aNode);
		// aPow is 10 raised to the graph's tooltip decimals and is used to round x and y to that
		// many places.
		float aPow = Mathf.Pow (10, aSeries.theGraph.tooltipNumberDecimals);

		string aString = (Mathf.Round (nodeVec.x * aPow) / aPow).ToString ();
		// x encodes week.day as built in InitGraphWithData. With one decimal, 12.3 splits into
		// week 12 and day 3, and a whole 12 gives day 0.
		string[] aNums = aString.Split(new char[]{'.'});	//分成周和天
		string theWeek = aNums [0];
		string theDay = "0";
		if (aNums.Length > 1) {
			theDay = aNums[1];
		}
		string aString2 = (Mathf.Round (nodeVec.y * aPow) / aPow).ToString ();

		return " 怀孕" + theWeek + "周+" + theDay + "天, 体重" + aString2 +  "KG ";
	}

	public void OnRequestSuccess(string url,JsonData data){
		if (url.Equals ("/webservice/getWeightList")) {
			// The reply's list field drives the user series.
			InitGraphWithData (data ["list"]);

		}else if(url.Equals ("/webservice/addWeightRecord")) {
			ViewManager.inst.ShowToast ("上传体重成功");
			float currentWeight;
			// Re-reads the entered text, and a parse failure leaves 0.
			float.TryParse (numberInput.text,out currentWeight);
			float maxWeight = mWeightData.getManAndMinWeight (true);
			float minWeight = mWeightData.getManAndMinWeight (false);
			// The message changes only when both bounds are non-zero. Below min, min to max
			// inclusive, and above max each pick one of three messages.
			if (minWeight != 0 && maxWeight != 0) {
				if (currentWeight < minWeight) {
					mInfo.text = "您目前的孕期增长体重低于正常范围，建议加强营养补充，注意休息哦！";
				} else if (currentWeight >= minWeight && currentWeight <= maxWeight) {
					mInfo.text = "您目前的孕期增长体重在正常范围内，请继续保持哦！";
				} else if (currentWeight > maxWeight) {
					mInfo.text = "您目前的孕期增长体重高于正常范围，建议控制饮食，并适当运动哟！";
				}
			}
			// Reloads the list so the new record appears, then hides the panel.
			RequestWeightRecordList ();
			HiddenCommitData ();
		}
	}

	public void OnRequestError(string url,string status,string msg) {
		RalraRix.HandleError(status,msg);
	}

	public void OnRequestStart(string url){
	}

	public void OnRequestEnd(string url){
	}

	void InitGraphWithData(JsonData userList){
		// Clearing first makes each refresh replace the user points rather than append to them.
		seriesUser.pointValues.Clear ();
		for (int i = 0, count = userList.Count; i < count; i++) {
			JsonData item = userList [i];

			int week = item.optInt ("week");
			int days = item.optInt ("days");
			// Builds x as text, e.g. week 12 and days 3 give 12.3. Labeler splits this encoding
			// back apart.
			float x = float.Parse(week + "." + days);
			// A missing weight defaults to -1.
			float y = item.optFloat ("weight", -1);
			seriesUser.pointValues.Add (new Vector2 (x, y));
			// Only the last item fills the summary text, and an empty list leaves the text
			// unchanged.
			if (i == count - 1) {
				mLastData.text = ("最近体重： 怀孕" + week + "周+" + days + "天, 体重" + y +  "KG ");
			}
		}
	}

}
