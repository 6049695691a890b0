/*
 * Counts movements over one hour. The first tap on the record button starts a 3600-second
 * countdown shown as text and as a ring fill. Each later tap adds one to the count and starts a
 * 300-second lockout, and taps made during a lockout are refused with a toast. When the hour ends,
 * a row is inserted into the bottom list, the record is posted with a fixed duration of 3600, and
 * the counters reset. On Start, up to 100 earlier records are loaded as rows. A success reply to
 * the save sets an advice text based on the saved count, and the stop button cancels a session.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Selbenex;
using LitJson;
using System;

public class NewTaiDongJiLu : SelbenexView,ISelbenexHttpReciever {

    public Text mTimeText;
    public Text mButText;
    public Text mInfoText;
    public Image mRingImage;
    public Image mBottomImage;
    public Image mButtonImage;
    public Button closeBtn;
    public Button mRecordBut;
    public Button mStopBut;

    private LayoutElement mBottomElement;
    private Transform mBottomTrans;
    SelbenexHttpRequest mHttpRequest;

    /// <summary>
    /// Only tells the first tap, which starts the hour, from the later tap-counting ones. It
    /// returns to 0 on stop or when the hour ends.
    /// </summary>
    int ClickCount;
    int TaiDongCount;
    /// <summary>
    /// Keeps the count that was posted, because TaiDongCount is reset right after SaveRecord,
    /// before the server replies.
    /// </summary>
    int savedTaiDongCount;

    string startTimeYMD;
    string startTimeHMS;
    /// <summary>
    /// textInt is the number of seconds left in the hour. seconds is the number of seconds left in
    /// the lockout, and while it equals SPACE_SECOND no lockout is running.
    /// </summary>
    int textInt = 3600;
    int SPACE_SECOND = 300;
    int seconds = 300;
    void Awake()
    {
        mHttpRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mHttpRequest.SetReciever(this);
        // The LayoutElement's minHeight is raised along with the rect height, so the layout keeps
        // the enlarged list.
        mBottomElement = mBottomImage.gameObject.GetComponent<LayoutElement>();

        mStopBut.onClick.AddListener(mStopButAction);
        closeBtn.onClick.AddListener(mClickCloseEvent);

    }

    void mClickCloseEvent()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom);
    }

    void Start()
    {
        mBottomTrans = mBottomImage.transform;
        mRecordBut.onClick.AddListener(mRecordButAction);
        mRingImage.fillAmount = 0;

        GetRecordList();

    }

    void mStopButAction()
    {
        // Stopping every coroutine also stops any lockout, which is why seconds is set back to
        // SPACE_SECOND here, since otherwise later taps would stay refused.
        this.StopAllCoroutines();
        ClickCount = 0;
        TaiDongCount = 0;
        textInt = 3600;
        seconds = SPACE_SECOND;
        mButText.text = "开始";
        mRingImage.fillAmount = 0;
        mTimeText.text = "01:00:00";
    }
    void mRecordButAction()
    {
        ClickCount++;
        Debug.LogError(ClickCount);
        // The first tap only starts the timer and shows "0", and it is not counted as a movement.
        if (ClickCount == 1)
        {
            mButText.text = "0";
            mTimeText.text = "01:00:00";
            startTimeYMD = DateTime.Now.ToString("yyyy-MM-dd");
            startTimeHMS = DateTime.Now.ToString("HH:mm:ss");
            StartCoroutine(CountDownForOneHour());
        }
        else if (ClickCount > 1)
        {
            // A tap at 10:00:00 counts, a tap at 10:02:00 is refused, and a tap after the 300
            // seconds run out counts again.
            if (seconds == SPACE_SECOND)
            {
                TaiDongCount++;
                mButText.text = TaiDongCount.ToString();
                StartCoroutine(CountDownForFiveMinute());
            }
            else
            {
                ViewManager.inst.ShowToast("5分钟内连续胎动只能算一次胎动~");
            }
        }
    }
    IEnumerator CountDownForFiveMinute()
    {
        while (seconds > 0)
        {
            seconds--;
            yield return new WaitForSeconds(1.0f);
        }
        // Reset after the loop so the next tap is accepted.
        seconds = SPACE_SECOND;
    }

    IEnumerator CountDownForOneHour()
    {
        while (textInt > 0)
        {
            textInt--;
            mTimeText.text = SelbenexTimeManager.getContinueTimeStrFromInt(textInt);
            // Shows the elapsed fraction, so when textInt is 2700 the fill is 900/3600 = 0.25.
            mRingImage.fillAmount = (3600 - textInt) / 3600f;
            yield return new WaitForSeconds(1.0f);
        }
        GameObject timePerfab = SelbenexUtil.Instantiate("UIPrefabs/New/SmallTool/NewTaiDongJiLuCell");
        GSJLTime scripts = timePerfab.GetComponent<GSJLTime>();
        scripts.mStartTime.text = startTimeYMD;
        scripts.mContinueTime.text = startTimeHMS;
        scripts.mSpaceTime.text = TaiDongCount.ToString();
        // The start time is sent as "yyyy-MM-dd HH:mm:ss", joined from the two strings captured on
        // the first tap.
        SaveRecord(startTimeYMD + " " + startTimeHMS,TaiDongCount);

        // The new row goes in at child index 1, while rows loaded on Start are appended at the
        // end.
        SelbenexUtil.InsertToParent(mBottomTrans, timePerfab, 1);
        if (mBottomTrans.childCount > 2)
        {
            // Each row is given 88 units of height, so 4 children give 352. The container grows
            // only once it has more than two children.
            mBottomImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mBottomTrans.childCount * 88);
            mBottomElement.minHeight = mBottomTrans.childCount * 88;
        }
        ClickCount = 0;
        TaiDongCount = 0;
        textInt = 3600;
        mButText.text = "开始";
        mRingImage.fillAmount = 0;
        mTimeText.text = "01:00:00";
    }

    void ShowHelp()
    {

        JsonData data = new JsonData();
        data["title"] = "如何记录胎动";
        data["url"] = "http://app.example/webservice/viewHelp?code=T60";
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail"), data);

    }

    void SaveRecord(string start, int continueInt)
    {
        JsonData mjsonData = new JsonData();
        mjsonData["userid"] = MireDex.userInfo.getUid();
        mjsonData["token"] = MireDex.userInfo.getToken();
        mjsonData["start_time"] = start;
        // The duration is always sent as 3600 seconds, whatever time actually passed.
        mjsonData["duration"] = 3600;
        mjsonData["move_count"] = continueInt;
        savedTaiDongCount = continueInt;
        mHttpRequest.RequestUrlByPost("/webservice/addFetalmoveRecord", mjsonData, "1");


    }
    void GetRecordList()
    {
        JsonData mjsonData = new JsonData();
        mjsonData["userid"] = MireDex.userInfo.getUid();
        mjsonData["token"] = MireDex.userInfo.getToken();
        mjsonData["now_page"] = 1;
        mjsonData["page_size"] = 100;

        mHttpRequest.RequestUrlByPost("/webservice/getFetalmoveList", mjsonData, "1");
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
         if(url.Equals("/webservice/getFetalmoveList")){
            Debug.Log("====获取会员胎动记录列表" + data.ToJson());
           
            JsonData list = data["list"];
            // A missing or empty list leaves the current rows as they are.
            if(list == null || list.Count == 0)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                JsonData item = list[i];
                GameObject timePerfab = SelbenexUtil.Instantiate("UIPrefabs/New/SmallTool/NewTaiDongJiLuCell");
                GSJLTime scripts = timePerfab.GetComponent<GSJLTime>();
                scripts.mStartTime.text = item.optString("start_date");
                scripts.mContinueTime.text = item.optString("start_time");
                scripts.mSpaceTime.text = item.optString("move_count");
                scripts.SetTaiDongStatus(item.optString("move_count"));

                SelbenexUtil.AttachToParent(mBottomTrans, timePerfab);
                if (mBottomTrans.childCount > 2)
                {
                    mBottomImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (mBottomTrans.childCount * 88));
                    mBottomElement.minHeight = mBottomTrans.childCount * 88;
                }

            }
        }else if(url.Equals("/webservice/addFetalmoveRecord")){
            ViewManager.inst.ShowToast("记录成功~");

            // A count of 3 to 5 is normal, 0 to 2 is low, and 6 or more is high. Counts of 3 and 5
            // match the first branch before the later overlapping checks.
            if(savedTaiDongCount >= 3 && savedTaiDongCount <= 5)
            {
                mInfoText.text = "胎动正常，准妈妈要记得每天定时监测哟！";
            }
            else if(savedTaiDongCount <= 3)
            {
                mInfoText.text = "胎动次数偏低，建议重新监测或咨询医生！";
            }
            else if(savedTaiDongCount >= 5)
            {
                mInfoText.text = "胎动次数偏高，建议重新监测或咨询医生！";
            }
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        // Only reports the error, and no counter or UI state is reset.
        RalraRix.HandleError(status , msg);
    }
    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }
}
