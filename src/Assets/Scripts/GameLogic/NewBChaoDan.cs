/*
 * Requests a list of up to 100 items once on start and keeps the reply, then fills two containers
 * with prefab rows for one selected week. An item whose matching prop has a value becomes a
 * name/value row under mNormalTrans, and one with an empty value becomes a button under
 * mBCRectTrans. The first week comes from the user's due week (6 when that is -1), and later weeks
 * come from the picker's callback, which clears both containers before rebuilding. After each
 * build the two layout heights are set after a 0.2 s delay.
 */
using UnityEngine;
using Selbenex;
using LitJson;
using UnityEngine.UI;

public class NewBChaoDan : SelbenexView, ISelbenexHttpReciever
{
    public Text mTimeText;
    public Transform mNormalTrans;
    public Transform mOtherTrans;
    public RectTransform mBCRectTrans;

    public NewBChaoDanScroll mustWeek;

    SelbenexHttpRequest mHttpRequest;
    JsonData mData;
    LayoutElement mNormalElement;
    LayoutElement mOtherElement;
    /// <summary>
    /// mValueUrl, mNameStr and mValueStr are scratch fields that are overwritten for each item and
    /// prop while the rows are built.
    /// </summary>
    string mValueUrl;
    string mNameStr;
    string mValueStr;

	// Use this for initialization
	void Awake () {
        // The request component is added to this same object and reports back through the receiver
        // methods below.
        mHttpRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mHttpRequest.SetReciever(this);
        mNormalElement = mNormalTrans.gameObject.GetComponent<LayoutElement>();
        mOtherElement = mOtherTrans.gameObject.GetComponent<LayoutElement>();
        mustWeek.SetOnValueChangedListener(OnWeekValueChanged);
	}

    void Start()
    {
        RequestData();
    }

    void OnWeekValueChanged(int week) {
        SelbenexUtil.RecycleChildrenFrom(mBCRectTrans);
        SelbenexUtil.RecycleChildrenFrom(mNormalTrans);
        showWeekDataAndSetHeight(week);
    }

    void RequestData()
    {
        JsonData json = new JsonData();
        json["token"] = MireDex.userInfo.getToken();
        json["userid"] = MireDex.userInfo.getUid();
        json["now_page"] = 1;
        json["page_size"] = 100;
        json["type_code"] = "T20";
        json["get_prop"] = 1;
        json["show_type"] = 3;
        mHttpRequest.RequestUrlByPost("/webservice/getKnowledgeList", json, "1");
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        // Only the reply to the list request is handled.
        if (url.Equals("/webservice/getKnowledgeList"))
        {
            mData = data;
            // When the due week is -1, the view falls back to week 6, the picker's first cell.
            int week = 6;
            if (MireDex.userInfo.getDue_Week() != -1)
            {
                week = MireDex.userInfo.getDue_Week();
            }
            showWeekDataAndSetHeight(week);
            // Moving the picker does not raise its value-changed callback, so the rows are built
            // only once, by the line above.
            mustWeek.setDueWeekPosition(week);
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

    void showWeekDataAndSetHeight(int week) {
        mTimeText.text = week + "周B超单正常范围";

        // The week is turned into a two-digit prop code: week 7 gives "07" and week 12 gives "12".
        // For a week below 6 the code stays empty.
        string weekStr = string.Empty;
        if (week>=6 && week<=9)
        {
            weekStr = "0" + week;
        }
        else if (week>9)
        {
            weekStr = week.ToString();
        }
        // If the week changes before the reply arrives, only the title text is updated.
        if (mData == null)
        {
            return;
        }
        JsonData list = mData["list"];
        for (int i = 0; i < list.Count; i++)
        {
            JsonData js = list[i];
            mNameStr = js.optString("title");
            mValueUrl = js.optString("url");
            JsonData pl = js["prop_list"];
            for (int j = 0; j < pl.Count; j++)
            {
                JsonData sh = pl[j];
                // The loop does not stop at the first match, so an item whose prop_list holds the
                // code twice gets two rows.
                if (weekStr.Equals(sh.optString("prop_code")))
                {
                    mValueStr = sh.optString("prop_value");
                    // An empty value means the item has no range to show, so it is shown as a
                    // button under mBCRectTrans instead of a name/value row.
                    if (string.Empty.Equals(mValueStr))
                    {
                        GameObject go = SelbenexUtil.Instantiate("UIPrefabs/New/SmallTool/OtherValue");
                        OtherButton other = go.GetComponent<OtherButton>();
                        other.mText.text = mNameStr;
                        other.mUrl = mValueUrl;
                        other.title = mNameStr;
                        SelbenexUtil.AttachToParent(mBCRectTrans, go);
                    }
                    else
                    {
                        GameObject go = SelbenexUtil.Instantiate("UIPrefabs/New/SmallTool/NormalValue");
                        NormalValue normal = go.GetComponent<NormalValue>();
                        normal.mNameText.text = mNameStr;
                        normal.mValueText.text = mValueStr;
                        normal.mUrl = mValueUrl;
                        normal.title = mNameStr;
                        SelbenexUtil.AttachToParent(mNormalTrans, go);
                    }
                }
            }
        }

        // The delay lets layout place the new children before their count and rect height are
        // read. For example, 5 normal rows give 5 × 88 = 440, and a 300-high button area gives
        // 390.
        StartCoroutine(RalraRix.DelayToInvokeDo(()=>{  
            mNormalElement.minHeight = mNormalTrans.childCount * 88;
            mOtherElement.minHeight = mBCRectTrans.rect.height + 90;
            },0.2f));
    }
    void ix()
    {
        mNormalElement.minHeight = mNormalTrans.childCount * 88;
        mOtherElement.minHeight = mBCRectTrans.rect.height + 90;
    }
}
