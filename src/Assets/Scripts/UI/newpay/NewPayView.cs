/*
 * Runs a fixed-amount payment: the user picks WeChat, Alipay or the construction-bank option,
 * ClickPay asks the server for prepay info, and the reply decides the route. For the first two
 * channels the prepay JSON goes to a native payment call, whose result returns to CallPayFinish
 * through a callback id. For the bank option a web window opens instead, and OnViewShown later
 * calls CallPayFinish with success status. A status of "0" sends pay_no for a server check, whose
 * result either marks the user paid and activated or shows the failure panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class NewPayView : SelbenexView,ISelbenexHttpReciever {
    public Button EnsurenBtn;
    public Button btn_back,btn_home;
    public Toggle WeiChatTog, AliPayTog,ConstrustionBankPay;
    public Image pay_bg;
    public Image pay_result_bg;
    public Image pay_result_icon;
    public Text tv_title;
    public Sprite pay_error;
    
    /// <summary>
    /// Starts at "1", the WeChat value, so payment works before any toggle changes; toggles
    /// overwrite it only when turned on.
    /// </summary>
    private string PayType="1";
    private SelbenexHttpRequest request;
    private const string PAY_TYPE_WEIXINPAI = "1";
    private const string PAY_TYPE_ALIPAY = "2";
    private const string PAY_TYPE_CONSTRUCTIONBANK = "3";
    /// <summary>
    /// Id returned by the native payment call; the callback is registered under it and removed in
    /// OnDestroy.
    /// </summary>
    private string CallPayFromMobileId;
    /// <summary>
    /// Order number taken from the prepay reply and sent back in the checkPayResult request.
    /// </summary>
    private string pay_no;
	// Use this for initialization

	void Start () {
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
        btn_back.onClick.AddListener(mClickBackEvent);
        btn_home.onClick.AddListener(mClickHomeEvent);
        EnsurenBtn.onClick.AddListener(ClickPay);
        WeiChatTog.onValueChanged.AddListener(SelectWeiChat);
        AliPayTog.onValueChanged.AddListener(SelectAliPay);
        ConstrustionBankPay.onValueChanged.AddListener(SelectConstructionPay);
    }
    void OnDestroy()
    {
        SelbenexNativeManager.inst.UnregisterOperationCallback(CallPayFromMobileId,CallPayFinish);
        
    }
    public override void OnViewShown(object data, object result)
    {
        // The bank route has no native callback, so showing this view with that channel selected
        // runs CallPayFinish with "0", which asks the server to check pay_no.
        if (PayType == PAY_TYPE_CONSTRUCTIONBANK)
        {
            SelbenexUtil.Log("OnViewShownOnViewShown======建行支付=========");
            CallPayFinish("0", string.Empty);
        }
    }
    
    void mClickHomeEvent()
    {
        RalraRix.BackToMainUi();
    }
    
   void mClickBackEvent()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom, null, true, true);
        // When the activation flag is "0", leaving also clears RalraRix.isShowPayForApp.
        if (MireDex.userInfo.GetActivate()=="0")
        {
            RalraRix.isShowPayForApp = false;
        }
    }
    /// <summary>
    /// 点击支付事件
    /// </summary>
    void ClickPay()
    {

        if (RalraRix.JudgeLogin(false))
        {
            if (string.IsNullOrEmpty(PayType))
            {
                ViewManager.inst.ShowToast("请选择支付类型");
                return;
            }
            // Body carries the credentials, a fixed amount string and the chosen channel as type;
            // pay_type is always "1".
            JsonData mData2 = new JsonData();
            mData2["userid"] = MireDex.userInfo.getUid();
            mData2["token"] = MireDex.userInfo.getToken();
            mData2["pay_type"] = "1";
            mData2["amount"] = "2680.00";
            mData2["type"] = PayType;
            SelbenexUtil.Log("开始请求==="+mData2.ToJson());
           request.RequestUrlByPost("/webservice/getPrePayInfo", mData2, "1");
        }
    }

    void SelectWeiChat(bool selected)
    {
        if (selected)
        {
            PayType = PAY_TYPE_WEIXINPAI;
        }
    }
    void SelectConstructionPay(bool selected )
    {
        if (selected )
        {
            PayType = PAY_TYPE_CONSTRUCTIONBANK;
        }
    }


    void SelectAliPay(bool selected)
    {
        if (selected)
        {
            PayType = PAY_TYPE_ALIPAY;
        }
    }

    /// <summary>
    /// 调用原生支付包之后的回调
    /// </summary>
    /// <param name="resultStatus"></param>
    /// <param name="result"></param>
    void CallPayFinish(string resultStatus, string result)
    {
        // "0" sends pay_no and the channel for server verification, "1" shows the failure panel
        // directly, and any other status changes nothing.
        if ("0".Equals(resultStatus))
        {
            SelbenexUtil.Log("支付成功，去调用服务器验证");

            JsonData mData2 = new JsonData();
            mData2["userid"] = MireDex.userInfo.getUid();
            mData2["token"] = MireDex.userInfo.getToken();
            mData2["pay_no"] = pay_no;
            mData2["type"] = PayType;
            request.RequestUrlByPost("/webservice/checkPayResult", mData2, "1");
        }
        else if ("1".Equals(resultStatus))
        {
            SelbenexUtil.Log("支付失败");
            tv_title.text = "支付失败";
            pay_bg.gameObject.SetActive(false);
            pay_result_bg.gameObject.SetActive(true);
            pay_result_icon.sprite = pay_error;
            pay_result_bg.GetComponentInChildren<Text>().text = "支付失败";
        }
    }


    #region ISelbenexHttpReciever implementation

    public void OnRequestError(string url, string status, string msg)
    {
        SelbenexUtil.Log("asdfaga==="+msg);
        RalraRix.HandleError(status,msg);
    }

    public void OnRequestSuccess(string url, LitJson.JsonData data)
    {
        // Replies are routed by the url they were sent to.
        if (url.Equals("/webservice/getPrePayInfo"))
        {
            if (PayType == PAY_TYPE_CONSTRUCTIONBANK)
            {
                SelbenexUtil.Log("建行支付来了== " + data.ToJson());
                // Both routes keep pay_no from pay_info so the later check can send it.
                pay_no = data["pay_info"].optString("pay_no");

                JsonData mData2 = new JsonData();
                // The returned pay_url is appended to a fixed base address and opened in a detail
                // window with a title instead of a native call.
                mData2["url"] = "http://pay.portal.example/" + data["pay_info"].optString("pay_url");
                mData2["title"] = "建行支付";
                SelbenexUtil.Log("mData=== " + mData2.ToJson());
                GameObject bgm = SelbenexUtil.Instantiate("UIPrefabs/New/Common/NewKnowledgeDetail");
                ViewManager.inst.ShowWindow(bgm, mData2, Transition.PushInFromBottom, null, true);

            }
            else
            {
                 SelbenexUtil.Log("获取成功=============="+data.ToJson());
                 pay_no = data["pay_info"].optString("pay_no");

                 // Native payment receives the whole reply as JSON; registering the returned id
                 // routes its result to CallPayFinish.
                 CallPayFromMobileId = SelbenexNativeManager.inst.CallPayFromMobile(PayType, data.ToJson());
                 SelbenexNativeManager.inst.RegisterOperationCallback(CallPayFromMobileId, CallPayFinish);
            }
           
        }
        else if ("/webservice/checkPayResult".Equals(url))
        {
            SelbenexUtil.Log("验证返回数据成功=============="+data.ToJson());
            // Only code "SUCCESS" counts as paid; anything else shows the same failure panel as a
            // native status of "1".
            string code = data["pay_info"].optString("code");
            if ("SUCCESS".Equals(code))
            {
                SelbenexUtil.Log("SUCCESS==============");
                tv_title.text = "支付成功";
                pay_bg.gameObject.SetActive(false);
                pay_result_bg.gameObject.SetActive(true);
                // Since activate is set to "1" just before the check below, it takes its first
                // branch: this view closes and the activation window opens.
                MireDex.userInfo.SetNeed_Pay("0");
                MireDex.userInfo.SetActivate("1");

                if ("1".Equals(MireDex.userInfo.GetActivate()))
                {
                    mClickBackEvent();
                    ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/MineCenter/NewActivationActivity"), null, Transition.PushInFromBottom, null, true);
                }
                else
                {
                    mClickBackEvent();
                }

            }
            else
            {
                SelbenexUtil.Log("支付失败");
                tv_title.text = "支付失败";
                pay_bg.gameObject.SetActive(false);
                pay_result_bg.gameObject.SetActive(true);
                pay_result_icon.sprite = pay_error;
                pay_result_bg.GetComponentInChildren<Text>().text = "支付失败";
            }

        }
    }

    /// <summary>
    /// A loading indicator covers each request of this view and is hidden again in OnRequestEnd.
    /// </summary>
    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }
    #endregion
}
