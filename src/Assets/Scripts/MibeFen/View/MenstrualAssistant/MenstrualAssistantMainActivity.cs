/*
 * Shows the user's current cycle status and how many days it has run or remains. Start creates the
 * HTTP request component, registers this view as its receiver, wires the three buttons and writes
 * today's date. Each time the view is shown it posts the user id and token to getCurrentMens. A
 * null reply sends the user to the settings window and closes this one. Otherwise ShowData sets
 * both status labels, picks which panel and animation to show, and writes the day count. Request
 * start and end show and hide the loading indicator.
 */
using System;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;


public class MenstrualAssistantMainActivity : SelbenexView, ISelbenexHttpReciever
{
    /// <summary>
    /// Played together with go_low for every status except 3 and 4.
    /// </summary>
    public Animation animationLow;

    /// <summary>
    /// Played together with go_height, only for status 3 or 4.
    /// </summary>
    public Animation animationHeight;

    public Button btn_back;

    public Button btn_home;

    public Button btn_menstrual_calendar;

    public Text tv_data;

    public Text tv_status_date;

    public Text tv_status_low;

    public Text tv_status1_height;

    public GameObject go_low;

    public GameObject go_height;

    private SelbenexHttpRequest request;

    private void Start()
    {
        // SetReciever routes the request's start, end, success and error callbacks to this view's
        // ISelbenexHttpReciever methods.
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
        btn_menstrual_calendar.onClick.AddListener(mClixkMenstrualCalendarEvent);
        btn_back.onClick.AddListener(mClickBackEvent);
        btn_home.onClick.AddListener(mClickHomeEvent);
        initData();
    }

    public override void OnViewShown(object data, object result)
    {
        RequestData();
    }

    private void mClixkMenstrualCalendarEvent()
    {
        ViewManager.inst.ShowWindow(
            SelbenexUtil.Instantiate(
                "UIPrefabs/New/SmallTool/MenstrualAssistant/MenstrualCalendarActivity"));
    }

    private void mClickHomeEvent()
    {
        // Stops both animations, since either one may have been started by ShowData.
        animationLow.Stop();
        animationHeight.Stop();
        RalraRix.BackToMainUi();
    }

    private void mClickBackEvent()
    {
        ViewManager.inst.HideWindow(gameObject);
    }

    private void initData()
    {
        // The date part is written with fixed digits, then "星期" and the zh-cn abbreviated day
        // name; the header is set only once, in Start.
        tv_data.text = DateTime.Now.ToString("yyyy年MM月dd日") + "  星期" + DateTime.Now.ToString("ddd", new System.Globalization.CultureInfo("zh-cn"));
    }

    private void RequestData()
    {
        // RequestData uses the request component created in Start, so it assumes Start has already
        // run.
        JsonData jd = new JsonData();
        jd["userid"] = MireDex.userInfo.getUid();
        jd["token"] = MireDex.userInfo.getToken();
        request.RequestUrlByPost("/webservice/getCurrentMens", jd, "1");
    }

    private void ShowData(JsonData data)
    {
        string days = data.optString("days");
        string status = data.optString("status");

        // Status codes 1 to 5 each put the same label in both texts; any other value leaves both
        // labels as they were.
        if ("1".Equals(status))
        {
            tv_status_low.text = "生理期";
            tv_status1_height.text = "生理期";
        }
        else if ("2".Equals(status))
        {
            tv_status_low.text = "安全期";
            tv_status1_height.text = "安全期";
        }
        else if ("3".Equals(status))
        {
            tv_status_low.text = "易孕期";
            tv_status1_height.text = "易孕期";
        }
        else if ("4".Equals(status))
        {
            tv_status_low.text = "排卵日";
            tv_status1_height.text = "排卵日";
        }
        else if ("5".Equals(status))
        {
            tv_status_low.text = "预测期";
            tv_status1_height.text = "预测期";
        }

        // Status 3 or 4 shows the high panel; every other value, unknown ones included, shows the
        // low panel.
        if ("3".Equals(status) || "4".Equals(status))
        {
            go_height.SetActive(true);
            go_low.SetActive(false);
            animationHeight.Play();
        }
        else
        {
            go_height.SetActive(false);
            go_low.SetActive(true);
            animationLow.Play();
        }

        // Status 1 counts days since the period began; any other status counts days until the next
        // one, with days inserted as received. For example, status "1" and days "5" give
        // "大姨妈已经来5天".
        if ("1".Equals(status))
        {
            tv_status_date.text = "大姨妈已经来" + days + "天";
        }
        else
        {
            tv_status_date.text = "预计下次大姨妈还有" + days + "天";
        }

    }

    #region 接口回调

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        // Only the getCurrentMens reply is handled. Null data is treated as having no stored
        // settings, so the settings window opens and this window is hidden.
        if ("/webservice/getCurrentMens".Equals(url))
        {
            if (data == null)
            {
                ViewManager.inst.ShowWindow(
                    SelbenexUtil.Instantiate(
                        "UIPrefabs/New/SmallTool/MenstrualAssistant/MenstrualAssistantSettingActivity"));
                mClickBackEvent();
                return;
            }
            SelbenexUtil.Log("获取成功=== " + data.ToJson());
            ShowData(data);

        }
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }

    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }
    #endregion

}
