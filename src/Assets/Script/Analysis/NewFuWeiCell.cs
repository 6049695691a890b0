/*
 * Fills one list row from a JSON record: it shows the record's date and size, asks mFuWeiData for
 * the maximum and minimum reference sizes for the record's month, and sets a status label and its
 * colour depending on whether the size falls inside, below or above that range.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;
using System.Globalization;

public class NewFuWeiCell : SelbenexCachedListViewItem {

	public Text mStartTime;
	public Text mNumber;
	public Text mStatusText;
	public FuWeiData mFuWeiData;
	private JsonData mData;

	//初始化
	public override void UpdateViewWithData (object d, int index)
	{
		mData = (JsonData)d;
		mStartTime.text = mData.optString ("record_date");
		mNumber.text = mData.optString ("size");


		float maxSize = mFuWeiData.getManAndMinRenShen (mData.optString ("month"), true);
		float minSize = mFuWeiData.getManAndMinRenShen (mData.optString ("month"), false);
		// A zero for either bound counts as no reference data, so a no-data status is shown and
		// the label colour is left unchanged.
		if (maxSize == 0 || minSize == 0) {
			mStatusText.text = "无数据";
			return;
		}

		float recordSize;
		// The invariant culture makes a size like "12.5" parse the same on any device locale; with
		// min 10 and max 14, 12.5 is in range and 9 is low. A size that does not parse clears the
		// status text.
		if (float.TryParse (mData.optString ("size"), NumberStyles.Float, CultureInfo.InvariantCulture, out recordSize)) {
			if (recordSize >= minSize && recordSize <= maxSize) {
				mStatusText.text = "正常";
				mStatusText.color = new Color32 (100, 131, 147, 255);

			} else if (recordSize < minSize) {
				mStatusText.text = "偏低";
				mStatusText.color = new Color32 (254, 154, 57, 255);

			} else if (recordSize > maxSize) {
				mStatusText.text = "偏高";
				mStatusText.color = new Color32 (254, 154, 57, 255);
			}
		} else {
			mStatusText.text = "";
		}
	}
}
