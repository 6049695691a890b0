/*
 * Lets the user view and edit the profile shown from `MireDex.userInfo` (sex, names, height,
 * weight, age, period, cycle, due date, last menstrual date) and posts it to
 * `/webservice/editUser`. `Start` creates the HTTP request component, wires the buttons and fills
 * the fields through `ShowData`. `Update` watches the height and weight inputs and shows a range
 * toast when either loses focus. The due-date and last-period pickers write back through callbacks
 * that keep the two dates linked. A successful save refreshes login data and closes the window
 * after 1.5 seconds, and `OnViewShown` switches the window into register mode.
 */
using Selbenex;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;
public class LDPersonCenterMoreActivity : SelbenexView,ISelbenexHttpReciever {

    public InputField et_nickname;
    public InputField et_realname;
    public InputField et_height;
    public InputField et_weight;
    public InputField et_Period;
    public InputField et_cycle;
    public InputField et_age;

    public Button btn_toggle_man;
    public Button btn_toggle_woman;
    public Button btn_monther_status;
    public Button btn_baby_data;
    public Button btn_save;
    public Button mLastMenstrualBut;

    public Image iv_man;
    public Image iv_woman;
    public Image iv_MotherStatusAndBabyDataBg;
    public Image iv_PeriodBg;
    public Image iv_CycleBg;
    public Image iv_PeriodAndCycleBg;

    public Text tv_mother_status;
    public Text tv_baby_time;
    public Text mLastMenstrualText;

    public Text mJingQiText;
    public Text mZhouQiText;
    public Text mYuChangQiText;
    public Text mFinalCycle;

    public Button mBackButton;
    public Button mNextStepBut;

    public Texture2D img_sex_select;
    public Texture2D img_sex_no_select;

    /// <summary>
    /// Not read or written anywhere in the code shown.
    /// </summary>
    private JsonData mData;

    /// <summary>
    /// 1 means man and 2 means woman, matching the values the toggle methods set. Starting at 2
    /// makes the first call to the woman toggle return early.
    /// </summary>
    private int select_sex=2;
    private SelbenexHttpRequest request;

    /// <summary>
    /// Set to "register" only by `OnViewShown`. Its value decides whether `mClickSaveEvent` runs
    /// the extra register-only checks.
    /// </summary>
    private string isRegister = null;
    

    /// <summary>
    /// With null data nothing happens, not even listener wiring. With "register" the back button is
    /// hidden and the next-step button shown. Both buttons then close the window through
    /// `OnClickBack`.
    /// </summary>
    public override void OnViewShown(object data, object result)
    {
        if (data == null) {
            return;
        }
        if ("register".Equals(data.ToString()))
        {
            isRegister = "register";
            mBackButton.gameObject.SetActive(false);
            mNextStepBut.gameObject.SetActive(true);
        }

        mBackButton.onClick.AddListener(OnClickBack);
        mNextStepBut.onClick.AddListener(OnClickBack);
    }

    // Use this for initialization
    void Start () {
        // The request component is added to this GameObject and reports back to this view. That is
        // why the view implements `ISelbenexHttpReciever` and receives the loading, error and
        // success callbacks below.
        request = gameObject.AddComponent<SelbenexHttpRequest>();
		request.SetReciever(this);

        btn_toggle_man.onClick.AddListener(mClickSelectManEvent);
        btn_toggle_woman.onClick.AddListener(mClickSelectWoManEvent);
        btn_save.onClick.AddListener(mClickSaveEvent);
        btn_monther_status.onClick.AddListener(mClickSelectMotherStatusEvent);
        btn_baby_data.onClick.AddListener(mClickBabyDateEvent);
        mLastMenstrualBut.onClick.AddListener(mClickSelectMastMenstrual);
        ShowData();
    }

    private void OnClickBack()
    {
        ViewManager.inst.HideWindow(gameObject,null,Transition.PushOutToBottom,null,true,true);
    }
    
    /// <summary>
    /// Remembers whether the weight field was focused last frame, so `Update` can detect the moment
    /// focus is lost.
    /// </summary>
    private bool weightIsForcus = false;

    private bool heightIsForcus = false;
    
