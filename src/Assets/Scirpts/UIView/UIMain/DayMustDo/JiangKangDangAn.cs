/*
 * Shows a health summary screen with a seven-point step line chart, today's distance, a calorie
 * estimate and a progress fill, plus a row of weight bars and a status message that compares the
 * current weight with a range taken from mWeightData. Awake creates one HTTP request component and
 * makes this object its receiver. The step request, sent shortly after Start, and the weight
 * request, sent each time the view is shown, both come back through OnRequestSuccess, which
 * branches on the URL. Step results fill the shared mNumberAry, mDayAry, mMinNumber and
 * mMaxNumber, which setGraphWithData and the axis labelers then read. The record-weight button
 * checks login and profile fields before it opens the weight tool window.
 */
using Selbenex;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;
public class JiangKangDangAn : SelbenexView, ISelbenexHttpReciever
{
    public WMG_Axis_Graph graph;
    public Text mStepText;
    public Text mGongLiText;
    public Text mDaKaText;
    /// <summary>
    /// WeightArray, ImageRect and DayArray are filled in parallel by index, one slot per returned
    /// weight entry.
    /// </summary>
    public Text[] WeightArray;
    public RectTransform[] ImageRect;
    public Text[] DayArray;
    public Text mWeightText;
    public Text mFenXiText;
    public Text mStatusText;
    public TiZhongData mWeightData;
    public Image mStepImage;
    public Button mJiLuWeightBut;
    private string mRequestSevenStepId;
    /// <summary>
    /// Step counts and their day labels, held as parallel arrays so the X-axis labeler can look up
    /// a day by tick index.
    /// </summary>
    private JsonData mNumberAry;
    private JsonData mDayAry;
    private JsonData mSendAry;

    /// <summary>
    /// Starts high so that the first step count read always lowers it; mMaxNumber starts at 0 and
    /// is raised in the same way.
    /// </summary>
    private int mMinNumber=100000;
    private int mMaxNumber;
    private SelbenexHttpRequest mRequest;
    void Awake()
    {
        // A single request component serves every endpoint, so responses must be told apart by URL
        // in the receiver callbacks.
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        mJiLuWeightBut.onClick.AddListener(ToJilutizhong);
    }
    void Start()
    {
        // The step request is scheduled with a 0.2 delay rather than sent directly from Start.
        StartCoroutine(RalraRix.DelayToInvokeDo(delegate {
            RequestSevenDaysData();
        }, 0.2f));
    }

    public override void OnViewShown(object data, object result)
    {
        // The weight list is requested again each time the view is shown, so the bars reflect any
        // weight recorded meanwhile.
        RequestSevenWeightData();
    }

