/*
 * Builds one day's "must-do" list as a stack of cells under mDayImageRect1. A login broadcast or a
 * week/day selection broadcast calls RequestEveryDayData, which also works out isFuture by
 * comparing the chosen week and day with the user's current ones. The response goes to ShowData.
 * ShowData adds two fixed entries, then the server's entries, and sizes the container to fit. It
 * then broadcasts the daily and recipe counts from the response.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using Selbenex;

public class BiZuoCell : SelbenexView, ISelbenexHttpReciever
{
    public RectTransform mDayImageRect1;

    /// <summary>
    /// Set by RequestEveryDayData before each request and copied into every cell's data by
    /// ShowData.
    /// </summary>
    public  bool isFuture;
    /// <summary>
    /// Stays null until a selection broadcast arrives; while it is null, ids fall back to the
    /// user's due week and day.
    /// </summary>
    private string WeekStr;
    private string DayStr;
    private SelbenexHttpRequest mRequest;
    void Start()
    {
        Messenger.AddListener<string, string>("bc_login_successBC_LOGIN_SUCCESS_REQUEST_BIZUO", AlreadyLogin);
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        //每日必做设置完点图之后接受广播
        Messenger.AddListener<string, string>("runner_stop_request_bizuo", RequestEveryDayData1);
    }
    void OnDestroy()
    {
        Messenger.RemoveListener<string, string>("bc_login_successBC_LOGIN_SUCCESS_REQUEST_BIZUO", AlreadyLogin);
        Messenger.RemoveListener<string, string>("runner_stop_request_bizuo", RequestEveryDayData1);
    }
    private void AlreadyLogin(string select_week, string select_day)
    {
        // Passes the week and day on without storing them, so ShowData keeps using the last stored
        // selection or the due values.
        RequestEveryDayData(select_week, select_day);
    }
    void ShowData(JsonData data)
    {
        JsonData listData = data["list"];
        // With no entries the cell shrinks to zero height and is hidden, and the two fixed entries
        // are not added either.
        if (listData == null || listData.Count < 1)
        {
            SelbenexUtil.Log("listData == null ============");
            mDayImageRect1.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
            ((RectTransform)mDayImageRect1.parent).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
            mDayImageRect1.gameObject.SetActive(false);
            return;
        }
        else
        {
            mDayImageRect1.gameObject.SetActive(true);
        }
        // Clear the previous day's cells before rebuilding, so repeated responses don't stack up.
        SelbenexUtil.RecycleChildrenFrom(mDayImageRect1);
        JsonData xinshenger = new JsonData();
        xinshenger["title"] = "新生儿出生缺陷防控";
        JsonData bianhua = new JsonData();
        bianhua["title"] = "孕妈变化";
        if (!string.IsNullOrEmpty(WeekStr) && !string.IsNullOrEmpty(DayStr))
        {
            // The id is a prefix followed by the week and the day joined as text, e.g. week "12"
            // and day "3" give "yunmabianhua123".
            xinshenger["id"] = "xinshengerquanxianfanghu" + WeekStr + DayStr;
            bianhua["id"] = "yunmabianhua" + WeekStr + DayStr;
        }
        else
        {
            xinshenger["id"] = "xinshengerquanxianfanghu" + MireDex.userInfo.getDue_Week() + MireDex.userInfo.getDue_Day();
            bianhua["id"] = "yunmabianhua" + MireDex.userInfo.getDue_Week() + MireDex.userInfo.getDue_Day();
        }
        xinshenger["isFuture"] = isFuture;
        xinshenger["type"] = "special_4";
        xinshenger["number"] = 1;
        bianhua["isFuture"] = isFuture;
        bianhua["type"] = "special_5";
        bianhua["number"] = 2;
        if (!string.IsNullOrEmpty(WeekStr))
        {
            bianhua["week"] = WeekStr;
        }
        else if (! string.IsNullOrEmpty(MireDex.userInfo.getDue_Week() + string.Empty))
        {
            bianhua["week"] = MireDex.userInfo.getDue_Week() + string.Empty;
        }
        else
        {
            bianhua["week"] = "0";
        }
        AddCellToBiZuo(1, xinshenger);
        AddCellToBiZuo(2, bianhua);
        for (int i = 0; i < listData.Count; i++)
        {
            JsonData data1 = listData[i];
            data1["isFuture"] = isFuture;
            // Server entries are numbered from 3, after the two fixed entries.
            AddCellToBiZuo(i+3, data1);
        }
        // Each row is 123 units tall, plus two rows for the fixed entries, e.g. 3 server entries
        // give 5 × 123 = 615.
        float height = (listData.Count+2) * 123;
        mDayImageRect1.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        ((RectTransform)mDayImageRect1.parent).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }
    private void RequestEveryDayData1(string week,string day)
    {
        RequestEveryDayData(week, day);
        // The selection is stored after the request call; ShowData reads it when building ids.
        WeekStr = week;
        DayStr = day;
    }
    /// <summary>
    /// 请求每日必做数据
    /// 没有登录返回
    /// 并且是未登录状态，已经设置完毕，等到登录成功在请求
    /// </summary>
    /// <param name="week">有的话就传也可以不传</param>
    /// <param name="day">同上</param>
    void RequestEveryDayData(string week = null, string day = null )
    {
        // Without a login or a due date nothing is sent; the login broadcast calls this again
        // later.
        if (MireDex.isLogin == 0 || string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
        {
            return;
        }
        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        data["due_date"] = MireDex.userInfo.getDue_date();
        data["type"] = "1";
        if (!string.IsNullOrEmpty(week))
        {
            data["week"] = week;
        }
        if (!string.IsNullOrEmpty(day))
        {
            data["day"] = day;
        }
        if (!string.IsNullOrEmpty(week) && !string.IsNullOrEmpty(day))
        {
            // Both values must be integer strings here, because int.Parse throws a FormatException
            // otherwise.
            int weekIndex = int.Parse(week);
            int dayIndex = int.Parse(day);
            if (MireDex.userInfo.getDue_Week() >= 0 && !string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
            {
                int currentWeek = MireDex.userInfo.getDue_Week();
                int currentDay = MireDex.userInfo.getDue_Day();
                //此处判断是不是预测孕期，比如说预测怀孕第20天，但是真正怀孕的天数只有第 5天或者是第6天等..这种情况成为将来的天数
                if (weekIndex > currentWeek || (weekIndex == currentWeek && dayIndex > currentDay))
                {
                    isFuture = true;
                }
                else
                {
                    isFuture = false;
                }
            }
            else
            {
                isFuture = false;
            }
        }
        else
        {
            isFuture = false;
        }
        SelbenexUtil.Log(" =============parameters=bizuo===========   " + data.ToJson());
        mRequest.RequestUrlByPost("/webservice/getKpushKnowledgeList", data, "1");
    }

    void AddCellToBiZuo(int orderNumber, JsonData data)
    {
        GameObject go = SelbenexUtil.Instantiate("UIPrefabs/Main/meiRiBiZuoCell");
        meiRiBiZuoCell cell = go.GetComponent<meiRiBiZuoCell>();
        JsonData cellData = data;
        // This writes into the caller's JsonData object itself, so the number set here replaces
        // any number the entry already had.
        cellData["number"] = orderNumber;
        cell.mData = cellData;
        SelbenexUtil.AttachToParent(mDayImageRect1, go);
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/getKpushKnowledgeList".Equals(url))
        {
            Debug.Log("获取每日必做任务    " + data.ToJson());
            ShowData(data);
            // Other views get the list type "1" and the daily and recipe counts from the response.
            Messenger.Broadcast<string, int,int>("BC_MEIRI_REQUEST_SUCCESS", "1", data.optInt("daily_cnt"), data.optInt("recipes_cnt"));
        }
    }

    public void OnRequestStart(string url)
    {

    }

    public void OnRequestEnd(string url)
    {

    }
}
