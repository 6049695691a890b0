/*
 * Drives a two-page horizontal gallery with two tab buttons. The selected tab is kept in the
 * isBeiYun flag and mirrored in the paired selected/unselected icons, the button text colors and
 * the titleBG position. Tapping a tab tweens titleBG and scrolls the gallery. Dragging the gallery
 * updates the same state through galleryScrolling. Start wires the buttons, builds one data entry
 * per prefab, attaches the scroll listener and only then scrolls. The remaining buttons close the
 * panel or open a report page in a KnowledgeDetail window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class HospitalTools : SelbenexView
{
	private const string itemPath1 = "UIPrefabs/HospitalTools/HospitalToolsItem1";
	private const string itemPath2 = "UIPrefabs/HospitalTools/HospitalToolsItem2";
	
	public Button closeHealthyBtn;
	public Button beiyunBtn;
	public Button huaiyunBtn;
	public Button baobiaoBtn;
	public Image titleBG;
	public Image beiyunIconSelected;
	public Image beiyunIconUnSelected;
	public Image huaiyunIconSelected;
	public Image huaiyunIconUnSelected;

	public SelbenexGalleryHorizontal gallery;

	/// <summary>
	/// True while the first tab (beiyunBtn) is selected. clickBeiYun and clickHuaiYun act only when
	/// this differs from the requested tab, so tapping the current tab again does nothing.
	/// </summary>
	public bool isBeiYun;

	void Start()
	{
		closeHealthyBtn.onClick.AddListener(() => closeHealthyPanel());
		beiyunBtn.onClick.AddListener(() => clickBeiYun());
		huaiyunBtn.onClick.AddListener(() => clickHuaiYun());
		baobiaoBtn.onClick.AddListener(()=> ShowHelp());

		beiyunIconSelected.gameObject.SetActive(true);
		beiyunIconUnSelected.gameObject.SetActive(false);
		huaiyunIconSelected.gameObject.SetActive(false);
		huaiyunIconUnSelected.gameObject.SetActive(true);

		isBeiYun = true;

		GameObject obj1_galleryElement = SelbenexUtil.GetPrefab(itemPath1);
		GameObject obj2_galleryElement = SelbenexUtil.GetPrefab(itemPath2);

		// datas and mPrefabList are filled in step, so entry i (a dictionary holding only key i)
		// pairs with prefab i: index 0 gets the itemPath1 prefab and index 1 the itemPath2 prefab.
		List<object> datas = new List<object>();
		List<GameObject> mPrefabList = new List<GameObject>();
		for(int i = 0; i < 2; i++)
		{
			Dictionary<int, string> tempDict = new Dictionary<int, string>();
			tempDict.Add(i, string.Empty);
			datas.Add(tempDict);
			if(i == 0)
				mPrefabList.Add(obj1_galleryElement);
			else if(i == 1)
				mPrefabList.Add(obj2_galleryElement);
		}

		gallery.InitWith(datas, mPrefabList);

		// The listener is attached before ScrollTo, so any value change that scroll causes already
		// goes through galleryScrolling.
		gallery.scrollRect.onValueChanged.AddListener(galleryScrolling);

		gallery.ScrollTo(1, 20f);
	}

	public override void OnViewShown(object data, object result)
	{
	}

	//关闭
	private void closeHealthyPanel(){
		// Slides this panel out to the right along a linear curve.
		ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToRight, SelbenexTweenCurves.TweenMethod.Linear, true, true);
	}

	private void clickBeiYun()
	{
		if(!isBeiYun){
			isBeiYun = true;
			beiyunIconSelected.gameObject.SetActive(true);
			beiyunIconUnSelected.gameObject.SetActive(false);
			huaiyunIconSelected.gameObject.SetActive(false);
			huaiyunIconUnSelected.gameObject.SetActive(true);

			beiyunBtn.GetComponentInChildren<Text>().color = new Color32(255,255,255, 255);
			huaiyunBtn.GetComponentInChildren<Text>().color = new Color32(178,190,196,255);

			gallery.ScrollTo(0, 20f);
			// The tween endpoints 184 and -182 are the titleBG x values that galleryScrolling
			// gives at scroll positions 1 and 0, so tapping and dragging leave the highlight in
			// the same place.
			SelbenexTweener.BeginPosTween(titleBG.gameObject, new Vector3(184, 0, 0), new Vector3(-182, 0, 0), null, 0.1f, false, 0f, null);
		}
	}

	private void clickHuaiYun()
	{
		if(isBeiYun){
			isBeiYun = false;
			beiyunIconSelected.gameObject.SetActive(false);
			beiyunIconUnSelected.gameObject.SetActive(true);
			huaiyunIconSelected.gameObject.SetActive(true);
			huaiyunIconUnSelected.gameObject.SetActive(false);

			huaiyunBtn.GetComponentInChildren<Text>().color = new Color32(255,255,255, 255);
			beiyunBtn.GetComponentInChildren<Text>().color = new Color32(178,190,196,255);

			gallery.ScrollTo(1, 20f);
			SelbenexTweener.BeginPosTween(titleBG.gameObject, new Vector3(-182, 0, 0), new Vector3(184, 0, 0), null, 0.1f, false, 0f, null);
		}
	}

	void galleryScrolling(Vector2 newV2){
		if(newV2.x >= 0 && newV2.x <= 1){
			Vector3 temp = titleBG.transform.localPosition;
			// Maps the horizontal scroll position linearly onto titleBG x: 0 gives -182, 0.5 gives
			// 1 and 1 gives 184. Values outside 0..1, as during overscroll, leave titleBG where it
			// is.
			temp.x = (366) * newV2.x - 182;
			titleBG.transform.localPosition = temp;
		}

		// A position of 0.5 or more selects the second tab and anything below 0.5 selects the
		// first. This runs on every scroll event, even outside 0..1, so the tab state follows the
		// page nearer the viewport.
		if(newV2.x >= 0.5f){
			beiyunIconSelected.gameObject.SetActive(false);
			beiyunIconUnSelected.gameObject.SetActive(true);
			huaiyunIconSelected.gameObject.SetActive(true);
			huaiyunIconUnSelected.gameObject.SetActive(false);

			huaiyunBtn.GetComponentInChildren<Text>().color = new Color32(255,255,255, 255);
			beiyunBtn.GetComponentInChildren<Text>().color = new Color32(178,190,196,255);
			isBeiYun = false;
		}

		if(newV2.x < 0.5f){
			beiyunIconSelected.gameObject.SetActive(true);
			beiyunIconUnSelected.gameObject.SetActive(false);
			huaiyunIconSelected.gameObject.SetActive(false);
			huaiyunIconUnSelected.gameObject.SetActive(true);

			beiyunBtn.GetComponentInChildren<Text>().color = new Color32(255,255,255, 255);
			huaiyunBtn.GetComponentInChildren<Text>().color = new Color32(178,190,196,255);
			isBeiYun = true;
		}
	}

	public override void OnCoveredAnimation()
	{
		base.OnCoveredAnimation();
	}

	public override void OnResumeAnimation()
	{
		base.OnResumeAnimation();
	}

	private void ShowHelp()
	{
		JsonData jData = new JsonData();
		jData["title"] = "孕期报表";
		// The current user's uid and token are appended as query parameters, so the page is loaded
		// for that user.
		jData["url"] = "http://report.example//webservice/healthSta?userid=" + MireDex.userInfo.getUid() + "&token=" + MireDex.userInfo.getToken();
		ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail"), jData, Transition.PushInFromBottom, null);
	}
}
