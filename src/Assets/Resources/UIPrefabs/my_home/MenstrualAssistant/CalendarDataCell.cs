/*
 * One day cell of the menstrual calendar. It colours itself from the day's status, adds small
 * icons for the start, end and is_sex flags, and handles selection. setData first destroys the
 * icons from its previous call, then picks the colours and instantiates icon prefabs into
 * glg_mark, tracking them in goList. Clicking an unselected cell notifies the parent
 * MenstrualCalendarCell, switches to the square sprite, and tells the parent whether the day is
 * after today (true, no data) or today or earlier (false, with this cell's data). Start must run
 * before setData, since it creates goList and finds tv_date.
 */
using System;
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Color = UnityEngine.Color;

/// <summary>
///  <para> 日历中的每一项item点击</para> 
/// </summary>
public class CalendarDataCell : SelbenexView
{

    
    public Button btn_bg;
    /// <summary>
    /// 父物体
    /// </summary>
    public MenstrualCalendarCell pareant;
    /// <summary>
    /// 圆形背景图片
    /// </summary>
    public Image iv_bg_round;
    /// <summary>
    /// 点击item之后的方形背景图
    /// </summary>
    public Sprite iv_date_cell_square;
    /// <summary>
    /// GridLayoutGroup 标记的父节点
    /// </summary>
    public GridLayoutGroup glg_mark;
    /// <summary>
    /// 日期几号
    /// </summary>
    public int day_number;
    /// <summary>
    /// 标识是否选中
    /// </summary>
    public string isSelect = "0";
    /// <summary>
    /// 数据源
    /// </summary>
    public JsonData data;
    /// <summary>
    /// 日期
    /// </summary>
    private Text tv_date;
    /// <summary>
    /// Set only through setStatus and read through getStatus. setData never touches it, even though
    /// the data carries its own status string.
    /// </summary>
    private SelbenexConst.Cell_status status;
    /// <summary>
    /// The icon objects created by the latest setData call, which initShow empties.
    /// </summary>
    private List<GameObject> goList;

    void Start()
    {
        goList = new List<GameObject>();
        btn_bg.onClick.AddListener(mClickBgEvent);
        // tv_date is the first Text under this object; mClickBgEvent looks up the same Text again
        // to pass its displayed day.
        tv_date = gameObject.GetComponentInChildren<Text>();
    }

    public void setData(JsonData data)
    {
        // Icons are cleared before anything else, so calling setData repeatedly never stacks
        // marks.
        initShow();
        this.data = data;
        String status = data.optString("status");
        string isStart = data.optString("is_start");
        string isEnd = data.optString("is_end");
        string isSex = data.optString("is_sex");
        // Statuses 1, 3, 4 and 5 each give a coloured circle with white text, and status 2 gives a
        // white circle with coloured text. An unlisted status leaves the colours from the previous
        // call but still adds icons.
        if ("1".Equals(status))
        {
            iv_bg_round.color = SelbenexConst.COLOR_CALENDAR_CELL_BG_SLQ;
            tv_date.color = Color.white;
        }
        else if ("2".Equals(status))
        {
            iv_bg_round.color = Color.white;
            tv_date.color = SelbenexConst.COLOR_CALENDAR_CELL_BG_AQQ;
        }
        else if ("3".Equals(status))
        {
            iv_bg_round.color = SelbenexConst.COLOR_CALENDAR_CELL_BG_YYQ;
            tv_date.color = Color.white;
        }
        else if ("4".Equals(status))
        {
            iv_bg_round.color = SelbenexConst.COLOR_CALENDAR_CELL_BG_PLR;
            tv_date.color = Color.white;
        }
        else if ("5".Equals(status))
        {
            iv_bg_round.color = SelbenexConst.COLOR_CALENDAR_CELL_BG_YCSLQ;
            tv_date.color = Color.white;
        }
        else if ("0".Equals(status))
        {
            // Status "0" shows pale text and returns early, so no icons appear even if the start,
            // end or is_sex flags are "1".
            iv_bg_round.color = Color.white;
            Color c_date = new Color32(211, 202, 223, 255);
            tv_date.color = c_date;
            return;
        }

        if ("1".Equals(isStart))
        {
            var go = SelbenexUtil.Instantiate("UIPrefabs/New/SmallTool/MenstrualAssistant/CalendarMarkStartCell");
            SelbenexUtil.AttachToParent(glg_mark.transform, go);
            goList.Add(go);
        }
        if ("1".Equals(isEnd))
        {
            var go = SelbenexUtil.Instantiate("UIPrefabs/New/SmallTool/MenstrualAssistant/CalendarMarkEndCell");
            SelbenexUtil.AttachToParent(glg_mark.transform, go);
            goList.Add(go);
        }
        if ("1".Equals(isSex))
        {
            var go = SelbenexUtil.Instantiate("UIPrefabs/New/SmallTool/MenstrualAssistant/CalendarMarkPapapaCell");
            // On status 2's white circle, the is_sex icon takes the status-1 colour; on every
            // other status it is white.
            if ("2".Equals(status))
            {
                go.GetComponent<Image>().color = SelbenexConst.COLOR_CALENDAR_CELL_BG_SLQ;
            }
            else
            {
                go.GetComponent<Image>().color = Color.white;
            }
            SelbenexUtil.AttachToParent(glg_mark.transform, go);
            goList.Add(go);
        }
    }

