/*
 * Shows the user's pregnancy weight chart and lets them record a new weight. Awake creates this
 * view's own HTTP request component and registers the view as its receiver. Results then come back
 * to OnRequestSuccess with the request path, which it uses to tell the two requests apart. Start
 * reads the stored weight and height, then after 0.2 s builds the axes and series before
 * requesting the record list, because plotting needs seriesUser to exist. A successful upload
 * updates the advice text, requests the list again and slides the input panel away.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

public class ToolGraphWeight : SelbenexView, ISelbenexHttpReciever
{
	public Text mInfo;
	public Text mLastData;
	public WMG_Axis_Graph graph;
	public Button btnCommitData, btnHelp, btnConfirmData, btnBack;
	public SelbenexDateInput dateInput;
	public InputField numberInput;
	public GameObject mInputPanel;
	public GameObject mContent;

	public TiZhongData mWeightData;
	
	private WMG_Series seriesUser;
	private SelbenexHttpRequest mRequest;
	private float weight = -1;
	private float height = -1;
	private float BMI;
	/// <summary>
	/// Lower bound of the y axis: the stored weight truncated to an int, e.g. 58.7 gives 58.
	/// </summary>
	private int xValue;
	/// <summary>
	/// Set to 1 while the input panel is shown and 0 otherwise. The back button checks it so it
	/// hides the panel before closing the view.
	/// </summary>
	private int butStatus = 0;
	private RectTransform mContentRect;

	private void Awake()
	{
		mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
		mRequest.SetReciever(this);
		btnCommitData.onClick.AddListener(() => ShowCommitData());
		btnHelp.onClick.AddListener(() => ShowHelp());
		btnConfirmData.onClick.AddListener(() => CommitData());
		btnBack.onClick.AddListener(() => OnClickBackBut());
		mContentRect = mContent.transform as RectTransform;
	}

	void Start()
	{
		dateInput.text = DateTime.Now.ToString("yyyy-MM-dd");
		float.TryParse(MireDex.userInfo.getWeight(), out weight);
		float.TryParse(MireDex.userInfo.getHeight(), out height);
		// Divided by 100 before squaring, e.g. a stored 160 becomes 1.6, and a weight of 64 then
		// gives a BMI of 64 / 2.56 = 25.
		height = height / 100;

		if(weight != -1 && height != -1)
			BMI = weight / (height * height);

		xValue = (int)weight;
		StartCoroutine(RalraRix.DelayToInvokeDo(() => {
			setGraphWithData();
			RequestWeightRecordList();
		}
		, 0.2f));
	}

	public override void OnViewShown(object data, object result)
	{
		// The tween has zero duration, so mContent jumps to x = -70 times the due week (week 10
		// gives -700) and keeps its y.
		SelbenexTweener.BeginPosTween(mContent, new Vector3(mContentRect.localPosition.x, mContentRect.localPosition.y, 0),
			new Vector3(-70*MireDex.userInfo.getDue_Week(), mContentRect.localPosition.y, 0), null, 0f, false, 0f, null);
	}

	void CommitData()
	{
		// Checks run in this order and stop at the first failure: an empty date, a weight that is
		// not a number or lies outside 0..500 inclusive, and then a date later than now.
		if (string.IsNullOrEmpty(dateInput.text)){
			ViewManager.inst.ShowDialog("请输入正确的数据", null, null, null, string.Empty);
		}else{
			float value;
			if(float.TryParse(numberInput.text, out value)){
				if (float.Parse(numberInput.text) < 0 || float.Parse(numberInput.text) > 500) {
					ViewManager.inst.ShowDialog("抱歉，您输入的体重不合理~", null, null, null, string.Empty);
					return;
				}
			}else{
				ViewManager.inst.ShowDialog("抱歉，您输入的体重不合理~", null, null, null, string.Empty);
				return;
			}

			long curr = SelbenexTimeManager.getLongFromDateTime(DateTime.Now);
			long input = SelbenexTimeManager.getLongFromYMDStr(dateInput.text);

			// Rejects only when the value for the entered date is greater than the value for the
			// current time.
			if(input - curr > 0){
				ViewManager.inst.ShowDialog("抱歉，不可以记录往后的日期~", null, null, null, string.Empty);
				return;
			}
				
			RequestAddWeightRecord(numberInput.text);
		}
	}

	#region 数据请求
	private void RequestWeightRecordList()
	{
		JsonData reqData = new JsonData();
		reqData["userid"] = MireDex.userInfo.getUid();
		reqData["token"] = MireDex.userInfo.getToken();
		reqData["due_date"] = MireDex.userInfo.getDue_date();
		reqData["now_page"] = 1;
		// Asks for up to 280 records in a single first page, and the whole returned list is
		// plotted.
		reqData["page_size"] = 280;
		mRequest.RequestUrlByPost("/webservice/getWeightList", reqData, "1");
	}

	private void RequestAddWeightRecord(string v)
	{
		JsonData reqData = new JsonData();

		reqData["userid"] = MireDex.userInfo.getUid();
		reqData["token"] = MireDex.userInfo.getToken();
		reqData["record_date"] = dateInput.text;
		reqData["due_date"] = MireDex.userInfo.getDue_date();
		reqData["weight"] = v;

		mRequest.RequestUrlByPost("/webservice/addWeightRecord", reqData, "1");
	}

	public void OnRequestSuccess(string url, JsonData data)
	{
		if (url.Equals("/webservice/getWeightList")){
			InitGraphWithData(data["list"]);
			Debug.Log("请求到的用户的体重数据是：" + data.ToJson());
		}else if (url.Equals("/webservice/addWeightRecord")){
			ViewManager.inst.ShowToast("上传体重成功");
			float currdata;
			// The weight is read again from the input field, which still holds the value that was
			// uploaded.
			float.TryParse(numberInput.text, out currdata);
				
			float manWeight = mWeightData.getManAndMinWeight(true);
			float minWeight = mWeightData.getManAndMinWeight(false);

			// The advice text changes only when both bounds are non-zero. The lower value (false)
			// and the upper value (true) form an inclusive normal range.
			if(minWeight != 0 && manWeight != 0){
				if(currdata < minWeight){
					mInfo.text = "您目前的孕期增长体重低于正常范围，建议加强营养补充，注意休息哦！";
				}else if(currdata >= minWeight && currdata <= manWeight){
					mInfo.text = "您目前的孕期增长体重在正常范围内，请继续保持哦！";
				}else if (currdata > manWeight){
					mInfo.text = "您目前的孕期增长体重高于正常范围，建议控制饮食，并适当运动哟！";
				}
			}
			
			// 重新拉取数据
			RequestWeightRecordList();
			// Also resets butStatus to 0 and jumps mContent back to the due-week position.
			HiddenCommitData();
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

	private void InitGraphWithData(JsonData userList)
	{
		// seriesUser is created in setGraphWithData, which runs before the first list request in
		// the same delayed callback.
		seriesUser.pointValues.Clear();
		for(int i = 0, j = userList.Count; i < j; i++)
		{
			JsonData item = userList[i];
			int week = item.optInt("week");
			int day = item.optInt("days");

			// Builds x as "week.day", e.g. week 12 day 3 gives 12.3, so the day sits in the first
			// decimal place.
			float pointX = float.Parse(week + "." + day);
			// A record without a weight is plotted at -1.
			float weight = item.optFloat("weight", -1);

			seriesUser.pointValues.Add(new Vector2(pointX, weight));
			// Only the last entry fills mLastData. An empty list leaves both mLastData and the
			// cleared series empty of new data.
			if( i == j - 1 ) mLastData.text = "最近体重： 怀孕" + week + "周+" + day + "天, 体重" + weight + "KG ";
		}
	}

	private void ShowHelp()
	{
		JsonData jData = new JsonData();
		jData["title"] = "如何测量体重";
		jData["url"] = "http://app.example//webservice/viewHelp?code=T70";
		ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail"), jData, Transition.PushInFromBottom, null);
	}
	#endregion

	#region 页面展示
	void ShowCommitData()
	{
		// Slides the input panel in from x 750 to 0 over 0.2 s.
		SelbenexTweener.BeginPosTween(mInputPanel, new Vector3(750, -64, 0), new Vector3(0, -64, 0), null, 0.2f, false, 0f, null);
		butStatus = 1;
	}

	void HiddenCommitData()
	{
		SelbenexTweener.BeginPosTween(mInputPanel, new Vector3(0, -64, 0), new Vector3(750, -64, 0), null, 0.2f, false, 0f, null);
		SelbenexTweener.BeginPosTween(mContent, new Vector3(mContentRect.localPosition.x, mContentRect.localPosition.y, 0),
			new Vector3(-70*MireDex.userInfo.getDue_Week(), mContentRect.localPosition.y, 0), null, 0f, false, 0f, null);
		butStatus = 0;
	}

	void OnClickBackBut()
	{
		if(butStatus == 1)
			HiddenCommitData();
		else
			ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom, null, true, true);
	}
	#endregion

	#region Graph
	void setGraphWithData()
	{
		graph.axisWidth = 3;
		graph.xAxis.AxisMinValue = 0;
		// Eleven ticks over 0..40 give a step of 4 weeks, which matches XAxisLabeler's
		// labelIndex*4 (index 10 is week 40).
		graph.xAxis.AxisMaxValue = 40;
		graph.xAxis.AxisNumTicks = 11;
		graph.xAxis.axisLabelLabeler = XAxisLabeler;

		graph.yAxis.AxisMinValue = xValue;
		// Twenty-six ticks over a 50 kg span give a 2 kg step, which matches YAxisLabeler's xValue
		// + labelIndex*2.
		graph.yAxis.AxisMaxValue = xValue + 50;
		graph.yAxis.AxisNumTicks = 26;
		graph.yAxis.AxisLabelColor = new Color32(255, 144, 177, 255);
		graph.yAxis.axisLabelLabeler = YAxisLabeler;

		graph.theTooltip.tooltipLabeler = Labeler;

		if(weight != -1 && height != -1)
		{
			// 设定最上方和最下方的体重限制
			WMG_Series seriesMin = graph.addSeries();
			// seriesMin plots getVector2List(false) and seriesMax plots getVector2List(true), both
			// in gray. seriesUser is added last, in green.
			seriesMin.seriesName = "体重下限";
			seriesMin.lineColor = Color.gray;
			seriesMin.pointWidthHeight = 16;
			seriesMin.pointColor = Color.gray;
			foreach(Vector2 v in mWeightData.getVector2List(false)){
				seriesMin.pointValues.Add(v);
			}

			WMG_Series seriesMax = graph.addSeries();
			seriesMax.seriesName = "体重上限";
			seriesMax.lineColor = Color.gray;
			seriesMax.pointWidthHeight = 16;
			seriesMax.pointColor = Color.gray;
			foreach(Vector2 v in mWeightData.getVector2List(true)){
				seriesMax.pointValues.Add(v);
			}

			seriesUser = graph.addSeries();
			seriesUser.seriesName = "用户体重";
			seriesUser.lineColor = Color.green;
			seriesUser.pointWidthHeight = 16;
			seriesUser.pointColor = Color.green;
		}
	}

	string XAxisLabeler(WMG_Axis axis, int labelIndex)
	{
		return "孕" + labelIndex*4 + "周";
	}

	string YAxisLabeler(WMG_Axis axis, int labelIndex)
	{
		return xValue + labelIndex*2 + " KG ";
	}

	// 点的描述
	string Labeler(WMG_Series aSeries, WMG_Node aNode)
	{
		Vector2 value = aSeries.getNodeValue(aNode);
		float magnitude = Mathf.Pow(10, aSeries.theGraph.tooltipNumberDecimals);
		// Rounds x to tooltipNumberDecimals places and splits it at the dot: 12.3 with one decimal
		// gives week "12" and day "3". 12.0 prints as "12", so the day falls back to "0".
		string xS = (Mathf.Round(value.x * magnitude) / magnitude).ToString();
		string[] xArr = xS.Split('.');
		string strW = xArr[0];
		string strD = "0";
		if(xArr.Length > 1) strD = xArr[1];
		string yS = (Mathf.Round(value.y * magnitude) / magnitude).ToString();
		return " 怀孕" + strW + "周+" + strD + "天, 体重" + yS + "KG ";
	}
	#endregion
}
