/*
 * Fills one list row with a recorded date and size, then labels the size against the bounds that
 * mFuWeiData gives for the row's month.
 */
using Selbenex;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Globalization;

public class FuWeiCell : SelbenexCachedListViewItem {
	public Text mStartTime;
	public Text mNumber;
	public Text mStatusText;
	
	public FuWeiData mFuWeiData;
	private JsonData mData;
	public override void UpdateViewWithData (object d, int index)
	{
		mData = (JsonData)d;
		mStartTime.text = mData.optString("record_date");
		mNumber.text = mData.optString("size");

		
		
		// The true flag yields the upper bound and false the lower; a 0 from either means no data,
		// and the text color is left as it was.
		float mMax = mFuWeiData.getManAndMinRenShen(mData.optString("month"),true);
		float mMin = mFuWeiData.getManAndMinRenShen(mData.optString("month"),false);
		Debug.LogError(mData.ToJson()+mMax+""+mMin);
		
		if(mMax == 0 || mMin == 0)
		{
			mStatusText.text = "无数据";
			return;
		}
		else{
			float num ;
			// Invariant culture parses "12.5" the same on any locale. With min 10 and max 20, 20
			// counts as normal and 9.5 as low. Unparseable text clears the status.
			if(float.TryParse(mData.optString("size"), NumberStyles.Float, CultureInfo.InvariantCulture, out num))
			{
				if(num >= mMin && num <= mMax)
				{
					mStatusText.text = "正常";
					
					mStatusText.color = new Color32( 100, 131, 147, 255);
				}
				else if(num < mMin)
				{
					mStatusText.text ="偏低";
					mStatusText.color = new Color32( 254, 154, 57, 255);
				}
				else if(num > mMax)
				{
					mStatusText.text = "偏高";
					mStatusText.color = new Color32( 254, 154, 57, 255);
				}
			}
			else
			{
				mStatusText.text = "";
			}
		}
	}
}
