/*
 * Collects a nickname and due date for a child and posts them to the server's createChild
 * endpoint. Start adds an HTTP request component that reports back to this view, then wires the
 * four buttons. The due date text is filled from the data or result passed when the view is shown,
 * or from the date picker's callback. Completing checks login and the inputs before posting, and a
 * successful reply closes the view and copies the returned due-date fields into the shared user
 * info.
 */
using Selbenex;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AddPregnantBaby : SelbenexView,ISelbenexHttpReciever
{
    public Button CloseBtn;
    private SelbenexHttpRequest _request;
    public InputField NickName;
    public Button DueDateBtn;
    public Text DueDate;
    public Text CueText;
    public Button DueDate_Compute;
    public Button CompleteBtn;

    /// <summary>
    /// Starts at -1. Only the value 0 adds a sex field to the request.
    /// </summary>
    [HideInInspector]
    public int SexBuffer=-1;
    // Use this for initialization
    void Start()
    {

        // Must run before any button can send a request, because CompleteAddBaby posts through
        // this component and its replies come back to this view's OnRequest methods.
        _request = this.gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
        Init();
    }

    public override void OnViewShown(object data,object result)
    {
        if (data!=null)
        {
            JsonData second = (JsonData)data;
            DueDate.text = second.optString("date");
        }

        // Runs after the data branch, so a non-null result overwrites a date taken from data. Only
        // this branch hides the cue text.
        if (result!=null)
        {
            DueDate.text = result.ToString();
            CueText.enabled = false;
        }
    }
    void Init()
    {
        CloseBtn.onClick.AddListener(CloseMe);
        DueDateBtn.onClick.AddListener(DueDateClick);
        DueDate_Compute.onClick.AddListener(DueDateComputeClick);
        CompleteBtn.onClick.AddListener(CompleteAddBaby);
    }


    void DueDateClick()
    {
        GameObject go = SelbenexUtil.Instantiate("Selbenex/DatePicker");
        JsonData second = new JsonData();
        second["year"] =DateTime.Now.Year;
        second["yearTotal"] = 2;
        second["type"] = 2;

        ViewManager.inst.ShowMaskWindow(go, second);
        // The callback is set after the window is shown. A picked date reaches SelectSuccess,
        // which joins the three parts with dashes.
        go.GetComponent<SelbenexDatePicker>().SetOnResultCallback(SelectSuccess);

    }

    void SelectSuccess(string year,string month,string day)
    {
        DueDate.text = year + "-" + month + "-" + day;
        CueText.enabled = false;
    }

    void DueDateComputeClick()
    {

        GameObject go = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Prepare/CalculateDate");

        ViewManager.inst.ShowWindow(go, 1);

    }

    void CompleteAddBaby()
    {
        if (RalraRix.JudgeLogin(false))
        {
            // Stops at the first failed check. Each check shows its own toast, so no request is
            // sent.
            if (!JudgeIsOkToSave())
            {
                return;
            }
            JsonData second = new JsonData();
            second["userid"] = MireDex.userInfo.getUid();
            second["token"] = MireDex.userInfo.getToken();
            second["period"] = "1";
            second["nickname"] = NickName.text;
            // Any other SexBuffer value only logs an error and sends the request without a sex
            // field.
            if (SexBuffer==0)
            {
                second["sex"] = "0";
            }
            else
            {
                Debug.LogError("这是一个不可能的错误！！！！！！！！");
            }
            second["due_date"] = DueDate.text;
            _request.RequestUrlByPost("/webservice/createChild", second,"1");
            
        }
    }
    bool JudgeIsOkToSave()
    {
        if (string.IsNullOrEmpty(NickName.text))
        {
            ViewManager.inst.ShowToast("小名不能为空哦！");
            return false;
        }
        else if (NickName.text.Length>10)
        {
            ViewManager.inst.ShowToast("小名不能超过十个哦！");
            return false;
        }
        else if (string.IsNullOrEmpty(DueDate.text))
        {
            ViewManager.inst.ShowToast("预产期不能为空");
            return false;
        }
        else
            return true;
    }
    void CloseMe()
    {
        ViewManager.inst.HideMaskWindow(this.gameObject, defaultTweenMethod: SelbenexTweenCurves.TweenMethod.Linear);
    }


    public override void OnCoveredAnimation()
    {
        
    }


    public override void OnResumeAnimation()
    {
       
    }

    /// <summary>
    /// Errors from every URL go to the shared handler. The view stays open.
    /// </summary>
    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);


    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        
        if (url.Equals("/webservice/createChild"))
        {
            ViewManager.inst.ShowDialog("创建成功");
            CloseMe();
            // Each user-info field is updated only when the reply has a non-empty string for it.
            // If a key is missing, the stored value stays as it was.
            if (!string.IsNullOrEmpty(data.optString("mom_due_date")))
                MireDex.userInfo.setDue_date(data.optString("mom_due_date"));
            if (!string.IsNullOrEmpty(data.optString("mom_week")))
                MireDex.userInfo.setDue_Week(data.optInt("mom_week"));
            if (!string.IsNullOrEmpty(data.optString("mom_day")))
                MireDex.userInfo.setDue_Day(data.optInt("mom_day"));
        }

    }

    public void OnRequestStart(string url)
    {
        
    }
    public void OnRequestEnd(string url)
    {
       
    }
}
