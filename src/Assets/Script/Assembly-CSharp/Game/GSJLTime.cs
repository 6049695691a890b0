/*
 * Sets the shared status label's text and colour from a count string. SetTaiDongStatus compares a
 * whole integer with a fixed range. SetGongSuoStatus reads the integer before the '分' character
 * and compares it with a threshold. The other three text fields are only held for the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;
public class GSJLTime : SelbenexMonobehaviour
{

    public Text mStartTime;

    public Text mContinueTime;

    public Text mSpaceTime;

    public Text mStatusText;

    public void SetTaiDongStatus(String count)
    {
        // int.Parse throws on non-numeric or empty input, so the label changes only for a clean
        // integer; 3 and 5 are both inside the normal range.
        int c = int.Parse(count);
        //数据显示判断
        if (c >= 3 && c <= 5)
        {
            mStatusText.text = "正常";
            mStatusText.color = new Color32(100, 131, 147, 255);
        }
        else
        {
            mStatusText.text = "异常";
            mStatusText.color = new Color32(254, 154, 57, 255);
        }
    }

    public void SetGongSuoStatus(String count)
    {
        try
        {
            // If '分' is missing, IndexOf gives -1 and Substring throws; the empty catch then
            // leaves the label unchanged. "6分" counts as normal and "5分" as "注意".
            int spaceIndex = count.IndexOf('分');
            int minite = int.Parse(count.Substring(0, spaceIndex));
            //数据显示判断
            if (minite > 5)
            {
                mStatusText.text = "正常";
                mStatusText.color = new Color32(100, 131, 147, 255);
            }
            else
            {
                mStatusText.text = "注意";
                mStatusText.color = new Color32(254, 154, 57, 255);
            }
        }
        catch (Exception)
        {
        }
    }
}
