/*
 * Edits one baby record. The opener assigns babycelldata, and DataInit waits for it and fills the
 * form by period: "1" shows the due-date panel and "2" shows the birth panel. Picker windows and
 * dialogs report back through callbacks that write into the form's Text fields, and CommiteData
 * reads those fields back, validates them and POSTs them to /webservice/editChild. A chosen photo
 * is previewed locally and then uploaded; the upload reply fills imgName and fileId, which only a
 * later save sends. The YCS/WCS toggles rewrite period, and the save compares it with the stored
 * period.
 */
using System.Collections;
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Acts as both the plain request receiver and the upload receiver, so the editChild reply and the
/// photo upload reply both reach OnRequestSuccess, where they are told apart by URL.
/// </summary>
public class EditBabyCtrl : SelbenexView, ISelbenexHttpUploadReciever, ISelbenexHttpReciever
{
    /// <summary>
    /// Period1UIchange and Period2UIchange swap these two panels; for a stored period other than
    /// "1" or "2", DataInit touches neither.
    /// </summary>
    public RectTransform mHuaiYun, mBeiYun;
    public Image mHeaderImage;
    public RawImage Profile;
    public Button mChangeImgBut;
    public Button CloseBtn;
    private SelbenexHttpRequest mRequest;

    //SexLogo相关
    public Image SexLogo;
    /// <summary>
    /// BoyLogo is not set in the Inspector. Init copies SexLogo's starting sprite into it, so
    /// whatever SexLogo shows first becomes the icon that SelectBoy restores after GirlLogo has
    /// been shown.
    /// </summary>
    private Sprite BoyLogo;
    public Sprite GirlLogo;
    public Toggle GirlToggle;
    public Toggle BoyToggle;

    //预产期相关
    public Toggle YCSToggle;
    public Toggle WCSToggle;
    public Button DueDateBtn;
    public Button DueComputeBtn;
    public Text CueText_Due;
    public Text DueDate;

    //生日相关
    public Button BirthdayBtn;
    public Text CueText_Birth;
    public Text BirthDate;

    //血型相关
    public Button BloodTypeBtn;
    public Text CueText_Blood;
    public Text BloodType;

    //出生时间相关
    public Button BirthTimeBtn;
    public Text CueText_Birthtime;
    public Text BirthTime;

    //宝宝昵称身高体重相关
    public InputField NickName;
    public InputField Height;
    public InputField Weight;

    //更多相关删除宝宝
    public Button MoreBtn;
    public Button DelBabyBtn;
    /// <summary>
    /// Tracks whether the delete button is scaled up; it starts false, so the first More click
    /// opens it.
    /// </summary>
    private bool IsDelBtnOpen;

    //保存按钮
    public Button SaveBtn;

    //宝宝数据

    [HideInInspector] public JsonData babycelldata;

    //图片变量
    string mGetImageFromMobileOperationId;
    //图片在云端的名字  
    string imgName;

    /// <summary>
    /// fileId and imgName stay null until a photo upload succeeds; CommiteData sends them only when
    /// both are non-empty.
    /// </summary>
    string fileId;
    /// <summary>
    /// Starts as the stored value read in DataInit and is rewritten by SelectYCS ("2") and
    /// SelectWCS ("1"). It is sent as the new period, while babycelldata keeps the old period for
    /// comparison.
    /// </summary>
    string period;

    void Start()
    {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        Init();
    }

