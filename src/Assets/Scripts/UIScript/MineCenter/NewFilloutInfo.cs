/*
 * Shows and edits the signed-in user's profile: avatar, names, age, height, weight, sex,
 * activation state and two linked pregnancy dates. Awake attaches the HTTP request component and
 * wires every control, and Start then fills the fields from MireDex.userInfo before locking date
 * buttons by user status. Choosing a new avatar goes from the native picker to a local preview and
 * an upload, whose reply stores the new image URL. Save validates the fields, posts them to
 * editUser and passes the returned user to RalraRix. Picking either date fills in the other date.
 */
using System;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Selbenex;

/// <summary>
/// Receives replies both from the form's own request component and from the avatar upload manager.
/// </summary>
public class FilloutInfo : SelbenexView, ISelbenexHttpReciever ,ISelbenexHttpUploadReciever {

	public RawImage iv_user;                                // 头像
	public Button header_btn;                               // 头像按键

	public Image ig_activate;                               // 激活状态
	public Text tx_activate;                               // 激活状态
	public Sprite iv_already_activate;                    // 已激活状态
	public Sprite iv_no_activate;                          // 未激活状态

	public InputField et_nickname;                          // 昵称
	public InputField et_realname;                          // 真实姓名
	public InputField et_age;                               // 年龄
	public InputField et_height;                            // 身高
	public InputField et_weight;
	public Toggle mToggleWoman;                                // 女性
	public Toggle mToggleMan;                                  // 男性
	public Button mMenstrualBut;                            // 末次月经更改
	public Text mLastMenLeftText;
	public Text mLastMenRightText;

	public Button mDueDate;
	public Text mDueDateLeftText;
	public Text mDueDateRightText;
	

	public Button btn_save;                                 // 保存设置

	private JsonData mData;
	private SelbenexHttpRequest request;
	private SelbenexImageDownloader mImageDownloader;
    private String mGetImageFromMobileOperationId;

  

    private Color32 co_already_activate = new Color32 (255, 213, 100, 255);
    private Color32 co_no_activate = new Color32 (129, 141, 161, 255);


    /// <summary>
    /// Holds the sex value sent on save. The toggle handlers overwrite it, and so does ShowData,
    /// because switching a toggle on fires those handlers.
    /// </summary>
    private int select_sex = 2;  // 2:女性  1:男性

    private String pushType = string.Empty;

    private void Awake ()
    {
	    // The request reports to this view, so OnRequestStart, OnRequestEnd, OnRequestSuccess and
	    // OnRequestError all arrive here.
	    request = gameObject.AddComponent<SelbenexHttpRequest>();
	    request.SetReciever(this);
	    mImageDownloader = iv_user.gameObject.AddComponent<SelbenexImageDownloader>();

		header_btn.onClick.AddListener (mCLickSelectImgEvent);
		mToggleMan.onValueChanged.AddListener(mClickSelectManEvent);
		mToggleWoman.onValueChanged.AddListener(mClickSelectWoManEvent);

        mMenstrualBut.onClick.AddListener(mClickSelectMastMenstrual);
	    mDueDate.onClick.AddListener(mClickSetUpDueDate);
        btn_save.onClick.AddListener (mClickSaveEvent);
    }

    private void Start ()
    {
		// ShowData switches on a sex toggle, which fires the listeners added in Awake. Awake runs
		// before Start, so the labels and select_sex already match the stored sex.
		ShowData();
        ShowView();
	}

	private void ShowView()
    {
        String status = RalraRix.GetUserStatus();
        if (!string.IsNullOrEmpty(status))
        {
           

            // Status "2" or "4" makes both date buttons read-only. Status "3" and any other status
            // leave them usable.
            if ("2".Equals(status))
            {
				
                mDueDate.interactable = false;
                mMenstrualBut.interactable = false;
            }
            else if ("3".Equals(status))
            {
				
            }
            else if ("4".Equals(status))
            {
                
                mDueDate.interactable = false;
                mMenstrualBut.interactable = false;
            }
			
        }
    }


    public override void OnViewShown (object data, object result)
    {
        if (data != null)
        {
            pushType = (String) data;
        }
    }


	/// <summary>
	/// 选择孕爸
	/// </summary>
	/// <param name="isOn"></param>
	private void mClickSelectManEvent(bool isOn)
    {
	    if (isOn)
	    {
	        select_sex = 1;
		    mLastMenLeftText.text = "孕妈的末次周期";
		    mDueDateLeftText.text = "孕妈的预产期";
        }
	}

