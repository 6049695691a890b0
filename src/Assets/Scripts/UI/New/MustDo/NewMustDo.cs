/*
 * Loads the list items for a chosen week, day and tab and fills the cached list view with them.
 * The week and day pickers, the two tab buttons and Start each store their part of the selection
 * and call RequestEveryDayData. That method posts the user's fields plus the selection and records
 * whether the chosen day lies after the user's current due week and day. OnRequestSuccess copies
 * that flag and the tab type into every item, so each NewMustDoCell knows how to behave. A
 * "BC_MUST_DO_COPLETE_OK" broadcast from a cell plays the completion animation.
 */
using LitJson;
using Selbenex;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewMustDo : SelbenexView, ISelbenexHttpReciever
{
    public Image mPurpleLine;
    public Text daily_cnt;
    public Text recipes_cnt;
    public Button mDailyBut;
    public Button mRecipesBut;
    public SelbenexCachedListView listView;

    public NewMustWeek mustWeek;

    public NewMustDay mustDay;
    SelbenexHttpRequest mRequest;
    GameObject ItemPrefab;

    private int mRequestWeek;
    private int mRequestDay;

    Color color_normal = new Color32(126, 126, 126, 255);
    Color color_click = new Color32(88, 66, 154, 255);

    bool lineIsOnLeft = true;
    Vector2 leftPos = new Vector2(-188, -76.6f);
    Vector2 rightPos = new Vector2(188, -76.6f);
    /// <summary>
    /// Tab type sent to the server and copied into each item: "1" for the daily tab, "3" for the
    /// recipes tab.
    /// </summary>
    private string mRequestType = "1";

    #region MONOBEHAVIOUR

    /// <summary>
    /// Set by each RequestEveryDayData call and read when a response arrives, so the value from the
    /// most recent call is the one stamped on the items.
    /// </summary>
    private bool isFuture;
    public Animation animation;

    void Awake()
    {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/New/MustDo/NewMustDoCell");

        mDailyBut.onClick.AddListener(OnClickDailyBut);
        mRecipesBut.onClick.AddListener(OnClickRecipesBut);

        mustWeek.SetOnValueChangedListener(OnWeekValueChanged);
        mustDay.SetOnValueChangedListener(OnDayValueChanged);

        Messenger.AddListener("BC_MUST_DO_COPLETE_OK", MustDoCompleteOk);
    }


    private void MustDoCompleteOk()
    {
        animation.Play("MustDoCompleteAnimation");
    }
    void OnDestroy()
    {
        Messenger.RemoveListener("BC_MUST_DO_COPLETE_OK", MustDoCompleteOk);
    }


    /// <summary>
    /// Each picker change stores its own half of the selection and requests again with the other
    /// half unchanged.
    /// </summary>
    void OnWeekValueChanged(int week)
    {
        mRequestWeek = week;
        RequestEveryDayData(mRequestType, mRequestWeek, mRequestDay);
    }

    void OnDayValueChanged(int day)
    {
        mRequestDay = day;
        RequestEveryDayData(mRequestType, mRequestWeek, mRequestDay);
    }

    void Start()
    {

        // When not logged in, week and day keep their default of 0, so both pickers move to the
        // first position; the request below then returns at once because isLogin is 0.
        if (MireDex.isLogin == 1)
        {
            mRequestWeek = MireDex.userInfo.getDue_Week();
            mRequestDay = MireDex.userInfo.getDue_Day();

            mustWeek.SetDueWeekPosition(mRequestWeek);
            mustDay.setDueDayPosition(mRequestDay);
        }
        else
        {
            mustWeek.SetDueWeekPosition(mRequestWeek);
            mustDay.setDueDayPosition(mRequestDay);
        }



        RequestEveryDayData(mRequestType, mRequestWeek, mRequestDay);
    }
    public override void OnViewShown(object data, object result)
    {
    }

    #endregion
    void OnClickDailyBut()
    {
        // Only an actual tab change moves the line, recolours the labels and requests again. A
        // click on the already active tab just leaves lineIsOnLeft as it was.
        if (!lineIsOnLeft)
        {
            SelbenexTweener.BeginPosTween(mPurpleLine.gameObject, rightPos, leftPos, null, 0.2f);
            daily_cnt.color = color_click;
            recipes_cnt.color = color_normal;
            mRequestType = "1";
            RequestEveryDayData(mRequestType, mRequestWeek, mRequestDay);
        }
        lineIsOnLeft = true;
    }
    void OnClickRecipesBut()
    {
        if (lineIsOnLeft)
        {

            SelbenexTweener.BeginPosTween(mPurpleLine.gameObject, leftPos, rightPos, null, 0.2f);
            daily_cnt.color = color_normal;
            recipes_cnt.color = color_click;
            mRequestType = "3";
            RequestEveryDayData(mRequestType, mRequestWeek, mRequestDay);
        }
        lineIsOnLeft = false;
    }

    void RequestEveryDayData(string type, int week, int day)
    {
        if (MireDex.isLogin == 0)
        {
            return;
        }
        SelbenexUtil.LogAqua("mRequestWeek      " + mRequestWeek + "     mRequestDay    " + mRequestDay + "      type   " + type);



        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        data["due_date"] = MireDex.userInfo.getDue_date();
        data["type"] = type;

        data["week"] = week.ToString();
        data["day"] = day.ToString();

        // Only type "2" adds tool_type; the two tabs here send "1" or "3".
        if ("2".Equals(type))
        {
            data["tool_type"] = "1";
        }

        int targetWeek = week;
        int targetDay = day;
        // Without a due week of 0 or more and a due date, no day counts as future. Example: with
        // current week 12 day 3, target week 12 day 5 is future, but week 12 day 3 and week 11 day
        // 6 are not.
        if (MireDex.userInfo.getDue_Week() >= 0 && !string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
        {
            int currentWeek = MireDex.userInfo.getDue_Week();
            int currentDay = MireDex.userInfo.getDue_Day();


            if (targetWeek > currentWeek)
            {
                isFuture = true;
            }
            else if (targetWeek == currentWeek && targetDay > currentDay)
            {
                isFuture = true;
            }
            else
            {
                isFuture = false;
            }
        }
        else
        {
            isFuture = false;
        }

        mRequest.RequestUrlByPost("/webservice/getKpushKnowledgeList", data, "1");
    }
    public void OnRequestSuccess(string url, JsonData data)
    {

        if ("/webservice/getKpushKnowledgeList".Equals(url))
        {
            SelbenexUtil.Log("每日食谱========="+data.ToJson());

            // The counters are refreshed only from daily-tab responses, so the recipes tab keeps
            // the counts from the last daily load.
            if (mRequestType.Equals("1"))
            {
                daily_cnt.text = data.optString("daily_cnt");
                recipes_cnt.text = data.optString("recipes_cnt");
            }
           
            JsonData jsonList = data["list"];
            List<object> mdata = new List<object>();

            for (int i = 0; i < jsonList.Count; i++)
            {
                JsonData cellData = jsonList[i];
                // NewMustDoCell reads both fields: isFuture blocks completion, and type picks the
                // click action and whether the finish mark shows.
                cellData["isFuture"] = isFuture;
                cellData["type"] = mRequestType;
                mdata.Add(cellData);


            }


            listView.InitWith(mdata, ItemPrefab);

        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    /// <summary>
    /// The loading overlay is shown here and hidden in OnRequestEnd, around every request made
    /// through mRequest.
    /// </summary>
    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }
}
