/*
 * Shows one month of a menstrual calendar as a grid of day cells and lets the user mark the
 * selected day as a period start, a period end or a sex record. SetData lays out the grid. For the
 * current_month page it also posts a month query, and HandlerData redraws the grid with the
 * returned per-day list. The selection lives in selectTime (its year and month) and selectmark
 * (the day number). Grid cells report clicks back through cellClickNotifyUpdateBgEvent. Each
 * marking button posts to the server, and every successful marking request fetches the month
 * again, so the view is rebuilt from server data rather than edited locally.
 */
using System;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 月经日历控件
/// </summary>
public class MenstrualCalendarCell : SelbenexView, ISelbenexHttpReciever
{
    /// <summary>
    ///  展示日期表
    /// </summary>
    public Transform DateGrid;

    /// <summary>
    /// Hint object shown when the selected day is after today; it replaces go_operation.
    /// </summary>
    public GameObject go_future_niht;

    /// <summary>
    /// Container of the three marking buttons, shown when the selected day is today or earlier.
    /// </summary>
    public GameObject go_operation;

    public Button btn_menstrual_start;

    public Button btn_menstrual_end;

    public Button btn_papapa;

    public Button btn_today;

    /// <summary>
    /// Used here only to forward the today button click.
    /// </summary>
    public MenstrualCalendarActivity parent;

    /// <summary>
    /// Button image for a flag that is set ("1") on the selected day; iv_no_select is used
    /// otherwise.
    /// </summary>
    public Sprite iv_select;

    public Sprite iv_no_select;

    /// <summary>
    /// Month shown by this page; only its year and month are read.
    /// </summary>
    public DateTime date;

    private SelbenexHttpRequest request;

    /// <summary>
    /// Cell of the selected day; the marking buttons read its data flags to decide what to send.
    /// </summary>
    private CalendarDataCell selectCell;

    /// <summary>
    /// Only the year and month are compared with date, to tell whether the selection belongs to
    /// this page.
    /// </summary>
    private DateTime selectTime;

    /// <summary>
    /// Day number as text without a leading zero, e.g. "7"; "0" is treated as no previous selection
    /// when a cell is clicked.
    /// </summary>
    private string selectmark = "0";//当前选择的是几号

    /// <summary>
    /// Role of this page; only current_month fetches server data in SetData.
    /// </summary>
    public enum MenstrualCalendarCellStatus
    {
        last_month,
        next_month,
        current_month
    }

    public MenstrualCalendarCellStatus status;

    /// <summary>
    /// Starts with today selected and registers this view as the receiver of its own request
    /// component's callbacks.
    /// </summary>
    void Awake()
    {
        selectTime = DateTime.Now;
        selectmark = selectTime.Day + string.Empty;
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
    }

    void Start()
    {
        btn_menstrual_start.onClick.AddListener(mClickMenstrualStartEvent);
        btn_menstrual_end.onClick.AddListener(mCLickMenstrualEndEvent);
        btn_papapa.onClick.AddListener(mClickPapapaEvent);
        btn_today.onClick.AddListener(mClickTodayEvent);
    }

    /// <summary>
    /// 设置日期
    /// </summary>
    /// <param name="date"></param>
    public void SetData(DateTime date)
    {
        // Stored before RequestData runs, because RequestData formats the field, not the argument.
        this.date = date;
        ShowDate(date, DateGrid);
        if (status == MenstrualCalendarCellStatus.current_month)
        {
            RequestData();
        }
    }

    /// <summary>
    /// 网络请求数据
    /// </summary>
    private void RequestData()
    {
        // Four-digit year, dash, two-digit month, e.g. "2024-03".
        string time = date.ToString("yyyy-MM");
        JsonData jd = new JsonData();
        jd["userid"] = MireDex.userInfo.getUid();
        jd["token"] = MireDex.userInfo.getToken();
        jd["year_month"] = time;
        SelbenexUtil.Log("param ==== " + jd.ToJson());
        request.RequestUrlByPost("/webservice/getMensMonthList", jd, "1");
    }

    /// <summary>
    /// 设置是显示未来标志还是生理
    /// </summary>
    /// <param name="isFuture">标志</param>
    /// <param name="data">默认为空</param>
    public void SetTOdayOrOperationShow(bool isFuture, JsonData data = null)
    {
        // When isFuture is false, data must be one day entry from the server list, because its
        // flags are read.
        if (isFuture)
        {
            go_future_niht.SetActive(true);
            go_operation.SetActive(false);
        }
        else
        {
            go_future_niht.SetActive(false);
            go_operation.SetActive(true);
            // Any flag value other than "1" leaves the matching button unselected.
            string start = data.optString("is_start");
            string end = data.optString("is_end");
            string isSex = data.optString("is_sex");
            SetIsSelectByOperation("1".Equals(start), btn_menstrual_start);
            SetIsSelectByOperation("1".Equals(end), btn_menstrual_end);
            SetIsSelectByOperation("1".Equals(isSex), btn_papapa);
        }

    }