    /// <summary>
    /// 点击选择孕妈
    /// </summary>
    /// <param name="isOn"></param>
    private void mClickSelectWoManEvent(bool isOn)
    {
	    if (isOn)
	    {
		    select_sex = 2;
		    mLastMenLeftText.text = "您的末次周期";
		    mDueDateLeftText.text = "您的预产期";
        }
	}


    /// <summary>
    /// 设置末次月经
    /// </summary>
	private void mClickSelectMastMenstrual ()
	{
		// The picker gets a start year of last year, a span of three years and type 3. Its result
		// goes to SetLastMenstrualSuccess.
		GameObject prefab = SelbenexUtil.Instantiate ("Selbenex/DatePicker");
		JsonData data = new JsonData ();
		data["year"] = DateTime.Now.Year - 1;
		data["yearTotal"] = 3;
        data["type"] = 3;
		ViewManager.inst.ShowMaskWindow (prefab, data, Transition.PushInFromBottom);
		prefab.GetComponent<SelbenexDatePicker> ().SetOnResultCallback (SetLastMenstrualSuccess);
	}


	/// <summary>
	/// 设置预产期
	/// </summary>
	private void mClickSetUpDueDate ()
	{
		GameObject setBabyDatePrefab =
			SelbenexUtil.Instantiate ("UIPrefabs/PersonCenter/SetBabyDateActivity");

		setBabyDatePrefab.GetComponent<LDBabyDateSetActivity> ().SetOnSetSuccessCallBack (SetBabyDateSuccess);
		
		JsonData data = new JsonData ();
		// The dialog gets the displayed due date, which may be the placeholder "未填写" if no date is
		// set yet.
		data["date"] = mDueDateRightText.text;
		ViewManager.inst.ShowWindow (setBabyDatePrefab, data, Transition.PushInFromBottom);
	}


#region     选择照片

    /// <summary>
    /// 设置头像
    /// </summary>
    void mCLickSelectImgEvent ()
    {
	    if (RalraRix.JudgeLogin(false))
	    {
		    // The callback is keyed by the operation id the native manager returns. OnImageLoaded
		    // removes it with that same id.
		    mGetImageFromMobileOperationId = SelbenexNativeManager.inst.GetImageFromMobile(1, true, false);
		    SelbenexNativeManager.inst.RegisterOperationCallback(mGetImageFromMobileOperationId, OnImageLoaded);
	    }
    }

