/*
 * Cell for a role list that displays the "text" field of its JsonData row; the cast throws if the
 * data is not JsonData.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class RoleSelectCell : SelbenexCachedListViewItem
{
    public Text tv_role ;
	public JsonData mData ;
	
    void Start()
    {

	}

	public override void UpdateViewWithData (object  data, int index)
	{
		mData = (JsonData)data ;
		
		this.tv_role.text = mData.optString("text") ;
	}

}
