/*
 * Runs the personal-centre panel: a phone-and-password login form plus four toggles whose label
 * turns white when on and grey-blue when off. Switching a toggle on opens history messages, a
 * customer service chat, the activation flow or the collection window, but only after
 * RalraRix.JudgeLogin(true) returns true. Awake wires every listener and creates the HTTP
 * component with this view as its receiver, so every request made here reports back through the
 * ISelbenexHttpReciever callbacks at the bottom. After any successful request the reply goes to
 * RalraRix.HandlerLoginData and OnViewShown is rerun, which swaps the login form for the logged-in
 * content and refreshes the activation label.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using System;
using LitJson;
using System.Text.RegularExpressions;

public class NewMineCenter : SelbenexView, ISelbenexHttpReciever
{
    public Text mLoginText;//登录
    public Text mMessageText;//历史消息
    public Text mConsulteText;//在线咨询
    public Text mActiveText;//激活
    public Text mPhoneTitle;
    public Text placeholder;

    public Toggle mLoginToggle;
    public Toggle mMessageToggle;
    public Toggle mConsulteToggle;
    public Toggle mActiviteToggle;

    public InputField txtLoginPhone;
    public InputField txtLoginPWD;//登录密码

    public Button mLoginBut;//登录按鈕
    public NewGride mNewGrid;
    /// <summary>
    /// Created in Awake rather than assigned in the inspector; every request method posts through
    /// it, so Awake must have run before any button press.
    /// </summary>
    private SelbenexHttpRequest mRequest;
    private int status;
    private string phone;

    private Color color_click = Color.white;
    /// <summary>
    /// Label colour for a toggle that is off; color_click (white) marks the toggle that is on.
    /// </summary>
    private Color color_normal = new Color32(178, 190, 196, 255);



    private void Awake()
    {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        mLoginBut.onClick.AddListener(OnClickNextStep);
        mLoginToggle.onValueChanged.AddListener(OnClickLoginToggle);
        mMessageToggle.onValueChanged.AddListener(OnClickMessageToggle);
        mConsulteToggle.onValueChanged.AddListener(OnClickConsulteToggle);
        // When MireDex.needHide is set, the fourth toggle becomes a collection entry: its label is
        // renamed and it gets OnClickCollection instead of the activation handler, and OnViewShown
        // then leaves that label untouched.
        if (MireDex.needHide)
        {
            mActiveText.text = "收藏";
            mActiviteToggle.onValueChanged.AddListener(OnClickCollection);
        }
        else
            mActiviteToggle.onValueChanged.AddListener(OnClickActiviteToggle);
    }

    private void Start()
    {
        mNewGrid.SetOnValueChangedListener(OnDayValueChanged);

    }

    public override void OnViewShown(object data, object result)
    {
        // The login form (the phone field's parent) and LoginSuccessContent are always shown
        // opposite each other, keyed on MireDex.isLogin == 1; passing true lets
        // GetComponentInChildren find the success content while it is inactive, otherwise it could
        // never be switched back on.
        txtLoginPhone.transform.parent.gameObject.SetActive(MireDex.isLogin != 1);
        GetComponentInChildren<LoginSuccessContent>(true).gameObject.SetActive(MireDex.isLogin == 1);
        if (!MireDex.needHide)
        {
            // Only "1" counts as activated; any other value, including null, shows the
            // not-activated text.
            if (MireDex.userInfo.GetActivate() == "1")
            {
                mActiveText.text = "已激活";
            }
            else
            {
                mActiveText.text = "未激活";
            }
        }
    }


    private void OnDayValueChanged(string pass)
    {
    }

    private void OnClickLoginToggle(bool isOn)
    {
        if (isOn)
        {
            mLoginText.color = color_click;
        }
        else
        {
            mLoginText.color = color_normal;
        }
    }

    private void OnClickMessageToggle(bool isOn)
    {
        if (isOn)
        {
            mMessageText.color = color_click;
            // The toggle recolours whether or not the user is logged in; the window opens only
            // when JudgeLogin(true) returns true.
            if (RalraRix.JudgeLogin(true))
            {
                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Messege/HistoricalMessegeActivity"), null, Transition.PushInFromBottom, null, true);

            }
        }
        else
        {
            mMessageText.color = color_normal;
        }
    }

    private void OnClickConsulteToggle(bool isOn)
    {
        if (isOn)
        {
            mConsulteText.color = color_click;
            if (RalraRix.JudgeLogin(true))
            {
                SelbenexNativeManager.inst.StartCustomerServiceChat("YOUR_CUSTOMER_SERVICE_ID", "客服", RalraRix.getUserNameByCustomerService());

            }
        }
        else
        {
            mConsulteText.color = color_normal;
        }
    }

    private void OnClickActiviteToggle(bool isOn)
    {
        if (isOn)
        {
            mActiveText.color = color_click;
            if (RalraRix.JudgeLogin(true))
            {
                // "0" opens the purchase prompt with str as its data, "1" hides the back button
                // and opens the activation details, and any other value does nothing beyond
                // recolouring.
                if ("0".Equals(MireDex.userInfo.GetActivate()))
                {
                    string str = "为您服务是我们的荣幸！尚未获取激活码请点击“去订购”，已拥有激活码请点击“已有激活码”进行激活。";
                    ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/PayForApp"), str, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);

                }
                else if ("1".Equals(MireDex.userInfo.GetActivate()))
                {
                    RalraRix.ChangeTitle(BackButStatus.Hide);
                    ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/MineCenter/NewMyActivationActivity"), null, Transition.PushInFromBottom, null, true);

                }

            }
        }
        else
        {
            mActiveText.color = color_normal;
        }
    }

    private void OnClickCollection(bool isOn)
    {
        if (isOn)
        {
            mActiveText.color = color_click;
            if (RalraRix.JudgeLogin(true))
            {
                if (RalraRix.JudgeLogin(true))
                {
                    ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/MineCenter/NewCollection"), null, Transition.PushInFromBottom, null, true);
                }
                // Runs whenever JudgeLogin returns true, after the collection window has been
                // shown.
                RalraRix.ChangeTitle(BackButStatus.Hide);

            }
        }
        else
        {
            mActiveText.color = color_normal;
        }
    }

    /// <summary>
    /// 登录操作
    /// </summary>
    private void OnClickNextStep()
    {
        // The login button therefore always performs password login.
        OnClickLogin();

    }

    /// <summary>
    /// 检查手机是否存在
    /// </summary>
    private void OnClickCheckLogin()
    {
        if (txtLoginPhone.text.Length == 0)
        {
            ViewManager.inst.ShowDialog("请输入账号~", null, null, null, string.Empty);
            return;
        }
        // The number is kept in the phone field so that OnClickLoginByCode can send it later,
        // which means this check has to run before a code login.
        phone = txtLoginPhone.text;
        JsonData data = new JsonData();
        data["phone"] = txtLoginPhone.text;
        mRequest.RequestUrlByPost("/webservice/checkPhoneReg", data, "1");
    }

    /// <summary>
    /// 获取验证码登录
    /// </summary>
    private void OnClickLoginByCode()
    {
        if (txtLoginPhone.text.Length == 0)
        {
            ViewManager.inst.ShowDialog("请输入账号~", null, null, null, string.Empty);
            return;
        }
        JsonData data = new JsonData();
        data["phone"] = phone;
        data["v_code"] = txtLoginPhone.text;
        mRequest.RequestUrlByPost("/webservice/loginByVCode", data, "1");
    }

    /// <summary>
    /// 登录
    /// </summary>
    private void OnClickLogin()
    {
        // Only emptiness is checked, so a value made of spaces still gets through; an empty field
        // shows a dialog and nothing is sent.
        if (txtLoginPhone.text.Length == 0)
        {
            ViewManager.inst.ShowDialog("请输入账号~", null, null, null, string.Empty);
            return;
        }
        if (txtLoginPWD.text.Length == 0)
        {
            ViewManager.inst.ShowDialog("请输入密码~", null, null, null, string.Empty);
            return;
        }
        JsonData data = new JsonData();
        data["phone"] = txtLoginPhone.text;
        data["password"] = txtLoginPWD.text;
        mRequest.RequestUrlByPost("webservice/login", data, "1");
    }

    /// <summary>
    /// 请求获取验证码接口
    /// </summary>
    private void getValiCode()
    {
        string reg = "^1(3[0-9]|4[57]|5[0-35-9]|7[0135678]|8[0-9])\\d{8}$";
        // A number that fails the mobile pattern only gets a toast and no request is sent.
        bool isRight = Regex.IsMatch(txtLoginPhone.text, reg);
        if (!isRight)
        {
            ViewManager.inst.ShowToast("请您输入正确的手机号~");
            return;
        }
        if (txtLoginPhone.text.Length != 11)
        {
            ViewManager.inst.ShowDialog("请输入正确的手机号", null, null, null, string.Empty);
            return;
        }
        JsonData data = new JsonData();
        data["phone"] = txtLoginPhone.text;
        mRequest.RequestUrlByPost("webservice/getVerificationCode", data, "1");
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        // Every success, whatever the url, is handled as login data together with the password
        // field's current text; OnViewShown ignores its arguments, so null is enough to refresh
        // the form, success content and activation label.
        RalraRix.HandlerLoginData(data, txtLoginPWD.text);
        OnViewShown(null, null);
    }

    public void OnRequestError(string url, string status, string msg)
    {
        // Status and message are passed on unchanged, whichever request failed.
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url)
    {
        // Paired with OnRequestEnd, which hides the overlay, so the loading indicator covers each
        // request from start to end.
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }


}
