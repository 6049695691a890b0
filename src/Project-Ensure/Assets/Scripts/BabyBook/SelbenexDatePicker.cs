/*
 * Builds year, month and day wheels from the show data, selects today where possible, and listens
 * to each wheel's scroll events to read the row in the middle. A change of year or month rebuilds
 * the day wheel when the month length differs, clamping the chosen day. Confirm returns the year
 * with month and day zero-padded, then closes. Setup runs once per instance, guarded by the cached
 * prefab.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenex
{
    /// <summary>
    /// 日期选择器：年、月、日三个滚轮（子级为 Selbenex/DateText），点确定时回调选中的年、月、日
    /// 显示时的数据：year 起始年，yearTotal 年数，type 为1时从起始年往前（如生日），否则往后
    /// </summary>
    public class SelbenexDatePicker : SelbenexView
    {
        public SelbenexCachedListView yearList;
        public SelbenexCachedListView monthList;
        public SelbenexCachedListView dayList;

        public Button OutBackBtn;
        public Button EnsureBtn;

        private int mYear;
        private int mMonth;
        private int mDay;

        private List<object> mDayData = new List<object>();
        private GameObject mPrefab;

        private Callback<string, string, string> OnResult;

        void Start()
        {
            OutBackBtn.onClick.AddListener(CloseMe);
            EnsureBtn.onClick.AddListener(ConfirmClickEvent);
        }

        public void SetOnResultCallback(Callback<string, string, string> onResult)
        {
            OnResult = onResult;
        }

        public override void OnViewShown(object data, object result)
        {
            if (mPrefab != null)
            {
                return;//被覆盖后重新显示时不再初始化
            }
            JsonData json = data as JsonData;
            DateTime now = DateTime.Now;
            // Without data, the range is only the current year.
            int startYear = json == null ? now.Year : json.optInt("year", now.Year);
            // A yearTotal below 1 is raised to 1.
            int yearTotal = json == null ? 1 : Math.Max(1, json.optInt("yearTotal", 1));
            // type 1 gives step -1, so years count down from startYear.
            int step = json != null && json.optInt("type") == 1 ? -1 : 1;

            mPrefab = SelbenexUtil.GetPrefab("Selbenex/DateText");
            List<object> yearData = new List<object>();
            int yearIndex = 0;
            for (int i = 0; i < yearTotal; i++)
            {
                int year = startYear + i * step;
                // With type 1, startYear set to this year and yearTotal 2, the list is this year
                // then last year, and yearIndex stays 0.
                if (year == now.Year)
                {
                    yearIndex = i;
                }
                yearData.Add(CreateItemData(year, "年"));
            }
            List<object> monthData = new List<object>();
            for (int i = 1; i <= 12; i++)
            {
                monthData.Add(CreateItemData(i, "月"));
            }

            //默认选中今天（年份不在范围内时选第一年）
            mYear = startYear + yearIndex * step;
            // Month and day start from today even when the year falls back to the first in the
            // range.
            mMonth = now.Month;
            mDay = now.Day;

            yearList.InitWith(yearData, mPrefab);
            monthList.InitWith(monthData, mPrefab);
            // UpdateDayList needs mYear and mMonth set first. mDayData starts empty, so the first
            // call always builds the day list.
            UpdateDayList();
            yearList.scrollRect.onValueChanged.AddListener(OnYearChange);
            monthList.scrollRect.onValueChanged.AddListener(OnMonthChange);
            dayList.scrollRect.onValueChanged.AddListener(OnDayChange);
            // Each ScrollToIndex fires onValueChanged, so the handlers read the centred rows
            // straight away.
            yearList.ScrollToIndex(yearIndex);
            monthList.ScrollToIndex(mMonth - 1);
            dayList.ScrollToIndex(mDay - 1);
        }

        private JsonData CreateItemData(int number, string type)
        {
            JsonData json = new JsonData();
            json["number"] = number;
            json["type"] = type;
            return json;
        }

        //滚轮停在哪个子级上就选中哪个
        private int CurrentNumber(SelbenexCachedListView list, int defaultValue)
        {
            SelbenexDateText item = list.GetCurrentChildByPosY() as SelbenexDateText;
            // With no centred row, or a row without data, the previous value is kept.
            return item != null && item.json != null ? item.json.optInt("number", defaultValue) : defaultValue;
        }

        void OnYearChange(Vector2 offset)
        {
            int year = CurrentNumber(yearList, mYear);
            // Days are rebuilt only on a real change, because the scroll event fires on every
            // position change.
            if (year != mYear)
            {
                mYear = year;
                UpdateDayList();
            }
        }

        void OnMonthChange(Vector2 offset)
        {
            int month = CurrentNumber(monthList, mMonth);
            if (month != mMonth)
            {
                mMonth = month;
                UpdateDayList();
            }
        }

        void OnDayChange(Vector2 offset)
        {
            // Days never affect the other wheels, so only the value is stored.
            mDay = CurrentNumber(dayList, mDay);
        }

        //按年月更新日的列表
        private void UpdateDayList()
        {
            // Example: going from month 1 to month 2 in a non-leap year drops 31 days to 28, so a
            // chosen 31 becomes 28. DaysInMonth handles leap years.
            int daysInMonth = DateTime.DaysInMonth(mYear, mMonth);
            if (daysInMonth == mDayData.Count)
            {
                // An equal length keeps the current list and position, for example when moving
                // between two 31-day months.
                return;
            }
            mDayData.Clear();
            for (int i = 1; i <= daysInMonth; i++)
            {
                mDayData.Add(CreateItemData(i, "日"));
            }
            int day = Math.Min(mDay, daysInMonth);
            // InitWith without reUsePosition returns the content to the top before it scrolls to
            // the clamped day.
            dayList.InitWith(mDayData, mPrefab);
            dayList.ScrollToIndex(day - 1);
            // The clamped value is stored last, overriding anything the scroll handler read in
            // between.
            mDay = day;
        }

        void ConfirmClickEvent()
        {
            if (OnResult != null)
            {
                // Month and day use the "00" format, so 3 becomes "03"; the year is not padded.
                OnResult(mYear.ToString(), mMonth.ToString("00"), mDay.ToString("00"));
            }
            CloseMe();
        }

        void CloseMe()
        {
            ViewManager.inst.HideMaskWindow(gameObject, null, Transition.PushOutToBottom,
                SelbenexTweenCurves.TweenMethod.easeOutBack);
        }
    }
}
