/*
 * Shows the user's recorded uterine fundal height readings as a line graph by gestational week,
 * drawn against lower and upper reference curves, and lets the user add a new reading. Start waits
 * briefly, then builds the axes and all three series before asking the server for the stored list,
 * so the user series already exists when the list response fills it. A new reading is checked
 * locally, posted, and on success rated against reference bounds. The graph is then reloaded from
 * the server.
 */
using UnityEngine;
using Selbenex;
using LitJson;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class NewScoreGongGao : SelbenexView,ISelbenexHttpReciever {

    public Text mInfo;

    public WMG_Axis_Graph graph;
    public Button btnScoreData;
    public Button btnConfirmData;
    public Button btnHelp;
    public Button btnCloseInput;
    public SelbenexDateInput dateInput;
    public InputField numberInput;

    public GameObject mInputPanel;

    public RenShenData mRenShenData;

    /// <summary>
    /// Added in Awake with this view as its receiver, so every response comes back through
    /// OnRequestSuccess or OnRequestError.
    /// </summary>
    SelbenexHttpRequest mRequest;

    Color yLabelColor = new Color32(255, 144, 177, 255);
    Color standardColor = Color.gray;
    Color userColor = new Color32(126, 89, 192, 255);
    /// <summary>
    /// Created in setGraphWithData and refilled by InitGraphWithData on each list response; it is
    /// null until the graph has been built.
    /// </summary>
    WMG_Series seriesUser;
    int nodeWidth = 23;
    void Awake()
    {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);

        btnHelp.onClick.AddListener(ShowHelp);
        btnScoreData.onClick.AddListener(ShowCommitData);
        btnConfirmData.onClick.AddListener(CommitData);
        btnCloseInput.onClick.AddListener(HiddenCommitData);
    }
    void Start()
    {
        // The date field starts at today in year-month-day form, the format
        // RequestAddGeatationRecord sends as record_date.
        dateInput.text = System.DateTime.Now.ToString("yyyy-MM-dd");

        StartCoroutine(RalraRix.DelayToInvokeDo(() =>
        {
            // Order matters: the graph and seriesUser must exist before the list request, because
            // its response writes into seriesUser.
            setGraphWithData();
            RequestGeatationRecordList();
        },0.2F));
    }


    void ShowCommitData()
    {
        // Slides the input panel from 750 units to the right into place; HiddenCommitData runs the
        // same tween in reverse.
        SelbenexTweener.BeginPosTween(mInputPanel, new Vector3(750, 0), new Vector3(0, 0), null, 0.2f);
    }

    void HiddenCommitData()
    {
        SelbenexTweener.BeginPosTween(mInputPanel, new Vector3(0, 0), new Vector3(750, 0), null, 0.2f);
    }

    void ShowHelp()
    {
        SelbenexNativeManager.inst.StartWebViewFromMobile("http://app.example//webservice/viewHelp?code=T90", "如何测量宫高", "0");
    }

    /// <summary>
    /// Rejects an empty date, a size that fails to parse or lies outside 0 to 100 inclusive, and a
    /// date later than now. Only then is the raw input text posted, so 25.5 is sent as typed.
    /// </summary>
    void CommitData()
    {
        if (string.IsNullOrEmpty(dateInput.text))
        {
            ViewManager.inst.ShowDialog("请输入正确的数据");
            return;
        }
        float numberValue;
        if (float.TryParse(numberInput.text, out numberValue))
        {
            if (float.Parse(numberInput.text) < 0 || float.Parse(numberInput.text) > 100)
            {
                ViewManager.inst.ShowDialog("抱歉，您输入的宫高不合理~");
                return;
            }
        }
        else
        {
            ViewManager.inst.ShowDialog("抱歉，您输入的宫高不合理~");
            return;
        }
        long nowValue = SelbenexTimeManager.getLongFromDateTime(System.DateTime.Now);
        long inputValue = SelbenexTimeManager.getLongFromYMDStr(dateInput.text);
        // Both dates become longs through the same time helper, so a plain numeric comparison
        // decides whether the entered date is in the future.
        if (inputValue > nowValue)
        {
            ViewManager.inst.ShowDialog("抱歉，不可以记录往后的日期~");
            return;
        }

        RequestAddGeatationRecord(numberInput.text);
    }

    void RequestGeatationRecordList()
    {
        JsonData mjsonData = new JsonData();
        mjsonData["userid"] = MireDex.userInfo.getUid();
        mjsonData["token"] = MireDex.userInfo.getToken();
        mjsonData["due_date"] = MireDex.userInfo.getDue_date();
        mjsonData["now_page"] = 1;
        // Asks for page 1 with up to 280 records, meant to fetch every stored reading in one
        // response.
        mjsonData["page_size"] = 280;

        mRequest.RequestUrlByPost("/webservice/getGestationList", mjsonData, "1");
    }

    void RequestAddGeatationRecord(string v)
    {
        JsonData mjsonData = new JsonData();
        mjsonData["userid"] = MireDex.userInfo.getUid();
        mjsonData["token"] = MireDex.userInfo.getToken();
        mjsonData["record_date"] = dateInput.text;
        mjsonData["due_date"] = MireDex.userInfo.getDue_date();
        mjsonData["size"] = v;

        mRequest.RequestUrlByPost("/webservice/addGestationRecord", mjsonData, "1");
    }

    private void setGraphWithData()
    {

        // The thickness of the axes
        graph.axisWidth = 3;

        // The range of the x-axis. We have to set these manually
        graph.xAxis.AxisMinValue = 20;
        graph.xAxis.AxisMaxValue = 40;
        // With the range 20 to 40, 21 ticks give one tick per week, which XAxisLabeler relies on.
        graph.xAxis.AxisNumTicks = 21; // We must manually set the number of ticks
        // This function determines the label text on the x-axis
        graph.xAxis.axisLabelLabeler = XAxisLabeler;

        // The range of the y-axis. We have to set these manually
        graph.yAxis.AxisMinValue = 15;
        graph.yAxis.AxisMaxValue = 40;
        // With the range 15 to 40, 6 ticks place one tick every 5 cm, matching YAxisLabeler.
        graph.yAxis.AxisNumTicks = 6; // We must manually set the number of ticks
        graph.yAxis.AxisLabelColor = yLabelColor;
        graph.yAxis.axisLabelLabeler = YAxisLabeler;

        // This function determines the tooltips
        graph.theTooltip.tooltipLabeler = Labeler;

       
        // Both reference series take their points from mRenShenData and share the gray color, so
        // only the user series stands out.
        WMG_Series seriesMin = graph.addSeries();
        seriesMin.seriesName = "宫高下限";
        seriesMin.lineColor = standardColor;
        seriesMin.pointWidthHeight = nodeWidth;
        seriesMin.pointColor = standardColor;
        List<Vector2> minList = mRenShenData.getRenShenMinValue();
        for (int i = 0; i < minList.Count; i++)
        {
            seriesMin.pointValues.Add(minList[i]);
        }
        WMG_Series seriesMax = graph.addSeries();
        seriesMax.seriesName = "宫高上限";
        seriesMax.lineColor = standardColor;
        seriesMax.pointWidthHeight = nodeWidth;
        seriesMax.pointColor = standardColor;
        List<Vector2> maxList = mRenShenData.getRenShenMaxValue();
        for (int i = 0; i < minList.Count; i++)
        {

            seriesMax.pointValues.Add(maxList[i]);
        }

        seriesUser = graph.addSeries();
        seriesUser.seriesName = "用户宫高";
        seriesUser.lineColor = userColor;
        seriesUser.pointWidthHeight = nodeWidth;
        seriesUser.pointColor = userColor;
    }


    // This function returns the string the y-axis will use to label graph lines using
    string YAxisLabeler(WMG_Axis axis, int labelIndex)
    {
        // Turns the tick index back into its value: index 0 gives 15 and index 5 gives 40,
        // matching the axis range.
        return (15 + labelIndex * 5) + " cm ";
    }

    // This function returns the string the x-axis will use to label graph lines using
    string XAxisLabeler(WMG_Axis axis, int labelIndex)
    {
        // Index 0 gives week 20 and index 20 gives week 40.
        return (20 + labelIndex) + "周";
    }

    // This function is used to determine the tooltips. Basically, every time the user clicks a node
    // we set the tooltip text here
    string Labeler(WMG_Series aSeries, WMG_Node aNode)
    {
        Vector2 vals = aSeries.getNodeValue(aNode);
        // Rounds to the graph's tooltip decimals. With 2 decimals, pow is 100, so a y of 26.456
        // becomes 26.46.
        float pow = Mathf.Pow(10f, (float)aSeries.theGraph.tooltipNumberDecimals);
        string xValue = (Mathf.Round(vals.x * pow) / pow) + "";
        // Anything after the decimal point is dropped from the week, so an x of 24.5 shows as week
        // 24.
        string[] data = xValue.Split('.');
        string weekValue = data[0];
        string yValue = (Mathf.Round(vals.y * pow) / pow) + "";
        return " 怀孕" + weekValue + "周+宫高" + yValue + "cm ";
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        // Responses are told apart by their URL alone.
        if (url.Equals("/webservice/getGestationList"))
        {
            Debug.Log("请求到的用户的宫高数据是：" + data.ToJson());

            InitGraphWithData(data["list"]);


        }
        else if (url.Equals("/webservice/addGestationRecord"))
        {
            ViewManager.inst.ShowToast("上传宫高成功~");

            float lastValue;
            // The bound check reads the input field again, not the value that was posted.
            float.TryParse(numberInput.text, out lastValue);
            // The true and false flags select the upper and lower bound. A zero bound skips the
            // rating text, but the list still reloads and the panel still closes.
            float maxFuWeiValue = mRenShenData.getManAndMinRenShen(true);
            float minFuWeiValue = mRenShenData.getManAndMinRenShen(false);
            if(minFuWeiValue != 0 && maxFuWeiValue != 0)
            {
                if(lastValue < minFuWeiValue)
                {
                    mInfo.text = "宫高偏低，同时也要看腹围数据哟，如果只要宫高、腹围都有增长，宫高数据偏低一点也可算在正常范围之内！否则，建议咨询相关医生哦！";
                }
                else if(lastValue >= minFuWeiValue && lastValue <= maxFuWeiValue)
                {
                    mInfo.text = "您当前的宫高是在正常范围内哟！";
                }
                else if(lastValue > maxFuWeiValue)
                {
                    mInfo.text = "宫高偏高，可能是由于羊水过多或预产期不准，建议宝妈咨询相关医生哟！";
                }
            }
            // Reloads the list instead of adding the point locally, so the graph shows the
            // server's stored data.
            RequestGeatationRecordList();
            HiddenCommitData();
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status , msg);
    }
    public void OnRequestStart(string url)
    {
    }
    public void OnRequestEnd(string url)
    {
    }


    void InitGraphWithData(JsonData userList)
    {
        seriesUser.pointValues.Clear();
        // Only weeks 20 to 40 are kept, the same span as the x-axis. A record with no size becomes
        // -1, which falls below the y-axis minimum of 15.
        for (int a = 0, aCount = userList.Count; a < aCount; a++)
        {
            JsonData item = userList[a];
            if (item.optInt("week") > 19 && item.optInt("week") < 41)
            {
                int w = item.optInt("week");
                float v = item.optFloat("size", -1);
                seriesUser.pointValues.Add(new Vector2(w, v));
            }
        }
    }

}
