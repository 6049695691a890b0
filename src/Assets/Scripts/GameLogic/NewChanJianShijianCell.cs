/*
 * Renders one prenatal check entry in the cached list. It shows the name and week, the
 * description, and the date. Its colors and icon follow is_finish and time_status. Its button
 * opens a native web view for that entry's check_code.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;



public class NewChanJianShijianCell : SelbenexCachedListViewItem
{
    public Text mNumberText;
    public Text mKeyPointText;
    public Text mTimeText;
    public Image mTrueImage;
    public Button mNextView;

    public Sprite mOnClickImage;
    public Sprite mClickImage;
    public Sprite mWarnImage;

    JsonData mData;

    /// <summary>
    /// Set on each data update, so a reused cell's button always opens the entry it currently
    /// shows.
    /// </summary>
    string check_code = null;
    Color mYes = new Color32(93, 93, 93, 255);
    Color mNo = new Color32(158, 156, 201, 255);
    Color mWarning = new Color32(106, 78, 141, 255);
    Color mPink = new Color32(255, 128, 166, 255);

    /// <summary>
    /// The listener is added once in Start; the cell's data changes later through
    /// UpdateViewWithData.
    /// </summary>
    void Start() {
        mNextView.onClick.AddListener(mNextViewAction);
    }

    public override void UpdateViewWithData(object d, int index)
    {
        mData = (JsonData)d;
        
        mNumberText.text = mData.optString("check_name") + " " + mData.optString("check_week");
        mKeyPointText.text = mData.optString("check_desc");
        check_code = mData.optString("check_code");
        // A finished entry uses grey mYes for all three texts plus the mOnClickImage icon.
        if ("1".Equals(mData.optString("is_finish")))
        {
            mTrueImage.sprite = mOnClickImage;
            mNumberText.color = mYes;
            mKeyPointText.color = mYes;
            mTimeText.color = mYes;
            mTimeText.text = mData.optString("check_date") + " " + mData.optString("week");
        }
        else if ("0".Equals(mData.optString("is_finish")))
        {
            mTrueImage.sprite = mClickImage;
            
            if ("0".Equals(mData.optString("time_status")))
            {
                mNumberText.color = mNo;
                mKeyPointText.color = mNo;
                mTimeText.color = mNo;
                mTimeText.text = mData.optString("check_date") + " " + mData.optString("week");
            }
            else if("1".Equals(mData.optString("time_status")))
            {
                mNumberText.color = mNo;
                mKeyPointText.color = mNo;
                mTimeText.color = mWarning;
                mTimeText.text = mData.optString("check_date") + " " + mData.optString("week") + "(将开始)";
                mTrueImage.sprite = mWarnImage;
            }
            else if ("2".Equals(mData.optString("time_status")))
            {
                mNumberText.color = mNo;
                mKeyPointText.color = mNo;
                mTimeText.color = mPink;
                mTimeText.text = mData.optString("check_date") + " " + mData.optString("week") + "(已结束)";
            }
        }
    }

    void mNextViewAction()
    {
        Debug.Log("=====check_code" + check_code);
        JsonData js1 = new JsonData();
        js1["title"] = "产检时间";
        // Adds the user id, token and this row's check_code to the page address as query
        // parameters.
        js1["url"] = "http://app-server.example//webservice/setPrenatalCheck?userid=" + MireDex.userInfo.getUid() + "&token=" + MireDex.userInfo.getToken() + "&code=" + check_code;
        // The title and address are read back from js1 and passed with "0" to open the native web
        // view.
        SelbenexNativeManager.inst.StartWebViewFromMobile(js1.optString("url"),js1.optString("title"),"0");
    }
}
