/*
 * Binds a list cell from a string dictionary. The header always gets the same sprite. For any
 * entry not named "LastItem", it shows the name and age divided by 7 with a 周 suffix. It then sets
 * a bar's width and a tip's offset to age / 280 of 280 units.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Selbenex;

public class BabyListItem : SelbenexCachedListViewItem
{
	public Text babyName;

	public Image headerImg;

	public Text babyTimeTxt;

	public Image thumb;

	public Image tip;

	public Sprite sp;

	private Vector3 pos = Vector3.zero;

	public override void UpdateViewWithData(object data, int index)
	{
		Dictionary<string, string> dictionary = data as Dictionary<string, string>;
		this.headerImg.sprite = Resources.Load<Sprite>("img/nanBB");
		if (dictionary["name"] != "LastItem")
		{
			this.babyName.text = dictionary["name"];
			// For example, age "140" gives num 0.5, so the bar is 140 wide, the label reads 20周
			// and the tip moves 140 right. A decimal age would parse here but throw in int.Parse
			// below.
			float num = float.Parse(dictionary["age"]) / 280f;
			this.babyTimeTxt.text = (int.Parse(dictionary["age"]) / 7).ToString() + "周";
			this.thumb.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 280f * num);
			// The tip's first position is cached so that reused cells offset from it instead of
			// adding up, as long as that position is not exactly zero.
			if (this.pos == Vector3.zero)
			{
				this.pos = this.tip.transform.localPosition;
			}
			this.tip.transform.localPosition = this.pos + new Vector3(280f * num, 0f, 0f);
		}
		else
		{
		}
	}
}
