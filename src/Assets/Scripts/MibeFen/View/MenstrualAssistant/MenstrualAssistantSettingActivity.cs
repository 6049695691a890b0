/*
 * Collects period length, cycle length and the date of the last period, then posts them to
 * setMens. initData builds the option lists for the two length pickers. Each length button opens
 * the same selection dialog with its own list and callback, and the callback stores the chosen
 * text and shows it. The date button opens a native time picker, but only after a login check.
 * Confirm checks that all three values are set before posting. On success it opens the main status
 * window and closes this one.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;


public class MenstrualAssistantSettingActivity : SelbenexView, ISelbenexHttpReciever
{
    public Button btn_period_length;

    public Button btn_cycle_length;

    public Button btn_last_time;

    public Button btn_back;

    public Button btn_home;

    public Button btn_ensure;

    public Text tv_last_time;

    public Text tv_period;

    public Text tv_cycle;

    /// <summary>
    /// Id returned by SelectTimeFromMobile; the same id is used to register and to unregister the
    /// picker callback.
    /// </summary>
    private string SelectTimeFromMobileId;

    /// <summary>
    /// lastTime, periodStr and cycleStr stay null until the user picks a value; mClickCompleteEvent
    /// refuses to submit while any of them is null or empty.
    /// </summary>
    private string lastTime;

    private string periodStr;

    private string cycleStr;

    private SelbenexHttpRequest request;

    /// <summary>
    /// Filled once by initData. Each entry is a JsonData with a "text" key, and the dialog returns
    /// the chosen entry to the callback.
    /// </summary>
    private List<object> periodData = new List<object>();

    private List<object> cycleData = new List<object>();

    private void Start()
    {
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
        btn_period_length.onClick.AddListener(mClickPeriodLengthEvent);
        btn_cycle_length.onClick.AddListener(mClickCycleLengthEvent);
        btn_last_time.onClick.AddListener(mClickLastTimeEvent);
        btn_ensure.onClick.AddListener(mClickCompleteEvent);
        btn_back.onClick.AddListener(mClickBackEvent);
        btn_home.onClick.AddListener(mClickHomeEvent);
        initData();
    }

    private void initData()
    {
        // j runs from 2 to 15 inclusive, giving 14 period options, "2" to "15".
        for (int j = 2; j < 16; j++)
        {
            JsonData jd = new JsonData();
            jd["text"] = j + string.Empty;
            periodData.Add(jd);
        }

        // i runs from 15 to 100 inclusive, giving 86 cycle options, "15" to "100".
        for (int i = 15; i < 101; i++)
        {
            JsonData jd = new JsonData();
            jd["text"] = i + string.Empty;
            cycleData.Add(jd);
        }

    }

    private void mClickCompleteEvent()
    {
        // Checked in order: period, then cycle, then last date. The first missing value shows its
        // toast and stops, so nothing is sent.
        if (string.IsNullOrEmpty(periodStr))
        {
            ViewManager.inst.ShowToast("请选择经期长度");
            return;
        }
        if (string.IsNullOrEmpty(cycleStr))
        {
            ViewManager.inst.ShowToast("请选择周期长度");
            return;
        }
        if (string.IsNullOrEmpty(lastTime))
        {
            ViewManager.inst.ShowToast("请选择最好一次月经时间");
            return;
        }

        JsonData jd = new JsonData();
        jd["userid"] = MireDex.userInfo.getUid();
        jd["token"] = MireDex.userInfo.getToken();
        // All three values are sent as the strings the user picked: the "Time" text from the
        // picker and the option text from the dialogs.
        jd["last_mens"] = lastTime;
        jd["period"] = periodStr;
        jd["cycles"] = cycleStr;
        SelbenexUtil.Log("param ========== " + jd.ToJson());
        request.RequestUrlByPost("/webservice/setMens", jd, "1");
    }

    private void mClickHomeEvent()
    {
        RalraRix.BackToMainUi();
    }

    private void mClickBackEvent()
    {
        ViewManager.inst.HideWindow(gameObject);
    }

    private void mClickLastTimeEvent()
    {
        // If JudgeLogin returns false, the picker is not opened.
        if (RalraRix.JudgeLogin())
        {
            this.SelectTimeFromMobileId = SelbenexNativeManager.inst.SelectTimeFromMobile(1);
            SelbenexNativeManager.inst.RegisterOperationCallback(this.SelectTimeFromMobileId, new Callback<string, string>(this.SelectTimeHandler));
        }
    }

    private void mClickCycleLengthEvent()
    {
        // Both length buttons load the same dialog prefab; only the list passed in and the
        // callback differ, and the callback decides which field gets filled.
        GameObject prefab = SelbenexUtil.Instantiate("UIPrefabs/New/SmallTool/MenstrualAssistant/DialogSelectPeriod");
        prefab.GetComponent<DialogSelectPeriod>().SetOnResultCallback(mSelectCycleSuccess);
        ViewManager.inst.ShowCanvasWindow(prefab, cycleData);
    }

    private void mClickPeriodLengthEvent()
    {
        GameObject prefab = SelbenexUtil.Instantiate("UIPrefabs/New/SmallTool/MenstrualAssistant/DialogSelectPeriod");
        prefab.GetComponent<DialogSelectPeriod>().SetOnResultCallback(mSelectPeriodSuccess);
        ViewManager.inst.ShowCanvasWindow(prefab, periodData);
    }

    private void SelectTimeHandler(string result, string resultData)
    {
        // Only result "0" is treated as a pick. resultData is parsed as JSON and its "Time" value
        // kept; any other result leaves lastTime unchanged.
        if ("0".Equals(result))
        {
            Debug.Log("选择的时间为~~~" + resultData);
            JsonData jsonData = JsonMapper.ToObject(resultData);
            lastTime = jsonData.optString("Time");
            tv_last_time.text = lastTime;
        }
        // Unregisters in every case, whether or not a time was picked, so the next tap registers
        // the callback again under its new id.
        SelbenexNativeManager.inst.UnregisterOperationCallback(this.SelectTimeFromMobileId, new Callback<string, string>(this.SelectTimeHandler));
    }

    private void mSelectPeriodSuccess(JsonData data)
    {
        SelbenexUtil.Log("选择成功======" + data.ToJson());
        periodStr = data.optString("text");
        tv_period.text = periodStr;
    }

    private void mSelectCycleSuccess(JsonData data)
    {
        SelbenexUtil.Log("选择成功======" + data.ToJson());
        cycleStr = data.optString("text");
        tv_cycle.text = cycleStr;
    }

    #region 接口回调

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        // On success the main window opens and fetches the new status, and this settings window is
        // hidden.
        if ("/webservice/setMens".Equals(url))
        {
            SelbenexUtil.Log("设置成功=== ");
            ViewManager.inst.ShowWindow(
                SelbenexUtil.Instantiate(
                    "UIPrefabs/New/SmallTool/MenstrualAssistant/MenstrualAssistantMainActivity"));
            mClickBackEvent();
            return;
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
