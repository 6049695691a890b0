/*
 * Shows the pregnancy header: selected week and day, days left until the due date and the calendar
 * date of the selected day. Week and day choices arrive through Messenger events, are turned into
 * a day count currend from startTime, and are written into two sets of texts that slide between
 * three stored positions. A show button slides the week and day panels in or out and moves two
 * main-screen elements by 280 units, with completion callbacks fixing the header height and
 * re-enabling the button. Login, the today button and selections all rerun initData or the week
 * and day refresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class HeaderMainUI : SelbenexView
{
    //布局
    public GridLayoutGroup layout;
    //显示按钮
    public Button btn_show;
    public Button btn_to_now;
    //内容显示
    //显示预产期距离
    public Text tv_due_data_day;
    //显示孕周
    public Text tv_week_day;
    //显示选中的时间
    public Text tv_select_data;

    public Text tv_due_data_day2;
    public Text tv_week_day2;
    public Text tv_select_data2;

    public Transform WeekBgtransform;
    public Transform DayBgtransform;
    public Transform Weektransform;
    public Transform headerSHowtransform;


    public Transform weekDayTransform2;
    public Transform weekDayTransform1;
    public Transform weekDayTransform3;

    public Transform dueDataTransform2;
    public Transform dueDataTransform1;
    public Transform dueDataTransform3;

    public MainActivity mainActivity;
     

    /// <summary>
    /// Selected day within the week, used as an index into dayList.
    /// </summary>
    private long day_select=0;

    /// <summary>
    /// Selected pregnancy week, used as an index into the 40 week cells.
    /// </summary>
    private long week_select = 1;
    public List<Image> dayList = new List<Image>();

    /// <summary>
    /// True only after the open slide finishes, and set back to false by CloseWeekFinish.
    /// </summary>
    private bool isShow = false;

    public Sprite sp_day_select;
    public Sprite sp_day_no_select;

    //周列表
    private List<GameObject> goList;

    private Vector3 weekPos;
    private Vector3 dayPos;

    /// <summary>
    /// Resting positions of the three text slots; the update slide moves copies from slot 1 to 2
    /// and from 2 to 3, then snaps them back.
    /// </summary>
    private Vector3 weekDayAnimationPos2;
    private Vector3 weekDayAnimationPos1;
    private Vector3 weekDayAnimationPos3;
    private Vector3 dueDataAnimationPos2;
    private Vector3 dueDataAnimationPos1;
    private Vector3 dueDataAnimationPos3;
    private float animation_duration = 0.4f;

   

    //计算程序进度
    private long currend = 1;

    private long startTime;
    private string dataString;



    // Use this for initialization
    void Start()
    {

        // The same names and handlers are removed in OnDestroy, so broadcasts stop reaching this
        // view once it is destroyed.
        Messenger.AddListener<int>("BC_WEEK_SELECT_MAIN_HEADER", WeekSelectSuccess);
        Messenger.AddListener<int>("BC_DAY_SELECT_MAIN_HEADER", DaySelectSuccess);

        Messenger.AddListener("bc_login_success", LogINSuccess);
        initPOsitionAndAnimation();

        WeekBgtransform.gameObject.SetActive(false);
        DayBgtransform.gameObject.SetActive(false);

        btn_show.onClick.AddListener(mCLickShowEvent);

        btn_to_now.onClick.AddListener(mClickToNowEvent);


        goList = new List<GameObject>();

        //这里判断下是否是登记
        if (MireDex.isLogin == 1)
        {
            initData();
            initSHow();
        }

        // Places the week row at once, without a tween, using the same 100-unit step as initWeek.
        if (week_select > 4 && week_select < 36)
        {
            Weektransform.GetComponent<RectTransform>().localPosition = new Vector3(-(week_select - 3) * 100, 0, 0);
        }
    }

    /// <summary>
    /// Stores the layout positions before anything moves, because the slides use them as fixed
    /// start and end points.
    /// </summary>
    void initPOsitionAndAnimation()
    {
        weekPos = WeekBgtransform.localPosition;
        dayPos = DayBgtransform.localPosition;
        weekDayAnimationPos1 = weekDayTransform1.localPosition;
        weekDayAnimationPos2 = weekDayTransform2.localPosition;
        weekDayAnimationPos3 = weekDayTransform3.localPosition;
        //预产期
        dueDataAnimationPos1 = dueDataTransform1.localPosition;
        dueDataAnimationPos2 = dueDataTransform2.localPosition;
        dueDataAnimationPos3 = dueDataTransform3.localPosition;
    }

    /// <summary>
    /// Register types "2" and "8" get week and day 0. With a due date, startTime is the due date
    /// minus 280 days in milliseconds, and currend is whole days from then to now; a due date 100
    /// days away gives 180, shown as 100 days left.
    /// </summary>
    void initData()
    {
        //获取当前孕周===========
        if (MireDex.userInfo.getReg_type() != "2" && MireDex.userInfo.getReg_type() != "8")
        {
            day_select = MireDex.userInfo.getDue_Day();
            week_select = MireDex.userInfo.getDue_Week();
            SelbenexUtil.Log(week_select + " === 周和日==="+ day_select);

        }
        else
        {
            day_select = 0;
            week_select = 0;
        }

        if (!string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
        {
            string data = MireDex.userInfo.getDue_date() + " 00:00:00";
            long allTime = KJTimeManager.getSecondEndFromString(data);
            long allTime1 = KJTimeManager.GetTimeFromDataTime(DateTime.Now);

            //预产期开始时间
            startTime = allTime - 40 * 7 * 24 * 3600 * 1000L;

            //当前时间和初始时间相差的天数
            currend = (allTime1 - startTime) / (24 * 3600 * 1000L);

            //转换时间
            dataString = CalculationData();
        }
        else
        {
            // Without a due date the day count and date string fall back to zero values.
            currend = 0;
            dataString = "0月0日";
        }
    }

    void mClickToNowEvent()
    {
        // Acts only after the login check passes, and only for register types other than "2" and
        // "8" that have a due date.
        if(RalraRix.JudgeLogin(false))
        {
			SelbenexUtil.Log("点击了今天==========");
			if (MireDex.userInfo.getReg_type() != "2" && MireDex.userInfo.getReg_type() != "8"&& !string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
			{
				SelbenexUtil.Log("点击了今天==========1");
			//获取当前孕周===========
			SelbenexUtil.Log("点击了今天==========2");
			initData();
			initWeek(true);
			initDay();
			upDataShow1();
			StartUpDateAnimation();

			//向主界面发送请求
			Messenger.Broadcast("runner_stop_request_bizuo", "", "");
			}
			
		}

    }

    void mCLickShowEvent()
    {
        if(RalraRix.JudgeLogin(false))
        {
			// The button stays disabled until StartDayFinish or CloseWeekFinish runs, so a second
			// click cannot start a slide that overlaps the first.
			btn_show.interactable = false;
			if (isShow)
			{
				//原来的基础上减多少
				Vector3 temp11 = mainActivity.mBiZuoElement.GetComponent<Transform>().localPosition;
				Vector3 endTemp11 = new Vector3(temp11.x, temp11.y+280, temp11.z);
				SelbenexTweener.BeginPosTween(mainActivity.mBiZuoElement.gameObject, temp11, endTemp11, null, animation_duration);
				Vector3 temp22 = mainActivity.mFixedModeBgElement.GetComponent<Transform>().localPosition;
				Vector3 endTemp22 = new Vector3(temp22.x, temp22.y + 280, temp22.z);
				SelbenexTweener.BeginPosTween(mainActivity.mFixedModeBgElement.gameObject, temp22, endTemp22, null, animation_duration);

				SelbenexTweener.BeginPosTween(DayBgtransform.gameObject, dayPos, headerSHowtransform.localPosition, CloseDayFinish, animation_duration);
				SelbenexTweener.BeginPosTween(WeekBgtransform.gameObject, weekPos, headerSHowtransform.localPosition, CloseWeekFinish, animation_duration);
			}
			else
			{
				//相差280
				//原来的基础上加多少
				Vector3 temp1 = mainActivity.mBiZuoElement.GetComponent<Transform>().localPosition;
				Vector3 endTemp1 = new Vector3(temp1.x, temp1.y - 280, temp1.z);
				SelbenexTweener.BeginPosTween(mainActivity.mBiZuoElement.gameObject, temp1, endTemp1, StartTextFinish, animation_duration);

				Vector3 temp2 = mainActivity.mFixedModeBgElement.GetComponent<Transform>().localPosition;
				Vector3 endTemp2 = new Vector3(temp2.x, temp2.y - 280, temp2.z);
				SelbenexTweener.BeginPosTween(mainActivity.mFixedModeBgElement.gameObject, temp2, endTemp2, StartTextFinish, animation_duration);

				WeekBgtransform.gameObject.SetActive(true);
				DayBgtransform.gameObject.gameObject.SetActive(true);
				SelbenexTweener.BeginPosTween(WeekBgtransform.gameObject, headerSHowtransform.localPosition, weekPos, null, animation_duration);
				SelbenexTweener.BeginPosTween(DayBgtransform.gameObject, headerSHowtransform.localPosition, dayPos, StartDayFinish, animation_duration);
			}
		}
      
    }

    void StartTextFinish()
    {
        SelbenexUtil.Log("测试必做下滑==========================");
    }

    void CloseDayFinish()
    {
        // Header heights step from 560 when open to 420 and then 280 as the panels close;
        // setContentHeight is called after each change.
        mainActivity.mHeaderElement.minHeight = 420;
        mainActivity.setContentHeight();

        DayBgtransform.gameObject.SetActive(false);
    }

    void CloseWeekFinish()
    {

        mainActivity.mHeaderElement.minHeight = 280;
        mainActivity.setContentHeight();

        SelbenexUtil.Log("执行关闭动画结束======================");
        isShow = false;
        WeekBgtransform.gameObject.SetActive(false);
        btn_show.interactable = true;
    }

    void StartWeekFinish()
    {
        mainActivity.mHeaderElement.minHeight = 560;
        mainActivity.setContentHeight();

        DayBgtransform.gameObject.gameObject.SetActive(true);
        SelbenexTweener.BeginPosTween(DayBgtransform.gameObject, weekPos, dayPos, StartDayFinish, 0.6f);
    }

    void StartDayFinish()
    {
        SelbenexUtil.Log("执行打开动画结束======================");
        mainActivity.mHeaderElement.minHeight = 560;
        mainActivity.setContentHeight();

        isShow = true;
		btn_show.interactable = true;
    }



    void LogINSuccess()
    {
        initData();
        initSHow();
    }

    void DaySelectSuccess(int day)
    {
        // A repeated day is ignored, so no slide or request is started.
        if (day_select == day)
            return;

        day_select = day;

        // The day count restarts from the selected week and day: week 12, day 3 gives 87, shown as
        // 193 days left.
        currend = week_select * 7 + day_select;

        initDay();
        selectUpdateData();

        StartUpDateAnimation();
    }

    void StartUpDateAnimation()
    {
        // The second texts already hold the new values from upDataShow1; both sets slide one slot
        // on, and each finish callback snaps its set back and writes the new values into the
        // primary texts.
        SelbenexTweener.BeginPosTween(dueDataTransform2.gameObject, dueDataAnimationPos2, dueDataAnimationPos3, dueDataAnimationFinish1, animation_duration);
        SelbenexTweener.BeginPosTween(dueDataTransform1.gameObject, dueDataAnimationPos1, dueDataAnimationPos2, dueDataAnimationFinish, animation_duration);
        SelbenexTweener.BeginPosTween(weekDayTransform2.gameObject, weekDayAnimationPos2, weekDayAnimationPos3, WeekDayAnimationFinish1, animation_duration);
        SelbenexTweener.BeginPosTween(weekDayTransform1.gameObject, weekDayAnimationPos1, weekDayAnimationPos2, WeekDayAnimationFinish, animation_duration);
    }
    void dueDataAnimationFinish1()
    {
        dueDataTransform2.localPosition = dueDataAnimationPos2;
    }

    void dueDataAnimationFinish()
    {
        dueDataTransform1.localPosition = dueDataAnimationPos1;
    }

    void WeekDayAnimationFinish1()
    {
        weekDayTransform2.localPosition = weekDayAnimationPos2;
        upDataShow();
    }

    void WeekDayAnimationFinish()
    {
        weekDayTransform1.localPosition = weekDayAnimationPos1;
        upDataShow();
    }

    void WeekSelectSuccess(int week)
    {
        if (week == week_select)
            return;

        week_select = week;

        // Uses the same week times 7 plus day count as DaySelectSuccess.
        currend = week_select * 7 + day_select;

        initWeek(true);
        selectUpdateData();
        
        StartUpDateAnimation();
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<int>("BC_WEEK_SELECT_MAIN_HEADER", WeekSelectSuccess);
        Messenger.RemoveListener<int>("BC_DAY_SELECT_MAIN_HEADER", DaySelectSuccess);
        Messenger.RemoveListener("bc_login_success", LogINSuccess);
    }




    //初始化显示界面
    void initSHow()
    {
        // Cells are created only while goList is empty; later calls, such as on login, update the
        // existing cells instead of adding 40 more.
        initWeek(goList.Count > 0);
        initDay();
        upDataShow();
    }

    //初始化周列表
    void initWeek(bool type = false)
    {
        // With type false it creates 40 cells through AddItem; otherwise it rewrites each existing
        // cell so only week_select is marked.
        if (!type)
        {
            for (int i = 0; i < 40; i++)
            {
                JsonData tempData = new JsonData();
                tempData["week"] = i;
                if (i == week_select)
                {
                    tempData["isSelect"] = "1";
                }
                else
                {
                    tempData["isSelect"] = "0";
                }
                AddItem(tempData);
            }
        }
        else
        {
            for (int i = 0; i < goList.Count; i++)
            {
                JsonData tempData = new JsonData();
                tempData["week"] = i;
                if (i == week_select)
                {
                    tempData["isSelect"] = "1";
                }
                else
                {
                    tempData["isSelect"] = "0";
                }

                GameObject temp = goList[i];
                temp.GetComponent<WeekCell>().setDataShow(tempData);
            }
        }

        // The row scrolls 100 units per week so the selection stays in view: week 10 moves to x =
        // -700, weeks up to 3 stay at 0 and weeks from 36 on stop at a fixed end position.
        if (week_select > 3 && week_select < 36)
        {
            SelbenexTweener.BeginPosTween(layout.gameObject, Weektransform.localPosition, new Vector3(-(week_select - 3) * 100, 0, 0), null, 0.3f);
        }
        else if (week_select <= 3)
        {
            SelbenexTweener.BeginPosTween(layout.gameObject, Weektransform.localPosition, new Vector3(0, 0, 0), null, 0.3f);
        }
        else if (week_select >= 36)
        {
            SelbenexTweener.BeginPosTween(layout.gameObject, Weektransform.localPosition, new Vector3(-3270.06f, 0, 0), null, 0.3f);
        }
    }

    //初始化日期列表
    void initDay()
    {
        // Only the item at day_select gets the selected sprite and white text; all others get the
        // unselected sprite and tinted text.
        for (int i = 0; i < dayList.Count; i++)
        {
            if (i == day_select)
            {
                dayList[i].sprite = sp_day_select;
                dayList[i].GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);
            }
            else
            {
                dayList[i].sprite = sp_day_no_select;
                dayList[i].GetComponentInChildren<Text>().color = new Color32(99, 199, 175, 255);
            }
        }
    }

    void selectUpdateData()
    {
        //重新计算结果显示出来
        if (MireDex.userInfo.getReg_type() != "2" && MireDex.userInfo.getReg_type() != "8" && !string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
        {
            //转换时间
            dataString = CalculationData();
        }
        else
        {
            currend = 0;
            dataString = "0月0日";
        }
        upDataShow1();

		//在这里请求bizuo的数据.前提是不是专案
		Messenger.Broadcast("runner_stop_request_bizuo", week_select + "", day_select +"");
	}

    void upDataShow()
    {
		// Clamping keeps the days-left figure between 0 and 280.
		if (currend < 0)
		{
			currend = 0;
		}
		if (currend > 280)
		{
			currend = 280;
		}
		tv_due_data_day.text = (280 - currend) + "";
        tv_week_day.text = week_select + "周" + day_select + "天";
        tv_select_data.text = dataString;
    }

    void upDataShow1()
    {
		if (currend < 0)
		{
			currend = 0;
		}
		if (currend > 280)
		{
			currend = 280;
		}
        tv_due_data_day2.text = (280 - currend) + "";
        tv_week_day2.text = week_select + "周" + day_select + "天";
        tv_select_data2.text = dataString;
    }


    void AddItem(JsonData item)
    {
        //获取周条目对象
        GameObject listItem = SelbenexUtil.Instantiate("UIPrefabs/Main/WeeklyWheel/WeekCell");
        listItem.GetComponent<WeekCell>().setDataShow(item);
        // Setting parent this way keeps the world scale, so the local scale is reset to one
        // afterwards.
        listItem.transform.parent = layout.transform;
        listItem.transform.localScale = Vector3.one;
        goList.Add(listItem);
    }

    //计算结果
    string  CalculationData()
    {
        // The date is startTime plus currend whole days in milliseconds, shown as month and day.
        DateTime dt1 = KJTimeManager.getSecondDateTime(startTime + currend * 24 * 3600 * 1000);
        return dt1.Month + "月" + dt1.Day + "日";
    }

}
