/*
 * Form that creates a child record from a nickname and a birth date. Start creates the HTTP
 * request, then Init wires the buttons. The birthday button opens a date picker whose callback
 * fills BirthDate. Complete checks login, validates the fields, builds JSON with user id, token,
 * period "2", nickname, sex from SexBuffer and birth date, and posts it to
 * /webservice/createChild. Success for that URL shows a dialog and closes the form.
 */
using System;
using LitJson;
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class AddBoyOrGirl : SelbenexView, ISelbenexHttpReciever
{
    public Button CloseBtn;
    private SelbenexHttpRequest _request;
    public InputField NickName;
    public Button BirthDay;
    public Text CueText;
    public Text BirthDate;
    public Button CompleteBtn;
    /// <summary>
    /// Starts at -1, and the opening window overwrites it with 1 or 2.
    /// </summary>
    [HideInInspector] public int SexBuffer = -1;


    void Start()
    {
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);


        Init();
    }

    private void Init()
    {
        CloseBtn.onClick.AddListener(CloseMe);
        BirthDay.onClick.AddListener(OpenBirthday);
        CompleteBtn.onClick.AddListener(CompleteAddBaby);
    }

    private void OpenBirthday()
    {
        GameObject birthDayPickerView = SelbenexUtil.Instantiate("Selbenex/DatePicker");
        JsonData jd = new JsonData();
        jd["year"] = DateTime.Now.Year;
        jd["yearTotal"] = 150;
        jd["type"] = "1";
        ViewManager.inst.ShowMaskWindow(birthDayPickerView, jd, Transition.PushInFromBottom);
        // The callback is registered on the picker after it is shown and fires with year, month
        // and day strings.
        birthDayPickerView.GetComponent<SelbenexDatePicker>().SetOnResultCallback(SelectSuccess);
    }

    private void SelectSuccess(string year, string month, string day)
    {
        CueText.enabled = false;
        // The parts are joined as given, so "2020", "3", "5" becomes "2020-3-5"; this is the only
        // place shown that sets BirthDate.
        BirthDate.text = year + "-" + month + "-" + day;
    }


    private void CompleteAddBaby()
    {
        SelbenexUtil.Log("asdasdfasdfasdff===================================");
        if (RalraRix.JudgeLogin(false))
        {
            if (!JudgeIsOkToSave())
                return;


            JsonData jd = new JsonData();
            jd["userid"] = MireDex.userInfo.getUid();
            jd["token"] = MireDex.userInfo.getToken();
            jd["period"] = "2";
            jd["nickname"] = NickName.text;
            // Any other value leaves the sex key out, logs an error, and still sends the request.
            if (SexBuffer == 1 || SexBuffer == 2)
            {
                jd["sex"] = SexBuffer.ToString();
            }
            else
            {
                Debug.LogError("这是一个不可能的错误！！！！！！！！");
            }

            jd["birth_date"] = BirthDate.text;

            _request.RequestUrlByPost("/webservice/createChild", jd, "1");
        }
    }

    private bool JudgeIsOkToSave()
    {
        if (string.IsNullOrEmpty(NickName.text))
        {
            ViewManager.inst.ShowToast("小名不能为空哦！");
            return false;
        }

        // Length counts UTF-16 code units, so 10 characters pass and 11 are rejected.
        if (NickName.text.Length > 10)
        {
            ViewManager.inst.ShowToast("小名不能超过十个哦！");
            return false;
        }

        if (string.IsNullOrEmpty(BirthDate.text))
        {
            ViewManager.inst.ShowToast("生日不能为空");
            return false;
        }

        return true;
    }

    private void CloseMe()
    {
        ViewManager.inst.HideMaskWindow(gameObject, null, Transition.PushOutToTop, SelbenexTweenCurves.TweenMethod.Linear);
    }

    public override void OnCoveredAnimation()
    {
    }

    public override void OnResumeAnimation()
    {
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        // Replies from other URLs are ignored.
        if (url.Equals("/webservice/createChild"))
        {
            ViewManager.inst.ShowDialog("创建成功");
            CloseMe();
        }
    }

    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }
}