    // Update is called once per frame
    void Update () {

        #region 修改体重监听
        // Edge detection: the first focused frame sets the flag, and the first unfocused frame
        // after that clears it and validates once. Text that does not parse as a float is skipped
        // silently. A weight of 15, for example, is below 20 and shows the toast.
        if (!weightIsForcus)
        {
            if (et_weight.isFocused)
            {
                weightIsForcus = true;
            }
        }else if (!et_weight.isFocused)
        {
            weightIsForcus = false;
            float weightValue;
            if (float.TryParse(et_weight.text, out weightValue) && (weightValue < 20 || weightValue > 250))
            {
				ViewManager.inst.ShowToast("抱歉，合理的体重范围是20kg~250kg");
                // Returning here leaves `heightIsForcus` unchanged, so any pending height check
                // runs on a later frame instead.
                return;
            }
        }
        #endregion
        #region 修改身高监听
        // Same focus-loss pattern as weight, with a valid range of 100 to 250.
        if (!heightIsForcus)
        {
            if (et_height.isFocused)
            {
                heightIsForcus = true;
            }
        }else if (!et_height.isFocused)
        {
            heightIsForcus = false;
            float heightValue;
            if (float.TryParse(et_height.text, out heightValue) && (heightValue < 100 || heightValue > 250))
            {
				ViewManager.inst.ShowToast("抱歉，合理的身高范围是100cm~250cm~");
                return;
            }
        }
        #endregion
    }

    /// <summary>
    /// 身高改变事件
    /// </summary>
    /// <param name="arg0"></param>
    private void mHeightValueChangeEvent(String arg0)
    {
        
        // Empty input is ignored. Any other value outside 100 to 250 shows a toast but the input
        // is kept.
        if (!string.IsNullOrEmpty(arg0))
        {
            float num = float.Parse(arg0);
            if (num<100 || num>250)
            {
                ViewManager.inst.ShowToast("正确范围是100cm~250cm哦！");
            }
            SelbenexUtil.Log("================================="+arg0);
        }

        
    }

    /// <summary>
    /// 体重改变事件
    /// </summary>
    /// <param name="arg0"></param>
    private void mWeightValueChangeEvent(String arg0)
    {
        if (!string.IsNullOrEmpty(arg0))
        {
            float num = float.Parse(arg0);
            if (num < 20 || num > 250)
            {
                ViewManager.inst.ShowToast("正确范围是20kg~250kg哦！");
            }
            SelbenexUtil.Log("=================================" + arg0);
        }
    }

