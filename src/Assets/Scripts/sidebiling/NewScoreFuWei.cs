/*
 * Lets a user record a numeric gestation measurement (0 to 300) with a date, and shows that user's
 * earlier records of the same type in a pull-to-refresh list fetched 20 at a time. Button
 * listeners slide an input panel in and out. ConfirmData checks the input before posting it. One
 * shared SelbenexHttpRequest sends both the list and add requests and passes each reply back to
 * OnRequestSuccess, which tells them apart by URL. After a successful add, the entered value is
 * compared with minimum and maximum values from mFuWeiData for the month the server returns, an
 * advice text is set, and the first page is reloaded.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;
using System;
using System.Collections.Generic;

public class NewScoreFuWei : SelbenexView,ISelbenexHttpReciever {

    public Text mInfo;

    public Button btnCommitData;
    public Button btnHelp;
    public Button btnConfirmData;
    public Button btnCloseInput;
    public SelbenexDateInput dateInput;
    public InputField numberInput;

    public FuWeiData mFuWeiData;
    public SelbenexCachedListView listView;
    public GameObject mInputPanel;

    GameObject ItemPrefab;
    SelbenexHttpRequest mRequest;
    /// <summary>
    /// Page to request next. When a list reply arrives while this is 1, the reply replaces the
    /// list, and otherwise it is appended, so every reload path sets it to 1 before requesting.
    /// </summary>
    int nextPageIndex = 1;

    void Awake()
    {
        // Created in Awake so it exists before Start sends the first list request, and replies
        // come back to this object through SetReciever.
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);

        btnCommitData.onClick.AddListener(ShowCommitData);
        btnHelp.onClick.AddListener(ShowHelp);
        btnConfirmData.onClick.AddListener(ConfirmData);
        btnCloseInput.onClick.AddListener(HiddenCommitData);

        // Loaded once and handed to listView.InitWith, which builds the rows from it.
        ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/New/SmallTool/NewFuWeiCell");
    }

    void Start()
    {
        // Defaults the date to today in yyyy-MM-dd, the same form that getLongFromYMDStr parses in
        // ConfirmData.
        dateInput.text = System.DateTime.Now.ToString("yyyy-MM-dd");

        RequestGeatationRecordList(1);
        listView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
        listView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
    }
    void OnHeaderPullUpdate()
    {
        nextPageIndex = 1;
        RequestGeatationRecordList(1);
    }
    void OnFooterPullUpdate()
    {
        // The page number is raised before the request, so the second footer pull after a reload
        // asks for page 3 and appends its rows.
        nextPageIndex++;
        RequestGeatationRecordList(nextPageIndex);
    }

    void ShowCommitData()
    {
        // Slides the panel from x=750 to x=0 over 0.2 s, and HiddenCommitData plays the reverse.
        SelbenexTweener.BeginPosTween(mInputPanel, new Vector3(750, 0), new Vector3(0, 0), null, 0.2f);
    }

    void HiddenCommitData()
    {
        SelbenexTweener.BeginPosTween(mInputPanel, new Vector3(0, 0), new Vector3(750, 0), null, 0.2f);
    }

    void ShowHelp()
    {
        SelbenexNativeManager.inst.StartWebViewFromMobile("http://app.example//webservice/viewHelp?code=T110", "如何测量腹围", "0");
    }

    void ConfirmData()
    {
        if (string.IsNullOrEmpty(dateInput.text))
        {
            ViewManager.inst.ShowDialog("请输入正确的数据~");
            return;
        }

        int numberValue;
        // TryParse rejects empty or non-integer text such as "80.5", and the bounds are inclusive,
        // so 0 and 300 pass and 301 or -1 are refused.
        if (int.TryParse(numberInput.text, out numberValue))
        {
            if (int.Parse(numberInput.text) < 0 || int.Parse(numberInput.text) > 300)
            {
                ViewManager.inst.ShowDialog("抱歉，您输入的腹围不合理~");
                return;
            }
        }
        else
        {
            ViewManager.inst.ShowDialog("抱歉，您输入的腹围不合理~");
            return;
        }
        // Both dates are turned into longs, so a record date later than the current moment is
        // refused.
        long nowValue = SelbenexTimeManager.getLongFromDateTime(System.DateTime.Now);
        long inputValue = SelbenexTimeManager.getLongFromYMDStr(dateInput.text);
        if(inputValue > nowValue) {
           ViewManager.inst.ShowDialog("抱歉，不可以记录往后的日期~");
            return;
        }
        // The raw input text is sent, not the parsed integer.
        RequestAddGeatationRecord(numberInput.text);
    }

    void RequestGeatationRecordList(int PageIndex)
    {
        JsonData mjsonData = new JsonData();
        mjsonData["userid"] = MireDex.userInfo.getUid();
        mjsonData["token"] = MireDex.userInfo.getToken();
        mjsonData["due_date"] = MireDex.userInfo.getDue_date();
        // Matches the type sent by RequestAddGeatationRecord.
        mjsonData["type"] = "1";

        mjsonData["now_page"] = PageIndex;
        mjsonData["page_size"] = 20;

        mRequest.RequestUrlByPost("/webservice/getGestationList", mjsonData, "1");
    }

    void RequestAddGeatationRecord(string v)
    {
        JsonData mjsonData = new JsonData();
        mjsonData["userid"] = MireDex.userInfo.getUid();
        mjsonData["token"] = MireDex.userInfo.getToken();
        mjsonData["record_date"] = dateInput.text;
        mjsonData["due_date"] = MireDex.userInfo.getDue_date();
        mjsonData["type"] = "1";//type 1腹围 2宫高 3体重
        mjsonData["size"] = v;

        mRequest.RequestUrlByPost("/webservice/addGestationRecord", mjsonData, "1");
    }


    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/getGestationList"))
        {
            Debug.Log("请求到的用户的腹围数据是：" + data.ToJson());

            // Copies the JSON array into a List<object>, the form InitWith and
            // AddListDataAndUpdateView take.
            JsonData userList = data["list"];
            List<object> list = new List<object>();
            for (int i = 0; i < userList.Count; i++)
            {
                list.Add(userList[i]);
            }
            if (nextPageIndex == 1)
            {
                listView.InitWith(list, ItemPrefab);
            }
            else
            {
                listView.AddListDataAndUpdateView(list);
            }
            listView.NotifyHeaderLoaded();
            // The footer is told more data may exist only when this page had items, so an empty
            // page passes false.
            listView.NotifyFooterLoaded(list.Count > 0);

        }
        else if (url.Equals("/webservice/addGestationRecord"))
        {
            ViewManager.inst.ShowToast("记录腹围成功~");
            Debug.Log("请求到的用户的腹围数据是：" + data.ToJson());
            // The month returned by the server picks the bounds, where true asks for the maximum
            // and false for the minimum.
            int month = data.optInt("month");
            float maxFuWeiValue = mFuWeiData.getManAndMinRenShen(month.ToString(), true);
            float minFuWeiValue = mFuWeiData.getManAndMinRenShen(month.ToString(), false);
            int lastValue;
            // Reads the input field again when the reply arrives, and if it no longer parses,
            // lastValue stays 0.
            int.TryParse(numberInput.text, out lastValue);

            // With min 70 and max 80, an entry of 65 gives the low message, 75 or 80 the normal
            // one, and 85 the high one.
            if (lastValue < minFuWeiValue)
            {
                mInfo.text = "您的腹围偏低，建议您注意休息与饮食，并咨询相关医生哟!";
            }
            else if (lastValue >= minFuWeiValue && lastValue <= maxFuWeiValue)
            {
                mInfo.text = "您的腹围在正常范围内，请继续保持哟！";
            }
            else if (lastValue > maxFuWeiValue)
            {
                mInfo.text = "您的腹围偏高，建议您注意休息与饮食，并咨询相关医生哟!";
            }
            // Reloads from page 1 so the new record shows at once, then hides the input panel.
            nextPageIndex = 1;
            RequestGeatationRecordList(1);
            HiddenCommitData();
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
        // Any failed request ends both pull indicators, and the footer gets false.
        listView.NotifyHeaderLoaded();
        listView.NotifyFooterLoaded(false);
    }
    public void OnRequestStart(string url)
    {
    }
    public void OnRequestEnd(string url)
    {
    }

    /// <summary>
    /// Returns true only when both move_count values fall outside 120 to 160, so 110 and 170 give
    /// true while 130 and 170 give false, and text that does not parse counts as 0.
    /// </summary>
    bool TaiXinIsNormal(JsonData data1, JsonData data2)
    {
        int countOne;
        int.TryParse(data1.optString("move_count"), out countOne);
        int countTwo;
        int.TryParse(data2.optString("move_count"), out countTwo);
        if ((countOne < 120 || countOne > 160) && (countTwo < 120 || countTwo > 160))
        {
            return true;
        }
        return false;
    }
}
