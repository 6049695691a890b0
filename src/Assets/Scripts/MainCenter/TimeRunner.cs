/*
 * Drives a rotary day picker. On login or a button press it sets currend to the number of days
 * elapsed since a start point 280 days before the user's due date. ShowData then fills six labels
 * with week+day text for currend-2 through currend+3, plus a date and a remaining-days count.
 * Dragging turns rt, and each time its z angle enters a new window around a multiple of 60
 * degrees, currend moves by one day and the display is redrawn. Ending a drag snaps the angle to
 * the nearest multiple of 60 and broadcasts the selected week and day.
 */
using Selbenex;
using LitJson;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TimeRunner : SelbenexView, IDragHandler, IEndDragHandler
{
    public Button btn_to_now;
    public GameObject go_bg;
    public RectTransform rt;
    public string select_week;
    public string select_day;
    public Text tv_1;
    public Text tv_2;
    public Text tv_3;
    public Text tv_4;
    public Text tv_5;
    public Text tv_6;
    public Text tv_data;
    public Text tv_create_time;

    /// <summary>
    /// Day index counted from startTime; the drag handlers keep it from being pushed below 0 or
    /// above 280.
    /// </summary>
    private long currend = 1;
    private long startTime;
    /// <summary>
    /// Last angle window (1 to 7) that triggered a day step, or -1 after a drag ends, so the first
    /// window entered in the next drag always steps.
    /// </summary>
    private int status = -1;

    void Start()
    {
        btn_to_now.onClick.AddListener(mClickToNowEvent);

        // Runs at once if already logged in, and also subscribes so a later login refreshes the
        // picker; OnDestroy removes that subscription.
        if (MireDex.isLogin == 1)
        {
            LogINSuccess();
        }
        Messenger.AddListener("bc_login_success", LogINSuccess);
    }

    private void LogINSuccess()
    {
        select_week = MireDex.userInfo.getDue_Week() + string.Empty;
        select_day = MireDex.userInfo.getDue_Day() + string.Empty;
        StartRunner();
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("bc_login_success", LogINSuccess);

    }

    private void mClickToNowEvent()
    {
        if (RalraRix.JudgeLogin())
        {
            // Without a due date there is no start point to count from, so nothing changes.
            if (string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
            {
                return;
            }
            StartRunner();
            // Empty strings are broadcast here, unlike OnEndDrag, which sends the computed week
            // and day.
            Messenger.Broadcast<string, string>("runner_stop_request_bizuo", string.Empty, string.Empty);
        }
    }
    public void StartRunner()
    {
        SelbenexUtil.Log("StartRunner=============");
        string endTime = MireDex.userInfo.getDue_date() + " 00:00:00";
        if (!string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
        {
            long timeInMillis = KJTimeManager.getSecondEndFromString(endTime);
            long currentTimeInMillis = KJTimeManager.GetTimeFromDataTime(System.DateTime.Now);
            // Start point is 280 days of milliseconds before the due date.
            startTime = timeInMillis - 280L * 24 * 60 * 60 * 1000;

            // Integer division truncates partial days. Example: a due date about 100 days ahead
            // gives startTime about 180 days ago, so currend is 180.
            currend = (currentTimeInMillis - startTime) / (long)(24 * 60 * 60 * 1000);

            ShowData();
        }
    }
    public void ShowData()
    {
        tv_3.text = Calculation(currend);
        tv_2.text = Calculation(currend - 1);
        tv_1.text = Calculation(currend - 2);
        tv_4.text = Calculation(currend + 1);
        tv_5.text = Calculation(currend + 2);
        tv_6.text = Calculation(currend + 3);

        Vector3 rotation = rt.localEulerAngles;
        // Resets rt to -120 degrees on every redraw, including each day step during a drag.
        rotation.z = -120f;
        rt.localEulerAngles = rotation;

        System.DateTime dd = KJTimeManager.getSecondDateTime(startTime + currend * (long)(24 * 60 * 60 * 1000));
        tv_data.text = dd.Month + "月" + dd.Day + "日";

        // Example: currend 180 gives 100 days left; the value is clamped to 0..280.
        long disTime = 280 - currend;
        if (disTime > 280)
        {
            disTime = 280;
        }

        if (disTime < 0)
        {
            disTime = 0;
        }
        tv_create_time.text = "离宝宝出生还有<color=#FFFFFF><size=38>" + disTime + "</size></color>天";
    }

    public void OnDrag(PointerEventData eventData)
    {
        // A positive delta would lower currend, so it is refused at 0; a negative delta is refused
        // at 280.
        if (currend <= 0)
        {
            if (eventData.delta.x > 0)
            {
                return;
            }
        }
        if (currend >= 280)
        {
            if (eventData.delta.x < 0)
            {
                return;
            }
        }
        UpdateCurrentSelected(eventData.delta.x);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        status = -1;
        // Z divided by 60 gives a fractional slot index; SetCurrentSelected rounds it.
        float index = rt.localRotation.eulerAngles.z / 60f;
        SetCurrentSelected(index);

        long time = currend * (long)(24 * 60 * 60 * 1000);
        // Splits currend into whole weeks and leftover days, e.g. 45 gives week 6, day 3.
        long week = time / (long)(7 * 24 * 60 * 60 * 1000);
        long quYu = time % (long)(7 * 24 * 60 * 60 * 1000);
        long day = quYu / (long)(24 * 60 * 60 * 1000);

        select_week = week + string.Empty;
        select_day = day + string.Empty;

        Messenger.Broadcast<string, string>("runner_stop_request_bizuo", week + string.Empty, day + string.Empty);
    }

    private void UpdateCurrentSelected(float speed)
    {
        // Delta is clamped to ±10, then scaled by frame time. Example: delta 20 becomes 10, and at
        // 60 fps that turns about 5 degrees.
        if (speed > 10)
        {
            speed = 10;
        }
        if (speed < -10)
        {
            speed = -10;
        }
        speed = speed * Time.deltaTime * 30;
        Vector3 rotation = rt.localEulerAngles;
        rotation.z = rotation.z + speed;
        rt.localEulerAngles = rotation;

        float d = System.Math.Abs(rotation.z);//取绝对值

        // Each branch is a window about ±10 degrees around a multiple of 60. Stepping only when
        // status changes makes one window crossing count as one day.
        if (0 < d && d < 10)
        {
            if (status != 1)
            {
                CalculationLeftAndRight(speed);
            }
            status = 1;
        }
        else if (50 < d && d < 70 && d != 60)
        {
            if (status != 2)
            {
                CalculationLeftAndRight(speed);
            }
            status = 2;
        }
        else if (110 < d && d < 130 && d != 120)
        {
            if (status != 3)
            {
                CalculationLeftAndRight(speed);
            }
            status = 3;
        }
        else if (170 < d && d < 190 && d != 180)
        {
            if (status != 4)
            {
                CalculationLeftAndRight(speed);
            }
            status = 4;
        }
        else if (230 < d && d < 250 && d != 240)
        {
            if (status != 5)
            {
                CalculationLeftAndRight(speed);
            }
            status = 5;
        }
        else if (290 < d && d < 310 && d != 300)
        {
            if (status != 6)
            {
                CalculationLeftAndRight(speed);
            }
            status = 6;
        }
        else if (350 < d && d < 360)
        {
            if (status != 7)
            {
                CalculationLeftAndRight(speed);
            }
            status = 7;
        }
    }

    //加减天数
    private void CalculationLeftAndRight(float speed)
    {
        // Positive speed moves back a day and negative moves forward; ShowData then relabels and
        // resets the angle.
        if (speed > 0)
        {
            currend--;
        }
        else if (speed < 0)
        {
            currend++;
        }
        ShowData();
    }
    //转动
    public void SetCurrentSelected(float index)
    {
        // Adding 0.5 before truncation rounds to the nearest slot, e.g. 1.67 becomes 2.
        int tagCount = (int)(index + 0.5f);

        StartCoroutine(totateBg(tagCount, index));
    }

    /// <summary>
    /// Static, so it holds the working angle between coroutine steps.
    /// </summary>
    private static Vector3 rotation12;

    //旋转表盘
    IEnumerator totateBg(int position, float speed)
    {
        rotation12 = rt.localEulerAngles;
        // Difference to the target angle. Example: z 100 with position 2 gives 20, turned in steps
        // of 4 every 0.03 s.
        float cha = 60 * position - (int)(rotation12.z + 0.5f);
        for (float i = 0; i <= 1; i += 0.2f)
        {
            if (i == 1)
            {
                // When i reaches 1 the exact target angle is written instead of another increment.
                rotation12.z = 60 * position;
            }
            else
            {
                rotation12.z += cha / 5f;
            }
            rt.localEulerAngles = rotation12;
            yield return new WaitForSeconds(0.03f);
        }
    }

    private string Calculation(long selectDay)
    {
        long time = selectDay * (long)(24 * 60 * 60 * 1000);
        long week = time / (long)(7 * 24 * 60 * 60 * 1000);
        long quYu = time % (long)(7 * 24 * 60 * 60 * 1000);
        long day = quYu / (long)(24 * 60 * 60 * 1000);
        // Only results between -6 and -1 days have week 0, and there a negative day is shown as 0.
        if (week == 0 && day < 0)
        {
            day = 0;
        }
        return "孕" + week + "周+" + day + "天";

    }
}