    private void initShow()
    {
        int size = goList.Count;
        // The count is taken up front, and each pass removes index 0. A list of 3 takes three
        // passes and ends empty.
        for (int i = 0; i < size; i++)
        {
            GameObject go = goList[0];
            SelbenexUtil.DetachFromParent(go);
            goList.Remove(go);
            Destroy(go);
        }
    }

    /// <summary>
    /// Any value other than "0", including null, counts as selected and shows the square sprite.
    /// </summary>
    public void setSelectStatus(string isSelect = "0")
    {
        if ("0".Equals(isSelect))
        {
            this.isSelect = "0";
            btn_bg.GetComponent<Image>().sprite = null;
        }
        else
        {
            this.isSelect = "1";
            btn_bg.GetComponent<Image>().sprite = iv_date_cell_square;
        }
    }

    public void setStatus(SelbenexConst.Cell_status status)
    {
        this.status = status;
    }

    public SelbenexConst.Cell_status getStatus()
    {
        return status;
    }

    private void mClickBgEvent()
    {
        Selbenex.SelbenexUtil.Log("==========dianji点击某一项item了============" + isSelect);
        // A click on a cell that is already selected does nothing, so the parent is not notified
        // twice.
        if ("1".Equals(isSelect))
        {
            return;
        }
        // The parent receives the displayed day text, its own month date and this cell before this
        // cell marks itself selected.
        pareant.cellClickNotifyUpdateBgEvent(gameObject.GetComponentInChildren<Text>().text, pareant.date, this);
        isSelect = "1";
        btn_bg.GetComponent<Image>().sprite = iv_date_cell_square;
        // Year, month and day_number are compared against today in turn; a day equal to today
        // counts as past. In the current month, if today is the 10th, day 15 gives (true, null)
        // and day 10 gives (false, data).
        if (pareant.date.Year <= DateTime.Now.Year)
        {
            if (pareant.date.Year == DateTime.Now.Year)
            {
                if (pareant.date.Month <= DateTime.Now.Month)
                {
                    if (pareant.date.Month == DateTime.Now.Month)
                    {
                        if (day_number <= DateTime.Now.Day)
                        {
                            pareant.SetTOdayOrOperationShow(false, data);
                        }
                        else
                        {
                            pareant.SetTOdayOrOperationShow(true, null);
                        }
                    }
                    else
                    {
                        pareant.SetTOdayOrOperationShow(false, data);
                    }
                }
                else
                {
                    pareant.SetTOdayOrOperationShow(true, null);
                }
            }
            else
            {
                pareant.SetTOdayOrOperationShow(false, data);
            }
        }
        else
        {
            pareant.SetTOdayOrOperationShow(true, null);
        }

    }
}
