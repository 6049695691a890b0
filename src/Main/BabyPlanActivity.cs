/*
 * Runs a screen whose three tabs map to three pages of a horizontal gallery. The tab buttons
 * scroll the gallery. Update reads the gallery content position each frame to slide the title
 * highlight and restyle the tabs. status holds 0, 1 or 2 for the highlighted tab, so clicking the
 * tab that is already highlighted does nothing. Start wires the buttons, marks the first tab as
 * selected and fills the gallery with three fragment prefabs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine.UI;

public class BabyPlanActivity : SelbenexView {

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

    /// <summary>
    /// Holds 0, 1 or 2 for the highlighted tab and is set only by the three status methods.
    /// </summary>
    private string status;
    private Text beiyunText;
    private Text huaiyunText;
    private Text changhouText;
    private Transform titleTransform;

    /// <summary>
    /// Content position from the previous frame; Update skips its work while the position is
    /// unchanged.
    /// </summary>
    private Vector3 scrollerV3;

    //tab选中为白色
    Color baise = Color.white;
    //tab未选中为灰色
    Color huise = new Color32(178, 190, 196, 255);


    private void Start() {

        closeHealthyBtn.onClick.AddListener(closeHealthyPanel);
        beiyunBtn.onClick.AddListener(clickBeiYun);
        huaiyunBtn.onClick.AddListener(clickHuaiYun);
        changhouBtn.onClick.AddListener(clickChangHou);

        beiyunText = beiyunBtn.GetComponentInChildren<Text>();
        huaiyunText = huaiyunBtn.GetComponentInChildren<Text>();
        changhouText = changhouBtn.GetComponentInChildren<Text>();
        titleTransform = titleBG.transform;

        // Shows the first tab as selected at start; Update changes it once Content moves into
        // another band.
        BeiYunStatus();

        GameObject babyPlanFragment1 = SelbenexUtil.GetPrefab("UIPrefabs/Main/BabyVideo/BabyPlanFragment1");
        GameObject babyPlanFragment2 = SelbenexUtil.GetPrefab("UIPrefabs/Main/BabyVideo/BabyPlanFragment2");
        GameObject babyPlanFragment3 = SelbenexUtil.GetPrefab("UIPrefabs/Main/BabyVideo/BabyPlanFragment3");
        // Two parallel lists of length 3: page i gets fragment prefab i+1 and a dictionary holding
        // only key i mapped to an empty string.
        List<object> dataList = new List<object>();
        List<GameObject> viewList = new List<GameObject>();
        for (int index = 0; index < 3; index++) {
            Dictionary<int, string> dict = new Dictionary<int, string>();
            dict.Add(index, string.Empty);
            dataList.Add(dict);
            if (index == 0) {
                viewList.Add(babyPlanFragment1);

            } else if (index == 1) {
                viewList.Add(babyPlanFragment2);
            } else if (index == 2) {
                viewList.Add(babyPlanFragment3);
            }

        }
        SelbenexUtil.Log(dataList.Count + "=======" + viewList.Count);
        gallery.InitAllViewWith(dataList, viewList);


    }

    public override void OnViewShown(object data, object result) {
    }

    /// <summary>
    /// 关闭活动
    /// </summary>
    private void closeHealthyPanel() {
        // Hides this view with a linear push-out-to-the-right transition before the music call
        // below.
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToRight, SelbenexTweenCurves.TweenMethod.Linear, true, true);
        SelbenexNativeManager.inst.StopOrPlayMobileMuisc(2);//为了播放BGM

    }

    /// <summary>
    /// 点击备孕
    /// </summary>
    private void clickBeiYun() {
        // A click on the tab already highlighted is ignored. Otherwise the gallery scrolls to page
        // 0, and Update moves the highlight as the content arrives.
        if ("0".Equals(status)) {
            return;
        }
        gallery.ScrollTo(0, 20f);


    }

    /// <summary>
    /// 点击怀孕
    /// </summary>
    private void clickHuaiYun() {
        // Same pattern as the first tab, for page 1.
        if ("1".Equals(status)) {
            return;
        }
        gallery.ScrollTo(1, 20f);
    }
    /// <summary>
    /// 点击产后
    /// </summary>
    private void clickChangHou() {
        // Same pattern as the first tab, for page 2.
        if ("2".Equals(status)) {
            return;
        }
        gallery.ScrollTo(2, 20f);
    }





    private void Update() {
        // Recomputes only when Content moved since the last frame. bili turns the x offset into a
        // page fraction: x = -375 gives 0 and the title at -245, x = -1125 gives 1 and the title
        // at 0, and x = -1875 gives 2 and the title at 245.
        if (!scrollerV3.Equals(Content.localPosition)) {
            float bili = (Math.Abs(Content.localPosition.x) - 375f) / 750f;
            titleTransform.localPosition = new Vector3(-245f + 245f * bili, titleTransform.localPosition.y, 0);
            // The tab state changes only inside these bands: x at or above -400 selects the first
            // tab, -1150 to -1100 the second, and at or below -1850 the third. Between bands the
            // last state stays.
            if (Content.localPosition.x >= -400f) {
                BeiYunStatus();
            } else if (Content.localPosition.x >= -1150f && 
                Content.localPosition.x <= -1100f) {
                HuaiYunStatus();
            } else if (Content.localPosition.x <= -1850f) {
                ChangHouStatus();
            }
        }
        // Stored every frame, so the comparison above always sees the previous frame's position.
        scrollerV3 = Content.localPosition;

    }
    /// <summary>
    /// 备孕状态
    /// </summary>
    private void BeiYunStatus() {

        // Each status method sets status and shows exactly one selected icon with its unselected
        // twin hidden; that tab's label turns white and the other two turn grey.
        this.status = "0";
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


    /// <summary>
    /// 怀孕状态
    /// </summary>
    private void HuaiYunStatus() {
        // The second tab is selected and the other two are shown unselected.
        this.status = "1";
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

    /// <summary>
    /// 产后
    /// </summary>
    private void ChangHouStatus() {
        // The third tab is selected; status 2 makes clickChangHou ignore further clicks.
        this.status = "2";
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

    /// <summary>
    /// Only defers to the base animation, as OnResumeAnimation does below.
    /// </summary>
    public override void OnCoveredAnimation() {
        base.OnCoveredAnimation();
    }


    public override void OnResumeAnimation() {
        base.OnResumeAnimation();
    }



}