    /// <summary>
    /// BoyLogo is read first, before any toggle listener can replace SexLogo's sprite; the
    /// coroutine started last fills the form once data arrives.
    /// </summary>
    void Init()
    {
        BoyLogo = SexLogo.sprite;
        mChangeImgBut.onClick.AddListener(mCLickSelectImgEvent);
        this.CloseBtn.onClick.AddListener(this.CloseMe);
        BirthdayBtn.onClick.AddListener(SetBirthday);
        BloodTypeBtn.onClick.AddListener(SetBloodType);
        BirthTimeBtn.onClick.AddListener(SetBirthtime);
        GirlToggle.onValueChanged.AddListener(SelectGirl);
        BoyToggle.onValueChanged.AddListener(SelectBoy);
        DelBabyBtn.onClick.AddListener(this.DelBaby);
        SaveBtn.onClick.AddListener(CommiteData);
        MoreBtn.onClick.AddListener(ShowDelBtn);
        DueDateBtn.onClick.AddListener(DueDateClick);
        DueComputeBtn.onClick.AddListener(DueDateComputeClick);
        YCSToggle.onValueChanged.AddListener(SelectYCS);
        WCSToggle.onValueChanged.AddListener(SelectWCS);
        StartCoroutine(DataInit());
    }

    /// <summary>
    /// Polls at each frame end until babycelldata is assigned, so the opener may set it after
    /// instantiation. It then loads both avatar images from imgurl and fills only fields whose
    /// stored value is non-empty, leaving the cue texts visible for the rest.
    /// </summary>
    IEnumerator DataInit()
    {
        while (babycelldata == null)
        {
            yield return new WaitForEndOfFrame();
        }

        if (babycelldata["imgurl"] != null)
        {
            mHeaderImage.gameObject.AddComponent<SelbenexImageDownloader>()
                .Download(babycelldata.optString("imgurl"), 0);
        }

        //头像(head image)


        Profile.gameObject.AddComponent<SelbenexImageDownloader>().Download(babycelldata.optString("imgurl"), 0);


        //孕产类型(Parity period)
        period = babycelldata.optString("period");
        //昵称
        string nickname = babycelldata.optString("nickname");
        //性别
        string sex = babycelldata.optString("sex");
        //生日
        string birthdate = babycelldata.optString("birth_date");
        //血型
        string bloodtype = babycelldata.optString("blood_type");
        //时辰
        string birthtime = babycelldata.optString("birth_time");
        //身高
        string height = babycelldata.optString("height");
        //体重
        string weight = babycelldata.optString("weight");
        if (!string.IsNullOrEmpty(nickname))
        {
            NickName.text = nickname;
        }

        // Sex "1" turns on the boy toggle and "2" the girl toggle, and the change event swaps
        // SexLogo through SelectBoy or SelectGirl; any other value leaves both toggles as they
        // were.
        if (period == "2")
        {
            Period2UIchange();
            //如果已经生产
            if (!string.IsNullOrEmpty(sex))
            {
                if (sex == "1")
                {
                    BoyToggle.isOn = true;
                }
                else if (sex == "2")
                {
                    GirlToggle.isOn = true;
                }
            }

            if (!string.IsNullOrEmpty(birthdate))
            {
                BirthDate.text = birthdate;
                CueText_Birth.enabled = false;
            }

            // Blood type is stored without the 型 suffix and shown with it, except the unknown
            // value 未知, which is shown as is. For example, stored "A" shows as "A型", and
            // CommiteData saves it back as "A".
            if (!string.IsNullOrEmpty(bloodtype))
            {
                if (bloodtype != "未知")
                {
                    bloodtype += "型";
                }

                BloodType.text = bloodtype;
                CueText_Blood.enabled = false;
            }

            if (!string.IsNullOrEmpty(birthtime))
            {
                BirthTime.text = birthtime;
                CueText_Birthtime.enabled = false;
            }

            if (!string.IsNullOrEmpty(height))
            {
                Height.text = height;
            }

            if (!string.IsNullOrEmpty(weight))
            {
                Weight.text = weight;
            }
        }
        else if (period == "1")
        {
            Period1UIchange();
            //如果是孕期
            string duedate = babycelldata.optString("due_date");
            if (!string.IsNullOrEmpty(duedate))
            {
                DueDate.text = duedate;
                CueText_Due.enabled = false;
            }
        }
    }

    //孕产切换使用新的UI
    void Period2UIchange()
    {
        mHuaiYun.gameObject.SetActive(false);
        mBeiYun.gameObject.SetActive(true);
    }

