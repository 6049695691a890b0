/*
 * Lets the user pick a date in a child UIDatePicker and shows it as a date for the user's due
 * date. The picked date can be saved to the server or handed back to the opening window. The int
 * passed to OnViewShown picks the mode. With 1, the save button stays hidden and the picker's
 * click callback closes this window with mDueDate as its result. With any other value, the save
 * button appears after the first pick and posts to /webservice/editUser. Both paths first check
 * the date with RalraRix.isRightOfDueDate(endTime, 1).
 */
using UnityEngine;
using Selbenex;
using LitJson;
using UnityEngine.UI;
using System;

/// <summary>
/// 功能:营期计算
/// </summary>
public class NewCalculateDate : SelbenexView, ISelbenexHttpReciever {
    public Text mDateTime;
    public Button mSetUpMyDueDate;//设置我的预产期

    int type;//type为1时需要选择确认日期后弹出窗口在调回去
    SelbenexHttpRequest _request;
    /// <summary>
    /// mDueDate and endTime are set together in OnDateResult; until a date is picked they stay null
    /// and 0.
    /// </summary>
    string mDueDate = null;
    long endTime;
    UIDatePicker datePicker;

	// Use this for initialization
	void Awake () {
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
        datePicker = gameObject.GetComponentInChildren<UIDatePicker>();
        datePicker.SetOnResultCallback(OnDateResult);
        datePicker.SetOnClickCallback(OnClickButton);
        mSetUpMyDueDate.onClick.AddListener(OnClickSetUpMyDueDate);
        // Stays hidden until OnDateResult reports a pick while not in mode 1.
        mSetUpMyDueDate.gameObject.SetActive(false);
	}

    void Start()
    {
        gameObject.GetComponentInChildren<UIDatePicker>().SetShowDate(2, false);
        // Shows today only as a starting label; endTime is not set from it.
        mDateTime.text = DateTime.Now.ToString("yyyy年MM月dd日");
    }

    public override void OnViewShown(object data, object result)
    {
        if (data != null)
        {
            type = (int)data;
        }
    }

    void OnDateResult(string y, string m, string d)
    {
        mDateTime.text = RalraRix.getCurrentCalculateDate(y, m, d);
        // Parses the shown text back to a long and formats it again, so mDueDate is in the form
        // that getYMDStrFromLong produces.
        endTime = SelbenexTimeManager.getLongFromYMDStr(mDateTime.text);
        mDueDate = SelbenexTimeManager.getYMDStrFromLong(endTime);
        if (type != 1)
        {
            mSetUpMyDueDate.gameObject.SetActive(true);
        }
    }

    void OnClickSetUpMyDueDate()
    {
        if (RalraRix.isRightOfDueDate(endTime, 1))
        {
            JsonData json = new JsonData();
            json["token"] = MireDex.userInfo.getToken();
            json["userid"] = MireDex.userInfo.getUid();
            json["due_date"] = mDueDate;
            _request.RequestUrlByPost("/webservice/editUser", json, "1");
        }
    }

    void OnClickButton() {
        if (type == 1)
        {
            if (RalraRix.isRightOfDueDate(endTime, 1))
            {
                ViewManager.inst.HideWindow(gameObject, mDueDate, Transition.PushOutToBottom, null, true, true);
            }
        }
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/editUser"))
        {
            ViewManager.inst.ShowToast("设置预产期成功~");
            // Stored locally only after the server accepts it, then the main view is told to
            // refresh.
            MireDex.userInfo.setDue_date(mDueDate);
            Messenger.Broadcast("BC_NOTIFY_NEWMAIN_UPDATE_DATA");
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }
    public void OnRequestStart(string url)
    {
        
    }

    public void OnRequestEnd(string url)
    {
       
    }
}
