/*
 * Collects a child's name, sex, birthday and the user's relation to it, checks them, and posts
 * them with the user's id and token to the createChild endpoint. Awake attaches a request
 * component and registers this view as its receiver, so replies arrive through the four callback
 * methods. A success for that path, like the back button, hides the window with the same
 * transition.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

public class BabyCreate : SelbenexView, ISelbenexHttpReciever
{
    public InputField inputName;
    public Toggle toggleNan;
    public Toggle toggleNv;
    public InputField inputBirthday;
    public InputField inputRole;
    public Button btnCreateBaby;
    public Button mGoBackButton;

    SelbenexHttpRequest mRequest;

    void Awake()
    {
        // This must run before any click, or RequestCreateBaby would have no request component to
        // post through.
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        btnCreateBaby.onClick.AddListener(OnClickCreateBaby);
        mGoBackButton.onClick.AddListener(GoBackAction);
    }

    void OnClickCreateBaby()
    {
        // Checks stop at the first failure; a 1- or 11-character name shows a dialog and sends
        // nothing.
        if (inputName.text.Length < 2 || inputName.text.Length > 10)
        {
            ViewManager.inst.ShowDialog("宝宝名字只能是2-10个字", null, null, null, string.Empty);
            return;
        }
        if (inputBirthday.text.Length == 0)
        {
            ViewManager.inst.ShowDialog("请输入正确的生日", null, null, null, string.Empty);
            return;
        }
        if (inputRole.text.Length == 0)
        {
            ViewManager.inst.ShowDialog("请输入你与宝宝的关系", null, null, null, string.Empty);
            return;
        }

        // Sex is "1" if toggleNan is on (even if toggleNv is also on), else "2" for toggleNv, else
        // "0".
        RequestCreateBaby(
          MireDex.userInfo.getUid(),
          MireDex.userInfo.getToken(),
          "2",
          inputName.text,
          toggleNan.isOn ? "1" : toggleNv.isOn ? "2" : "0",
          inputBirthday.text,
          ("0000"),
          inputRole.text);
    }

    void RequestCreateBaby(
        string uid,
        string token,
        string period,
        string nickname,
        string sex,
        string birth_date,
        string due_date,
        string role)
    {
        JsonData json = new JsonData();
        json["userid"] = uid;
        json["token"] = token;
        json["period"] = period;
        json["nickname"] = nickname;
        json["sex"] = sex;
        json["birth_date"] = birth_date;
        json["due_date"] = due_date;
        json["role"] = role;
        mRequest.RequestUrlByPost("/webservice/createChild", json, "1");
    }

    public void OnRequestEnd(string url)
    {
    }

    public void OnRequestError(string url, string status, string msg)
    {
        // The window stays open on error, so the user can retry.
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url)
    {
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        // This must match the path posted in RequestCreateBaby, or a successful create never
        // closes the window.
        if (url.Equals("/webservice/createChild"))
        {
            ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom, null, true, true);
        }
    }

    void GoBackAction()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom, null, true, true);
    }
}
