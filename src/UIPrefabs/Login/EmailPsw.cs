/*
 * Password-recovery form: it checks that the phone or account and email fields are filled and that
 * the email is well formed, then posts them to resetPassword. A loading indicator covers the
 * request, a success dialog is shown and the window closes, and errors go to RalraRix.HandleError.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class EmailPsw : SelbenexView, ISelbenexHttpReciever
{
    public InputField et_phone,et_email;
    public Button btn_ok, btn_back;

    SelbenexHttpRequest request;

    // Use this for initialization
    void Start () {
        // The request component and button listeners are set up together in Start, so no click can
        // reach the handlers before the request exists.
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
        btn_back.onClick.AddListener(mClickBackEvent);
        btn_ok.onClick.AddListener(mCLickOkEvent);
    }

    /// <summary>
    /// 找回密码确认事件
    /// </summary>
    private void mCLickOkEvent()
    {
        // Checks run in order and stop at the first failure, each with its own toast; nothing is
        // sent unless all pass.
        if (string.IsNullOrEmpty(et_phone.text))
        {
            ViewManager.inst.ShowToast("手机或账号不能为空");
            return;
        }
        if (string.IsNullOrEmpty(et_email.text))
        {
            ViewManager.inst.ShowToast("邮箱不能为空");
            return;
        }
        if (!SelbenexUtil.IsEmail(et_email.text))
        {
            ViewManager.inst.ShowToast("邮箱格式错误！");
            return;
        }
        JsonData json = new JsonData();
        json["phone"] = et_phone.text;
        json["email"] = et_email.text;
        request.RequestUrlByPost("/webservice/resetPassword", json, "1");
        SelbenexUtil.Log("/webservice/resetPassword ===url = "+json.ToJson());
    }

    /// <summary>
    /// 返回上一界面
    /// </summary>
    private void mClickBackEvent()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom, null, true, true);
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/resetPassword".Equals(url))
        {
            ViewManager.inst.ShowDialog("找回成功，请前往您的邮箱查看并尽快登录修改您的密码", null, null, null, string.Empty);
            // Closing right after opening the dialog leaves the dialog showing over the previous
            // screen.
            mClickBackEvent();
        }
    }

    public void OnRequestStart(string url)
    {
        // ShowLoading and HideLoading bracket every request made by this component, whether it
        // succeeds or fails.
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }
}
