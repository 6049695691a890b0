/*
 * Fills one achievement row: the item data is cast to JsonData and its "achieve_name" and
 * "description" values go into the two text fields.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class MyAchieveCell : Selbenex.SelbenexCachedListViewItem
{
    public Text mMoney;
    public Text mAwardText;

    public override void UpdateViewWithData (object d, int index)
	{
		JsonData item = (JsonData) d;

	    string money = item.optString("achieve_name");

	    string awardText = item.optString("description");
	    
		mMoney.text = (money);
		mAwardText.text = (awardText);
		
	}
}