	private void OnImageLoaded (string result, string resultData)
	{
		// Result "0" means resultData is a JSON array whose first item is the local image path.
		// That path is previewed right away, and the whole array is uploaded under the user's uid
		// with file type "1".
		if ("0".Equals (result)) {
			JsonData data = JsonMapper.ToObject (resultData);
			iv_user.gameObject.AddComponent<SelbenexImageDownloader>().LoadLocalImage(data[0].ToString());

			JsonData extra = new JsonData();
			extra["objectId"] = MireDex.userInfo.getUid();
			extra["fileType"] = "1";

			SelbenexUploadManager.inst.HttpUploadImages ("http://app.example/webservice/uploadFile", data,
				this, extra);
		} else if ("1".Equals (result)) {
			ViewManager.inst.ShowToast ("上传失败");
		}
		// The callback is removed on every outcome, including result codes other than "0" and "1",
		// so one pick gives one callback.
		SelbenexNativeManager.inst.UnregisterOperationCallback (mGetImageFromMobileOperationId, OnImageLoaded);
	}
#endregion
    private bool heightIsForcus = false;
	private  bool  weightIsForcus = false;
	/// <summary>
	/// Checks a field's range once, on the frame its input loses focus, using a per-field flag that
	/// records it was focused. float.Parse throws if the text is not numeric.
	/// </summary>
	void Update ()
	{
		if (!weightIsForcus)
		{
			if (et_weight.isFocused)
			{
				weightIsForcus = true;
			}
		}
		else
		{
			if (!et_weight.isFocused)
			{
				weightIsForcus = false;

				if (!string.IsNullOrEmpty (et_weight.text) && (float.Parse (et_weight.text) < 20||float.Parse (et_weight.text )>250))
				{
					ViewManager.inst.ShowToast ("抱歉，合理的体重范围是20kg~250kg");
					// This early return leaves heightIsForcus unchanged, so if height also lost
					// focus in this frame, its check runs on the next frame.
					return;
				}
			}
		}

		if (!heightIsForcus)
		{
			if (et_height.isFocused)
			{
				heightIsForcus = true;
			}
		}
		else
		{
			if (!et_height.isFocused)
			{
				heightIsForcus = false;

				if (!string.IsNullOrEmpty (et_height.text) && (float.Parse (et_height.text) < 100||float.Parse (et_height.text )>250))
				{
					ViewManager.inst.ShowToast ("抱歉，合理的身高范围是100cm~250cm~");
					return;
				}
			}
		}
	}
	/// <summary>
	/// Loads the user data.
	/// </summary>
	private void ShowData ()
    {
	    // An empty string means a field is unset. For age, -1 means unset.
	    UserInfo info = MireDex.userInfo;
	    if (!string.IsNullOrEmpty(info.getImgurl()))
	    {
		    mImageDownloader.Download(MireDex.userInfo.getImgurl(), 0);
	    }

        if (string.IsNullOrEmpty (info.getNickName ())) {
            // For an unset field, the first Text child gets "未填写" and the input's text stays
            // empty. Save's empty checks rely on this.
            et_nickname.GetComponentsInChildren<Text>()[0].text = "未填写";
        } else {
            et_nickname.text = info.getNickName ();
        }

		if (string.IsNullOrEmpty (info.getRealName ())) {
			et_realname.GetComponentsInChildren<Text>()[0].text = "未填写";
		} else {
			et_realname.text = info.getRealName ();
		}


		if (info.getAge () != -1) {
			et_age.text = info.getAge ().ToString ();
		}

		if (string.IsNullOrEmpty (info.getHeight ())) {
			et_height.GetComponentsInChildren<Text>()[0].text = "未填写";
		} else {
			et_height.text = info.getHeight ();
		}

		if (string.IsNullOrEmpty (info.getWeight ())) {
			et_weight.GetComponentsInChildren<Text>()[0].text = "未填写";
		} else {
			et_weight.text = info.getWeight ();
		}

		// Sex 2 selects the woman toggle. Any other value, including unset, selects the man
		// toggle.
		if (info.getSex () == 2) {
			mToggleWoman.isOn = true;
		} else {
			mToggleMan.isOn = true;
		}

		if (string.IsNullOrEmpty (info.getLast_mens ())) {
			mLastMenRightText.text = "未填写";
		} else {
			mLastMenRightText.text = info.getLast_mens ();
		}

		if (string.IsNullOrEmpty (info.getDue_date ())) {
			mDueDateRightText.text = "未填写";
		} else {
			mDueDateRightText.text = info.getDue_date ();
		}

        // Only the string "1" counts as activated. Each state sets its own label text, color and
        // sprite.
        if (MireDex.userInfo.GetActivate() == "1") {
            tx_activate.text = "已激活";
            tx_activate.color = co_already_activate;
            ig_activate.sprite = iv_already_activate;
        } else {
            tx_activate.text = "未激活";
            tx_activate.color = co_no_activate;
            ig_activate.GetComponent<Image>().sprite = iv_no_activate;
        }
    }