    /// <summary>
    /// 显示基本信息数据
    /// </summary>
    private void ShowData() {
        // Each text field that has no stored value gets the placeholder text written into the
        // first `Text` found under its `InputField`, not into the field's value. The value
        // therefore stays empty, which the save checks rely on.
        UserInfo userInfo = MireDex.userInfo;

        int sex = userInfo.getSex();
        // Any value other than 2 selects man. Because `select_sex` starts at 2, the woman branch
        // returns at once on first display, and the labels and images stay as the scene set them.
        if (sex==2)
        {
            mClickSelectWoManEvent();
        }
        else
        {
            mClickSelectManEvent();
        }
        if (string.IsNullOrEmpty(userInfo.getNickName()))
        {
            et_nickname.GetComponentsInChildren<Text>()[0].text = "未填写";
        }
        else
        {
            et_nickname.text = userInfo.getNickName();
        }

        if (string.IsNullOrEmpty(userInfo.getRealName()))
        {
            et_realname.GetComponentsInChildren<Text>()[0].text="未填写";
        }
        else
        {
            et_realname.text = userInfo.getRealName();
        }

        if (string.IsNullOrEmpty(userInfo.getHeight()))
        {
            et_height.GetComponentsInChildren<Text>()[0].text = "未填写";
        }
        else
        {
            et_height.text = userInfo.getHeight();
        }

        if (string.IsNullOrEmpty(userInfo.getWeight()))
        {
            et_weight.GetComponentsInChildren<Text>()[0].text = "未填写";
        }
        else
        {
            et_weight.text = userInfo.getWeight();
        }
        if (string.IsNullOrEmpty(userInfo.getCycles()))
        {
            et_cycle.GetComponentsInChildren<Text>()[0].text = "未填写";
        }
        else
        {
            et_cycle.text = userInfo.getCycles();
        }
        if (string.IsNullOrEmpty(userInfo.getPeriod()))
        {
            et_Period.GetComponentsInChildren<Text>()[0].text = "未填写";
        }
        else
        {
            et_Period.text = userInfo.getPeriod();
        }
        if (string.IsNullOrEmpty(userInfo.getDue_date()))
        {
            tv_baby_time.text = "未填写";
        }
        else
        {
            tv_baby_time.text = userInfo.getDue_date();
        }
        // The mother status is shown only when it parses to an integer from 1 to 4. Empty or
        // out-of-range values show the placeholder instead.
        if (string.IsNullOrEmpty(userInfo.getPregnant_status()) || 4 < int.Parse(userInfo.getPregnant_status()) || int.Parse(userInfo.getPregnant_status()) < 1)
        {
            tv_mother_status.text = "未填写";
        }
        else
        {
            tv_mother_status.text = userInfo.getPregnant_status() + "";
        }
        // An age of -1 leaves the age field untouched.
        if (userInfo.getAge() != -1)
        {
            et_age.text = userInfo.getAge() + "";
        }
        if (string.IsNullOrEmpty(userInfo.getLast_mens()))
        {
            mLastMenstrualText.text = "未填写";
        }
        else
        {
            mLastMenstrualText.text = userInfo.getLast_mens();
        }
    }
    /// <summary>
    /// 保存数据
    /// </summary>
    private void mClickSaveEvent() {
        // Checks run in a fixed order and stop at the first failure: name lengths of at most 10
        // characters, then height 100 to 250, then weight 20 to 250. An empty height or weight
        // also blocks the save.
        if (et_nickname.text != null && et_nickname.text.Length > 10)
        {
            ViewManager.inst.ShowToast("昵称不能超过十个字哦！");
            return;
        }
        if (et_realname.text != null && et_realname.text.Length > 10)
        {
            ViewManager.inst.ShowToast("真实姓名不能超过十个字哦！");
            return;
        }
        if (!string.IsNullOrEmpty(et_height.text))
        {
            float hegith = float.Parse(et_height.text);
            if (hegith < 100 || hegith > 250)
            {
				ViewManager.inst.ShowToast("抱歉，合理的身高范围是100cm~250cm~");
                return;
            }
        }else if (string.IsNullOrEmpty(et_height.text))
        {
            ViewManager.inst.ShowToast("身高未填写");
            return;
        }

        if (!string.IsNullOrEmpty(et_weight.text))
        {
            float weight = float.Parse(et_weight.text);
            if (weight < 20 || weight > 250)
            {
				ViewManager.inst.ShowToast("抱歉，合理的体重范围是20kg~250kg");
                return;
            }
        }else if (string.IsNullOrEmpty(et_weight.text))
        {
			ViewManager.inst.ShowToast("抱歉，您输入的体重不合理~");
			return;
		}

		JsonData httpParams = new JsonData();

        httpParams["userid"] = MireDex.userInfo.getUid();
        httpParams["token"] = MireDex.userInfo.getToken();
        httpParams["nickname"] = et_nickname.text;
        httpParams["realname"] = et_realname.text;
        httpParams["email"] = string.Empty;
        httpParams["sex"] = select_sex;
        // Fields that show the placeholder text are sent as empty strings rather than as the
        // placeholder.
        if (et_age.text!="未填写")
        {
            httpParams["age"] = et_age.text;
        }
        else
        {
            httpParams["age"] = string.Empty;
        }
        if (!string.IsNullOrEmpty(et_height.text))
        {
            httpParams["height"] = et_height.text;
        }
        if (!string.IsNullOrEmpty(et_weight.text))
        {
            httpParams["weight"] = et_weight.text;
        }
        // The mother status is taken from the stored user info, not from the label, because this
        // screen never edits it.
        httpParams["pregnant_status"] = MireDex.userInfo.getPregnant_status();
        if ("未填写" != tv_baby_time.text && !string.IsNullOrEmpty(tv_baby_time.text))
        {
            httpParams["due_date"] = tv_baby_time.text;
        }
        else
        {
            httpParams["due_date"] = string.Empty;
        }
        httpParams["period"] = et_Period.text;
        httpParams["cycles"] = et_cycle.text;
        if ("未填写" != mLastMenstrualText.text && !string.IsNullOrEmpty(mLastMenstrualText.text))
        {
            httpParams["last_mens"] = mLastMenstrualText.text;
        }
        else
        {
            httpParams["last_mens"] = string.Empty;
        }

        // In register mode a due date is also required. These checks run after the parameters are
        // built, so a failure simply discards them.
        if ("register".Equals(isRegister))
        {
            if (tv_baby_time.text == "未填写" || string.IsNullOrEmpty(tv_baby_time.text))
            {
				ViewManager.inst.ShowToast("请设置您的预产期~");
                return;
            }
            if (string.IsNullOrEmpty(et_weight.text))
            {
				ViewManager.inst.ShowToast("请设置您的体重~");
                return;
            }
            if (string.IsNullOrEmpty(et_weight.text))
            {
				ViewManager.inst.ShowToast("请设置您的身高~");
                return;
			}
        }
        request.RequestUrlByPost("/webservice/editUser", httpParams, "1");
    }

