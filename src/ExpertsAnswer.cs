/*
 * Drives a three-page horizontal gallery with a row of tab buttons. Start loads one prefab per
 * page into the gallery. Tab clicks scroll the gallery to the matching page, and Update reads the
 * scrolled Content position to choose the highlighted tab, so the highlight follows both clicks
 * and manual swipes. The status field holds the current page as "0", "1" or "2" and is written
 * only by the three status methods. The center button opens a bottom sheet when the login check
 * passes.
 */
using Selbenex;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExpertsAnswer : SelbenexView
{
	public Button btn_all;
	public Button btn_experts;
	public Button btn_mine;
	public Button btn_center;
	public Transform Content;
	public SelbenexGalleryHorizontal gallery;
	private string status;
	/// <summary>
	/// Last Content position seen by Update; comparing against it skips recoloring on frames where
	/// nothing moved.
	/// </summary>
	private Vector3 scrollerV3;
	private Color Select_color = new Color32 (134, 94, 255,255);
	private Color No_Select_color = new Color32 (166, 166, 166,255);

	private void Awake()
	{
		btn_all.onClick.AddListener (ClickAll);
		btn_experts.onClick.AddListener (ClickExperts);
		btn_mine.onClick.AddListener (ClickMine);
		btn_center.onClick.AddListener (ClickCenter);
	}
	void Start ()
	{
		// Highlights the first tab before the gallery is built, because Update only recolors once
		// Content has moved.
		AllStatus ();
		GameObject part1 = SelbenexUtil.GetPrefab ("UIPrefabs/New/ExpertsAnswer/ExpertsAnswerAll");
		GameObject part2 = SelbenexUtil.GetPrefab ("UIPrefabs/New/ExpertsAnswer/ExpertsAnswerExperts");
		GameObject part3 = SelbenexUtil.GetPrefab ("UIPrefabs/New/ExpertsAnswer/ExpertsAnswerMine");
		List< System.Object> data = new List< System.Object> ();
		List<GameObject> views = new List<GameObject> ();
		// Entry i of data and entry i of views describe the same gallery page, so both lists are
		// filled in the same order: 0, 1, 2.
		for (int i = 0; i < 3; i++) {
			Dictionary<int,string> dic = new Dictionary<int, string> ();
			dic.Add (i, string.Empty);
			data.Add (dic);
			if (i == 0) {
				views.Add (part1);
			} else if (i == 1) {
				views.Add (part2);
			} else if (i == 2) {
				views.Add (part3);
			}
		}
		gallery.InitAllViewWith (data, views);
	}
	private void ClickAll()
	{
		// Clicking the tab of the page already shown starts no scroll; the other two tabs use the
		// same check.
		if ("0".Equals (status))
			return;
		gallery.ScrollTo (0, 20);
    }
    private void ClickExperts()
	{
		if ("1".Equals (status))
			return;
		gallery.ScrollTo (1, 20);
	}
	private void ClickMine()
	{
		if ("2".Equals (status))
			return;
		gallery.ScrollTo (2, 20);
	}
	void Update ()
	{
		if (!scrollerV3.Equals (Content.localPosition)) {
			// Thresholds at -680 and -1360 split the scroll range into three pages. For example, x
			// = -700 fails this test and lands on Experts, and x = -1400 lands on Mine. Exactly
			// -680 stays on All because this branch is tested first.
			if (Content.localPosition.x >= -680) {
				AllStatus ();
			} else if (Content.localPosition.x >= -1360 && Content.localPosition.x <=-680) {
				ExpertsStatus ();
			} else if (Content.localPosition.x <=-1360) {
				MineStatus ();
			}
			scrollerV3 = Content.localPosition;
		}
	}
	/// <summary>
	/// 全部/
	/// </summary>
	private void AllStatus()
	{
		status = "0";
		setBgAndTextColot (btn_all, Select_color);
		setBgAndTextColot (btn_experts, No_Select_color);
		setBgAndTextColot (btn_mine, No_Select_color);
	}
	/// <summary>
	/// 专家/
	/// </summary>
	private void ExpertsStatus()
	{
		status = "1";
		setBgAndTextColot (btn_all, No_Select_color);
		setBgAndTextColot (btn_experts, Select_color);
		setBgAndTextColot (btn_mine, No_Select_color);
	}
	/// <summary>
	/// 我的
	/// </summary>
	private void MineStatus()
	{
		status = "2";
		setBgAndTextColot (btn_all, No_Select_color);
		setBgAndTextColot (btn_experts, No_Select_color);
		setBgAndTextColot (btn_mine, Select_color);
	}
	private void setBgAndTextColot(Button btn,Color color)
	{
		// Tints both the button's Image and its first child Text so the background and label
		// change together.
		btn.GetComponent<Image> ().color = color;
		btn.GetComponentInChildren<Text> ().color = color;
	}
	/// <summary>
	///  点击弹出底部弹窗
	/// </summary>
	private void ClickCenter()
	{
		// The chooser opens only when JudgeLogin(false) returns true.
		if (RalraRix.JudgeLogin (false)) {
			ViewManager.inst.ShowMaskWindow (SelbenexUtil.Instantiate ("UIPrefabs/New/ExpertsAnswer/ExpertsAnswerChoose"), null, Transition.PushInFromBottom, null, true);
		}
	}
}
