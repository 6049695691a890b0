/*
 * Gallery page that fills the policy detail texts from the JSON it is given and logs when the data
 * is null.
 */
using UnityEngine;
using Selbenex;
using LitJson;
using UnityEngine.UI;

public class MyinsuranceItem0 : SelbenexGalleryItem {
	private SelbenexHttpRequest _request;
	public Text InsNum;
	public Text Nametext;
	public Text StartData;
	public Text EndData;
	public Text CertNum;
	public Text PhoneNum;
	public Text ApplyDate;
	void Awake () {
	}

	//初始化
	public override void OnUpdateView (object data)
	{
		if (data != null) {
			JsonData mData = (JsonData)data;
			Debug.LogWarning ("个人保险数据为~~~~~" + mData.ToJson ());
			//设置数据
			Nametext.text = mData.optString ("name");
			ApplyDate.text = mData.optString ("c_app_tm");
			// A bare date gets a start-of-day time, and the end date below gets an end-of-day
			// time, so the range reads as whole days.
			StartData.text = mData.optString ("t_insrnc_bgn_tm") + " 00:00:00";
			EndData.text = mData.optString ("t_insrnc_end_tm") + " 23:59:59";
			CertNum.text = mData.optString ("cert_no");
			PhoneNum.text = mData.optString ("mobile");
			InsNum.text = mData.optString ("c_ply_no");
		} else {
			Debug.Log ("没有收到数据");
		}
	}

	//被点击
	public override void OnClicked (object data)
	{

	}

	
}
