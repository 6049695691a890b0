/*
 * List item that casts its data to JsonData and shows that data's "dec" string in mText.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class WeekGameObject : SelbenexCachedListViewItem
{
	public Text mText;

	public override void UpdateViewWithData(object data, int index)
	{
		JsonData itemData = (JsonData)(data);
		mText.text = itemData.optString("dec");
	}
}
