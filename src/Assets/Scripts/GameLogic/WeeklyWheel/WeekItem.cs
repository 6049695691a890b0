/*
 * Shows one week number in a wheel, with a selected state that changes the colour, the label and
 * the scale.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

public class WeekItem : SelbenexMonobehaviour
{
	public Image selected;
	public Text text;

	// 该Item对应的周数
	internal int week;

	public string content
	{
		get { return text.text; }
		set { text.text = value;}
	}

	public bool isSelected
	{	
		get { return selected.gameObject.activeSelf;}
		// Set week before this, because both branches rebuild the label from it and overwrite any
		// content.
		set 
        {
			text.color = value ? Color.white : new Color32(100, 131, 152, 255);
			selected.gameObject.SetActive (value);
			if (value)
			{
				text.text = week + "周";	
				// Selected labels shrink from scale 2 to 1.5 over 0.3 seconds.
				SelbenexTweener.BeginScaleTween (text.gameObject, Vector3.one * 2, Vector3.one * 1.5f, null, 0.3f, false, 0f, SelbenexTweenCurves.TweenMethod.easeInBack);
			}
			else
			{
				// 不选中的条目只显示数字
				text.text = week.ToString();
				SelbenexTweener.BeginScaleTween(text.gameObject, Vector3.one, Vector3.one, null);
			}
		}
	}
}
