/*
 * Converts between Unix millisecond timestamps, DateTime values and display strings. Both string
 * parsers funnel into getLongFromString, which reads the numbers in year-to-second order and
 * returns 0 on failure. Formatting into dates goes through the device's local time zone. The
 * seconds formatters use integer division and remainder only.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Selbenex
{
    /// <summary>
    /// 时间工具: 时间戳为毫秒(自1970-01-01 UTC), 日期按本地时间, 字符串为 yyyy-MM-dd 或 yyyy-MM-dd HH:mm:ss
    /// </summary>
    public static class SelbenexTimeManager
    {
        /// <summary>
        /// "yyyy-MM-dd"(月日可不补零) 转毫秒
        /// </summary>
        public static long getLongFromYMDStr(string ymd)
        {
            return getLongFromString(ymd);
        }

        /// <summary>
        /// "yyyy-MM-dd HH:mm:ss" 转毫秒
        /// </summary>
        public static long getLongFromYMDHMSStr(string ymdhms)
        {
            return getLongFromString(ymdhms);
        }

        /// <summary>
        /// 毫秒转 "yyyy-MM-dd"
        /// </summary>
        public static string getYMDStrFromLong(long time)
        {
            // The day depends on the device time zone, so near midnight UTC the same timestamp can
            // print as different days on different devices.
            return DateTimeOffset.FromUnixTimeMilliseconds(time).LocalDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        public static long getLongFromDateTime(DateTime dt)
        {
            // A DateTime of kind Unspecified or Local is taken at the local offset; one of kind
            // Utc gets offset zero.
            return new DateTimeOffset(dt).ToUnixTimeMilliseconds();
        }

        public static long GetTimeFromDataTime(DateTime dt)
        {
            return getLongFromDateTime(dt);
        }

        /// <summary>
        /// 两个时间的间隔, 如 "12分5秒"(分钟为总分钟数)
        /// </summary>
        public static string DateDiff(DateTime a, DateTime b)
        {
            // Duration() makes the argument order irrelevant. Hours fold into minutes: 1 h 2 min 5
            // s gives "62分5秒".
            TimeSpan ts = (a - b).Duration();
            return (int)ts.TotalMinutes + "分" + ts.Seconds + "秒";
        }

        /// <summary>
        /// 秒数转 "mm:ss"
        /// </summary>
        public static string getMiniteAndSecondFromInt(int seconds)
        {
            // For example, 125 gives "02:05". The "00" format only sets a minimum width, so 6000
            // gives "100:00", and negative input is not normalized.
            return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
        }

        public static string getMiniteAndSecondFromFloat(float seconds)
        {
            // The cast truncates toward zero, so 59.9 gives "00:59".
            return getMiniteAndSecondFromInt((int)seconds);
        }

        /// <summary>
        /// 秒数转 "X分Y秒"(持续时间)
        /// </summary>
        public static string getMinAndSecFromInt(int seconds)
        {
            return (seconds / 60) + "分" + (seconds % 60) + "秒";
        }

        /// <summary>
        /// 秒数转 "HH:mm:ss"(倒计时)
        /// </summary>
        public static string getContinueTimeStrFromInt(int seconds)
        {
            // For example, 3725 gives "01:02:05", since 3725/3600 = 1 and 3725%3600/60 = 2.
            return (seconds / 3600).ToString("00") + ":" + (seconds % 3600 / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
        }

        //按 年-月-日 时:分:秒 的顺序读出数字(分隔符 - / 空格 : 均可), 无法解析时返回0
        private static long getLongFromString(string s)
        {
            // Defaults of month 1, day 1 and 00:00:00 mean a date-only string resolves to local
            // midnight.
            int[] v = { 0, 1, 1, 0, 0, 0 };
            // 'T' is a separator, so ISO-style strings split the same as ones with a space. Empty
            // parts are dropped, so repeated separators are harmless.
            string[] parts = (s ?? string.Empty).Split(new char[] { '-', '/', ' ', ':', 'T' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // Fewer than year, month and day fails. Out-of-range values such as month 13 make
                // the DateTime constructor throw, which the same catch turns into 0. Callers
                // cannot tell a failure from the epoch timestamp 0.
                if (parts.Length < 3)
                {
                    throw new FormatException();
                }
                for (int i = 0; i < parts.Length && i < v.Length; i++)
                {
                    // Each part goes through double and is truncated, so "05.7" seconds reads as
                    // 5. Parts past the sixth are ignored.
                    v[i] = (int)double.Parse(parts[i], CultureInfo.InvariantCulture);
                }
                return getLongFromDateTime(new DateTime(v[0], v[1], v[2], v[3], v[4], v[5]));
            }
            catch (Exception)
            {
                Debug.LogError("时间格式错误: " + s);
                return 0;
            }
        }
    }
}
