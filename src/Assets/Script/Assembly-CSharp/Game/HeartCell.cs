/*
 * Fills one list row from a JsonData record. It shows the record date from its sixth character on
 * and the raw move_count. It marks the count normal when it is 120 to 160 inclusive.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;
public class HeartCell : SelbenexCachedListViewItem
{

    public Text mStartTime;

    public Text mNumber;

    public Text mStatusText;

    private JsonData mData;

    public override void UpdateViewWithData(object d, int index)
    {
        mData = (JsonData)d;
        // Substring(5) drops the first five characters, so "yyyy-MM-dd" shows as "MM-dd"; a
        // shorter string throws.
        mStartTime.text = mData.optString("record_date").Substring(5);
        mNumber.text = mData.optString("move_count");
        int count;
        // If move_count does not parse, the status label keeps whatever it showed before.
        if(int.TryParse(mData.optString("move_count"), out count))
        {
            if(count >= 120 && count <= 160)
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
    }
}