    /// <summary>
    /// 点击保存信息
    /// </summary>
    void mClickSaveEvent ()
    {

        // Checks run in this order and stop at the first failure with a toast: nickname length,
        // real name length, height 100–250, then weight 20–250. Empty height or weight also stops
        // the save.
        if (et_nickname.text.Length > 10) {
            ViewManager.inst.ShowToast ("昵称不能超过十个字哦！");
            return;
        }

        if (et_realname.text.Length > 10)
        {
	        ViewManager.inst.ShowToast("真实姓名不能超过十个字哦！");
	        return;
        }

        // 判断 身高
        if (!string.IsNullOrEmpty(et_height.text)) {
            if (float.Parse(et_height.text) < 100 || float.Parse(et_height.text) > 250) {
                ViewManager.inst.ShowToast("抱歉，合理的身高范围是100cm~250cm~");
				return;
            }
        } else {
			ViewManager.inst.ShowToast("身高未填写");
			return;
		}

		// 判断 体重
		if (!string.IsNullOrEmpty(et_weight.text))
        {
			if (float.Parse(et_weight.text) < 20 || float.Parse(et_weight.text) > 250) {
				ViewManager.inst.ShowToast("抱歉，合理的体重范围是20kg~250kg");
				return;
			}
		} else {
			ViewManager.inst.ShowToast("抱歉，您输入的体重不合理~");
			return;
		}



	    JsonData parms = new JsonData();
		parms["userid"] = MireDex.userInfo.getUid() ;
		parms["token"] = MireDex.userInfo.getToken() ;
		parms["nickname"] = et_nickname.text;
		parms["realname"] = et_realname.text;
		parms["email"] = string.Empty;
		parms["sex"] = select_sex;

	    // The age input is never given the placeholder in ShowData, so in practice its raw text is
	    // sent, even when empty.
	    if (et_age.text != "未填写")
	    {
		    parms["age"] = et_age.text;
	    }
	    else
	    {
		    parms["age"] = string.Empty;
	    }
		// Validation above already rejected an empty height or weight, so these two fields are
		// always sent.
		if (!string.IsNullOrEmpty(et_height.text)) {
			parms["height"] = et_height.text;
		}
		if (!string.IsNullOrEmpty(et_weight.text)) {
			parms["weight"] = et_weight.text;
		}
		parms["pregnant_status"] = MireDex.userInfo.getPregnant_status();
	    // The date labels show "未填写" when unset. That placeholder, or an empty label, is sent as
	    // an empty string instead.
	    if (mDueDateRightText.text != "未填写" && !string.IsNullOrEmpty(mDueDateRightText.text))
	    {
	        parms["due_date"] =mDueDateRightText.text;
	    }
	    else
	    {
		    parms["due_date"] = string.Empty;
	    }

	    if (mLastMenRightText.text != "未填写" && !string.IsNullOrEmpty(mLastMenRightText.text))
	    {
		    parms["last_mens"] = mLastMenRightText.text;
	    }
	    else
	    {
		    parms["last_mens"] = string.Empty;
	    }

		request.RequestUrlByPost ("/webservice/editUser", parms, "1");
	}


	public void OnRequestError (string url, string status, string msg)
	{
		RalraRix.HandleError(status, msg);
	}

	public void OnRequestSuccess (string url, JsonData data)
	{
		// Replies are told apart by the exact URL string. The upload is matched by its full URL,
		// and the profile save by its relative path.
		if ("/webservice/editUser".Equals (url)) {
			ViewManager.inst.ShowToast ("保存成功");
			SelbenexUtil.Log("保存成功 === "+ data.ToJson());
			// The reply's "user" object is passed on so the stored profile matches what the server
			// saved.
			RalraRix.HandleUserInfo(data["user"]);
		} else if ("http://app.example/webservice/uploadFile".Equals(url)) {

			// Only the first uploaded image's "imgurl" is kept as the avatar URL.
			JsonData img = (data["imgs"] as JsonData)[0];
            MireDex.userInfo.setImgurl(img.optString("imgurl"));


		}




	}

	public void OnRequestStart (string url)
    {
		// The loading indicator is shown on each request start and hidden on each request end,
		// through these two callbacks.
		ViewManager.inst.ShowLoading ();
	}

	public void OnRequestEnd (string url)
    {
		ViewManager.inst.HideLoading ();
	}

	public void OnProcess (float processValue)
	{
	}

	private void SetBabyDateSuccess(string date){
		mDueDateRightText.text=date;
		// The last-period date is taken as 280 days before the chosen due date. 280 × 24 × 60 × 60
		// × 1000 = 24,192,000,000 ms. That is larger than int can hold, and the L suffix makes the
		// whole product long.
		long unixDelta =SelbenexTimeManager.getLongFromYMDStr(date);
		long parseDate = unixDelta -280L*24*60*60*1000;
		mLastMenRightText.text =  SelbenexTimeManager.getYMDStrFromLong(parseDate);

		
	}


	private void SetLastMenstrualSuccess(string y, string m, string d)
	{
		// The date is joined as year-month-day with hyphens, with no padding added, so its form
		// depends on the strings the picker returns.
		string str = y + "-" + m + "-" + d;
		mLastMenRightText.text = str;
		// The due date shown comes from RalraRix.getCurrentCalculateDate, using the same year,
		// month and day.
		mDueDateRightText.text = RalraRix.getCurrentCalculateDate(y, m, d);
	}
}