    private void SaveSevenDaysData()
    {
        JsonData mSend = new JsonData();
        mSend["userid"] = MireDex.userInfo.getUid();
        mSend["token"] = MireDex.userInfo.getToken();
        mSend["type"] = "1";
        // The steps field is sent as a JSON string, not as a nested array, and comes from
        // mSendAry, which only the callback path fills.
        mSend["steps"] = mSendAry.ToJson();
        mRequest.RequestUrlByPost("/webservice/uploadSteps", mSend,"1");
    }
    private void RequestSevenDaysData()
    {
        JsonData mRequestData = new JsonData();
        mRequestData["userid"] = MireDex.userInfo.getUid();
        mRequestData["token"] = MireDex.userInfo.getToken();
        mRequest.RequestUrlByPost("/webservice/getSteps",mRequestData,"1");
    }
    private void RequestSevenWeightData()
    {
        JsonData mRequestData = new JsonData();
        mRequestData["userid"] = MireDex.userInfo.getUid();
        mRequestData["token"] = MireDex.userInfo.getToken();
        mRequestData["now_page"] = 1;
        mRequestData["page_size"] = 7;
        mRequestData["type"] = "2";
        mRequest.RequestUrlByPost("/webservice/getWeightList", mRequestData,"1");
    }
    public void OnRequestSuccess(string url, JsonData data)
    {
        if("/webservice/getSteps".Equals(url))
        {
            Debug.Log("步数   " + data.ToJson());
            mNumberAry = data["number"];
            mDayAry = data["day"];
            // Scans every count to find the lowest and highest, which become the Y-axis range and
            // its end labels.
            for (int i = 0; i < mNumberAry.Count; i++)
            {
                int mReceiveStepNumber = int.Parse(mNumberAry[i].ToString());
                if (mMinNumber > mReceiveStepNumber)
                {
                    mMinNumber = mReceiveStepNumber;
                }
                if (mMaxNumber < mReceiveStepNumber)
                {
                    mMaxNumber = mReceiveStepNumber;
                }
            }
            setGraphWithData();
        }
        else if("/webservice/getWeightList".Equals(url))
        {
            Debug.Log("一周的体重数据   " + data.ToJson());
            setWightWithData(data["list"]);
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

    /// <summary>
    /// Handles step data that arrives through SelbenexNativeManager: on result "0" it parses the
    /// payload, updates the same shared fields as the HTTP path, draws the chart and uploads the
    /// "send" array. It unregisters itself whatever the result, so it handles a single reply.
    /// </summary>
    void RequestSevenStepFromMobile(string result, string resultData)
    {
        if ("0".Equals(result))
        {
            JsonData mData = JsonMapper.ToObject(resultData);
            mNumberAry = mData["number"];
            mDayAry = mData["day"];
            mSendAry = mData["send"];
            for (int i = 0; i < mNumberAry.Count; i++)
            {
                // Counts here are cast straight from JsonData, while the HTTP path parses their
                // string form.
                int mReceiveStepNumber = (int)mNumberAry[i];
                if (mMinNumber > mReceiveStepNumber)
                {
                    mMinNumber = mReceiveStepNumber;
                }
                if (mMaxNumber < mReceiveStepNumber)
                {
                    mMaxNumber = mReceiveStepNumber;
                }
            }
            setGraphWithData();
            SaveSevenDaysData();
        }
        SelbenexNativeManager.inst.UnregisterOperationCallback(mRequestSevenStepId, RequestSevenStepFromMobile);
    }
    /// <summary>
    /// 设置图表数据
    /// </summary>
    void setGraphWithData()
    {
        // With no counts, the graph and today's figures are left unchanged.
        if (mNumberAry.Count == 0)
        {
            return;
        }
        graph.axisWidth = 3;
        // The X axis spans 0 to 6 with 7 ticks, one per day, and XAxisLabeler maps tick indexes 0
        // to 6 onto mDayAry.
        graph.xAxis.AxisMinValue = 0;
        graph.xAxis.AxisMaxValue = 6;
        graph.xAxis.AxisNumTicks = 7;
        graph.xAxis.AxisLabelColor = new Color32(253, 129, 166, 255);
        graph.xAxis.axisLabelLabeler = XAxisLabeler;
        graph.yAxis.AxisMinValue = mMinNumber;
        graph.yAxis.AxisMaxValue = mMaxNumber;
        graph.yAxis.AxisNumTicks = 7;
        graph.yAxis.AxisLabelColor = new Color32(253, 129, 166, 255);
        graph.yAxis.axisLabelLabeler = YAxisLabeler;
        graph.theTooltip.tooltipLabeler = Labeler;
        var theSeries = graph.addSeries();
        theSeries.lineColor = Color.white;
        theSeries.pointWidthHeight = 20;
        theSeries.pointColor = Color.white;
        for (var i = 0; i < mNumberAry.Count; i++)
        {
            theSeries.pointValues.Add(new Vector2(i, int.Parse(mNumberAry[i].ToString())));
        }
        // The last entry is treated as today's count.
        mStepText.text = mNumberAry[mNumberAry.Count-1].ToString();
        int mTodayStps = -1;
        int.TryParse(mNumberAry[mNumberAry.Count - 1].ToString(),out mTodayStps);
        if(mTodayStps!=-1)
        {
            // Distance is steps times kilometres per step; for example, 10000 steps at 0.0006608
            // km per step give 6.61 km.
            mGongLiText.text = Math.Round(mTodayStps * getStepLength(), 2).ToString();
            // Calories are kilometres divided by 1.6 and then multiplied by 84; 6.608 km gives
            // 4.13 times 84, about 346.92.
            mDaKaText.text = Math.Round(mTodayStps * getStepLength()/1.6f*84, 2).ToString();
            // 10000 steps counts as a full goal, so 5000 steps gives a fill of 0.5.
            mStepImage.fillAmount = mTodayStps / 10000f;
        }
    }

    /// <summary>
    /// Labels 0 and 6 show the exact minimum and maximum. Labels between them step by a sixth of
    /// the range, computed with integer division. For example, with a minimum of 2000 and a maximum
    /// of 8000 the step is 1000, so label 3 gives 5000, shown as "5.0k" plus the step suffix.
    /// </summary>
    string YAxisLabeler(WMG_Axis axis, int labelIndex)
    {
        if (labelIndex == 0)
        {
            return mHandleTheNumber(mMinNumber)+"步";
        } else if (labelIndex == 6)
        {
            return mHandleTheNumber(mMaxNumber) + "步";
        }
        return mHandleTheNumber(labelIndex * ((mMaxNumber - mMinNumber) / 6) + mMinNumber) + "步";
    }
    string XAxisLabeler(WMG_Axis axis, int labelIndex)
    {
        return mDayAry[labelIndex].ToString();
    }

    string Labeler(WMG_Series aSeries, WMG_Node aNode)
    {
        var nodeValue = aSeries.getNodeValue(aNode);
        // Rounds the tooltip value to the graph's tooltipNumberDecimals. With 0 decimals the
        // multiplier is 1, so 1234.6 becomes 1235.
        var multiplier = Mathf.Pow(10, aSeries.theGraph.tooltipNumberDecimals);
        string XnodeStr = (Mathf.Round(nodeValue.y * multiplier) / multiplier).ToString();
        return XnodeStr + "步";
    }

    /// <summary>
    /// Values up to 999 are shown as they are. Values below 10000 are shown in thousands with a "k"
    /// suffix, so 4560 gives 4.56, displayed as "4.6k". Larger values are shown in ten-thousands
    /// with a "w" suffix, so 12345 gives "1.2w".
    /// </summary>
    private string mHandleTheNumber(int number)
    {
        if (number <= 999)
        {
            return number.ToString();
        }
        else if (number > 999 && number < 10000)
        {
            return Math.Round(number * 1.0 / 1000, 2).ToString("f1") + "k";
        }
        else
        {
            return Math.Round(number * 1.0 / 10000, 2).ToString("f1") + "w";
        }
    }

    /// <summary>
    /// Returns the length of one step in kilometres, estimated as a fixed fraction of height in
    /// centimetres. Sex 0 uses 0.413 and any other value uses 0.415. If the height does not parse,
    /// a default height is used. For example, a height of 160 with sex 0 gives 0.6608 m, which is
    /// 0.0006608 km.
    /// </summary>
    private float getStepLength()
    {
        if(MireDex.userInfo.getSex()==0)
        {
            float mHeight = -1;
            if(!float.TryParse(MireDex.userInfo.getHeight(), out mHeight))
            {
                mHeight = 155.8f;
            }
            float mLengthOfMan = (mHeight * 0.413f)/100;
            return (mLengthOfMan / 1000) ;//表示一步的公里数
        }
        else
        {
            float mHeight = -1;
            if (!float.TryParse(MireDex.userInfo.getHeight(), out mHeight))
            {
                mHeight = 167.1f;
            }
            float mLengthOfMen = (mHeight * 0.415f) / 100;
            return (mLengthOfMen / 1000);
        }
    }


    private void setWightWithData(JsonData mData)
    {
        // An empty list shows the not-recorded prompt and skips the bars and the range check.
        if(mData.Count==0)
        {
            mFenXiText.text = "未记录";
            mStatusText.text = "<color='#ff0000'>请点击记录体重记录您今天的体重。</color>";
            return;
        }
        for(int i=0;i< mData.Count;i++)
        {
            JsonData tempData = mData[i];
            RectTransform tempImage = ImageRect[i];
            // Bar height is 2.4 per kilogram plus 13 and is capped at 253, which matches the
            // formula at exactly 100 kg. For example, 50 kg gives 133.
            if (tempData.optFloat("weight", 0)>100)
            {
                tempImage.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 253);
            }
            else
            {
                tempImage.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 2.4f * tempData.optFloat("weight", 0) + 13);
            }
            Text tempWeight = WeightArray[i];
            tempWeight.text = tempData.optString("weight") + " kg";
            Text tempDay = DayArray[i];
            tempDay.text = tempData.optString("record_date");
        }
        // The last entry in the list is taken as the current weight for both the headline text and
        // the range analysis.
        JsonData mLastTempdata = mData[mData.Count - 1];
        mWeightText.text = mLastTempdata.optString("weight");

        float nowWeight = mLastTempdata.optFloat("weight", 0);
        // 范围标准
        float maxWeight = mWeightData.getManAndMinWeight(true);
        float minWeight = mWeightData.getManAndMinWeight(false);
        string mShoeText = string.Empty;
        // A range check only happens when both bounds are non-zero. Otherwise mShoeText stays
        // empty and the status text is cleared.
        if (minWeight != 0 && maxWeight != 0)
        {
            // A current weight of 0, or one that is missing and so defaults to 0, counts as not
            // recorded.
            if (nowWeight == 0)
            {
                mFenXiText.text = "未记录";
                mShoeText = "<color='#ff0000'>请点击记录体重记录您今天的体重。</color>";
            }
            else if (nowWeight < minWeight)
            {
                mFenXiText.text = "偏瘦";
                mShoeText = "<color='#658396FF'>体重健康分析：</color><color='#ff0000'>您今天体重低于正常范围，建议加强营养补充，注意休息哦！</color>";
            }
            else if (nowWeight >= minWeight && nowWeight <= maxWeight)
            {
                mFenXiText.text = "良好";
                mShoeText = "<color='#658396FF'>体重健康分析：</color><color='#ff8a56'>您今天体重在正常范围内，请继续保持哦！</color>";
            }
            else if (nowWeight > maxWeight)
            {
                mFenXiText.text = "偏胖";
                mShoeText = "<color='#658396FF'>体重健康分析：</color><color='#ff0000'>您今天体重高于正常范围，建议控制饮食，适当增加运动。</color>";
            }
        }

        mStatusText.text = mShoeText;
    }

