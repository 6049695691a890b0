/*
 * Drives a three-page horizontal gallery with a three-button tab bar, keeping the highlighted tab
 * and a sliding title background in step with the scroll position. Start wires the buttons, caches
 * their child Text labels, selects the first tab and fills the gallery with one prefab per page.
 * Each frame, Update reads Content's local x, moves the title background in proportion and
 * switches the selected tab when the content sits near a page. The status field holds "0", "1" or
 * "2" for the selected page, and clicks use it to avoid scrolling to the page already shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Selbenex;
using LitJson;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class Healthy : SelbenexView
{
	public Button closeHealthyBtn;
	public Button beiyunBtn;
	public Button huaiyunBtn;
	public Button changhouBtn;
	public Image titleBG;
	public Image beiyunIconSelected;
	public Image beiyunIconUnSelected;
	public Image huaiyunIconSelected;
	public Image huaiyunIconUnSelected;
	public Image changhouIconSelected;
	public Image changhouIconUnSelected;
	public SelbenexGalleryHorizontal gallery;
	public Transform Content;
	public RectTransform headerTrans;
	private string status;
	private Text beiyunText;
	private Text huaiyunText;
	private Text changhouText;
	/// <summary>
	/// White marks the selected tab's label; the grey below marks the other two.
	/// </summary>
	private Color baise = Color.white;
	private Color huise = new Color32 (178,190,196,255);
	private Transform titleTransform;
	/// <summary>
	/// Content position from the previous frame, so Update skips its work while the content is
	/// still; it starts at zero, so the first frame recomputes unless the content sits at the
	/// origin.
	/// </summary>
	private Vector3 scrollerV3;

	void Awake()
	{
		if (RalraRix.isiPhoneX ()) {
			this.headerTrans.anchoredPosition3D = new Vector2 (0, 48);
			this.headerTrans.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, 176);
		}
	}


	// Use this for initialization
	void Start () {
		closeHealthyBtn.onClick.AddListener (closeHealthyPanel);
		beiyunBtn.onClick.AddListener (clickBeiYun);
		huaiyunBtn.onClick.AddListener (clickHuaiYun);
		changhouBtn.onClick.AddListener (clickChangHou);
		beiyunText = beiyunBtn.GetComponentInChildren<Text> ();
		huaiyunText = huaiyunBtn.GetComponentInChildren<Text> ();
		changhouText = changhouBtn.GetComponentInChildren<Text> ();
		titleTransform = titleBG.transform;
		// Must follow the label caching above, because it sets those labels' colours.
		BeiYunStatus ();

		GameObject itmeVeiw1 = SelbenexUtil.GetPrefab ("UIPrefabs/Healthy/HealthyToolItem");
		GameObject itmeVeiw2 = SelbenexUtil.GetPrefab ("UIPrefabs/Healthy/HealthyToolItem2");
		GameObject itmeVeiw3 = SelbenexUtil.GetPrefab ("UIPrefabs/Healthy/HealthyToolItem3");
		List<object> dic = new List<object> ();
		List<GameObject> prefabList = new List<GameObject> ();
		// Each page entry is a one-entry dictionary from its index to an empty string, paired by
		// index with one of the three item prefabs.
		for (int i = 0; i < 3; i++) {
			Dictionary<int,string> itemDictionary = new Dictionary<int, string> ();
			itemDictionary.Add (i, string.Empty);
			dic.Add (itemDictionary);
			if (i == 0) {
				prefabList.Add (itmeVeiw1);
			} else if (i == 1) {
				prefabList.Add (itmeVeiw2);
			} else if (i == 2) {
				prefabList.Add (itmeVeiw3);
			}	
		}
		gallery.InitAllViewWith (dic, prefabList);
	}


	public override void OnViewShown(object data, object result)
	{
		
	}


	void closeHealthyPanel()
	{
		ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToRight, SelbenexTweenCurves.TweenMethod.Linear, true );
		SelbenexNativeManager.inst.StopOrPlayMobileMuisc (2);
	}


	void clickBeiYun()
	{
		if ("0".Equals (status)) {
			return;
		}
		gallery.ScrollTo (0, 20f);
	}

	void clickHuaiYun()
	{
		if ("1".Equals (status)) {
			return;
		}
		gallery.ScrollTo (1, 20f);
	}

	void clickChangHou() 
	{
		if ("2".Equals (status)) {
			return;
		}
		gallery.ScrollTo (2, 20f);
	}

	private void Update()
	{
		if (!scrollerV3.Equals (Content.localPosition)) {
			// Example: x of -375 gives 0 and puts the title at -245; -1125 gives 1 and puts it at
			// 0; -1875 gives 2 and puts it at 245.
			float x = (Math.Abs(Content.localPosition.x) - 375 )/ 750;
			titleTransform.localPosition = new Vector3 (-245 + 245 * x, titleTransform.localPosition.y, 0);
			// Only these bands change the tab: x at or above -400 selects page 0, -1150 to -1100
			// selects page 1, and at or below -1850 selects page 2; positions between bands keep
			// the previous selection.
			if (Content.localPosition.x >= -400) {
				BeiYunStatus ();
			} else if (Content.localPosition.x >= -1150 && Content.localPosition.x <= -1100) {
				HuaiYunStatus ();
			} else if (Content.localPosition.x <= -1850) {
				ChangHouStatus ();
			}
		}
		scrollerV3 = Content.localPosition;
	}

	/// <summary>
	/// Shows only page 0's selected icon and white label; the next two methods do the same for
	/// pages 1 and 2.
	/// </summary>
	void BeiYunStatus()
	{
		status = "0";
		beiyunIconSelected.gameObject.SetActive (true);
		beiyunIconUnSelected.gameObject.SetActive (false);
		huaiyunIconSelected.gameObject.SetActive (false);
		huaiyunIconUnSelected.gameObject.SetActive (true);
		changhouIconSelected.gameObject.SetActive (false);
		changhouIconUnSelected.gameObject.SetActive (true);
		beiyunText.color = baise;
		huaiyunText.color = huise;
		changhouText.color = huise;
	}

	void HuaiYunStatus()
	{
		status = "1";
		beiyunIconSelected.gameObject.SetActive (false);
		beiyunIconUnSelected.gameObject.SetActive (true);
		huaiyunIconSelected.gameObject.SetActive (true);
		huaiyunIconUnSelected.gameObject.SetActive (false);
		changhouIconSelected.gameObject.SetActive (false);
		changhouIconUnSelected.gameObject.SetActive (true);
		beiyunText.color = huise;
		huaiyunText.color = baise;
		changhouText.color = huise;
	}

	void ChangHouStatus()
	{
		status = "2";
		beiyunIconSelected.gameObject.SetActive (false);
		beiyunIconUnSelected.gameObject.SetActive (true);
		huaiyunIconSelected.gameObject.SetActive (false);
		huaiyunIconUnSelected.gameObject.SetActive (true);
		changhouIconSelected.gameObject.SetActive (true);
		changhouIconUnSelected.gameObject.SetActive (false);
		huaiyunText.color = huise;
		beiyunText.color = huise;
		changhouText.color = baise;
	}

	public override void OnCoveredAnimation() {
		base.OnCoveredAnimation ();
	}

	public override void OnResumeAnimation()
	{
		base.OnResumeAnimation ();
	}
}
