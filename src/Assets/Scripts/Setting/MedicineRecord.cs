/*
 * Runs a three-tab view whose buttons and a horizontal gallery stay in step. Start wires the
 * buttons, caches each button's label and resting position, selects the first tab, then fills the
 * gallery with three pages. A button click scrolls the gallery to its page and tweens the title
 * background toward that button. Update follows the gallery content's x position on each frame it
 * moves, sliding the title background and switching the selected tab when the content enters a
 * page's range. The status string, set only by the three status methods, lets a click on the tab
 * already selected be ignored.
 */
using System.Collections.Generic;
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class MedicineRecord : SelbenexView {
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

    /// <summary>
    /// Selected tab as "0", "1" or "2"; set only by the status methods and checked by the click
    /// handlers.
    /// </summary>
    private string status;
    private Color baise = Color.white;
    /// <summary>
    /// Color given to the labels of the unselected tabs; the selected tab's label gets the white
    /// color above.
    /// </summary>
    private Color huise = new Color32(178, 190, 196, 255);

    private Text beiyunText;
    private Text huaiyunText;
    private Text changhouText;

    private Transform titleTransform;

    /// <summary>
    /// Resting local positions of the three buttons, captured in Start; the click handlers tween
    /// the title background to these.
    /// </summary>
    private Vector3 beiyunV3;
    private Vector3 huaiyunV3;
    private Vector3 changhouV3;

    public Transform Content;

    /// <summary>
    /// Content position seen on the previous frame, starting as the zero vector; Update compares
    /// against it so the title and tabs are recalculated only while the content moves.
    /// </summary>
    private Vector3 scrollerV3;

    
    void Start() {
        closeHealthyBtn.onClick.AddListener(closeHealthyPanel);
        beiyunBtn.onClick.AddListener(clickBeiYun);
        huaiyunBtn.onClick.AddListener(clickHuaiYun);
        changhouBtn.onClick.AddListener(clickChangHou);

        // The labels must be cached before BeiYunStatus runs below, since it sets their colors.
        beiyunText = beiyunBtn.GetComponentInChildren<Text>();
        huaiyunText = huaiyunBtn.GetComponentInChildren<Text>();
        changhouText = changhouBtn.GetComponentInChildren<Text>();

        beiyunV3 = beiyunBtn.gameObject.transform.localPosition;
        huaiyunV3 = huaiyunBtn.gameObject.transform.localPosition;
        changhouV3 = changhouBtn.gameObject.transform.localPosition;

        titleTransform = titleBG.transform;
        BeiYunStatus();

        // All three pages load the same prefab path.
        var beiyunPrefab = SelbenexUtil.GetPrefab("UIPrefabs/PersonCenter/YiLiaoDangAn");
        var huaiyunPrefab = SelbenexUtil.GetPrefab("UIPrefabs/PersonCenter/YiLiaoDangAn");
        var changhouPrefab = SelbenexUtil.GetPrefab("UIPrefabs/PersonCenter/YiLiaoDangAn");

        List<object> listAll = new List<object>();


        List<GameObject> list = new List<GameObject>();

        // Builds one data entry and one prefab per page, in page order 0, 1, 2; each entry is a
        // dictionary holding only its page index mapped to an empty string.
        for (int i = 0; i < 3; i++) {
            Dictionary<int, string> data = new Dictionary<int, string>();

            data.Add(i, string.Empty);
            listAll.Add(data);	    

            if (i == 0) {
                list.Add(beiyunPrefab);
            }
            else if (i == 1) {
                list.Add(huaiyunPrefab);
            }
            else if (i == 2) {
                list.Add(changhouPrefab);
            }
        }

        gallery.InitAllViewWith(listAll, list);
    }
    

    public override void OnViewShown(object data, object result) {
    }

    private void closeHealthyPanel() {
        ViewManager.inst.HideWindow(gameObject,null,Transition.PushOutToRight);
    }

    private void clickBeiYun() {
        // Skips the scroll and tween when this tab is already selected; status itself changes
        // later, when Update sees the content reach the page's range.
        if ("0".Equals(status)) {
            return;
        }

        // Scrolls to page 0 and tweens the title background from where it is now to this button's
        // stored position.
        gallery.ScrollTo(0, 20f);
        SelbenexTweener.BeginPosTween(titleBG.gameObject, titleTransform.localPosition, beiyunV3);
    }

    private void clickHuaiYun() {
        if ("1".Equals(status)) {
            return;
        }

        gallery.ScrollTo(1, 20f);
        SelbenexTweener.BeginPosTween(titleBG.gameObject, titleTransform.localPosition, huaiyunV3);
    }

    private void clickChangHou() {
        if ("2".Equals(status)) {
            return;
        }

        gallery.ScrollTo(2, 20f);
        SelbenexTweener.BeginPosTween(titleBG.gameObject, titleTransform.localPosition, changhouV3);
    }

    void Update() {
        if (!scrollerV3.Equals(Content.localPosition)) {
            // Maps the content's x offset to a factor: x = -375 gives 0, x = -1125 gives (1125 -
            // 375) / 750 = 1, x = -1875 gives 2. The title x is then -245 + 245 * a, so -245, 0
            // and 245 for those three offsets.
            float a = (System.Math.Abs(Content.localPosition.x) - 375) / (750);
            titleTransform.localPosition = new Vector3(-245 + 245 * a, titleTransform.localPosition.y, 0);
            // Selection changes only inside these bands: x at or above -400 selects the first tab,
            // -1150 to -1100 the second, at or below -1850 the third; between bands the current
            // selection is kept.
            if (Content.localPosition.x >= (-400)) {
                BeiYunStatus();
            }
            else if ((Content.localPosition.x >= (-1150) && Content.localPosition.x <= (-1100))) {
                HuaiYunStatus();
            }
            else if (Content.localPosition.x <= (-1850)) {
                ChangHouStatus();
            }
        }

        // Recorded on every frame, moved or not, so the next comparison is against the latest
        // position.
        scrollerV3 = Content.localPosition;
    }

    /// <summary>
    /// Each status method sets status, shows the selected icon of one tab and the unselected icons
    /// of the other two, and colors the labels to match.
    /// </summary>
    private void BeiYunStatus() {
        status = "0";
        beiyunIconSelected.gameObject.SetActive(true);
        beiyunIconUnSelected.gameObject.SetActive(false);
        huaiyunIconSelected.gameObject.SetActive(false);
        huaiyunIconUnSelected.gameObject.SetActive(true);
        changhouIconSelected.gameObject.SetActive(false);
        changhouIconUnSelected.gameObject.SetActive(true);

        beiyunText.color = baise;
        huaiyunText.color = huise;
        changhouText.color = huise;
    }
    private void HuaiYunStatus() {
        status = "1";
        beiyunIconSelected.gameObject.SetActive(false);
        beiyunIconUnSelected.gameObject.SetActive(true);
        huaiyunIconSelected.gameObject.SetActive(true);
        huaiyunIconUnSelected.gameObject.SetActive(false);
        changhouIconSelected.gameObject.SetActive(false);
        changhouIconUnSelected.gameObject.SetActive(true);

        beiyunText.color = huise;
        huaiyunText.color = baise;
        changhouText.color = huise;
    }
    private void ChangHouStatus() {
        status = "2";
        beiyunIconSelected.gameObject.SetActive(false);
        beiyunIconUnSelected.gameObject.SetActive(true);
        huaiyunIconSelected.gameObject.SetActive(false);
        huaiyunIconUnSelected.gameObject.SetActive(true);
        changhouIconSelected.gameObject.SetActive(true);
        changhouIconUnSelected.gameObject.SetActive(false);

        huaiyunText.color = huise;
        beiyunText.color = huise;
        changhouText.color = baise;
    }
    
}
