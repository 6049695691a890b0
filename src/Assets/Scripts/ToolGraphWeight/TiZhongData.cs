/*
 * Computes upper and lower weight curves for a pregnancy from the stored pre-pregnancy weight and
 * height strings. Up to week 13 the gain rises linearly from 0 to the early total. After that it
 * grows by a per-week rate chosen by BMI class. getManAndMinWeight evaluates the current
 * fractional week, and getVector2List samples whole weeks 0 to 40.
 */
using System.Collections.Generic;
using UnityEngine;
using Selbenex;

/// <summary>
/// 孕期体重增长的正常范围（体重曲线的上限和下限）。
/// 按孕前体重、身高算出的BMI分组（中国标准：偏瘦&lt;18.5，正常18.5~24，超重24~28，肥胖≥28）：
/// 孕早期（0~13周）共增重0~2kg，之后每周增重的下限/上限见下表
/// </summary>
public class TiZhongData : MonoBehaviour
{
    private const float FIRST_WEEKS = 13f;
    private const float FIRST_MAX_GAIN = 2f;
    private static readonly float[] WEEK_MIN_GAIN = { 0.37f, 0.26f, 0.22f, 0.15f };
    private static readonly float[] WEEK_MAX_GAIN = { 0.56f, 0.48f, 0.37f, 0.30f };

    /// <summary>
    /// 当前孕周的体重上限(isMax)或下限，孕前身高体重未设置时返回0
    /// </summary>
    public float getManAndMinWeight(bool isMax)
    {
        // Days count as a fraction of a week, so week 20 day 3 becomes about 20.43. The result is
        // clamped to 0..40.
        float week = MireDex.userInfo.getDue_Week() + MireDex.userInfo.getDue_Day() / 7f;
        return getWeight(Mathf.Clamp(week, 0, 40), isMax);
    }

    /// <summary>
    /// 0~40周每周一个点（x孕周，y体重kg）的上限(isMax)或下限曲线
    /// </summary>
    public List<Vector2> getVector2List(bool isMax)
    {
        List<Vector2> list = new List<Vector2>();
        for (int week = 0; week <= 40; week++)
        {
            float weight = getWeight(week, isMax);
            // Points are kept only when the weight is positive, so missing profile data gives an
            // empty list.
            if (weight > 0)
            {
                list.Add(new Vector2(week, weight));
            }
        }
        return list;
    }

    private float getWeight(float week, bool isMax)
    {
        float weight, height;
        float.TryParse(MireDex.userInfo.getWeight(), out weight);
        float.TryParse(MireDex.userInfo.getHeight(), out height);
        // Unparsable or non-positive values leave 0 and return 0 rather than a curve.
        if (weight <= 0 || height <= 0)
        {
            return 0;
        }
        // Height is treated as centimetres and converted to metres for the BMI.
        height = height / 100;
        float bmi = weight / (height * height);
        int type = bmi < 18.5f ? 0 : bmi < 24f ? 1 : bmi < 28f ? 2 : 3;
        float first = isMax ? FIRST_MAX_GAIN : 0;
        // Example: 60 kg and 165 cm give a BMI of about 22.0, which is class 1. At week 20 the
        // upper value is 60+2+0.48*7 = 65.36 and the lower is 60+0+0.26*7 = 61.82. At week 13 they
        // are 62 and 60.
        float gain = week <= FIRST_WEEKS ? first * week / FIRST_WEEKS
            : first + (isMax ? WEEK_MAX_GAIN[type] : WEEK_MIN_GAIN[type]) * (week - FIRST_WEEKS);
        return weight + gain;
    }
}
