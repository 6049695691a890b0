/*
 * A payment screen where a toggle picks WeChat or Alipay. Confirming posts getPrePayInfo, and the
 * reply's pay_no is stored while its full JSON is passed to the native pay call, whose returned id
 * is registered to CallPayFinish. A native status "0" posts checkPayResult; the code "SUCCESS"
 * closes the view and also opens activation when the user is not activated. Status "1" or any
 * other code switches to the error panel. One SelbenexHttpRequest serves both posts, and
 * OnRequestSuccess tells them apart by url, while the start and end callbacks show and hide the
 * loading overlay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class PayView : SelbenexView, ISelbenexHttpReciever
{
    public Button BackBtn;
    public Button EnsurenBtn;
    public Toggle WeiChatTog;
    public Toggle AliPayTog;
    public Image pay_bg;
    public Image pay_result_bg;
    public Image pay_result_icon;
    public Text tv_title;

    public Sprite pay_error;
    private SelbenexHttpRequest request;
    /// <summary>
    /// These values are sent as the "type" field in both the prepay and the verification request.
    /// </summary>
    private const string PAY_TYPE_WEIXINPAI = "1";
    private const string PAY_TYPE_ALIPAY = "2";

    /// <summary>
    /// Defaults to WeChat, so a type is set even if no toggle is touched.
    /// </summary>
    private string PayType = PAY_TYPE_WEIXINPAI;
    private string CallPayFromMobileId;
    private string pay_no;


    void Start()
    {
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
        BackBtn.onClick.AddListener(CloseMe);
        EnsurenBtn.onClick.AddListener(ClickPay);
        WeiChatTog.onValueChanged.AddListener(SelectWeiChat);
        AliPayTog.onValueChanged.AddListener(SelectAliPay);
    }
    void OnDestroy()
    {
        SelbenexNativeManager.inst.UnregisterOperationCallback(CallPayFromMobileId, CallPayFinish);
    }

    private void CloseMe()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom);

        // isShowPayForApp is cleared only while the activate flag is "0".
        if (MireDex.userInfo.GetActivate() == "0")
        {
            RalraRix.isShowPayForApp = false;
        }
    }

    private void ClickPay()//确定支付
    {
        // Nothing is sent unless RalraRix.JudgeLogin returns true.
        if (RalraRix.JudgeLogin())
        {
            if (string.IsNullOrEmpty(PayType))
            {
                ViewManager.inst.ShowToast("请选择支付类型");
                return;
            }

            JsonData param = new JsonData();
            param["userid"] = MireDex.userInfo.getUid();
            param["token"] = MireDex.userInfo.getToken();
            param["pay_type"] = "1";
            // pay_type and amount are fixed strings; only the type field follows the toggles.
            param["amount"] = "2680.00";
            param["type"] = PayType;
            request.RequestUrlByPost("/webservice/getPrePayInfo", param, "1");
        }
    }

    private void SelectWeiChat(bool selected)
    {
        // Deselection is ignored, so PayType keeps the value of the last toggle turned on.
        if (selected)
        {
            PayType = PAY_TYPE_WEIXINPAI;
        }
    }

    private void SelectAliPay(bool selected)
    {
        if (selected)
        {
            PayType = PAY_TYPE_ALIPAY;
        }
    }

    /// <summary>
    /// Receives the native pay result; status values other than "0" and "1" leave the screen
    /// unchanged.
    /// </summary>
    private void CallPayFinish(string resultStatus, string result)
    {
        if ("0".Equals(resultStatus))
        {
            SelbenexUtil.Log("支付成功，去调用服务器验证");
            JsonData param = new JsonData();
            param["userid"] = MireDex.userInfo.getUid();
            param["token"] = MireDex.userInfo.getToken();
            // The pay_no stored from the prepay reply ties this check to the same order.
            param["pay_no"] = pay_no;
            param["type"] = PayType;
            request.RequestUrlByPost("/webservice/checkPayResult", param, "1");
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

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/getPrePayInfo"))
        {
            SelbenexUtil.Log("获取成功==============" + data.ToJson());
            // Must be stored before the native call, because CallPayFinish reads it once payment
            // returns.
            pay_no = data["pay_info"].optString("pay_no");
            CallPayFromMobileId = SelbenexNativeManager.inst.CallPayFromMobile(PayType, data.ToJson());
            // The callback can only be registered after the call returns the id it is keyed by.
            SelbenexNativeManager.inst.RegisterOperationCallback(CallPayFromMobileId, CallPayFinish);
        }
        else if ("/webservice/checkPayResult".Equals(url))
        {
            SelbenexUtil.Log("验证返回数据成功==============" + data.ToJson());
            string code = data["pay_info"].optString("code");
            if ("SUCCESS".Equals(code))
            {
                SelbenexUtil.Log("SUCCESS==============");
                tv_title.text = "支付成功";
                pay_bg.gameObject.SetActive(false);
                pay_result_bg.gameObject.SetActive(true);

                // Both branches close the view; only a user whose activate flag is not "1" is then
                // sent to activation.
                if (MireDex.userInfo.GetActivate() == "1")
                {
                    ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom);
                }
                else
                {
                    ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom);
                    ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/ActivationActivity"), null, Transition.PushInFromBottom, null, true);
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

    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }
}
