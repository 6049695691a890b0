/*
 * Shows one stage-specific health page in a horizontal gallery and highlights one of three stage
 * tabs according to how far the content has scrolled. ShowView reads the user status and picks a
 * prefab for "2", "3" or "4", then gives the gallery a single item with that prefab; any other
 * status shows nothing. Update watches Content.localPosition every frame and recolours the tabs
 * only when the position has changed.
 */
using UnityEngine;
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine.UI;

public class HealthyActivity : SelbenexView
{
    public Button btn_beiyun;
    public Button btn_huaiyun;
    public Button btn_chushenghou;
	public Transform Content;
	public SelbenexGalleryHorizontal gallery;
	private Color Select_color = new Color32(134, 94, 255, 255);
	private Color No_Select_color = new Color32(166, 166, 166, 255);
	private string status;
	Vector3 scrollerV3;

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
		// The first tab is highlighted before the gallery is filled.
		BeiYunStatus ();
		ShowView ();
    }

	void ShowView(){
		if (!string.IsNullOrEmpty(RalraRix.GetUserStatus()))
		{
			List<object> items = new List<object> ();
			// The gallery gets one placeholder item, a dictionary with one empty entry, paired
			// with the one chosen prefab.
			Dictionary<int, string> view_counts = new Dictionary<int, string>();
			view_counts.Add(0, string.Empty);
			items.Add(view_counts);
			List<GameObject> resArr = new List<GameObject>();
			string status = RalraRix.GetUserStatus ();
			GameObject res = null;
			if ("2".Equals(status)) {
				//备孕状态
				res = SelbenexUtil.GetPrefab("UIPrefabs/New/Precention/Healthy/HealthyItemBeiyun"); 
			} else if ("3".Equals(status)) {
				//怀孕状态
				res = SelbenexUtil.GetPrefab("UIPrefabs/New/Precention/Healthy/HealthyItemHuaiYun"); 
			} else if ("4".Equals(status)) {
				//出生后状态
				res = SelbenexUtil.GetPrefab("UIPrefabs/New/Precention/Healthy/HealthyItemChuShengHou"); 
			} else {
				return;
			}
			resArr.Add(res);
			gallery.InitAllViewWith(items, resArr);
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (!scrollerV3.Equals(Content.localPosition)) {
			// An x of -680 or more selects the first tab, -1360 up to -680 the second, and below
			// -1360 the third; for example, x = -900 highlights the second tab, and exactly -680
			// falls into the first branch.
			if (Content.localPosition.x >= -680) {
				//备孕
				BeiYunStatus ();
			} else if (Content.localPosition.x >= -1360 && Content.localPosition.x <= -680) {
				//怀孕
				HuaiYunStatus ();
			} else if (Content.localPosition.x < -1360) {
				//出生后
				ChangHouStatus ();
			}
			scrollerV3 = Content.localPosition;
		}
	
	}

	private void BeiYunStatus(){
		// This field holds "0", "1" or "2" and is separate from the local status in ShowView,
		// which holds the user status codes.
		status = "0";
		setBgAndTextColot (btn_beiyun, Select_color);
		setBgAndTextColot (btn_huaiyun, No_Select_color);
		setBgAndTextColot (btn_chushenghou, No_Select_color);

	}

	private void HuaiYunStatus(){
		status = "1";
		setBgAndTextColot (btn_beiyun, No_Select_color);
		setBgAndTextColot (btn_huaiyun, Select_color);
		setBgAndTextColot (btn_chushenghou, No_Select_color);
	}

	private void ChangHouStatus(){
		status = "2";
		setBgAndTextColot (btn_beiyun, No_Select_color);
		setBgAndTextColot (btn_huaiyun, No_Select_color);
		setBgAndTextColot (btn_chushenghou, Select_color);
	}

	/// <summary>
	/// Sets the colour of both the button's own Image and the first Text found among its children.
	/// </summary>
	private void setBgAndTextColot(Button btn,Color color){
		btn.GetComponent<Image> ().color = color;
		btn.GetComponentInChildren<Text> ().color = color;
	}
}
