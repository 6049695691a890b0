/*
 * Fills one reusable list cell from a JsonData day entry and reports the cell's resulting height
 * back to the owning list. UpdateViewWithData sets the day and description text. mCellHeight then
 * picks an illustration for a few specific week and day pairs, sizes the image, description and
 * background, and returns the total height.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;
using DG.Tweening;

public class DayGameObject : SelbenexCachedListViewItem
{
	public Text mDayText;
	public Text mDecText;
	public Image mImage;
	public Sprite m1_2;
	public Sprite m10_7;
	public Sprite m14_7;
	public Sprite m19_7;
	public Sprite m22_7;
	public Sprite m31_7;
	public Sprite m33_7;
	public Sprite m38_7;
	public RectTransform mImageRect;
	public RectTransform mCellImageRect;
	private RectTransform mDecTextRect;
	private float FitHeight;
	/// <summary>
	/// Fixed display width of the illustration; each height is scaled from it by the ratio of the
	/// two constants, keeping the picture's aspect ratio.
	/// </summary>
	private float mImageW = 523f;
	private float mImageH;

	private JsonData mData;

	void Awake () {
		mDecTextRect = mDecText.rectTransform;
	}

	//data为json数据,为满足复杂形式可自定义
	public override void UpdateViewWithData(object data, int index)
	{
		mData = (JsonData)data;
		mDayText.text = mData.optString ("day");
		// Text must be set before the height is measured, since mCellHeight reads the
		// description's preferredHeight.
		mDecText.text = mData.optString ("dec");
		ViewParent.SetItemSize(data, mCellHeight());
	}

	private float mCellHeight()
	{
		if(mData.optInt("week") == 1 && mData.optString("day").Equals("+0天")){
			mImage.sprite = m1_2;
			// Example: 256 × 523 / 179 ≈ 748 units tall.
			mImageH = 256f * mImageW / 179f;
		}else if(mData.optInt("week") == 10 && mData.optString("day").Equals("+6天")){
			mImage.sprite = m10_7;
			mImageH = 256f * mImageW / 221f;
		}else if(mData.optInt("week") == 14 && mData.optString("day").Equals("+6天")){
			mImage.sprite = m14_7;
			mImageH = 182f * mImageW / 256f;
		}else if(mData.optInt("week") == 19 && mData.optString("day").Equals("+6天")){
			mImage.sprite = m19_7;
			mImageH = 175f * mImageW / 256f;
		}else if(mData.optInt("week") == 22 && mData.optString("day").Equals("+6天")){
			mImage.sprite = m22_7;
			mImageH = 256f * mImageW / 190f;
		}else if(mData.optInt("week") == 31 && mData.optString("day").Equals("+6天")){
			mImage.sprite = m31_7;
			mImageH = 163f * mImageW / 256f;
		}else if(mData.optInt("week") == 33 && mData.optString("day").Equals("+6天")){
			mImage.sprite = m33_7;
			mImageH = 156f * mImageW / 256f;
		}else if(mData.optInt("week") == 38 && mData.optString("day").Equals("+6天")){
			mImage.sprite = m38_7;
			mImageH = 256f * mImageW / 256f;
		}else{
			// Other entries get a zero-height image; the sprite from the cell's previous use stays
			// assigned but takes no room.
			mImageH = 0f;
		}
		mImageRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mImageH);
		FitHeight = mDecText.preferredHeight;
		mDecTextRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, FitHeight);
		mCellImageRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, FitHeight + 40f + mImageH);
		return FitHeight + 40f + mImageH;
	}
}