    void Period1UIchange()
    {
        SexLogo.enabled = false;
        mHuaiYun.gameObject.SetActive(true);
        mBeiYun.gameObject.SetActive(false);
    }

    /// <summary>
    /// Scales the delete button from 0 to 1 over 0.4 s with an overshooting ease when opening, and
    /// back from 1 to 0 when closing.
    /// </summary>
    void ShowDelBtn()
    {
        if (!IsDelBtnOpen)
        {
            SelbenexTweener.BeginScaleTween(DelBabyBtn.gameObject, Vector3.zero, Vector3.one, null, 0.4f, false, 0f,
                SelbenexTweenCurves.TweenMethod.easeOutBack);
            IsDelBtnOpen = true;
        }
        else
        {
            SelbenexTweener.BeginScaleTween(DelBabyBtn.gameObject, Vector3.one, Vector3.zero, null, 0.4f, false, 0f,
                SelbenexTweenCurves.TweenMethod.easeInBack);
            IsDelBtnOpen = false;
        }
    }

    /// <summary>
    /// Callback for the due-date picker and for OnViewShown's result. It joins the parts as
    /// year-month-day and accepts the date only if it lies after the current moment and no more
    /// than forty weeks ahead. A rejected date shows a toast and leaves DueDate unchanged.
    /// </summary>
    void SelectSuccess(string year, string month, string day)
    {
        string resultStr = year + "-" + month + "-" + day;

        long mSelectResult = SelbenexTimeManager.getLongFromYMDStr(resultStr);
        long mToday = SelbenexTimeManager.GetTimeFromDataTime(System.DateTime.Now);
        // 24192000000 = 40 × 7 × 24 × 3600 × 1000, which is forty weeks counted in milliseconds,
        // so the comparison treats the timestamps as milliseconds.
        long mFutureResult = 24192000000; //四十周后的日期

        if ((mToday + mFutureResult) < mSelectResult)
        {
            ViewManager.inst.ShowToast("预产期最多只能设置四十个周之后哦！");
            return;
        }

        if (mToday >= mSelectResult)
        {
            ViewManager.inst.ShowToast("不能设置为太以前的时间哦！");
            return;
        }

        CueText_Due.enabled = false;
        DueDate.text = resultStr;
    }

    /// <summary>
    /// A data object's "date" is written straight into DueDate without SelectSuccess's range
    /// checks. A result's y, m and d go through SelectSuccess.
    /// </summary>
    public override void OnViewShown(object data, object result)
    {
        if (data != null)
        {
            JsonData mData = (JsonData)data;
            DueDate.text = mData.optString("date");
        }

        if (result != null)
        {
            JsonData mData = (JsonData)result;
            SelectSuccess(mData.optString("y"), mData.optString("m"), mData.optString("d"));
        }
    }

    /// <summary>
    /// Opens the shared date picker with the current year, yearTotal 150 and type "1".
    /// BirthdaySelectSuccess writes the chosen date without any range check.
    /// </summary>
    void SetBirthday()
    {
        GameObject go = SelbenexUtil.Instantiate("Selbenex/DatePicker");
        JsonData mData = new JsonData();
        mData["year"] = System.DateTime.Now.Year;
        mData["yearTotal"] = 150;
        mData["type"] = "1";
        ViewManager.inst.ShowMaskWindow(go, mData, Transition.PushInFromBottom, SelbenexTweenCurves.TweenMethod.easeInBack);
        go.GetComponent<SelbenexDatePicker>().SetOnResultCallback(BirthdaySelectSuccess);
    }

    void BirthdaySelectSuccess(string year, string month, string day)
    {
        CueText_Birth.enabled = false;
        BirthDate.text = year + "-" + month + "-" + day;
    }

    /// <summary>
    /// Only the exact string "Unkown" maps to 未知; any other value gets the 型 suffix, which
    /// CommiteData removes again.
    /// </summary>
    public void BloodTypeClickSuccess(string bloodtype)
    {
        CueText_Blood.enabled = false;
        if (bloodtype == "Unkown")
        {
            BloodType.text = "未知";
        }
        else
        {
            BloodType.text = bloodtype + "型";
        }
    }

