/*
 * A popup that asks for payment, with its message passed in as the show data. Every button first
 * goes through CloseMe, which clears RalraRix.isShowPayForApp and hides this mask window. The
 * activation window or the purchase-notes knowledge window then opens.
 */
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class PayForApp : SelbenexView
{
    public Button CloseBtn;
    public Button EnsureBtn;
    public Button btn_activition;
    public Text ReMindText;

    void Start()
    {
        CloseBtn.onClick.AddListener(CloseMe);
        EnsureBtn.onClick.AddListener(EnterPayView);
        btn_activition.onClick.AddListener(mClickAdtivitionEvent);
    }
    public override void OnViewShown(object data, object result)
    {
        if (data != null)
        {
            // The show data must be a string, or the cast throws; null keeps the prefab's text.
            string content = (string)data;
            ReMindText.text = content;
        }
    }

    private void mClickAdtivitionEvent()
    {
        CloseMe();
        RalraRix.ChangeTitle(BackButStatus.Hide);
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/MineCenter/NewActivationActivity"), null, Transition.PushInFromBottom, null, true);
    }

    private void CloseMe()
    {
        RalraRix.isShowPayForApp = false;
        ViewManager.inst.HideMaskWindow(gameObject, null, Transition.PushOutToTop, SelbenexTweenCurves.TweenMethod.easeInBack, false, false);
    }

    private void EnterPayView()
    {
        CloseMe();

        // The title, url and typeCode become the show data of the knowledge-detail window.
        LitJson.JsonData data = new LitJson.JsonData();
        data["title"] = "购买须知";
        data["url"] = "http://app.example//webservice/viewHelp?code=K103";
        data["typeCode"] = "K103";

        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/Common/NewKnowledgeDetail"), data, Transition.PushInFromBottom, null, true);
        
    }
}
