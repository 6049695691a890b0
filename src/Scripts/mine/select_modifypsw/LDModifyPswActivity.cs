/*
 * Password change form. When OK is pressed, the fields are checked in order and the first failure
 * shows a toast and stops. If every check passes, the old and new passwords are posted with the
 * user id and token to /webservice/modifyPassword. On success the new password is cached under
 * Key_User_Password and the window closes the same way the back button closes it. The request
 * component is created in Start, so OK only works once Start has run.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 个人中心 -- 修改密码
/// </summary>
public class LDModifyPswActivity : SelbenexView, ISelbenexHttpReciever
{

    public InputField et_old_psw;
    public InputField et_new_psw;
    public InputField et_confirm_psw;
    public Button btn_ok;
    public Button btn_back;

    private SelbenexHttpRequest request;

    // Use this for initialization
    private void Start()
    {
        btn_ok.onClick.AddListener(mClickOkEvent);
        btn_back.onClick.AddListener(mClickBackEvent);
        request = this.gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
    }

    private void mClickBackEvent()
    {
        ViewManager.inst.HideMaskWindow(this.gameObject, null, Transition.PushOutToTop, null, false, true);
    }

    void mClickOkEvent()
    {

        // The order is: old, new and confirm must be non-empty, new must be at least 6 characters,
        // and confirm must match new. For example, a 5-character new password is rejected for
        // length before any mismatch is checked.
        if (string.IsNullOrEmpty(et_old_psw.text))
        {
            ViewManager.inst.ShowToast("旧密码不能为空");
            return;
        }
        if (string.IsNullOrEmpty(et_new_psw.text))
        {
            ViewManager.inst.ShowToast("新密码不能为空");
            return;
        }

        if (string.IsNullOrEmpty(et_confirm_psw.text))
        {
            ViewManager.inst.ShowToast("请输入确认密码");
            return;
        };
        if (et_new_psw.text.Length < 6)
        {
            ViewManager.inst.ShowToast("新密码不能低于六位");
            return;
        }

        if (!et_new_psw.text.Equals(et_confirm_psw.text))
        {
            ViewManager.inst.ShowToast("两次输入新密码不一致");
            return;
        }

        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        data["old_pass"] = et_old_psw.text;
        data["new_pass"] = et_new_psw.text;
        // The request is sent only after all checks pass. Any server-side rejection goes to
        // OnRequestError.
        request.RequestUrlByPost("/webservice/modifyPassword", data, "1");
    }


    #region Request
    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/modifyPassword".Equals(url))
        {
            ViewManager.inst.ShowToast("密码修改成功");
            // The new password is read from the field when the reply arrives, so the cached value
            // is whatever the field holds at that moment.
            RalraRix.StorageCacheData("Key_User_Password", et_new_psw.text);
            // Reuses the back handler, so success closes the mask window with the same transition
            // as the back button.
            mClickBackEvent();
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
    #endregion

}
