/*
 * A prevention hub window whose buttons open other windows, native web views or a customer-service
 * chat. Start registers the click handlers, then ShowView hides sections and resizes the scroll
 * content according to the user status string. Most entries have two buttons wired to the same
 * handler. Showing the window hides the title back button; hiding it sets the back button to
 * ShowIsDot and broadcasts BC_CLOSE_MAINUI_OPEN_UI. Several handlers open nothing unless
 * RalraRix.JudgeLogin returns true.
 */
using System;
using Selbenex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PreventionActivity : SelbenexView
{
    public Button btn_close;
    /// <summary>
    /// Each button with a 1 suffix is a second trigger for the same action as its unsuffixed twin.
    /// </summary>
    public Button btn_number_baby;
    public Button btn_number_baby1;
    public Button btn_baby_prevention;
    public Button btn_baby_prevention1;
    public Button btn_mom_change;
    public Button btn_mom_change1;
    public Button btn_healthy;
    public Button btn_healthy1;
    public Button btn_consulation;
    public Button btn_consulation1;
    public Button btn_experts_answer;
    public Button btn_experts_answer1;

    public GameObject go_number_baby;
    public GameObject go_baby_prevention;
    public GameObject go_mom_change;
    public GameObject go_healthy;
    public GameObject go_consulation;
    public GameObject go_experts_answer;

    /// <summary>
    /// The scroll content whose height ShowView sets so that it matches the sections left visible.
    /// </summary>
    public RectTransform tr_content;

    void Start()
    {
        initClickEvent();
        ShowView();
    }

    private void ShowView()
    {
        // When the status is null, empty or not one of 2, 3 or 4, no section is hidden and the
        // content keeps its prefab height.
        if (!string.IsNullOrEmpty(RalraRix.GetUserStatus()))
        {
            string sate = RalraRix.GetUserStatus();
            if ("2".Equals(sate))
            {
                // For status "2" only go_healthy stays visible, and the content shrinks to 583.
                go_number_baby.SetActive(false);
                go_baby_prevention.SetActive(false);
                go_mom_change.SetActive(false);
                go_consulation.SetActive(false);
                go_experts_answer.SetActive(false);
                tr_content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 583);
            }
            else if ("3".Equals(sate))
            {
                // Status "3" keeps all six sections, with a height of 2883.
                tr_content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 2883);
            }
            else if ("4".Equals(sate))
            {
                // Status "4" hides the first three sections and keeps health, consultation and
                // expert answers, with a height of 1503.
                go_number_baby.SetActive(false);
                go_baby_prevention.SetActive(false);
                go_mom_change.SetActive(false);
                tr_content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 1503);
            }
            else
            {
            }
        }
    }

    public override void OnViewHidden()
    {
        RalraRix.ChangeTitle(BackButStatus.ShowIsDot);
        Messenger.Broadcast("BC_CLOSE_MAINUI_OPEN_UI");
    }

    private void initClickEvent()
    {
        btn_close.onClick.AddListener(mClickCloseEvent);
        btn_number_baby.onClick.AddListener(mClickNumberBabyEvent);
        btn_baby_prevention.onClick.AddListener(mClickBabyPreventionEvent);
        btn_mom_change.onClick.AddListener(mClickMomChangeEvent);
        btn_healthy.onClick.AddListener(mClickHealthyEvent);
        btn_consulation.onClick.AddListener(mClickConsulationEvent);

        btn_number_baby1.onClick.AddListener(mClickNumberBabyEvent);
        btn_baby_prevention1.onClick.AddListener(mClickBabyPreventionEvent);
        btn_mom_change1.onClick.AddListener(mClickMomChangeEvent);
        btn_healthy1.onClick.AddListener(mClickHealthyEvent);
        btn_consulation1.onClick.AddListener(mClickConsulationEvent);
        // Both expert-answer buttons are registered here as well, so all paired buttons share a
        // single handler.
        btn_experts_answer.onClick.AddListener(mClickExpertsAnswer);
        btn_experts_answer1.onClick.AddListener(mClickExpertsAnswer);
    }

    void mClickMomChangeEvent()
    {
        if (RalraRix.JudgeLogin(false))
        {
            // The JsonData only holds the title and address, which are read straight back with
            // optString.
            LitJson.JsonData mData = new LitJson.JsonData();
            mData["title"] = "孕妈变化";
            // The address carries the user's current due week. Mode "0" is passed through to the
            // native web view unchanged.
            mData["url"] = "http://content.example//webservice/knowledgeHorizontalByWeekVersionTwo?typeCode=K102&week=" + MireDex.userInfo.getDue_Week();
            SelbenexNativeManager.inst.StartWebViewFromMobile(mData.optString("url"), mData.optString("title"), "0");
        }
    }

    public override void OnViewShown(object data, object result)
    {
        RalraRix.ChangeTitle(BackButStatus.Hide);
    }

    void mClickHealthyEvent()
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/Precention/Healthy/HealthyActivity"));
    }

    void mClickConsulationEvent()
    {
        // A login check is required; the chat opens with the consultation title and the name from
        // getUserNameByCustomerService.
        if (RalraRix.JudgeLogin(true))
        {
            SelbenexNativeManager.inst.StartCustomerServiceChat("YOUR_CUSTOMER_SERVICE_ID", "孕产妇保健咨询", RalraRix.getUserNameByCustomerService()); 
        }
    }

    void mClickBabyPreventionEvent()
    {
        if (RalraRix.JudgeLogin(true))
        {
            // The title bar is switched before the disease-prevention window is instantiated and
            // shown.
            RalraRix.ChangeTitle(BackButStatus.ShowIsXXXClickHide);
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/Precention/NewDiseasePrevent"));
        }
    }

    void mClickNumberBabyEvent()
    {
        if (!RalraRix.JudgeLogin(false))
        {
            return;
        }
        // The baby-count entry opens the MainUI prefab, but only after JudgeLogin(false) passes.
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/MainUI"));
    }

    void mClickCloseEvent()
    {
        ViewManager.inst.HideWindow(gameObject, null,Transition.PushOutToBottom,null,true,true);
    }

    void mClickExpertsAnswer()
    {
        if (RalraRix.JudgeLogin(false))
        {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/ExpertsAnswer/ExpertsAnswer"));
        }
    }
}
