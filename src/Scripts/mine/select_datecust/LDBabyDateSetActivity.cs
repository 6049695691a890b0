/*
 * Lets the user view, pick and save a baby's due date, shown as year-month-day text in tv_date.
 * The date comes in through OnViewShown or from a date picker popup, and the text field is the
 * only place it is kept. Saving checks the parsed date with RalraRix.isRightOfDueDate and posts it
 * to /webservice/editUser. When that request succeeds, the cached user info is updated, the
 * optional OnResult callback is told, the window closes and a refresh message is broadcast.
 */
using System;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 1.6  宝宝出生日期修改
/// </summary>
public class LDBabyDateSetActivity : SelbenexView, ISelbenexHttpReciever
{

    public RectTransform headerTrans;
    public Button btn_calculation;
    public Button btn_select;
    public Button btn_save;
    public Text tv_date;
    /// <summary>
    /// Created in Awake so it exists before any button can be clicked; its replies come back
    /// through the ISelbenexHttpReciever methods below.
    /// </summary>
    private SelbenexHttpRequest mRequest;

    /// <summary>
    /// Optional listener set through SetOnSetSuccessCallBack and invoked only after a successful
    /// save.
    /// </summary>
    UnityEngine.Events.UnityAction<string> OnResult;

    private void Awake()
    {
        mRequest = this.gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);

        // On iPhone X the header is moved down 48 units and given a height of 176.
        if (RalraRix.isiPhoneX())
        {
            headerTrans.anchoredPosition3D = new Vector2(0, 48);
            headerTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 176);
        }
    }

    // Use this for initialization
    private void Start()
    {
        btn_calculation.onClick.AddListener(mClickCalculationEvent);
        btn_select.onClick.AddListener(mClickSelectEvent);
        btn_save.onClick.AddListener(mClickSaveEvent);
    }

    public override void OnViewShown(object data, object result)
    {
        if (null != data)
        {
            JsonData json = (JsonData)data;
            tv_date.text = json.optString("date");
        }
        // Checked after data, so result replaces the "date" value when both are passed.
        if (null != result)
        {
            tv_date.text = result.ToString();
        }
    }

    void mClickSaveEvent()
    {
        OnClickSetUpMyDueDate();
    }

    void mClickSelectEvent()
    {
        GameObject obj = SelbenexUtil.Instantiate("Selbenex/DatePicker");
        JsonData json = new JsonData();
        json["year"] = DateTime.Now.Year;
        json["yearTotal"] = 2;
        json["type"] = 2;
        ViewManager.inst.ShowMaskWindow(obj, json, Transition.PushInFromBottom, null, true);
        // The picker reports the chosen year, month and day to SelectSuccess.
        obj.GetComponent<SelbenexDatePicker>().SetOnResultCallback(SelectSuccess);
    }

    private void OnClickSetUpMyDueDate()
    {
        long time = SelbenexTimeManager.getLongFromYMDStr(tv_date.text);
        // If the date fails this check, nothing is sent and no message is shown here.
        if (RalraRix.isRightOfDueDate(time, 1))
        {
            JsonData data = new JsonData();
            data["token"] = MireDex.userInfo.getToken();
            data["userid"] = MireDex.userInfo.getUid();
            data["due_date"] = tv_date.text;
            mRequest.RequestUrlByPost("/webservice/editUser", data, "1");
        }
    }

    void mClickCalculationEvent()
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/SmallTool/NewCalculateDate"), 1, Transition.PushInFromBottom, null, true);
    }

    public void SelectSuccess(string year, string month, string day)
    {
        // Parts are joined as given, e.g. "2024", "05", "09" gives "2024-05-09"; this text is
        // later parsed on save and sent as due_date.
        tv_date.text = year + "-" + month + "-" + day;
    }

    public void SetOnSetSuccessCallBack(UnityEngine.Events.UnityAction<string> OnResult)
    {
        this.OnResult = OnResult;
    }

    public override void OnCoveredAnimation(){}

    public override void OnResumeAnimation(){}


    #region net work
    public void OnRequestSuccess(string url, JsonData data)
    {
        // Only the editUser reply is handled; other urls are ignored.
        if (url.Equals("/webservice/editUser"))
        {
            Debug.LogError("妈妈的与长期   " + data.ToJson());
            JsonData user = data["user"];
            // The date is taken from the text field, while day and week come from the reply's
            // "user" object.
            MireDex.userInfo.setDue_date(tv_date.text);
            MireDex.userInfo.setDue_Day(user.optInt("day"));
            MireDex.userInfo.setDue_Week(user.optInt("week"));
            if (OnResult != null)
                OnResult(tv_date.text);
            ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom, null, true, true);
            Messenger.Broadcast("BC_NOTIFY_NEWMAIN_UPDATE_DATA");
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url){ }

    public void OnRequestEnd(string url){ }

    #endregion

}