    /// <summary>
    /// 设置按钮选中状态
    /// </summary>
    /// <param name="isSelect"></param>
    /// <param name="btn"></param>
    void SetIsSelectByOperation(bool isSelect, Button btn)
    {
        if (isSelect)
        {
            btn.GetComponent<Image>().sprite = iv_select;
        }
        else
        {
            btn.GetComponent<Image>().sprite = iv_no_select;
        }
    }
    /// <summary>
    /// 获取所选择的时间
    /// </summary>
    /// <returns></returns>
    string GetDataYMDForSelectDay()
    {
        // Pads single digits, e.g. selectmark "7" on page date 2024-03 gives "2024-03-07".
        string month = date.ToString("yyyy-MM");
        string day = selectmark;
        if (day.Length < 2)
        {
            day = "0" + day;
        }
        return month + "-" + day;
    }
    /// <summary>
    /// 显示日期
    /// </summary>
    /// <param name="date"></param>
    void ShowDate(DateTime date, Transform Grid, JsonData data = null)
    {
        // Assumes a Sunday-first grid with at least 37 children (6 leading blanks + 31 days).
        // Example: the first falls on a Wednesday (3), so children 0..2 are hidden as Last, day 1
        // goes to child 3, and a 30-day month ends at child 32.
        DateTime firstDay = new DateTime(date.Year, date.Month, 1);
        //日历第一天为星期几
        int dayOfWeek = (int)firstDay.DayOfWeek;
        //获得当前月共有几天
        int giveMe = firstDay.AddMonths(1).AddDays(-1).Day;

        for (int i = dayOfWeek - 1; i >= 0; i--)
        {
            Grid.GetChild(i).gameObject.SetActive(false);
            Grid.GetChild(i).GetComponent<CalendarDataCell>().setStatus(SelbenexConst.Cell_status.Last);

        }

        int j = 1;
        for (; j < giveMe + 1; j++)
        {
            Grid.GetChild(j + dayOfWeek - 1).gameObject.SetActive(true);

            Text dateTxt = Grid.GetChild(j + dayOfWeek - 1).GetComponentInChildren<Text>();
            CalendarDataCell cell = Grid.GetChild(j + dayOfWeek - 1).GetComponent<CalendarDataCell>();
            dateTxt.enabled = true;
            dateTxt.text = j.ToString();
            cell.day_number = j;

            // Without server data every day gets the default status. Otherwise the list must hold
            // one entry per day, in order, indexed day minus one.
            if (data == null)
            {
                cell.setStatus(SelbenexConst.Cell_status.PTXS);
            }
            else
            {
                JsonData jd = data[j - 1];
                cell.setData(jd);
            }
            // A day is highlighted only when the selection falls in this page's month; every other
            // day is cleared.
            if (selectTime.Month == date.Month && selectTime.Year == date.Year)
            {
                if (selectmark.Equals(dateTxt.text))
                {
                    cell.setSelectStatus("1");
                    selectCell = cell;
                }
                else
                {
                    Grid.GetChild(j + dayOfWeek - 1).GetComponent<CalendarDataCell>().setSelectStatus("0");
                }
            }
            else
            {
                Grid.GetChild(j + dayOfWeek - 1).GetComponent<CalendarDataCell>().setSelectStatus("0");
            }



        }

        // After the loop j is days+1, so this is the first child past the last day.
        j = j + dayOfWeek - 1;
        for (; j < Grid.childCount; j++)
        {
            Grid.GetChild(j).gameObject.SetActive(false);
            Grid.GetChild(j).GetComponent<CalendarDataCell>().setStatus(SelbenexConst.Cell_status.Next);
        }

    }


    /// <summary>
    /// 接受通知更新点击是什么颜色
    /// </summary>
    /// <param name="day"></param>
    /// <param name="data"></param>
    /// <param name="cell"></param>
    public void cellClickNotifyUpdateBgEvent(string day, DateTime data, CalendarDataCell cell)
    {
        // Takes the clicked day as the selection and clears the highlight of the previous day. It
        // finds that day by matching the cell text, skipping Last and Next padding cells, whose
        // hidden text is not rewritten. selectmark ends up as day whether or not a match was
        // found.
        selectTime = data;
        selectCell = cell;
        if ("0".Equals(selectmark))
        {
            selectmark = day;
        }
        else
        {
            int cellNumber = DateGrid.GetChildCount();
            SelbenexUtil.Log(day + "=== day ----- cellNumber ================ " + cellNumber);
            for (int i = 0; i < cellNumber; i++)
            {
                if (DateGrid.GetChild(i).GetComponent<CalendarDataCell>().getStatus() == SelbenexConst.Cell_status.Last ||
                    DateGrid.GetChild(i).GetComponent<CalendarDataCell>().getStatus() == SelbenexConst.Cell_status.Next)
                {
                    continue;
                }
                string txt = DateGrid.GetChild(i).GetComponentInChildren<Text>().text;
                if (selectmark.Equals(txt))
                {
                    SelbenexUtil.Log("上次选择的是" + selectmark);
                    DateGrid.GetChild(i).GetComponent<CalendarDataCell>().setSelectStatus("0");
                    selectmark = day;
                    break;
                }
            }
            selectmark = day;
        }

    }