    void SetBloodType()
    {
        GameObject gameObject = SelbenexUtil.Instantiate("UIPrefabs/EditBaby/BloodType");
        ViewManager.inst.ShowWindow(gameObject, null, Transition.PushInFromBottom, SelbenexTweenCurves.TweenMethod.Linear);
        gameObject.GetComponent<BloodType>().SetBloodTypeCallback(BloodTypeClickSuccess);
    }

    void SetBirthtime()
    {
        GameObject gameObject = SelbenexUtil.Instantiate("Selbenex/TimePicker");
        ViewManager.inst.ShowMaskWindow(gameObject, null, Transition.PushInFromBottom, SelbenexTweenCurves.TweenMethod.easeInBack);
        gameObject.GetComponent<SelbenexTimePicker>().SetOnResultCallback(BirthtimeSelect);
    }

    void BirthtimeSelect(string time)
    {
        CueText_Birthtime.enabled = false;
        BirthTime.text = time;
    }

    void SelectGirl(bool selected)
    {
        if (selected)
        {
            SexLogo.sprite = GirlLogo;
        }
    }

    void SelectBoy(bool selected)
    {
        if (selected)
        {
            SexLogo.sprite = BoyLogo;
        }
    }

    /// <summary>
    /// Opens the delete dialog, subscribes OnDelThisBaby to its click event and hands the dialog
    /// this baby's id. Without babycelldata the dialog still opens, with no id, and only an error
    /// is logged.
    /// </summary>
    void DelBaby()
    {
        GameObject gameObject = SelbenexUtil.Instantiate("UIPrefabs/EditBaby/DelBaby");
        ViewManager.inst.ShowMaskWindow(gameObject, null, Transition.Popup, SelbenexTweenCurves.TweenMethod.Linear);
        DelBaby NewDelBaby = gameObject.GetComponent<DelBaby>();
        NewDelBaby.OnClickEvent += OnDelThisBaby;

        if (babycelldata != null)
        {
            Debug.Log(babycelldata.optString("id"));
            NewDelBaby.BabyID = babycelldata.optString("id");
        }
        else
        {
            Debug.LogError("没有取得宝贝数据");
        }
    }

