/*
 * Runs one week button: the week number shows through content, selection shows through the active
 * state of the selected image, and a click sends this button's week to the registered listener.
 */
using UnityEngine;
using Selbenex;
using UnityEngine.UI;
using UnityEngine.Events;

public class BabyWeekItem : MonoBehaviour
{
	/// <summary>
	/// Set by whoever creates the item; this is the value passed to the listener on click.
	/// </summary>
	internal int week;
	public Button click;
	public Image selected;
	public Text text;

	/// <summary>
	/// 换页的回调
	/// </summary>
	private UnityAction<int> OnValueChanged;

	public void SetOnValueChangedListener(UnityAction<int> cb)
	{	
		OnValueChanged = cb;
	}

	// Use this for initialization
	void Awake()
	{
		click.onClick.AddListener(OnClickBut);
	}

	public string content
	{
		get
		{
			return text.text;
		}
		set
		{
			text.text = value;
		}
	}

	public bool isSelected
	{
		get
		{
			// Reads activeSelf, so the image's own flag counts even when a parent object is
			// inactive.
			return selected.gameObject.activeSelf;
		}
		set
		{
			selected.gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// 点击了某一个孕周按钮
	/// </summary>
	private void OnClickBut()
	{
		if (OnValueChanged != null)
		{
			OnValueChanged(week);
		}
	}
}
