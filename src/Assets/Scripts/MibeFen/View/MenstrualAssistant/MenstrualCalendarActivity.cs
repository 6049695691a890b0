/*
 * Shows a month calendar using three panels: the current month, the month before and the month
 * after. Start records each panel's resting local position, fills all three around today and hides
 * the two side panels. The previous and next buttons move DateForShow by one month, update the
 * header, show the side panels and slide the incoming panel to the centre while the current panel
 * slides out. When the outgoing tween ends, ResetCalendar refills all three panels, snaps them
 * back to their recorded positions and hides the sides again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Selbenex;
using LitJson;

public class MenstrualCalendarActivity : SelbenexView
{
    public Transform CurrentMonth;

    public Transform LastMonth;

    public Transform NextMonth;

    MenstrualCalendarCell CurrentMonthCell;

    MenstrualCalendarCell LastMonthCell;

    MenstrualCalendarCell NextMonthCell;

    public Button btn_last;

    public Button btn_next;

    public Text tv_show_time;

    //当前要显示的月份
    DateTime DateForShow;

    /// <summary>
    /// last, now and next are captured in initData before any tween runs; ResetCalendar moves the
    /// panels back to them.
    /// </summary>
    Vector3 last;

    Vector3 now;

    Vector3 next;

    public AnimationCurve TweenCurve;//动画曲线

    void Start()
    {
        btn_last.onClick.AddListener(ShowLastMonth);
        btn_next.onClick.AddListener(ShowNextMonth);
        // Replaces any curve assigned in the inspector.
        TweenCurve = SelbenexTweenCurves.TweenMethod.easeOutBack;
        initData();
        //初始化前后月份隐藏
        LastMonth.gameObject.SetActive(false);
        NextMonth.gameObject.SetActive(false);
    }

    void initData()
    {
        CurrentMonthCell = CurrentMonth.GetComponent<MenstrualCalendarCell>();
        LastMonthCell = LastMonth.GetComponent<MenstrualCalendarCell>();
        NextMonthCell = NextMonth.GetComponent<MenstrualCalendarCell>();
        last = LastMonth.localPosition;
        now = CurrentMonth.localPosition;
        next = NextMonth.localPosition;
        DateForShow = DateTime.Now;
        tv_show_time.text = DateForShow.Year + "年" + DateForShow.Month + "月";
        //显示日期
        ShowDate();
    }

    public void Today()
    {
        // Jumps back to the current month at once, with no animation.
        DateForShow = DateTime.Now;
        tv_show_time.text = DateForShow.Year + "年" + DateForShow.Month + "月";
        ShowDate();
    }
    //显示当前月日历
    void ShowDate()
    {
        CurrentMonthCell.SetData(DateForShow);
        // AddMonths clamps the day to the target month's length. For example, 31 March 2023 minus
        // one month gives 28 February 2023.
        LastMonthCell.SetData(DateForShow.AddMonths(-1));
        NextMonthCell.SetData(DateForShow.AddMonths(1));
    }
    //显示上一个月
    void ShowLastMonth()
    {
        LastMonth.gameObject.SetActive(true);
        NextMonth.gameObject.SetActive(true);
        // DateForShow and the header change right away; the panels are refilled only when
        // ResetCalendar runs.
        DateForShow = DateForShow.AddMonths(-1);
        tv_show_time.text = DateForShow.Year + "年" + DateForShow.Month + "月";
        SelbenexTweener.BeginPosTween(LastMonth.gameObject, last, now, null, 0.4f, false, 0, TweenCurve);
        // Both tweens last 0.4 seconds, and only this one calls ResetCalendar, so the reset
        // happens once per move.
        SelbenexTweener.BeginPosTween(CurrentMonth.gameObject, now, next, ResetCalendar, 0.4f, false, 0, TweenCurve);
    }
    //显示下一个月
    void ShowNextMonth()
    {
        LastMonth.gameObject.SetActive(true);
        NextMonth.gameObject.SetActive(true);
        DateForShow = DateForShow.AddMonths(1);
        tv_show_time.text = DateForShow.Year + "年" + DateForShow.Month + "月";
        SelbenexTweener.BeginPosTween(NextMonth.gameObject, next, now, null, 0.4f, false, 0, TweenCurve);
        SelbenexTweener.BeginPosTween(CurrentMonth.gameObject, now, last, ResetCalendar, 0.4f, false, 0, TweenCurve);
    }

    void ResetCalendar()
    {
        // Refilling before snapping back makes the centre panel show the month the incoming panel
        // was showing, so the swap looks seamless.
        ShowDate();
        CurrentMonth.localPosition = now;
        LastMonth.localPosition = last;
        NextMonth.localPosition = next;
        LastMonth.gameObject.SetActive(false);
        NextMonth.gameObject.SetActive(false);
    }

}
