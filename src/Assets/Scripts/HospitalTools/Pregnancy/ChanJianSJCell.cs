/*
 * Shows one prenatal check record in a list row and opens a detail page for it when its button is
 * pressed. UpdateViewWithData reads the record's fields from JsonData and sets the texts, colors
 * and icon from is_finish and time_status. It also stores check_code, which mNextViewAction later
 * puts into the detail page URL. Start registers that click handler, so check_code is still null
 * if the button is pressed before any data has been bound.
 */
using System;
using Selbenex;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ChanJianSJCell : SelbenexCachedListViewItem
{
	public Text mNumberText;
	public Text mKeyPointText;
	public Text mTimeText;
	public Image mTrueImage;
	public Button mNextView;

	/// <summary>
	/// Texture shown as the icon for finished records; mClickImahe is the icon for unfinished ones.
	/// </summary>
	public Texture2D mOnClickImage;
	public Texture2D mClickImahe;


	private JsonData mData;
	/// <summary>
	/// Kept from the last bound record so the click handler can add it to the URL.
	/// </summary>
	private string check_code;

	private void Start()
	{
		mNextView.onClick.AddListener(mNextViewAction);
	}

	public override void UpdateViewWithData (object d, int index)
	{
		// Throws InvalidCastException if d is not a JsonData.
		mData = (JsonData)d;
		mNumberText.text = mData.optString("check_name") + " " + mData.optString("check_week");
		mKeyPointText.text = mData.optString("check_desc");
		check_code = mData.optString("check_code");
		//状态： 0 未发起 1已发起
		if ("1".Equals(mData.optString("is_finish")))
		{

			// A finished record puts one color on all four elements, whatever its time_status.
			mNumberText.color = new Color32( 157, 209, 249, 255);
			mKeyPointText.color = new Color32( 157, 209, 249, 255);
			mTimeText.color = new Color32( 157, 209, 249, 255);
			mTrueImage.color = new Color32( 157, 209, 249, 255);

			mTimeText.text =  mData.optString("check_date") + " " + mData.optString("week");
			// Builds a new sprite from the whole texture, with its pivot at the center, on every
			// update.
			mTrueImage.sprite = Sprite.Create(mOnClickImage,new Rect(0,0,mOnClickImage.width,mOnClickImage.height),new Vector2(0.5f,0.5f));
		}
		else if ("0".Equals(mData.optString("is_finish")))
		{
			mTrueImage.sprite = Sprite.Create(mClickImahe,new Rect(0,0,mClickImahe.width,mClickImahe.height),new Vector2(0.5f,0.5f));
			// If is_finish is not "0" or "1", or time_status is not "0" to "2", the colors, time
			// text and sprite from before this call stay as they were.
			if ("0".Equals(mData.optString("time_status"))) //时间状态： 0.未来 1.当天 2.已过
			{
				mNumberText.color = new Color32( 193, 212, 227, 255);
				mKeyPointText.color = new Color32( 193, 212, 227, 255);
				mTimeText.color = new Color32( 193, 212, 227, 255);
				mTrueImage.color = new Color32( 193, 212, 227, 255);

				mTimeText.text =  mData.optString("check_date") + " " + mData.optString("week");
			}
			else if ("1".Equals(mData.optString("time_status")))
			{
				mNumberText.color = new Color32( 193, 212, 227, 255);
				mKeyPointText.color = new Color32( 193, 212, 227, 255);
				// For a check due today, the title and description stay muted while the time and
				// icon get a highlight color and the date text gets a suffix.
				mTimeText.color = new Color32( 255, 169, 77, 255);
				mTrueImage.color = new Color32( 255, 169, 77, 255);
				mTimeText.text =  mData.optString("check_date") + " " + mData.optString("week") + "(将开始)";
			}
			else if ("2".Equals(mData.optString("time_status")))
			{
				mNumberText.color = new Color32( 193, 212, 227, 255);
				mKeyPointText.color = new Color32( 193, 212, 227, 255);
				// A past-due check uses a third color for the time and icon, with a different
				// suffix.
				mTimeText.color = new Color32( 255, 128, 166, 255);
				mTrueImage.color = new Color32( 255, 128, 166, 255);
				mTimeText.text =  mData.optString("check_date") + " " + mData.optString("week") + "(已结束)";
			}
		}

	}

	private void mNextViewAction()
	{
		Debug.Log("=====check_code"+check_code);

		// The window data carries a title and the page url.
		JsonData mInfoData = new JsonData();


				mInfoData["title"] = "产检时间";
				// The user id and token are read when the button is clicked, so they match the
				// current login.
				mInfoData["url"] = "http://service.example//webservice/setPrenatalCheck?userid="+MireDex.userInfo.getUid()+"&token="+MireDex.userInfo.getToken()+"&code=" + check_code;

		GameObject mLookView = SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail");
		ViewManager.inst.ShowWindow(mLookView, mInfoData, Transition.PushInFromBottom, null, true);

	}
}
