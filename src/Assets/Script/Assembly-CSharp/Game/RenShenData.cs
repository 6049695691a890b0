/*
 * Holds a fixed table of 21 rows, keyed by whole weeks 20 to 40, each with a "min~max" range. The
 * two list methods turn every row into (week, bound) points for plotting. getManAndMinRenShen
 * looks up one row for the user's current week from MireDex.userInfo. It returns 0 when that week
 * is outside the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RenShenData : MonoBehaviour
{

    /// <summary>
    /// Rows must stay in ascending week order, one week apart, starting at 20. getManAndMinRenShen
    /// finds a row by subtracting 20 from the week, and both list methods loop a fixed 21 times.
    /// </summary>
    public static string[,] renShenData = new string[,] { {"20","15.2~23.1" }, { "21", "16.7~23.7" },
                                                        { "22", "17.4~24.3" }, { "23", "18.2~24.9" },
                                                        { "24", "18.8~25.6" }, { "25", "19.7~26.3" },
                                                        { "26", "20.4~27"   }, { "27", "21.3~28"   },
                                                        { "28", "22.2~28.9" }, { "29", "23~30"     },
                                                        { "30", "24~31.2"   }, { "31", "25~32.1"   },
                                                        { "32", "26~33"     }, { "33", "26.8~33.7" },
                                                        { "34", "27.6~34.2" }, { "35", "28.2~34.8" },
                                                        { "36", "28.8~35.4" }, { "37", "29.4~35.9" },
                                                        { "38", "30~36.4"   }, { "39", "30.6~36.7" },
                                                        { "40", "31.2~37.5" } };
    public RenShenData()
    {
       
    }

    public List<Vector2> getRenShenMinValue()
    {
        List<Vector2> arrayList = new List<Vector2>();
        // The bound 21 equals the table's row count; adding rows without changing it leaves them
        // out.
        for (int i = 0; i < 21; i++)
        {
            String temp = renShenData[i, 1];
            String[] split = temp.Split('~');
            Vector2 p = new Vector2(float.Parse(renShenData[i, 0]), float.Parse(split[0].ToString()));
            arrayList.Add(p);
        }
        return arrayList;
    }

    public List<Vector2> getRenShenMaxValue()
    {
        List<Vector2> arrayList = new List<Vector2>();
        for (int i = 0; i < 21; i++)
        {
            String temp = renShenData[i, 1];
            String[] split = temp.Split('~');
            Vector2 p = new Vector2(float.Parse(renShenData[i, 0]), float.Parse(split[1].ToString()));
            arrayList.Add(p);
        }
        return arrayList;
    }

    /// <summary>
    /// Returns the lower bound by default and the upper when max is true. For week 25, index 5
    /// gives "19.7~26.3", so 19.7 or 26.3.
    /// </summary>
    public float getManAndMinRenShen(Boolean max = false)
    {
        // 孕周不在范围内
        int k = MireDex.userInfo.getDue_Week();
        if (k > 40 || k < 20)
        {
            // 0 is the "no range" signal that ScoreRenShen checks before judging a value.
            return 0;
        }
        int index = k - 20;
        String temp = renShenData[index, 1];
        String[] split = temp.Split('~');
        if (!max)
        {
            return float.Parse(split[0].ToString());
        }
        else
        {
            return float.Parse(split[1].ToString());
        }
    }
}