    void CloseMe()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToRight, SelbenexTweenCurves.TweenMethod.Linear);
    }

    /// <summary>
    /// Closes this editor 0.3 s after the delete dialog reports. Invoke looks up CloseMe by its
    /// name string, so renaming that method would break this without a compile error.
    /// </summary>
    public void OnDelThisBaby()
    {
        Invoke("CloseMe", 0.3f);
    }

    /// <summary>
    /// Only the newly selected toggle acts and the other's deselect event is ignored, so period
    /// follows the last toggle turned on.
    /// </summary>
    void SelectYCS(bool selected)
    {
        if (selected)
        {
            period = "2";
        }
    }

    void SelectWCS(bool selected)
    {
        if (selected)
        {
            period = "1";
        }
    }

    void DueDateComputeClick()
    {
        GameObject gameObject =
            SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Prepare/CalculateDate");
        ViewManager.inst.ShowWindow(gameObject, 1, Transition.PushInFromBottom);
    }

    /// <summary>
    /// Opens the date picker with the current year, yearTotal 2 and month 6, and routes the choice
    /// through SelectSuccess for the forty-week check.
    /// </summary>
    void DueDateClick()
    {
        var go = SelbenexUtil.Instantiate("Selbenex/DatePicker");

        JsonData mData = new JsonData();
        mData["year"] = System.DateTime.Now.Year;
        mData["yearTotal"] = 2;
        mData["month"] = 6;
        mData["type"] = 2;
        ViewManager.inst.ShowMaskWindow(go, mData);
        go.GetComponent<SelbenexDatePicker>().SetOnResultCallback(SelectSuccess);
    }

    /// <summary>
    /// Rejects an empty nickname. Sex comes from the toggles as "1" for boy, "2" for girl and "3"
    /// when neither is on. Height must lie in 0–300 and weight in 0–500, bounds inclusive;
    /// non-numbers are rejected and empty fields are allowed. The editChild POST is built only when
    /// the login check passes.
    /// </summary>
    void CommiteData()
    {
        //判断是否信息修改
        var isChange = true;
        //昵称
        var nickname = NickName.text;
        if (string.IsNullOrEmpty(nickname))
        {
            ViewManager.inst.ShowToast("宝宝想要一个名字，先取名再退出吧");
            return;
        }

        if (nickname != babycelldata.optString("nickname"))
        {
            isChange = true;
        }

        //性别
        string sex = null;
        if (BoyToggle.isOn)
        {
            sex = "1";
        }
        else if (GirlToggle.isOn)
        {
            sex = "2";
        }
        else
        {
            sex = "3";
        }

        if (sex != babycelldata.optString("sex"))
        {
            isChange = true;
        }

        //生日
        var birthdate = BirthDate.text;
        if (birthdate != babycelldata.optString("birth_date"))
        {
            isChange = true;
        }

        //血型
        string bloodtype = BloodType.text;
        if (bloodtype != "未知")
        {
            // Replace drops every 型, so "AB型" becomes "AB"; 未知 is sent unchanged.
            bloodtype = bloodtype.Replace("型", string.Empty);
        }

        if (bloodtype != babycelldata.optString("blood_type"))
        {
            isChange = true;
        }

        //时辰
        string birthtime = BirthTime.text;
        if (birthtime != babycelldata.optString("birth_time"))
        {
            isChange = true;
        }

        //身高
        string height = Height.text;
        if (height != babycelldata.optString("height"))
        {
            isChange = true;
        }

        //体重
        string weight = Weight.text;
        if (weight != babycelldata.optString("weight"))
        {
            isChange = true;
        }

        //预产日期
        string duedate = DueDate.text;
        if (duedate != babycelldata.optString("due_date"))
        {
            isChange = true;
        }


        //判断身高
        if (!string.IsNullOrEmpty(Height.text))
        {
            float height_some;
            bool Resultnum = float.TryParse(Height.text, out height_some);
            if (Resultnum)
            {
                if (float.Parse(Height.text) < 0 ||
                    float.Parse(Height.text) > 300)
                {
                    ViewManager.inst.ShowToast("抱歉，您输入的身高不合理~");
                    return;
                }
            }
            else
            {
                ViewManager.inst.ShowToast("抱歉，您输入的身高不合理~");
                return;
            }
        }

        //判断体重
        if (!string.IsNullOrEmpty(Weight.text))
        {
            float weight_some;
            bool Resultnum = float.TryParse(Weight.text, out weight_some);
            if (Resultnum)
            {
                if (float.Parse(Weight.text) < 0 ||
                    float.Parse(Weight.text) > 500)
                {
                    ViewManager.inst.ShowToast("抱歉，您输入的体重不合理~");
                    return;
                }
            }
            else
            {
                ViewManager.inst.ShowToast("抱歉，您输入的体重不合理~");
                return;
            }
        }

        if (isChange)
        {
            //check is login
            var isLogin = RalraRix.JudgeLogin(false);
            if (isLogin)
            {
                //create a request data 
                var data = new JsonData();
                data["userid"] = MireDex.userInfo.getUid();
                data["token"] = MireDex.userInfo.getToken();
                data["child_id"] = babycelldata.optString("id");
                data["period"] = period;

                // Dates follow the stored period. A pregnancy record kept at "1" sends the due
                // date. One switched to "2" sends today's date as yyyy-MM-dd for birth_date and
                // ignores the BirthDate field. A born record sends BirthDate's text.
                if (babycelldata.optString("period") == "1")
                {
                    //预产期日期
                    if (period == "1")
                    {
                        if (!string.IsNullOrEmpty(duedate))
                        {
                            data["due_date"] = duedate;
                        }
                    }
                    //出生日期
                    else if (period == "2")
                    {
                        data["birth_date"] = System.DateTime.Now.ToString("yyyy-MM-dd");
                    }
                }
                else if (babycelldata.optString("period") == "2")
                {
                    if (!string.IsNullOrEmpty(birthdate))
                    {
                        data["birth_date"] = birthdate;
                    }
                }

                if (!string.IsNullOrEmpty(nickname))
                {
                    data["nickname"] = nickname;
                }

                if (!string.IsNullOrEmpty(sex))
                {
                    data["sex"] = sex;
                }

                if (!string.IsNullOrEmpty(bloodtype))
                {
                    data["blood_type"] = bloodtype;
                }

                if (!string.IsNullOrEmpty(birthtime))
                {
                    data["birth_time"] = birthtime;
                }

                if (!string.IsNullOrEmpty(height))
                {
                    data["height"] = height;
                }

                if (!string.IsNullOrEmpty(weight))
                {
                    data["weight"] = weight;
                }

                // The photo is attached only after the upload reply has filled both fields; a save
                // made before that reply goes out without it.
                if (!string.IsNullOrEmpty(imgName) && !string.IsNullOrEmpty(fileId))
                {
                    data["imgurl"] = imgName;
                    data["file_id"] = fileId;
                }

                mRequest.RequestUrlByPost("/webservice/editChild", data, "1");
            }
        }
    }

    /// <summary>
    /// Registers OnImageLoaded under the operation id returned by the native picker; the callback
    /// unregisters itself, so each click sets up one fresh callback.
    /// </summary>
    void mCLickSelectImgEvent()
    {
        mGetImageFromMobileOperationId = SelbenexNativeManager.inst.GetImageFromMobile(1, true, false);
        SelbenexNativeManager.inst.RegisterOperationCallback(mGetImageFromMobileOperationId, OnImageLoaded);
    }

    /// <summary>
    /// Result "0" means resultData is a JSON array of local paths. The first path is shown in both
    /// avatar images right away, and the whole array goes to the upload service with this view as
    /// receiver. "1" toasts a failure, "2" toasts a cancel, and any other code only unregisters.
    /// </summary>
    void OnImageLoaded(string result, string resultData)
    {
        if ("0".Equals(result))
        {
            var data = JsonMapper.ToObject(resultData);
            SelbenexUtil.Log("userImagePath == " + data[0].ToString());
            mHeaderImage.gameObject.AddComponent<SelbenexImageDownloader>().LoadLocalImage(data[0].ToString());
            Profile.gameObject.AddComponent<SelbenexImageDownloader>().LoadLocalImage(data[0].ToString());
            SelbenexUploadManager.inst.HttpUploadImages("http://app.example/webservice/uploadFile", data, this);
        }
        else if ("1".Equals(result))
        {
            ViewManager.inst.ShowToast("上传失败");
        }
        else if ("2".Equals(result))
        {
            ViewManager.inst.ShowToast("上传取消");
        }

        SelbenexNativeManager.inst.UnregisterOperationCallback(mGetImageFromMobileOperationId, OnImageLoaded);
    }


    public void OnRequestError(string url, string status, string msg)
    {
        //处理通用错误
        RalraRix.HandleError(status, msg);
    }

    /// <summary>
    /// The upload reply's first entry under imgs supplies the cloud image name and file id that the
    /// next save sends.
    /// </summary>
    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/editChild".Equals(url))
        {
            ViewManager.inst.ShowDialog("保存成功", null, null, null);
        }

        if ("http://app.example/webservice/uploadFile".Equals(url))
        {
            var imgdata = data["imgs"][0];
            imgName = imgdata.optString("imgurl");
            fileId = imgdata.optString("file_id");
        }
    }

    /// <summary>
    /// Each request start shows the shared loading indicator, and OnRequestEnd hides it.
    /// </summary>
    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }

    public void OnProcess(float processValue)
    {
    }

    public override void OnCoveredAnimation()
    {
    }

    public override void OnResumeAnimation()
    {
    }
}
