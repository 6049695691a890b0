/*
 * Loads the per-week fetal table once from Resources and turns a week-and-day pair into display
 * strings. GetWeek caches the parsed array and clamps the index into it. GetBabydata reads one
 * week, interpolates the length toward the next week, and appends units to the scan measurements.
 */
using UnityEngine;
using LitJson;
using Selbenex;

/// <summary>
/// 胎儿每周的发育数据（Resources/Data/BabyData.json，下标为孕周0~40）：
/// bl身长(cm)、wt体重(g)、bpd双顶径、ac腹围、fl股骨长(B超参考值,cm)、desc本周发育情况
/// </summary>
public static class BabyData
{
    private static JsonData mWeeks;

    /// <summary>
    /// 第week周的原始数据，超出0~40取最近的一周
    /// </summary>
    public static JsonData GetWeek(int week)
    {
        if (mWeeks == null)
        {
            mWeeks = JsonMapper.ToObject(Resources.Load<TextAsset>("Data/BabyData").text);
        }
        // The clamp uses the loaded array's size, so with 41 entries week 45 gives entry 40 and
        // week -3 gives entry 0.
        return mWeeks[Mathf.Clamp(week, 0, mWeeks.Count - 1)];
    }

    /// <summary>
    /// 孕week周+day天的宝宝信息：description、bl（身长按天推算到下一周）、bpd、ac、fl
    /// </summary>
    public static JsonData GetBabydata(int week, int day)
    {
        JsonData weekData = GetWeek(week);
        JsonData result = new JsonData();
        result["description"] = weekData.optString("desc");
        float bl = weekData.optFloat("bl", 0);
        if (bl > 0)
        {
            float nextBl = GetWeek(week + 1).optFloat("bl", 0);
            // Length grows linearly by day and never shrinks. At 30 cm with 32 cm the next week,
            // day 3 gives 30 + 2*3/7 ≈ 30.9 cm. Days above 6 count as 6, and the last week has no
            // next week to grow toward.
            bl += (Mathf.Max(nextBl, bl) - bl) * Mathf.Clamp(day, 0, 6) / 7f;
            result["bl"] = "约" + bl.ToString("0.0") + "cm";
        }
        foreach (string key in new string[] { "bpd", "ac", "fl" })
        {
            string value = weekData.optString(key);
            if (!string.IsNullOrEmpty(value))
            {
                result[key] = value + "cm";
            }
        }
        return result;
    }
}