    /// <summary>
    /// 宝宝日期
    /// </summary>
    private void mClickBabyDateEvent() {
        // The date screen receives the currently shown due date (possibly the placeholder) under
        // "date". It reports a chosen date back through `SetBabyDateSuccess`.
        GameObject go= SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/SetBabyDateActivity");
        go.GetComponent<LDBabyDateSetActivity>().SetOnSetSuccessCallBack(SetBabyDateSuccess);

        JsonData data = new JsonData();
		data["date"] = tv_baby_time.text;
		ViewManager.inst.ShowWindow(go, data, Transition.PushInFromBottom, null, true);
    }

    /// <summary>
    /// 孕妈状态未写
    /// </summary>
    private void mClickSelectMotherStatusEvent() {

    }
    /// <summary>
    /// 末次经期
    /// </summary>
    private void mClickSelectMastMenstrual() {
        GameObject gameObject = SelbenexUtil.Instantiate("Selbenex/DatePicker");
		JsonData data = new JsonData();
		// The picker's starting year is one less than the current year. The other two values are
		// passed as they stand.
		data["year"] = DateTime.Now.Year - 1;
		data["yearTotal"] = 3;
		data["type"] = 3;
		ViewManager.inst.ShowMaskWindow(gameObject, data, Transition.PushInFromBottom, null, true);
		gameObject.GetComponent<SelbenexDatePicker>().SetOnResultCallback(SetLastMenstrualSuccess);

    }
    /// <summary>
    /// 选择男性
    /// </summary>
    private void mClickSelectManEvent() {
        // Returning early when man is already selected skips rebuilding the sprites. The labels
        // switch to wording about the expectant mother instead of "your".
        if (select_sex==1)
        {
            return;
        }
        mJingQiText.text = "孕妈的经期";
        mZhouQiText.text ="孕妈的周期";
        mYuChangQiText.text ="孕妈的预产期";
        mFinalCycle.text ="孕妈的末次周期";

        iv_woman.sprite = RalraRix.CreateSp(img_sex_no_select, 0, 0);
		iv_man.sprite = RalraRix.CreateSp(img_sex_select, 0, 0);
        select_sex = 1;
    }
    /// <summary>
    /// 选择女性
    /// </summary>
    private void mClickSelectWoManEvent() {
        if (select_sex == 2)
        {
            return;
        }
        mJingQiText.text = "经期";
        mZhouQiText.text = "周期";
        mYuChangQiText.text = "您的预产期";
        mFinalCycle.text = "您的末次周期";
        iv_woman.sprite = RalraRix.CreateSp(img_sex_select, 0, 0);
        iv_man.sprite = RalraRix.CreateSp(img_sex_no_select, 0, 0);
        select_sex = 2;
    }

    #region 
    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }

    /// <summary>
    /// Only the edit URL is handled. The returned data is passed to `HandlerLoginData`, and the
    /// window is hidden by a coroutine after 1.5 seconds so the success toast stays visible.
    /// </summary>
    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/editUser".Equals(url))
        {
            ViewManager.inst.ShowToast("保存成功");
            
            RalraRix.HandlerLoginData(data, null);
            SelbenexUtil.Log(" ========================= "+data.ToJson());
            StartCoroutine(RalraRix.DelayToInvokeDo(()=> { ViewManager.inst.HideWindow(gameObject,null,Transition.PushOutToBottom,null,true,true);}, 1.5f));
        }
    }

    public override void OnCoveredAnimation()
    {
        
    }

    public override void OnResumeAnimation()
    {
        
    }

    #endregion

    /// <summary>
    /// 宝宝日期设置成功回调
    /// </summary>
    /// <param name="date"></param>
    private void SetBabyDateSuccess(string date)
    {
        // The last-period date is derived by subtracting 280 days: 24 × 3600 × 1000 × 280 =
        // 24,192,000,000 ms from the due date's millisecond value, then formatted back to a
        // year-month-day string.
        tv_baby_time.text = date;
        long preTime = SelbenexTimeManager.getLongFromYMDStr(date);
        long lastTime = preTime - 24L * 3600L * 1000L * 280L;
        mLastMenstrualText.text = SelbenexTimeManager.getYMDStrFromLong(lastTime);
    }

    private void SetLastMenstrualSuccess(string y,string m,string d)
    {
        // The picker's parts are joined with hyphens exactly as given. The due date is then
        // recomputed from the same three parts, so each date picker overwrites the other field.
        string date = y + "-" + m + "-" + d;
        mLastMenstrualText.text = date;
        tv_baby_time.text = RalraRix.getCurrentCalculateDate(y, m, d);
    }

}
