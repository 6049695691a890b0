/*
 * Shows two video pages in a horizontal gallery with one tab button per page. Start fills the
 * gallery with two fragment prefabs and listens to its scroll position. Scrolling decides which
 * tab is highlighted, using the midpoint of the range. A tab click scrolls only when the other
 * page is current. The close button hides the window, and the home button returns to the main UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

/// <summary>
/// Add the script to the GameObject of the prefab that needs to display.
/// </summary>
public class NewVideoActivity : SelbenexView {

    public Button closeBtn;
    public Button btn_home;

    public Button beiyunBtn;
    public Button huaiyunBtn;
    public Image beiyunImg;
    public Image huaiyunImg;
    public Text beiyunText;
    public Text huaiyunText;
    public SelbenexGalleryHorizontal gallery;

    /// <summary>
    /// Grey marks the tab that is not selected, and purple marks the selected one.
    /// </summary>
    private Color color_normal = new Color32(181, 181, 181, 255);
    private Color color_click = new Color32(160,132,252,255);
    /// <summary>
    /// Kept in step by galleryScrolling, so the tab clicks know which page is current. It starts as
    /// true, matching page 0.
    /// </summary>
    private bool isBeiYun = true;

    public NewVideoActivity () {
	}
	
	void Start () {
		closeBtn.onClick.AddListener (mClickCloseEvent);
        btn_home.onClick.AddListener(mClickHomeEvent);
        beiyunBtn.onClick.AddListener(clickBeiYun);
        huaiyunBtn.onClick.AddListener(clickHuaiYun);

        var item1 = SelbenexUtil.GetPrefab("UIPrefabs/New/Entertainment/Video/NewVideoFragment1");
        var item2 = SelbenexUtil.GetPrefab("UIPrefabs/New/Entertainment/Video/NewVideoFragment2");


        // Each page gets a data entry, a dictionary that maps its index to an empty string, and
        // the prefab at the same position in list2. Index 0 pairs with NewVideoFragment1 and index
        // 1 with NewVideoFragment2.
        List<object> list = new List<object>();
        List<GameObject> list2 = new List<GameObject>();
        for (int i = 0; i < 2; i++) {
            Dictionary<int, string> @event = new Dictionary<int, string>();
            @event.Add(i, string.Empty);
            list.Add(@event);

            if (i == 0) {
                list2.Add(item1);
            } else if (i == 1) {
                list2.Add(item2);
            }
        }

        gallery.InitWith(list, list2);
        gallery.scrollRect.onValueChanged.AddListener(galleryScrolling);
    }

    private void mClickHomeEvent() {
        RalraRix.BackToMainUi();
    }

    private void mClickCloseEvent() {
        ViewManager.inst.HideWindow(this.gameObject);
    }

    /// <summary>
    /// Clicking the tab that is already selected does nothing.
    /// </summary>
    private void clickBeiYun() {
        if (!isBeiYun)
            gallery.ScrollTo(0, 20);
    }

    private void clickHuaiYun() {
        if (isBeiYun)
            gallery.ScrollTo(1, 20);
    }

    private void beiyunStatus() {
        isBeiYun = true;
        beiyunText.color = color_click;
        huaiyunText.color = color_normal;
        beiyunImg.color = color_click;
        huaiyunImg.color = color_normal;
    }

    private void huaiyunStatus() {
        isBeiYun = false;
        beiyunText.color = color_normal;
        huaiyunText.color = color_click;
        beiyunImg.color = color_normal;
        huaiyunImg.color = color_click;
    }

    /// <summary>
    /// The two conditions cover every value and exclude each other, so each scroll event applies
    /// exactly one state. With two pages, a normalised x of 0.6 highlights the second tab, and 0.4
    /// highlights the first.
    /// </summary>
    private void galleryScrolling(Vector2 v) {
        if (v.x >= 0.5f)
            huaiyunStatus();
        if (v.x < 0.5f)
            beiyunStatus();
    }
}
