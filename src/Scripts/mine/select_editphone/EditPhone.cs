/*
 * Lets the user bind or change the phone number on their account. Start wires the buttons and sets
 * the texts from type. The code button posts the number for a verification code and locks itself,
 * and the confirm button posts the user id, token, number and code. Both requests share one
 * SelbenexHttpRequest whose callbacks tell them apart by URL: a sent code starts a countdown, and
 * a confirmed change stores the new number and closes the window.
 */
using System.Collections;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 个人中心 -- 绑定/更换手机号
/// </summary>
public class EditPhone : SelbenexView, ISelbenexHttpReciever
{
    /// <summary>
    /// 1 selects the bind texts and toast, 2 the change texts; any other value leaves the texts as
    /// set on the objects.
    /// </summary>
    public int type;
    public Text mDecText;
    public Text mButText;
    public Text mTitleText;
    public Button mBackBut;
    public Button mEnsureBut;
    public Button mCodeBut;
    public InputField txtPhone;
    public InputField txtVali;
    /// <summary>
    /// Added in Start, and the buttons only get their listeners there too, so no request is sent
    /// before Start has run.
    /// </summary>
    private SelbenexHttpRequest mRequest;

    private void Start()
    {
        mRequest = base.gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        mBackBut.onClick.AddListener(mClickBackButton);
        mCodeBut.onClick.AddListener(getValiCode);
        mEnsureBut.onClick.AddListener(mClickEnsureButton);

        if (type == 1)
        {
            mDecText.text = "绑定手机号后,下次可以使用手机号登录.";
            mButText.text = "绑定";
            mTitleText.text = "绑定手机号";
        }
        else if (type == 2)
        {
            mDecText.text = "您目前的手机号是：" + MireDex.userInfo.getPhone();
            mButText.text = "更换";
            mTitleText.text = "更换手机号";
        }
    }

    private void mClickBackButton()
    {
        ViewManager.inst.HideMaskWindow(base.gameObject, null, Transition.PushOutToTop, SelbenexTweenCurves.TweenMethod.easeInBack, false, true);
    }

    private void getValiCode()
    {
        // Only the length is checked, so any 11 characters pass.
        if (txtPhone.text.Length != 11)
        {
            ViewManager.inst.ShowDialog("请输入正确的手机号", null, null, null, string.Empty);
            return;
        }
        JsonData data = new JsonData();
        data["phone"] = txtPhone.text;
        mRequest.RequestUrlByPost("webservice/getVerificationCode", data, "1");
        // Stays locked until OnRequestError unlocks it or CountDown finishes.
        mCodeBut.interactable = false;
    }

    /// <summary>
    /// Decrements before showing, so 60 shows 59 down to 0 in one-second steps and unlocks about 60
    /// seconds later.
    /// </summary>
    private IEnumerator CountDown(int seconds)
    {
        Text valiText = mCodeBut.GetComponentInChildren<Text>();
        while (seconds > 0)
        {
            seconds--;
            valiText.text = seconds + "秒";
            yield return new WaitForSeconds(1f);
        }
        valiText.text = "获取验证码";
        mCodeBut.interactable = true;
    }

    private void mClickEnsureButton()
    {
        if (txtPhone.text.Length != 11)
        {
            ViewManager.inst.ShowDialog("请输入正确的手机号", null, null, null, string.Empty);
            return;
        }
        if (txtVali.text.Length == 0)
        {
            ViewManager.inst.ShowDialog("请输入验证码", null, null, null, string.Empty);
            return;
        }
        RequestEditPhone();
    }

    private void RequestEditPhone()
    {
        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        data["phone"] = txtPhone.text;
        data["code"] = txtVali.text;
        // This URL string must match the one compared in the callbacks exactly, leading slash
        // included, or the reply is ignored.
        mRequest.RequestUrlByPost("/webservice/editPhone", data, "1");
    }

    #region Request
    public void OnRequestError(string url, string status, string msg)
    {
        if (url.Equals("webservice/getVerificationCode"))
        {
            // Resets the label and unlocks the button, since no countdown was started.
            mCodeBut.GetComponentInChildren<Text>().text = "获取验证码";
            mCodeBut.interactable = true;
            RalraRix.HandleError(status, msg);
        }
        else if (url.Equals("/webservice/editPhone"))
        {
            RalraRix.HandleError(status, msg);
        }
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("webservice/getVerificationCode"))
        {
            StartCoroutine(CountDown(60));
        }
        else if (url.Equals("/webservice/editPhone"))
        {
            if (type == 1)
            {
                ViewManager.inst.ShowToast("绑定手机号成功~");
            }
            else if (type == 2)
            {
                ViewManager.inst.ShowToast("更换手机号成功~");
            }
            // The locally stored number only changes after the server confirms the edit.
            MireDex.userInfo.setPhone(txtPhone.text);
            ViewManager.inst.HideMaskWindow(base.gameObject, null, Transition.PushOutToTop, SelbenexTweenCurves.TweenMethod.easeInBack, false, true);
        }
    }

    public void OnRequestStart(string url)
    {
        // Shown for both requests and hidden again in OnRequestEnd.
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }
    #endregion
}
