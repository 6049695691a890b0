using System;
using Selbenex;
using LitJson;
using UnityEngine;

/// <summary>
/// 时间转换工具类
/// </summary>
public abstract class KJTimeManager
{

    protected KJTimeManager() { }

    /// <summary>
    /// 将毫秒数转换成时间格式(yyyy-MM-dd HH:mm:ss)
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static string mTimeToYearsDay(long time)
    {
        DateTime start = new DateTime(1970, 1, 1, 8, 0, 0);
        DateTime dt = DateTime.Parse(start.ToString("yyyy-MM-dd HH:mm:ss")).AddMilliseconds(time);
        return dt.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// 将毫秒数转换成时间格式(yyyy-MM-dd)
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static string mTimeToYMDay(long time)
    {
        DateTime start = new DateTime(1970, 1, 1, 8, 0, 0);
        DateTime dt = DateTime.Parse(start.ToString("yyyy-MM-dd HH:mm:ss")).AddMilliseconds(time);
        return dt.ToString("yyyy-MM-dd");
    }
    /// <summary>
    /// 将时间格式的date转化为毫秒数
    /// </summary>
    /// <param name="end"></param>
    /// <returns></returns>
    public static long getSecondEndFromString(string end)
    {
        DateTime fromDT = DateTime.ParseExact(end, "yyyy-MM-dd HH:mm:ss", null);
        DateTime start = new DateTime(1970, 1, 1, 8, 0, 0);
        long time2 = (long)fromDT.Subtract(start).TotalMilliseconds;
        return time2;
    }

    public static long getSecondEnd(DateTime end)
    {

        DateTime start = new DateTime(1970, 1, 1, 8, 0, 0);
        long time2 = (long)end.Subtract(start).TotalMilliseconds;
        return time2;
    }


    public static DateTime getSecondDateTime(long time)
    {
        DateTime start = new DateTime(1970, 1, 1, 8, 0, 0);
        DateTime dt = DateTime.Parse(start.ToString("yyyy-MM-dd HH:mm:ss")).AddMilliseconds(time);
        return dt;
    }

    /// <summary>
    /// 将long类型的转成 时间格式
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static string getTimeFromLong(long time)
    {
        long hour = 0;
        long minute = 0;
        long second = 0;
        second = time / 1000;
        if (second > 60)
        {
            minute = second / 60;
            second = second % 60;
        }
        if (minute > 60)
        {
            hour = minute / 60;
            minute = minute % 60;
        }

        return (hour.ToString() + "：" + minute.ToString().PadLeft(2, '0') + "：" + second.ToString().PadLeft(2, '0'));
        //中文的 ：幅度大
    }

    /// <summary>
    /// 将long 转时间字符串
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static string mLongTimeToStr(long time)
    {
        SelbenexUtil.Log("1");
        DateTime start = new DateTime(1, 1, 1, 0, 0, 0);
        SelbenexUtil.Log("2");
        DateTime dt = DateTime.Parse(start.ToString("yyyy-MM-dd HH:mm:ss")).AddMilliseconds(time);
        return dt.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// 将时间转为 昨天 或者 自然时间（类似于微信聊天开始界面的时间显示）
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static string mTimeToTadayAndOther(long time)
    {
        long todayZero = GetTodayZeroTime(DateTime.Now);
        long yestodayZero = GetYestodayZeroTime(DateTime.Now);
        long dayBeforYestodayZero = GetDayBeforYestodayZeroTime(DateTime.Now);
        //小于今日0点且大于等于昨日0点的是为昨天时间
        if (time >= todayZero)
        {
            //今天时间返回小时 分钟
            return getSecondDateTime(time).ToString("HH:mm");
        }
        else if (time < todayZero && time >= yestodayZero)
        {
            var temp = KJTimeManager.getSecondDateTime(time);

            return "昨天：" + temp.ToString("HH:mm");
        }
        else if (time < yestodayZero && time >= dayBeforYestodayZero)
        {
            var temp = KJTimeManager.getSecondDateTime(time);

            return "前天：" + temp.ToString("HH:mm");
        }

        return getSecondDateTime(time).ToString("MM-dd HH:mm");
    }

    /// <summary>
    /// 获取指定日期当天的开始（00:00:00）时间戳。
    /// </summary>
    /// <param name="datetime"></param>
    /// <returns></returns>
    private static long GetTodayZeroTime(DateTime datetime)
    {
        DateTime dtZero = new DateTime(datetime.Year, datetime.Month, datetime.Day);
        return KJTimeManager.getSecondEnd(dtZero);
    }

    /// <summary>
    /// 获取指定日期的昨天开始（00:00:00）时间戳。
    /// </summary>
    /// <param name="datetime"></param>
    /// <returns></returns>
    private static long GetYestodayZeroTime(DateTime datetime)
    {
        TimeSpan ts = new TimeSpan(1, 0, 0, 0);
        DateTime dt = datetime.Subtract(ts);
        DateTime dtZero = new DateTime(dt.Year, dt.Month, dt.Day);

        return KJTimeManager.getSecondEnd(dtZero);
    }

    private static long GetDayBeforYestodayZeroTime(DateTime datetime)
    {
        TimeSpan ts = new TimeSpan(2, 0, 0, 0);
        DateTime dt = datetime.Subtract(ts);
        DateTime dtZero = new DateTime(dt.Year, dt.Month, dt.Day);

        return KJTimeManager.getSecondEnd(dtZero);
    }

    private static long GetTomorrowZeroTime(DateTime datetime)
    {
        TimeSpan ts = new TimeSpan(1, 0, 0, 0);
        DateTime dt = datetime.Add(ts);
        DateTime dtZero = new DateTime(dt.Year, dt.Month, dt.Day);

        return KJTimeManager.getSecondEnd(dtZero);
    }

    public static bool GetTimeInterval(long oldTime, long newTime)
    {

        var temp = (newTime - oldTime) / 1000;
        SelbenexUtil.Log("mine---oldTimeoldTimeoldTime  === " + oldTime);
        SelbenexUtil.Log("mine ---- newTimenewTimenewTime  === " + newTime);
        SelbenexUtil.Log(" 判断得到差距的时间是，，，秒数=== " + temp);
        if (temp > 60)

        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static long GetTimeFromDataTime(System.DateTime time)
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
        long ticks1 = time.Ticks;
        long ticks2 = startTime.Ticks;
        long onlytimemimis = (ticks1 - ticks2) / 10000;

        return onlytimemimis;

    }

}
