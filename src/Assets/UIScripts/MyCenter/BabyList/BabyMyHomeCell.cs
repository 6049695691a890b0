/*
 * Shows one baby in a list: photo, a sex icon and name color chosen from "sex", and like and
 * follow counts. Tapping opens the other user's center when "isFriend" is non-empty, or otherwise
 * the baby editor with this cell's data. The image downloader is created once in Awake and reused
 * on every rebind.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using LitJson;
using Selbenex;

public class BabyMyHomeCell : SelbenexCachedListViewItem
{
	public Button btn_bg;

	public RawImage iv_img;

	public Image iv_arrow;

	public Image iv_sex;

	public Text tv_baby_name;

	public Texture2D img_sex_boy;

	public Texture2D img_sex_girl;

	public Text mDianZanText;

	public Text mGuanZhuText;

	private JsonData mData;

	private SelbenexImageDownloader mImageDownloader;

	private Vector2 ValueBoxV2 = new Vector2(68f, 44f);

	private void Awake()
	{
		this.mImageDownloader = this.iv_img.gameObject.AddComponent<SelbenexImageDownloader>();
	}

	private void Start()
	{
		this.btn_bg.onClick.AddListener(new UnityAction(this.mSelectEvent));
	}

	public override void UpdateViewWithData(object data, int index)
	{
		if (data == null)
		{
			return;
		}
		this.mData = (JsonData)data;
		this.ShowData();
	}

	private void ShowData()
	{
		if (!string.IsNullOrEmpty(this.mData.optString("imgurl")))
		{
			this.mImageDownloader.Download(this.mData.optString("imgurl"), 0);
		}
		// A missing "period" is treated as "2", which keeps the sex icon visible; only "1" hides
		// it.
		if ("1".Equals(this.mData.optString("period", "2")))
		{
			this.iv_sex.gameObject.SetActive(false);
		}
		else
		{
			this.iv_sex.gameObject.SetActive(true);
		}
		string text = this.mData.optString("realname");
		// An empty realname falls back to the nickname, or to "XXX宝宝" when that is missing too.
		if (string.IsNullOrEmpty(text))
		{
			this.tv_baby_name.text = this.mData.optString("nickname", "XXX宝宝");
		}
		else
		{
			this.tv_baby_name.text = text;
		}
		// Only sex 1 gets the boy icon and color; any other value, including a missing one, gets
		// the girl styling.
		if (this.mData.optInt("sex") == 1)
		{
			this.iv_sex.sprite = Sprite.Create(this.img_sex_boy, new Rect(0f, 0f, (float)this.img_sex_boy.width, (float)this.img_sex_boy.height), Vector2.zero, 1f);
			this.tv_baby_name.color = SelbenexConst.COLOR_BABY_NO_SELECT_NAME_COLOR;
		}
		else
		{
			this.iv_sex.sprite = Sprite.Create(this.img_sex_girl, new Rect(0f, 0f, (float)this.img_sex_girl.width, (float)this.img_sex_girl.height), Vector2.zero, 1f);
			this.tv_baby_name.color = SelbenexConst.COLOR_BABY_GIRL_TEXT_COLOR;
		}
		this.mDianZanText.text = this.mData.optInt("zan_count").ToString();
		this.mGuanZhuText.text = this.mData.optInt("attention_count").ToString();
	}

	private void mSelectEvent()
	{
		if (!string.IsNullOrEmpty(this.mData.optString("isFriend")))
		{
			ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/OtherCenter"), this.mData, Transition.PushInFromBottom, null, true);
		}
		else
		{
			GameObject gameObject = SelbenexUtil.Instantiate("UIPrefabs/EditBaby/EditBaby");
			ViewManager.inst.ShowWindow(gameObject, null, Transition.PushInFromBottom, null, true);
			if (this.mData != null)
			{
				// The data is set after ShowWindow returns, so EditBabyCtrl must not need
				// babycelldata during that call.
				gameObject.GetComponent<EditBabyCtrl>().babycelldata = this.mData;
			}
			else
			{
				Debug.LogError("没有取到BabyData，请检查错误");
			}
		}
	}
}
