/*
 * Builds a scrolling daily page from four stacked sections: baby text, daily tasks, a numbered
 * memo list, and a knowledge list, each sized by its `LayoutElement.minHeight`. `setContentHeight`
 * sums the four heights plus 10 to size the scroll content, so every section builder calls it
 * after changing its height. The baby and memo sections come from local data, indexed by the
 * user's due week and day. The task and knowledge lists come from two POST requests on the shared
 * `mRequest`, and `OnRequestSuccess` routes each reply by its URL. `Awake` must create `mRequest`
 * before `Start` or `OnViewShown` send requests.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class HealthTable : SelbenexView, ISelbenexHttpReciever
{
    public Button mHealthDangAn;
    public LayoutElement mTaiErElement;
    public LayoutElement mTaskElement;
    public LayoutElement mBiZuoElement;
    public LayoutElement mYunMaBaoDianElement;
    public RectTransform mContentTransform;
    public Text mBaByText;
    public RectTransform mBaBayImageRect;
    public RectTransform mTaskImageRect;
    public RectTransform mDayImageRect1;
    public RectTransform mDayImageRect2;
    public RectTransform mYunMaImageRect;
    private SelbenexHttpRequest mRequest;
    private RectTransform mBaByTextRect;
    /// <summary>
    /// `SetReciever(this)` sends the request callbacks to the four interface methods at the bottom
    /// of this class.
    /// </summary>
    private void Awake()
    {
        mBaByTextRect = mBaByText.rectTransform;
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        mHealthDangAn.onClick.AddListener(OnClickHealthDangAn);
    }
    // Use this for initialization
    void Start()
    {
        // A week or day of -1 collapses the memo section and skips the baby section, whose height
        // then stays at its prefab value.
        if (MireDex.userInfo.getDue_Week()==-1||MireDex.userInfo.getDue_Day()==-1)
        {
            mBiZuoElement.gameObject.SetActive(false);
            mBiZuoElement.minHeight = 0;
        }
        else
        {
            // Order matters: the memo builder sets its height without calling `setContentHeight`,
            // and the baby builder's call that follows includes it.
            SetBeiWangLuElementContent();
            SetBabyElementContent();
        }
        // Without a due date the task section is collapsed and never requested. The knowledge list
        // is still requested, just without a due date.
        if(string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
        {
            mTaskElement.gameObject.SetActive(false);
            mTaskElement.minHeight = 0f;
            
        }
        if(!string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
        {
            RequestEveryDayTaskData();
        }
        RequestYunMaBaoDianData();
    }
    /// <summary>
    /// Refetches tasks each time the view is shown again. The task builder recycles the old rows
    /// first, so the list is replaced rather than appended to.
    /// </summary>
    public override void OnViewShown(object data, object result)
    {
        if (!string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
        {
            RequestEveryDayTaskData();
        }
    }
    void OnClickHealthDangAn()
    {
        GameObject healthdangan = SelbenexUtil.Instantiate("UIPrefabs/Main/DayMustDo/JiangKangDangAn");
        ViewManager.inst.ShowWindow(healthdangan, null, Transition.PushInFromBottom,null,true);
    }

    #region BabyView
    private void SetBabyElementContent()
    {
        int mWeek = MireDex.userInfo.getDue_Week();
        int mDay = MireDex.userInfo.getDue_Day();
        // Accepts only weeks 1 to 40 and days 1 to 30; anything else collapses the section.
        if (mWeek <= 0 || mWeek > 40 || mDay <= 0 || mDay > 30)
        {
            mTaiErElement.minHeight = 0;
            mTaiErElement.gameObject.SetActive(false);
            return;
        }
        JsonData mBabayData = BabyData.GetBabydata(mWeek, mDay);
        mBaByText.text = "　　"+ mBabayData.optString("description");
        float mTextHeight = mBaByText.preferredHeight;
        // Example: a text height of 200 gives an image height of 200+86=286 and an element height
        // of 294; the element gets 8 more than the image.
        mBaBayImageRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mTextHeight + 48 + 10 + 20 + 8);
        mBaByTextRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mTextHeight);
        mTaiErElement.minHeight = mTextHeight + 48 + 10 + 20 + 8+8;

        setContentHeight();
    }
    #endregion

    #region EveryDayView
    private void SetEveryDayElementContent(JsonData listData)
    {
        SelbenexUtil.RecycleChildrenFrom(mTaskImageRect);
        // Each known type is shown only within a week window: type 1 in weeks 17 to 39, type 2 in
        // 36 to 39, type 3 in 3 to 39, type 4 in 12 to 39, and types 5 and 6 in 20 to 39. Other
        // types are always shown. At week 30, a type-2 entry is skipped.
        for(int i=0;i< listData.Count;i++)
        {
            JsonData temp = listData[i];
            if ("1".Equals(temp.optString("type")))
            {
                if (MireDex.userInfo.getDue_Week() < 17 || MireDex.userInfo.getDue_Week() > 39)
                {
                    continue;
                }
            }
            else if("2".Equals(temp.optString("type")))
            {
                if (MireDex.userInfo.getDue_Week() < 36 || MireDex.userInfo.getDue_Week() > 39)
                {
                    continue;
                }
            }
            else if ("3".Equals(temp.optString("type")))
            {
                if (MireDex.userInfo.getDue_Week() < 3 || MireDex.userInfo.getDue_Week() > 39)
                {
                    continue;
                }
            }
            else if ("4".Equals(temp.optString("type")))
            {
                if (MireDex.userInfo.getDue_Week() < 12 || MireDex.userInfo.getDue_Week() > 39)
                {
                    continue;
                }
            }
            else if ("5".Equals(temp.optString("type")))
            {
                if (MireDex.userInfo.getDue_Week() < 20 || MireDex.userInfo.getDue_Week() > 39)
                {
                    continue;
                }
            }
            else if ("6".Equals(temp.optString("type")))
            {
                if (MireDex.userInfo.getDue_Week() < 20 || MireDex.userInfo.getDue_Week() > 39)
                {
                    continue;
                }
            }
            GameObject healthScoreView = SelbenexUtil.Instantiate("UIPrefabs/Main/DayMustDo/HealthScore");
            HealthScore healthScore = healthScoreView.GetComponent<HealthScore>();
            healthScore.mData = listData[i];
            SelbenexUtil.AttachToParent(mTaskImageRect, healthScoreView);
        }
        // The height comes from the number of rows attached, at 192 per row plus 110 of header and
        // spacing; for example, 3 rows give 686.
        mTaskElement.minHeight = mTaskImageRect.childCount*192+89+21;
        setContentHeight();
    }
    #endregion

    #region BeiWangLuView
    void SetBeiWangLuElementContent()
    {
        // Parses the "out" text asset as nested JSON arrays and indexes it by due week, then by
        // due day. Each entry in that day becomes one memo row labelled "1.", "2." and so on.
        string mTextString = Resources.Load<TextAsset>("out").text; 
        JsonData mData = JsonMapper.ToObject(mTextString);
        JsonData weekData = mData[MireDex.userInfo.getDue_Week()];
        JsonData mDayData = weekData[MireDex.userInfo.getDue_Day()];
        for(int i=0;i< mDayData.Count;i++)
        {
            GameObject BeiWangLuView = SelbenexUtil.Instantiate("UIPrefabs/Main/DayMustDo/BeiWangLu");
            BeiWangLu mBeiwangLu = BeiWangLuView.GetComponent<BeiWangLu>();
            mBeiwangLu.mData = mDayData[i].ToString();
            mBeiwangLu.mNumber = (i+1).ToString()+".";
            SelbenexUtil.AttachToParent(mDayImageRect2, BeiWangLuView);
        }
        // 123 per row: 4 rows give 492 for both image rects and 592 for the section, including 100
        // of header and spacing.
        float mContentHeight = mDayData.Count*123;
        mDayImageRect2.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mContentHeight);
        mDayImageRect1.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mContentHeight);
        mBiZuoElement.minHeight = mContentHeight + 79+21;
    }
    #endregion

    #region YunMaBaoDian
    void SetYunMaBaoDianElement(JsonData listData)
    {
        // A null list leaves only the 79-high header and keeps any rows already shown.
        if (listData == null)
        {
            mYunMaBaoDianElement.minHeight = 79;
            setContentHeight();
            return;
        }
        SelbenexUtil.RecycleChildrenFrom(mYunMaImageRect);
        for (int i = 0; i < listData.Count; i++)
        {
            GameObject YunMaBaoDianView = SelbenexUtil.Instantiate("UIPrefabs/Main/DayMustDo/YunMaBaoDian");
            YunMaBaoDian mYunmaBaodian = YunMaBaoDianView.GetComponent<YunMaBaoDian>();
            mYunmaBaodian.mData = listData[i];
            SelbenexUtil.AttachToParent(mYunMaImageRect, YunMaBaoDianView);
        }
        // 168 per row plus the 79 header; for example, 2 rows give 415.
        mYunMaBaoDianElement.minHeight = mYunMaImageRect.childCount * 168 + 79;
        setContentHeight();
    }
    #endregion
    /// <summary>
    /// 设置内容的总高度
    /// </summary>
    void setContentHeight()
    {
        // Sums the current minimum heights of the four sections plus 10. Because it is
        // recalculated from scratch each time, sections may finish in any order.
        float mHeight = mTaiErElement.minHeight + mTaskElement.minHeight + mBiZuoElement.minHeight + mYunMaBaoDianElement.minHeight+10;
        mContentTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mHeight);
    }
    #region 获取数据
    /// <summary>
    /// The request includes the due date, which callers check is non-empty before calling.
    /// </summary>
    private void RequestEveryDayTaskData()
    {
        JsonData mData = new JsonData();
        mData["userid"] = MireDex.userInfo.getUid();
        mData["token"] = MireDex.userInfo.getToken();
        mData["due_date"] = MireDex.userInfo.getDue_date();
        mRequest.RequestUrlByPost("/webservice/getHealthTasks", mData,"1");
    }
    private void RequestYunMaBaoDianData()
    {
        JsonData mData = new JsonData();
        mData["userid"] = MireDex.userInfo.getUid();
        mData["token"] = MireDex.userInfo.getToken();
        if (!string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
        {
            mData["due_date"] = MireDex.userInfo.getDue_date();
        }
        mRequest.RequestUrlByPost("/webservice/getKpushKnowledgeList", mData,"1");
    }
    /// <summary>
    /// Both replies are expected to carry their items under "list". The URL passed back decides
    /// which section is rebuilt.
    /// </summary>
    public void OnRequestSuccess(string url, JsonData data)
    {
        if("/webservice/getHealthTasks".Equals(url))
        {
            Debug.Log("获取每日保健任务    " + data.ToJson());
            JsonData listData = data["list"];
            SetEveryDayElementContent(listData);
        }
        else if("/webservice/getKpushKnowledgeList".Equals(url))
        {
            Debug.Log("获取孕妈宝典数据    " + data.ToJson());
            JsonData listData = data["list"];
            SetYunMaBaoDianElement(listData);
        }
    }

    /// <summary>
    /// Errors are handed to `RalraRix.HandleError`, and the affected section keeps its previous
    /// content and height.
    /// </summary>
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
    #endregion
}