    /// <summary>
    /// 点击事件到记录体重
    /// </summary>
    void ToJilutizhong()
    {
        // The weight tool opens only for a logged-in user with a due date, a height and a weight
        // set. Each missing item opens a dialog whose confirm action leads to the screen where it
        // can be set.
        if (RalraRix.JudgeLogin())
        {
            if (string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
            {
                ViewManager.inst.ShowDialog("请先设置您的预产期~", OnclickYes);
                return;
            }
            if (string.IsNullOrEmpty(MireDex.userInfo.getWeight()) || string.IsNullOrEmpty(MireDex.userInfo.getHeight()))
            {
                ViewManager.inst.ShowDialog("请先前往个人中心设置您的身高体重~", OnClickToEdit);
                return;
            }
            GameObject mToSetDate = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Graph/ToolGraphWeight");
            ViewManager.inst.ShowWindow(mToSetDate, null, Transition.PushInFromBottom, null, true);
        }
    }
    private void OnclickYes(object data)
    {
        GameObject mToSetDate = SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/SetBabyDateActivity");
        ViewManager.inst.ShowWindow(mToSetDate, null, Transition.PushInFromBottom, null, true);
    }
    private void OnClickToEdit(object data)
    {
        GameObject setting = SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/PersonCenterMoreActivity");
        ViewManager.inst.ShowWindow(setting, null, Transition.PushInFromBottom, null, true);
    }
}
