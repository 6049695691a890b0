/*
 * Shows a user's profile to a doctor and manages the doctor's access to three kinds of medical
 * reports. OnViewShown takes a JsonData record, fills the profile texts, starts the header image
 * download and, if someone is logged in, posts a request for the authorization flags of that
 * record's id. OnRequestSuccess stores that response and relabels each report button. The click
 * handlers read the stored flags: a flag of "0" posts an access application, and any other value
 * opens the native upload screen. Clicks do nothing until the authorization response has arrived.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class DoctorUserDetail : SelbenexView, ISelbenexHttpReciever
{
    public RawImage mHeaderImage;
    public Text mTitleText;
    public Text mNameText;
    public Text mPregnancyText;
    public Text mHeightText;

    public Text mWeightText;
    public Text mDueDateText;

    public Button mChanJianReportBut;
    public Button mBChaoDanBut;
    public Button mOtherBut;

    public Text mChanJianReportText;
    public Text mBChaoDanText;
    public Text mOtherText;

    private SelbenexHttpRequest mRequest;
    private SelbenexImageDownloader mHeaderDownloader;

    /// <summary>
    /// Record passed to OnViewShown; its "id" is the member id sent with every request and native
    /// upload call.
    /// </summary>
    JsonData mData = null;
    /// <summary>
    /// Last authorization response; it stays null until getMedicalAuthByDoctor succeeds, and every
    /// click handler returns early while it is null.
    /// </summary>
    private JsonData mShouQuanData;

    void Awake()
    {
        // Created in Awake so the request component exists before OnViewShown can post;
        // registering this view routes all callbacks below back here.
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
    }

    void Start()
    {
        // Added in Start, so OnViewShown depends on Start having run before it.
        mHeaderDownloader = mHeaderImage.gameObject.AddComponent<SelbenexImageDownloader>();
        mChanJianReportBut.onClick.AddListener(OnClickChanJianReportBut);
        mBChaoDanBut.onClick.AddListener(OnClickBChaoDanBut);
        mOtherBut.onClick.AddListener(OnClickOtherBut);
    }

    public override void OnViewShown(object data, object result)
    {
        if (data != null)
        {
            mData = (JsonData)data;
            mHeaderDownloader.Download(mData.optString("imgurl"), 0);
            // Description is preferred over nickname: with description "A", both the name text and
            // the title start with "A", and the title gets the home-page suffix.
            if (!string.IsNullOrEmpty(mData.optString("description")))
            {
                mNameText.text = mData.optString("description");
                mTitleText.text = mData.optString("description") + "的主页";
            }
            else
            {
                mNameText.text = mData.optString("nickname");
                mTitleText.text = mData.optString("nickname") + "的主页";
            }

            // Only due_date is checked, but week and day are still read and shown in the pregnancy
            // text.
            if (!string.IsNullOrEmpty(mData.optString("due_date")))
            {
                mPregnancyText.text = "孕" + mData.optString("week") + "周孕" + mData.optString("day") + "天";
                mDueDateText.text = mData.optString("due_date");
            }
            else
            {
                mDueDateText.text = "用户未填写";
                mPregnancyText.text = "用户未填写";
            }
            if (!string.IsNullOrEmpty(mData.optString("height")))
            {
                mHeightText.text = mData.optString("height") + "cm";
            }
            else
            {
                mHeightText.text = "用户未填写";
            }
            if (!string.IsNullOrEmpty(mData.optString("weight")))
            {
                mWeightText.text = mData.optString("weight") + "kg";
            }
            else
            {
                mWeightText.text = "用户未填写";
            }

            // Runs only for non-null data, so showing the view with null keeps the previous texts
            // and flags.
            RequestUnReadNumber();
        }
    }

    /// <summary>
    /// 产检报告按钮事件
    /// </summary>
    private void OnClickChanJianReportBut()
    {
        if (mShouQuanData == null)
        {
            return;
        }
        // A flag of "0" sends an application with type "2"; any other value goes to the native
        // upload with record code 2 once login is confirmed.
        if (mShouQuanData.optString("auth_cjbgd").Equals("0"))
        {
            RequestaddMedicalApply("2");
        }
        else
        {
            if (RalraRix.JudgeLogin(false))
            {
                SelbenexNativeManager.inst.UploadMedicalRecord(2, mData.optString("id"));
            }
        }

    }

    /// <summary>
    /// B超报告按钮事件
    /// </summary>
    private void OnClickBChaoDanBut()
    {
        if (mShouQuanData == null)
        {
            return;
        }
        // The ultrasound report uses type "3" for the application and code 3 for the upload.
        if (mShouQuanData.optString("auth_bcd").Equals("0"))
        {
            RequestaddMedicalApply("3");
        }
        else
        {
            if (RalraRix.JudgeLogin(false))
            {
                SelbenexNativeManager.inst.UploadMedicalRecord(3, mData.optString("id"));
            }
        }

    }

    /// <summary>
    /// 其他报告按钮事件
    /// </summary>
    private void OnClickOtherBut()
    {
        if (mShouQuanData == null)
        {
            return;
        }
        // This button applies with type "1" but uploads with code 4, unlike the other two buttons,
        // which use the same number for both.
        if (mShouQuanData.optString("auth_cjhyd").Equals("0"))
        {
            RequestaddMedicalApply("1");
        }
        else
        {
            if (RalraRix.JudgeLogin(false))
            {
                SelbenexNativeManager.inst.UploadMedicalRecord(4, mData.optString("id"));
            }
        }

    }


    private void RequestUnReadNumber()
    {
        // When not logged in, no request is sent, so mShouQuanData stays null and all three
        // buttons stay inert.
        if (MireDex.isLogin == 0)
        {
            return;
        }
        JsonData srcData = new JsonData();
        srcData["token"] = MireDex.userInfo.getToken();
        srcData["userid"] = MireDex.userInfo.getUid();
        srcData["member_id"] = mData.optString("id");
        mRequest.RequestUrlByPost("/webservice/getMedicalAuthByDoctor", srcData, "1");
    }

    /// <summary>
    /// 请求授权申请
    /// </summary>
    private void RequestaddMedicalApply(string type)
    {
        // Uses the same login guard and fields as RequestUnReadNumber, plus the report type.
        if (MireDex.isLogin == 0)
        {
            return;
        }
        JsonData srcData = new JsonData();
        srcData["token"] = MireDex.userInfo.getToken();
        srcData["userid"] = MireDex.userInfo.getUid();
        srcData["member_id"] = mData.optString("id");
        srcData["type"] = type;
        mRequest.RequestUrlByPost("/webservice/addMedicalApply", srcData, "1");
    }

    #region 网络请求

    public void OnRequestSuccess(string url, JsonData data)
    {
        // Responses are told apart by URL, because both requests share one receiver.
        if ("/webservice/getMedicalAuthByDoctor".Equals(url))//获取授权信息列表
        {
            Debug.LogError(data.ToJson());
            // The response is stored before the labels are set; the click handlers read these same
            // three keys.
            mShouQuanData = data;
            if (data.optString("auth_cjbgd").Equals("0"))
            {
                mChanJianReportText.text = "申请访问";
            }
            else
            {
                mChanJianReportText.text = "已授权";
            }

            if (data.optString("auth_bcd").Equals("0"))
            {
                mBChaoDanText.text = "申请访问";
            }
            else
            {
                mBChaoDanText.text = "已授权";
            }

            if (data.optString("auth_cjhyd").Equals("0"))
            {
                mOtherText.text = "申请访问";
            }
            else
            {
                mOtherText.text = "已授权";
            }

        }
        else if ("/webservice/addMedicalApply".Equals(url))//请求授权
        {
            // Only a toast is shown; the flags are not fetched again, so the labels and stored
            // flags keep their old values until the view is shown again.
            ViewManager.inst.ShowToast("成功申请授权~");
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        // Errors from both endpoints go to one shared handler, without any per-URL handling.
        RalraRix.HandleError(status, msg);
    }

    /// <summary>
    /// Start and end hooks are empty but must exist to satisfy the receiver interface.
    /// </summary>
    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }

    #endregion
}
