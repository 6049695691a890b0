/*
 * A screen for recording and charting one measurement per week. It draws fixed lower and upper
 * lines from RenShenData and a user line filled from the server list. The user enters a date and a
 * value in a sliding panel. CommitData validates them and posts them. On success it shows a range
 * message, reloads the list and hides the panel. All requests go through one SelbenexHttpRequest
 * component, and responses are told apart by URL in OnRequestSuccess.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class ScoreRenShen : SelbenexView, ISelbenexHttpReciever
{

    public Text mInfo;

    public WMG_Axis_Graph graph;

    public Button btnScoreData;

    public Button btnConfirmData;

    public Button btnHelp;

    public Button btnBack;

    public SelbenexDateInput dateInput;

    public InputField numberInput;

    public GameObject mInputPanel;

    public RenShenData mRenShenData;


    /// <summary>
    /// Created in setGraphWithData and refilled by InitGraphWithData on every list response.
    /// </summary>
    private WMG_Series seriesUser;

    private SelbenexHttpRequest mRequest;

    /// <summary>
    /// 1 while the input panel is slid in, 0 otherwise; it decides what the back button does.
    /// </summary>
    private int butStatus;

    void Awake()
    {
        // The request component lives on this GameObject and calls back into this view's
        // ISelbenexHttpReciever methods.
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        btnHelp.onClick.AddListener(ShowHelp);
        btnScoreData.onClick.AddListener(ShowCommitData);
        btnConfirmData.onClick.AddListener(CommitData);
        btnBack.onClick.AddListener(OnClickBackBut);

    }

    void Start()
    {
        dateInput.text = DateTime.Now.ToString("yyyy-MM-dd");
        // The graph is built before the list request is sent, inside the same delayed call. This
        // ordering guarantees seriesUser exists when the list response reaches InitGraphWithData.
        this.StartCoroutine(RalraRix.DelayToInvokeDo(() =>
        {
            setGraphWithData();
            RequestGeatationRecordList();
        }, 0.2f));
    }

    public override void OnViewShown(object data, object result)
    {

    }

    private void OnClickBackBut()
    {
        // While the panel is shown, back only slides it away; otherwise it closes the window.
        if (butStatus == 1)
        {
            HiddenCommitData();
        }
        else
        {
            ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom, null, true, true);
        }
    }

    void ShowCommitData()
    {
        // Slides the panel from x 750 to x 0 at y -64 over 0.2 s; HiddenCommitData plays the
        // reverse.
        SelbenexTweener.BeginPosTween(mInputPanel, new Vector3(750, -64, 0), new Vector3(0, -64, 0), null, 0.2f);
        butStatus = 1;
    }

    void HiddenCommitData()
    {
        SelbenexTweener.BeginPosTween(mInputPanel, new Vector3(0, -64, 0), new Vector3(750, -64, 0), null, 0.2f);
        butStatus = 0;
    }

    void CommitData()
    {
        if (string.IsNullOrEmpty(dateInput.text))
        {
            ViewManager.inst.ShowDialog("请输入正确的数据", null, null, null, string.Empty);
            return;
        }
        float temp;
        // The value must parse as a float and lie in 0 to 100 inclusive; any failure shows the
        // same dialog.
        if (float.TryParse(numberInput.text, out temp))
        {
            if (float.Parse(numberInput.text) < 0 || float.Parse(numberInput.text) > 100)
            {
                ViewManager.inst.ShowDialog("抱歉，您输入的宫高不合理~", null, null, null, string.Empty);
                return;
            }
        }
        else
        {
            ViewManager.inst.ShowDialog("抱歉，您输入的宫高不合理~", null, null, null, string.Empty);
            return;
        }
        // 比较今天的时间和选择的时间大小
        long currentDate = SelbenexTimeManager.getLongFromDateTime(DateTime.Now);
        long selectDate = SelbenexTimeManager.getLongFromYMDStr(dateInput.text);
        // Rejects a chosen date later than now, with both values converted by SelbenexTimeManager.
        if (selectDate > currentDate)
        {
            ViewManager.inst.ShowDialog("抱歉，不可以记录往后的日期~", null, null, null, string.Empty);
            return;
        }
        // The raw input text is sent, not the parsed float.
        RequestAddGeatationRecord(numberInput.text);
    }

    void RequestGeatationRecordList()
    {
        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        data["due_date"] = MireDex.userInfo.getDue_date();
        data["now_page"] = 1;
        // Asks for up to 40 * 7 = 280 records in one page.
        data["page_size"] = 40 * 7;
        mRequest.RequestUrlByPost("/webservice/getGestationList", data, "1");
    }

    void RequestAddGeatationRecord(string v)
    {
        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        data["record_date"] = dateInput.text;
        data["due_date"] = MireDex.userInfo.getDue_date();
        data["size"] = v;
        mRequest.RequestUrlByPost("/webservice/addGestationRecord", data, "1");
    }

    /**
     *  设置坐标系
     */
    void setGraphWithData()
    {
        // 设置坐标轴
        graph.axisWidth = 3;
        // x坐标
        graph.xAxis.AxisMinValue = 20;
        // 21 ticks over 20 to 40 give one tick per week, matching XAxisLabeler's 20 + labelIndex.
        graph.xAxis.AxisMaxValue = 40;
        graph.xAxis.AxisNumTicks = 21;
        graph.xAxis.axisLabelLabeler = XAxisLabeler;
        graph.yAxis.AxisMinValue = 15;
        graph.yAxis.AxisMaxValue = 40;
        // 6 ticks over 15 to 40 give steps of 5, matching YAxisLabeler. Label index 2 reads "25 cm
        // ".
        graph.yAxis.AxisNumTicks = 6;
        graph.yAxis.AxisLabelColor = new Color32(255, 144, 177, 255);
        graph.yAxis.axisLabelLabeler = YAxisLabeler;
        graph.theTooltip.tooltipLabeler = Labeler;

        // 创建坐标内正常数据的线条
        WMG_Series seriesMin = graph.addSeries();
        seriesMin.seriesName = "宫高下限";
        seriesMin.lineColor = Color.gray;
        seriesMin.pointWidthHeight = 16;
        seriesMin.pointColor = Color.gray;
        List<Vector2> tempMin = mRenShenData.getRenShenMinValue();
        for (int i = 0; i < tempMin.Count; i++)
        {
            seriesMin.pointValues.Add(tempMin[i]);
        }
        // 创建坐标内正常数据的线条
        WMG_Series seriesMax = graph.addSeries();
        seriesMax.seriesName = "宫高上限";
        seriesMax.lineColor = Color.gray;
        seriesMax.pointWidthHeight = 16;
        seriesMax.pointColor = Color.gray;
        List<Vector2> tempMax = mRenShenData.getRenShenMaxValue();
        // The loop is bounded by tempMin.Count; both lists come from the same 21 rows, so the
        // counts match.
        for (int i = 0; i < tempMin.Count; i++)
        {
            seriesMax.pointValues.Add(tempMax[i]);
        }
        // 创建用户数据的数据线
        seriesUser = graph.addSeries();
        seriesUser.seriesName = "用户宫高";
        seriesUser.lineColor = Color.green;
        seriesUser.pointWidthHeight = 16;
        seriesUser.pointColor = Color.green;
    }

    string YAxisLabeler(WMG_Axis axis, int labelIndex)
    {
        return 15 + labelIndex * 5 + " cm ";
    }

    string XAxisLabeler(WMG_Axis axis, int labelIndex)
    {
        return 20 + labelIndex + "周";
    }

    string Labeler(WMG_Series aSeries, WMG_Node aNode)
    {
        Vector2 value = aSeries.getNodeValue(aNode);
        // Rounds to tooltipNumberDecimals places. With 2, the factor is 100, and x 25.004 becomes
        // 25. Splitting on '.' keeps only the whole-week part.
        float decimals = Mathf.Pow(10, aSeries.theGraph.tooltipNumberDecimals);
        String tempWeek = (Mathf.Round(value.x * decimals) / decimals).ToString();
        String[] strs = tempWeek.Split('.');
        String week = strs[0];
        String tempHeight = (Mathf.Round(value.y * decimals) / decimals).ToString();

        return " 怀孕" + week + "周+宫高" + tempHeight + "cm ";
    }

    public void OnRequestSuccess(String url, JsonData data)
    {
        if (url.Equals("/webservice/getGestationList"))
        {
            Debug.Log("请求到的用户的宫高数据是：" + data.ToJson());
            InitGraphWithData(data["list"]);
        }
        else if (url.Equals("/webservice/addGestationRecord"))
        {
            ViewManager.inst.ShowToast("上传宫高成功~");
            float tempValue;
            // Re-reads the value CommitData already validated; a failed parse would leave
            // tempValue at 0.
            float.TryParse(numberInput.text, out tempValue);
            float maxValue = mRenShenData.getManAndMinRenShen(true);
            float minValue = mRenShenData.getManAndMinRenShen();
            // A 0 bound means the user's week is outside 20 to 40, so no range message is written.
            // At week 25 (19.7 to 26.3), a value of 18 gives the low message and 27 the high one.
            if (minValue != 0 && maxValue != 0)
            {
                if (tempValue < minValue)
                {
                    mInfo.text = "宫高偏低，同时也要看腹围数据哟，如果只要宫高、腹围都有增长，宫高数据偏低一点也可算在正常范围之内！否则，建议咨询相关医生哦！";
                }
                else if (tempValue >= minValue && tempValue <= maxValue)
                {
                    mInfo.text = "您当前的宫高是在正常范围内哟！";

                }
                else if (tempValue > maxValue)
                {
                    mInfo.text = "宫高偏高，可能是由于羊水过多或预产期不准，建议宝妈咨询相关医生哟！";
                }
            }
            // Reloads the list so the new point appears, then slides the panel out.
            RequestGeatationRecordList();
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
        // Clearing first keeps repeated list responses from adding duplicate points.
        seriesUser.pointValues.Clear();
        for (int i = 0, max = userList.Count; i < max; i++)
        {
            JsonData item = userList[i];
            int recordValue = item.optInt("week");
            // A record without size is plotted at -1, below the y axis minimum of 15.
            float heightValue = item.optFloat("size", -1);
            seriesUser.pointValues.Add(new Vector2(recordValue, heightValue));
        }
    }

    private void ShowHelp()
    {
        JsonData data = new JsonData();
        data["title"] = "如何测量宫高";
        data["url"] = "http://service.example//webservice/viewHelp?code=T90";
        // The title and url are handed as data to the KnowledgeDetail window.
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail"), data, Transition.PushInFromBottom, null, true);
    }



}
