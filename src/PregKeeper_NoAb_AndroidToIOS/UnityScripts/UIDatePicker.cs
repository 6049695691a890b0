/*
 * Builds a year/month/day picker from three cached list views that clamp to items, and reports the
 * chosen date as strings. SetShowDate fills the columns and hooks their scroll events. Each scroll
 * reads the item its list reports at the current position, stores that item's number, and for a
 * year or month change resizes the day column. After every scroll the optional OnResult callback
 * gets Year, Month and Day. The confirm button fires only the separate click callback.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIDatePicker : SelbenexView
{
  public SelbenexCachedListView yearList;
  public SelbenexCachedListView monthList;
  public SelbenexCachedListView dayList;
  public Button confirm;
  private int mCurrentYear = DateTime.Now.Year;
  /// <summary>
  /// These start values are not taken from today's date; each is replaced when a scroll event finds
  /// an item in its column.
  /// </summary>
  private int mCurrentMonth = 1; 
  private int mCurrentDay = 1;
  List<object> yearData = new List<object>();
  List<object> monthData = new List<object>();
  List<object> dayData = new List<object>();
  GameObject prefab;

  UnityAction<string,string,string> OnResult;
  public string Year
  {
    get { return mCurrentYear.ToString(); }
  }

  public string Month
  {
    // Pads single digits, so month 3 gives "03" while 11 stays "11"; Day does the same.
    get { return mCurrentMonth < 10 ? "0" + mCurrentMonth.ToString() : mCurrentMonth.ToString(); }
  }

  public string Day
  {
    get { return mCurrentDay < 10 ? "0" + mCurrentDay.ToString() : mCurrentDay.ToString(); }
  }

  UnityAction OnClickBut;


  void Awake ()
  {
    yearList.ShouldClampToItem = true;
    monthList.ShouldClampToItem = true;
    dayList.ShouldClampToItem = true;
    prefab = SelbenexUtil.GetPrefab("Selbenex/DateText");
  }

  /// <summary>
  /// 设置显示的时间
  /// </summary>
  /// <param name="totalYear">Total year.由当前时间往前或者往后推迟totalYear</param>
  /// <param name="isAscending">If set to <c>true</c> is ascending.是否升序 即从当前时间递增 例如2015,2016...</param>
  public void SetShowDate (int totalYear = 30, bool isAscending = false)
  {

    int currentYear = DateTime.Now.Year;

    if (isAscending) {
      for (int i = currentYear; i < currentYear + totalYear; i++) {
        JsonData json = new JsonData();
        json["number"] = i;
        json["type"] = "年";
        yearData.Add(json);
      }
    } else {
      for (int i = currentYear; i > currentYear - totalYear; i--) {
        JsonData json = new JsonData();
        json["number"] = i;
        json["type"] = "年";
        yearData.Add(json);
      }
    }
  
    yearList.InitWith(yearData, prefab, false);
    yearList.scrollRect.onValueChanged.AddListener(OnYearChange);
    for (int i = 1; i <= 12; i++) {
      JsonData json = new JsonData();
      json["number"] = i;
      json["type"] = "月";
      monthData.Add(json);
    }
  
    monthList.InitWith(monthData, prefab, false);
    monthList.scrollRect.onValueChanged.AddListener(OnMonthChange);
    // The day column is first sized from today's year and month, not from mCurrentYear and
    // mCurrentMonth.
    UpdateDayList(DateTime.Now.Year, DateTime.Now.Month);
    dayList.scrollRect.onValueChanged.AddListener(OnDayChange);
    confirm.onClick.AddListener(ConfirmClicked);
  }

  /// <summary>
  /// 设置回调
  /// </summary>
  /// <param name="OnResult">On result.</param>
  public void SetOnResultCallback (UnityAction<string,string,string> OnResult)
  {
    this.OnResult = OnResult;
  }

  public void SetOnClickCallback (UnityAction OnResult)
  { 
    OnClickBut = OnResult;
  }

  private void OnDayChange (Vector2 arg0)
  {
    SelbenexDateText item = dayList.GetCurrentChildByPosY() as SelbenexDateText;
    if (item) {
      mCurrentDay = item.json.optInt("number");
    }
    if (OnResult != null) {
      OnResult.Invoke(Year, Month, Day);
    }
  }

  void OnMonthChange (Vector2 arg0)
  {
    // If no date item is found at the current position, the stored month is kept and the day
    // column is left alone, but OnResult still fires with the old values.
    SelbenexDateText item = monthList.GetCurrentChildByPosY() as SelbenexDateText;
    if (item) {
      mCurrentMonth = item.json.optInt("number");
      UpdateDayList(mCurrentYear, mCurrentMonth);
    }
    if (OnResult != null) {
      OnResult.Invoke(Year, Month, Day);
    }
  }

  void OnYearChange (Vector2 offset)
  {
    SelbenexDateText item = yearList.GetCurrentChildByPosY() as SelbenexDateText;
    if (item) {
      mCurrentYear = item.json.optInt("number");
      UpdateDayList(mCurrentYear, mCurrentMonth);
    }
    if (OnResult != null) {
      OnResult.Invoke(Year, Month, Day);
    }
  }

  /// <summary>
  /// Clamps the stored day first, then rebuilds the day column only when its length changes. For
  /// example, going from a 31-day month to a 29-day February turns a chosen day 31 into 29 and
  /// rebuilds. Going between two 31-day months keeps the column as it is.
  /// </summary>
  private void UpdateDayList (int currentYear, int currentMonth)
  {
    int daysInMonth = DateTime.DaysInMonth(currentYear, currentMonth);
    if (mCurrentDay > daysInMonth) {
      mCurrentDay = daysInMonth;
    }
    if (daysInMonth == dayData.Count) {
      return;
    }
    dayData.Clear();
    for (int i = 1; i <= daysInMonth; i++) {
      JsonData json = new JsonData();
      json["number"] = i;
      json["type"] = "日";
      dayData.Add(json);
    }

    dayList.InitWith(dayData, prefab, false);
    dayList.NotifyViewUpdate();
  }

  /// <summary>
  /// Only forwards to the click callback. Callers get the date itself through OnResult or the Year,
  /// Month and Day properties.
  /// </summary>
  private void ConfirmClicked ()
  {
    if (OnClickBut != null) {
      OnClickBut.Invoke();
    }
  }

}
