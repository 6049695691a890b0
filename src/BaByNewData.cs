/*
 * Turns the week's record from BabyData into display strings: the description as is, and length
 * and weight with units, each left empty unless its value is above zero.
 */
using LitJson;
using Selbenex;

/// <summary>
/// 孕周的宝宝信息（主界面用）：description本周发育情况，height身长、weight体重（孕8周前没有，为空）
/// </summary>
public static class BaByNewData
{
    public static JsonData GetBabydata(int week)
    {
        JsonData weekData = BabyData.GetWeek(week);
        JsonData result = new JsonData();
        result["description"] = weekData.optString("desc");
        float height = weekData.optFloat("bl", 0);
        float weight = weekData.optFloat("wt", 0);
        result["height"] = height > 0 ? "约" + height.ToString("0.#") + "cm" : string.Empty;
        // A weight of 350 gives 约350g, and 1500 gives 约1.5kg.
        result["weight"] = weight <= 0 ? string.Empty
            : weight < 1000 ? "约" + weight + "g" : "约" + (weight / 1000).ToString("0.0#") + "kg";
        return result;
    }
}
