/*
 * The first read of TaskData parses the JSON once into a flat list, and later reads return the
 * same list. Each week adds one header entry, then seven day entries. Day 0 takes its text from
 * BaByNewData.GetBabydata(week), and days 1 to 6 take theirs from tasks[week][day - 1]. Week w's
 * header is therefore at index 8w, and its day d at 8w + 1 + d: week 2, day 3 is index 19.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Selbenex;

/// <summary>
/// 孕期每日任务的数据：孕0周到孕39周，每周一条周标题（WeekGameObject）和7天（DayGameObject）。
/// 每周第0天是本周宝宝的发育情况，其余6天是当天要做的事（Resources/Data/DailyTask.json）
/// </summary>
public class TheDailyTaskData : MonoBehaviour
{
    private List<object> mTaskData;

    public List<object> TaskData
    {
        get
        {
            if (mTaskData == null)
            {
                mTaskData = new List<object>();
                JsonData tasks = JsonMapper.ToObject(Resources.Load<TextAsset>("Data/DailyTask").text);
                // The number of weeks comes from the number of top-level entries in the JSON.
                for (int week = 0; week < tasks.Count; week++)
                {
                    JsonData weekData = new JsonData();
                    weekData["week"] = week;
                    weekData["dec"] = "孕" + week + "周";
                    mTaskData.Add(weekData);
                    for (int day = 0; day < 7; day++)
                    {
                        JsonData dayData = new JsonData();
                        dayData["week"] = week;
                        dayData["day"] = "+" + day + "天";
                        // Day 0 skips the JSON, so each week's array needs only six entries, read
                        // at indexes 0 to 5.
                        dayData["dec"] = day == 0 ? BaByNewData.GetBabydata(week).optString("description") : tasks[week][day - 1].ToString();
                        mTaskData.Add(dayData);
                    }
                }
            }
            return mTaskData;
        }
    }
}
