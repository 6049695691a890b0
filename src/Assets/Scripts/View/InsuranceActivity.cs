/*
 * Insurance hub screen. On Start it requests the member's insurance and adjusts the layout by user
 * status. A successful reply stores the "insurance" node, and its presence decides three things:
 * the receive button's label, whether receiving opens the agreement flow or the policy view, and
 * whether the claim button proceeds. The inspect buttons open an external web page in the system
 * browser. Hiding the view resets the title button and broadcasts an event.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class InsuranceActivity : SelbenexView, ISelbenexHttpReciever {
    public Button btn_close;
    public Button btn_inspect;
    public Button btn_inspect1;
    public Button btn_receive;
    public Button btn_receive1;
    public Button btn_prevention;
    public Button btn_prevention1;

    public Text tv_insurance;
    // 未激活保险
    public GameObject lingquGame;
    // 已激活保险
    public GameObject lipeiGame;
    public GameObject go_insurance;
    public GameObject go_lipei;  // 理赔申请的
    public GameObject go_yanzhen; // 赔付验证 

    public RectTransform tr_content;
    private SelbenexHttpRequest mRequest;

    private JsonData InsuranceData;
    /// <summary>
    /// Fixed page opened by both inspect buttons through Application.OpenURL.
    /// </summary>
    private string HuaanUrl="https://m.sinosafe.com.cn/haclaim_app/";

    void Awake() {

    }

    /// <summary>
    /// The buttons come in pairs that share handlers, so both copies behave the same.
    /// </summary>
    private void Start() {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        btn_close.onClick.AddListener(mClickCloseEvent);
        btn_inspect.onClick.AddListener(mClickinspectEvent);
        btn_receive.onClick.AddListener(mClickReceiveEvent);
        btn_prevention.onClick.AddListener(mClickpreventionEvent);
        btn_inspect1.onClick.AddListener(mClickinspectEvent);
        btn_receive1.onClick.AddListener(mClickReceiveEvent);
        btn_prevention1.onClick.AddListener(mClickpreventionEvent);

        // RequestInsurance returns early when not logged in, and InsuranceData then stays null.
        RequestInsurance();
        ShowView();
    }

    private void ShowView() {
        string userStatus=RalraRix.GetUserStatus();
        if(!string.IsNullOrEmpty(userStatus)) {
            // Only status "4" changes anything: it hides the insurance block and sets the content
            // height to 1364.
            if("2".Equals(userStatus)) {

            }
            else if("3".Equals(userStatus)) {
               
            }
            else if("4".Equals(userStatus)) {
                go_insurance.gameObject.SetActive(false);
                tr_content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 1364);
            }
        }
    }

    public override void OnViewShown(object data, object result) {
    }

    private void RequestInsurance() {
        if(!RalraRix.JudgeLogin(false)) {
            return;
        }
        JsonData request = new JsonData();
        request["userid"] = MireDex.userInfo.getUid();
        request["token"] = MireDex.userInfo.getToken();

        mRequest.RequestUrlByPost("/webservice/getMemberInsurance", request, "1");
    }

    private void mClickReceiveEvent() {
        if (RalraRix.JudgeLogin(false)) {
            // Passes when either the needHide flag is set or the account's activate value is "1";
            // otherwise the activation message is shown in a mask window.
            if (MireDex.needHide || MireDex.userInfo.GetActivate()=="1") {
                // InsuranceData is set only when the response arrives, so a tap before that
                // follows the no-insurance path to the agreement screen.
                if (InsuranceData == null) {
                    ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/Insurance/ReceiveInsurance/AgreementActivity"), null, Transition.PushInFromBottom);
                } else {
                    ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/Insurance/ReceiveInsurance/MysuranceActivity"), InsuranceData, Transition.PushInFromBottom);
                }
            } else {
                string msg="尊敬的用户，您的账号尚未激活，无法获取赠送的保险，请先通过以下方式进行账号激活。";
                ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/PayForApp"), msg, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
            }
        }
    }

    private void mClickpreventionEvent() {
        // The claim flow needs a policy record; ClaimViewActivity receives the same insurance
        // node.
        if (InsuranceData == null) {
            ViewManager.inst.ShowToast("请先填写保单信息");
        } else {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/Insurance/LiPei/ClaimViewActivity"), InsuranceData, Transition.PushInFromBottom);
        }
    }

    private void mClickinspectEvent() {
        Application.OpenURL(HuaanUrl);
    }

    private void mClickCloseEvent() {
        ViewManager.inst.HideWindow(this.gameObject);
    }

    /// <summary>
    /// On hide, the title's back button is updated and the broadcast tells listeners this screen
    /// closed.
    /// </summary>
    public override void OnViewHidden() {
        RalraRix.ChangeTitle(BackButStatus.ShowIsDot);
        Messenger.Broadcast("BC_CLOSE_MAINUI_OPEN_UI");
    }

    void HandlData(JsonData data) {
        SelbenexUtil.Log("请求保险数据阿里了 来了===============");
        
      
    }

    public void OnRequestError(string url, string status, string msg) {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data) {
        if (url.Equals("/webservice/getMemberInsurance")) {
            // The label depends on this node: without it the button reads as receiving insurance,
            // and with it the button reads as viewing the policy.
            InsuranceData = data["insurance"];
            if(InsuranceData == null) {
                tv_insurance.text = "领取保险";
                if (MireDex.userInfo.GetActivate() == "1" && MireDex.userInfo.getReg_type() != "2" && !MireDex.needHide) {
                    
                }
            } else {
                tv_insurance.text = "查看保单";
            }
        }
    }

    public void OnRequestStart(string url) {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url) {
        ViewManager.inst.HideLoading();
    }
}
