/*
 * Keeps two tab buttons in sync with a two-page horizontal gallery. Start builds one page per item
 * prefab, each with a placeholder dictionary keyed by its index, and listens for scrolling. Tab
 * clicks scroll to page 0 or 1, while scrolling past the midpoint recolors the tabs. Both paths
 * set isBeiYun, and the click handlers check it to ignore a click on the tab already selected.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using System.Collections.Generic;
using LitJson;

public class NewHospitalTools : SelbenexView
{
	public Button closeBtn;										//关闭界面按钮
	public Button beiyunBtn;
	public Button huaiyunBtn;
	public Image beiyunImg;
	public Image huaiyunImg;

	public Text beiyunText;
	public Text huaiyunText;

	public SelbenexGalleryHorizontal gallery;

	Color color_normal = new Color32(181,181,181,255);
	Color color_click = new Color32(160,132,252,255);
	/// <summary>
	/// Starts true, so the first tab counts as selected until a click or a scroll changes it.
	/// </summary>
	private bool isBeiYun = true;

	void Start(){
		closeBtn.onClick.AddListener (mClickCloseEvent);
		beiyunBtn.onClick.AddListener (clickBeiYun);
		huaiyunBtn.onClick.AddListener (clickHuaiYun);

		GameObject prefab1 = SelbenexUtil.GetPrefab ("UIPrefabs/New/SmallTool/HospitalToolsItem1");
		GameObject prefab2 = SelbenexUtil.GetPrefab ("UIPrefabs/New/SmallTool/HospitalToolsItem2");
		List<object> list = new List<object> ();
		List<GameObject> templates = new List<GameObject>();
		// i sets both the dictionary key and the template, so page 0 uses prefab1 and page 1 uses
		// prefab2.
		for (var i = 0; i < 2; ++i) {
			Dictionary<int, string> dic = new Dictionary<int, string>();
			dic.Add(i, string.Empty);
			list.Add(dic);
			if(i == 0){
				templates.Add(prefab1);
			}else if(i == 1){
				templates.Add(prefab2);
			}

		}
		gallery.InitWith (list,templates);
		gallery.scrollRect.onValueChanged.AddListener(galleryScrolling);
	}

	void mClickCloseEvent(){
		ViewManager.inst.HideWindow (gameObject, null, Transition.PushOutToBottom);
	}

	void clickBeiYun(){
		if (!isBeiYun) {
			beiyunStatus ();
			// The status is set before the scroll, and scroll events keep calling beiyunStatus
			// while x stays below 0.5.
			gallery.ScrollTo (0, 20f);
		}
	}

	void clickHuaiYun(){
		if (isBeiYun) {
			huaiyunStatus ();
			gallery.ScrollTo (1, 20f);
		}
	}

	void beiyunStatus(){
		isBeiYun = true;
		beiyunText.color = color_click;
		huaiyunText.color = color_normal;

		beiyunImg.color = color_click;
		huaiyunImg.color = color_normal;
	}

	void huaiyunStatus(){
		isBeiYun = false;
		beiyunText.color = color_normal;
		huaiyunText.color = color_click;

		beiyunImg.color = color_normal;
		huaiyunImg.color = color_click;
	}

	void galleryScrolling(Vector2 v){
		// A normalized x of 0.5 or more marks the second page. The two checks are exclusive, so
		// exactly one status applies per event.
		if (v.x >= 0.5f) {
			huaiyunStatus ();
		}
		if (v.x < 0.5f) {
			beiyunStatus ();
		}
	}
}