    /// <summary>
    /// 网络请求的数据回调
    /// </summary>
    /// <param name="data"></param>
    void HandlerData(JsonData data)
    {
        // Redraws with server flags, then picks the hint or the buttons for the selected day.
        // Example: selectmark "12" reads list entry 11.
        ShowDate(date, DateGrid, data["list"]);
        if (data["list"] != null && selectTime.Month == date.Month && selectTime.Year == date.Year)
        {
            // Today itself is not after DateTime.Today, so its buttons are shown.
            SetTOdayOrOperationShow(new DateTime(date.Year, date.Month, int.Parse(selectmark)) > DateTime.Today, data["list"][int.Parse(selectmark) - 1]);
        }
    }

    #region 日期相关操作
    void mClickTodayEvent()
    {
        // Resets the selection to today before the parent handles the click.
        selectTime = DateTime.Now;
        selectmark = selectTime.Day + string.Empty;
        parent.Today();
    }

    void mClickPapapaEvent()
    {
        // Marking is allowed only when the selection belongs to this page's month.
        if (selectTime.Month != date.Month || selectTime.Year != date.Year)
        {
            ViewManager.inst.ShowToast("请先选择当月日期");
            return;
        }
        JsonData jd = new JsonData();
        jd["userid"] = MireDex.userInfo.getUid();
        jd["token"] = MireDex.userInfo.getToken();
        jd["sex_date"] = GetDataYMDForSelectDay();

        // Sends type "0" when the day already has a sex record and "1" otherwise, so repeated
        // clicks alternate.
        if ("1".Equals(selectCell.data.optString("is_sex")))
        {
            jd["type"] = "0";
        }
        else
        {
            jd["type"] = "1";
        }

        SelbenexUtil.Log("param ==== " + jd.ToJson());
        request.RequestUrlByPost("/webservice/setSexRecord", jd, "1");
    }

    void mCLickMenstrualEndEvent()
    {
        if (selectTime.Month != date.Month || selectTime.Year != date.Year)
        {
            ViewManager.inst.ShowToast("请先选择当月日期");
            return;
        }

        // An existing end day or a start day cannot be made an end here; otherwise the request
        // always sends type "1" with status_type "2".
        if ("1".Equals(selectCell.data.optString("is_end")))
        {
            ViewManager.inst.ShowDialog("不能取消经期结束日哦,请在邻近的日期修改经期结束日。");
            return;
        }
        if ("1".Equals(selectCell.data.optString("is_start")))
        {
            ViewManager.inst.ShowDialog("不能单独设置经期结束日,请先设置经期开始日。");
            return;
        }

        JsonData jd = new JsonData();
        jd["userid"] = MireDex.userInfo.getUid();
        jd["token"] = MireDex.userInfo.getToken();
        jd["status_type"] = "2";
        jd["date"] = GetDataYMDForSelectDay();
        jd["type"] = "1";
        SelbenexUtil.Log("param ==== " + jd.ToJson());
        request.RequestUrlByPost("/webservice/setMensStartOrEnd", jd, "1");
    }
    void mClickMenstrualStartEvent()
    {
        if (selectTime.Month != date.Month || selectTime.Year != date.Year)
        {
            ViewManager.inst.ShowToast("请先选择当月日期");
            return;
        }

        // An end day cannot become a start. Otherwise the start flag alternates like the sex
        // record: "0" when already set, "1" when not.
        if ("1".Equals(selectCell.data.optString("is_end")))
        {
            ViewManager.inst.ShowDialog("设置时间范围出错，请重新选择。");
            return;
        }

        JsonData jd = new JsonData();
        jd["userid"] = MireDex.userInfo.getUid();
        jd["token"] = MireDex.userInfo.getToken();
        jd["status_type"] = "1";
        jd["date"] = GetDataYMDForSelectDay();

        if ("1".Equals(selectCell.data.optString("is_start")))
        {
            jd["type"] = "0";
        }
        else
        {
            jd["type"] = "1";
        }

        SelbenexUtil.Log("param ==== " + jd.ToJson());
        request.RequestUrlByPost("/webservice/setMensStartOrEnd", jd, "1");
    }

    #endregion
    #region 网络请求回调
    public void OnRequestError(string url, string status, string msg)
    {
        // Passes the server status and message on; nothing on this view is changed.
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        // Dispatches on the requested path; both marking endpoints fetch the month again, which
        // redraws through HandlerData.
        if ("/webservice/getMensMonthList".Equals(url))
        {
            SelbenexUtil.Log("获取数据成功" + data.ToJson());
            HandlerData(data);
        }
        else if ("/webservice/setSexRecord".Equals(url))
        {
            SelbenexUtil.Log("设置爱爱成功");
            RequestData();
        }
        else if ("/webservice/setMensStartOrEnd".Equals(url))
        {
            SelbenexUtil.Log("设置开始或者结束成功");
            RequestData();
        }
    }

    public void OnRequestStart(string url)
    {
        // Shown at the start of every request and hidden again in OnRequestEnd.
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }
    #endregion
}
