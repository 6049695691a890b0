/*
 * Collects and submits a claim report for one policy. OnViewShown takes the policy record as
 * JsonData and fills the read-only header texts. The two dropdowns set ReasonCode and
 * CasualtyCode. The native area picker sets Province, City and District, and the native time
 * picker sets TimeText. The confirm button checks the required fields and posts everything to
 * addMemberClaim; on success HanldJson reads the returned registration number and opens the native
 * image-upload screen, and that screen's success callback closes this window. Native callbacks are
 * keyed by the ids returned when each screen is opened, and OnDestroy unregisters the time and
 * upload callbacks.
 */
using System;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ClaimApply : SelbenexView, ISelbenexHttpReciever
{
    public Button CloseBtn;
    SelbenexHttpRequest _request;
    public Text Policy;
    public Text Name;
    public Text PhoneNum;
    public Text IDNum;
    public Text BirthText;
    public InputField DamageAddr;
    public Dropdown DamageCode;
    public Dropdown Casualty;
    public InputField Context;

    [SerializeField]
    Text CityText;
    public Button CityBtn;
    public Button TimeBtn;
    public Text TimeText;
    public Button EnsureBtn;

    JsonData MemberData;
    bool IdCurrent;
    bool PhoneCurrent;

    /// <summary>
    /// Defaults match index 0 of each dropdown, so a claim sent without touching either dropdown
    /// carries "1" and "414"; OnCasualtySelect and OnReasonSelect overwrite them.
    /// </summary>
    string CasualtyCode = "1";
    string ReasonCode = "414";

    /// <summary>
    /// Id returned by SelectAreaFromMobile; AreaSelectedHandler uses it to unregister itself after
    /// any result.
    /// </summary>
    string AreaStrFromMobileId;

    /// <summary>
    /// Set only by AreaSelectedHandler and sent as separate damage_province, damage_city and
    /// damage_district fields, while CityText shows the three joined.
    /// </summary>
    string Province;
    string City;
    string District;

    /// <summary>
    /// Set in HanldJson after a successful claim post; OnDestroy looks for it before unregistering
    /// the upload callback.
    /// </summary>
    string OpenInsuranceLoadImgUiId;
    void Start()
    {
        // RequestAddClaim depends on _request, which exists only after Start has run; SetReciever
        // makes this view the receiver of the OnRequest callbacks below.
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
        Init();
    }

    void Init()
    {
        EnsureBtn.onClick.AddListener(mCLickEnsureEvent);
        CloseBtn.onClick.AddListener(CloseMe);
        DamageCode.onValueChanged.AddListener(OnReasonSelect);
        Casualty.onValueChanged.AddListener(OnCasualtySelect);
        CityBtn.onClick.AddListener(SelectCity);
        TimeBtn.onClick.AddListener(mClickSelectTimeEvent);
        // 这是选择时间的Btn

    }

    //显示需要理赔的保单号
    public override void OnViewShown(System.Object data, System.Object result)
    {
        // data must be the policy record; its c_ply_no, name, mobile and cert_no fields fill the
        // header texts.
        if (data != null)
        {
            MemberData = (JsonData)data;

            SelbenexUtil.Log(" ==============" + MemberData.ToJson());
            ShowData();
        }
        else
        {
            Debug.LogError("TMD出错了，需要要取保单号");
        }
    }

    void ShowData()
    {
        Policy.text = MemberData.optString("c_ply_no");
        Name.text = MemberData.optString("name");
        PhoneNum.text = MemberData.optString("mobile");
        IDNum.text = MemberData.optString("cert_no");
        // The birth date is derived from the ID number text rather than read from the record.
        BirthText.text = SelbenexUtil.GetBirthByIDCard(IDNum.text);
    }

    void mCLickEnsureEvent()
    {
        RequestAddClaim();
    }
    void CloseMe()
    {
        ViewManager.inst.HideWindow(gameObject);
    }

    void RequestAddClaim()
    {
        // Checks run in this order and stop at the first empty field, showing one toast: name,
        // area, address, summary, time. Province, City and District are not checked on their own
        // because they are set together with CityText.
        if (string.IsNullOrEmpty(Name.text))
        {
            ViewManager.inst.ShowToast("请填写被保人姓名");
            return;
        }
        if (string.IsNullOrEmpty(CityText.text))
        {
            ViewManager.inst.ShowToast("请选择出险地区");
            return;
        }
        if (string.IsNullOrEmpty(DamageAddr.text))
        {
            ViewManager.inst.ShowToast("请填写出险地点");
            return;
        }
        if (string.IsNullOrEmpty(Context.text))
        {
            ViewManager.inst.ShowToast("请填写出险摘要");
            return;
        }
        if (string.IsNullOrEmpty(TimeText.text))
        {
            ViewManager.inst.ShowToast("请选择出险时间");
            return;
        }



        // userid and token come from the logged-in user; damage_code and extent_casualtiess carry
        // the string codes from the dropdown handlers, not the dropdown indices.
        JsonData data = new JsonData();
        data["userid"] = (JsonData)MireDex.userInfo.getUid();
        data["token"] = (JsonData)MireDex.userInfo.getToken();
        data["policy_no"] = (JsonData)Policy.text;
        data["name"] = (JsonData)Name.text;
        data["phone_number"] = (JsonData)PhoneNum.text;
        data["identify_number"] = (JsonData)IDNum.text;
        data["damage_code"] = (JsonData)ReasonCode;
        data["extent_casualtiess"] = (JsonData)CasualtyCode;
        data["context"] = (JsonData)Context.text;
        data["damage_province"] = (JsonData)Province;
        data["damage_city"] = (JsonData)City;
        data["damage_district"] = (JsonData)District;
        data["damage_address"] = (JsonData)DamageAddr.text;
        data["damage_date"] = (JsonData)TimeText.text;
        // The reply comes back through OnRequestSuccess, matched on this same path.
        _request.RequestUrlByPost("/webservice/addMemberClaim", data, "1");
    }

    /// <summary>
    /// Any length other than 18 is checked with the 15-digit rule. A valid ID sets IdCurrent and
    /// refills BirthText; an invalid one clears IdCurrent and shows a toast.
    /// </summary>
    void IDcheckout(string id)
    {
        bool result;
        if (id.Length == 18)
        {
            result = SelbenexUtil.IsIDCard18(id);
        }
        else
        {
            result = SelbenexUtil.IsIDCard15(id);
        }

        if (result)
        {
            IdCurrent = true;
            BirthText.text = SelbenexUtil.GetBirthByIDCard(id);

        }
        else
        {

            IdCurrent = false;
            ViewManager.inst.ShowToast("请填写正确的身份证号码!");
        }
    }

    void PhoneNumCheck(string phonenum)
    {
        bool result = SelbenexUtil.IsPhoneNum(phonenum);
        if (result)
        {
            PhoneCurrent = true;
        }
        else
        {
            PhoneCurrent = false;
            ViewManager.inst.ShowToast("请输入正确的手机号");
        }
    }

    /// <summary>
    /// Maps dropdown index 0, 1 and 2 to reason codes 414, 415 and 416; any other index keeps the
    /// previous code. ClaimView turns these codes back into labels.
    /// </summary>
    void OnReasonSelect(int index)
    {
        switch (index)
        {
            case 0:
                ReasonCode = "414";
                break;
            case 1:
                ReasonCode = "415";
                break;
            case 2:
                ReasonCode = "416";
                break;
        }
    }

    /// <summary>
    /// Index 4 maps to "6", not "5", so picking the fifth option sends extent_casualtiess "6".
    /// Indices outside 0 to 4 keep the previous code.
    /// </summary>
    void OnCasualtySelect(int index)
    {
        SelbenexUtil.Log("index === " + index);
        switch (index)
        {
            case 0:
                CasualtyCode = "1";
                Debug.LogWarning("初始化的时候选择了！！！！！");
                break;
            case 1:
                CasualtyCode = "2";
                break;
            case 2:
                CasualtyCode = "3";
                break;
            case 3:
                CasualtyCode = "4";
                break;
            case 4:
                CasualtyCode = "6";
                break;
        }
    }

    void OnDestroy()
    {
        // Each callback is unregistered only if its id is listed in Messenger.eventTable.
        if (Messenger.eventTable.ContainsKey(SelectTimeFromMobileId))
        {
            SelbenexNativeManager.inst.UnregisterOperationCallback(SelectTimeFromMobileId, SelectTimeHandler);
        }
        if (Messenger.eventTable.ContainsKey(OpenInsuranceLoadImgUiId))
        {
            SelbenexNativeManager.inst.UnregisterOperationCallback(OpenInsuranceLoadImgUiId, mLoadImgFInish);
        }
    }
    string SelectTimeFromMobileId;
    string time;
    void mClickSelectTimeEvent()
    {
        if (RalraRix.JudgeLogin())
        {
            // The returned id keys the callback registration and is what OnDestroy later looks
            // for.
            SelectTimeFromMobileId = SelbenexNativeManager.inst.SelectTimeFromMobile(0);
            SelbenexNativeManager.inst.RegisterOperationCallback(SelectTimeFromMobileId, SelectTimeHandler);
        }
    }
    void SelectCity()
    {
        SelbenexUtil.Log("选择所在省市区 ======= " +RalraRix.JudgeLogin());
        if (RalraRix.JudgeLogin())
        {
            AreaStrFromMobileId = SelbenexNativeManager.inst.SelectAreaFromMobile();
            SelbenexNativeManager.inst.RegisterOperationCallback(AreaStrFromMobileId, AreaSelectedHandler);
        }
    }
    /// <summary>
    /// Result "0" means a time was picked, and the Time field of the JSON in resultData becomes
    /// TimeText. Any other result leaves the previous time in place.
    /// </summary>
    void SelectTimeHandler(string result, string resultData)
    {
        if ("0".Equals(result))
        {
            Debug.Log("选择的时间为~~~" + resultData);
            JsonData responseData = JsonMapper.ToObject(resultData);
            time = responseData.optString("Time");
            TimeText.text = time;
        }
    }

    /// <summary>
    /// Result "0" stores the three parts and shows them joined with no separator; for example, "A",
    /// "B" and "C" show as "ABC". Result "1" shows a retry toast, and "2" (cancelled) does nothing.
    /// The callback is unregistered after every result, so each tap on CityBtn registers a fresh
    /// one.
    /// </summary>
    void AreaSelectedHandler(string result, string resultData)
    {
        if ("0".Equals(result))
        {
            Debug.Log("选择的地区数据为~~~" + resultData);
#pragma warning disable 0219
            //iOS/Android交互数据，result=0表示成功
            JsonData responseData = JsonMapper.ToObject(resultData);
            Province = responseData.optString("province");
            City = responseData.optString("city");
            District = responseData.optString("district");
            string cityText = Province + City + District;

            CityText.text = cityText;
        }
        else if ("1".Equals(result))
        {
            ViewManager.inst.ShowToast("选择失败,请重试");
        }
        else if ("2".Equals(result))
        {
            //用户取消了交互
        }
        SelbenexNativeManager.inst.UnregisterOperationCallback(AreaStrFromMobileId, AreaSelectedHandler);
#pragma warning restore 0219
    }

    //加载图片结束后进行的回调
    void mLoadImgFInish(string result, string resultData)
    {
        // Only result "0" closes the apply window; any other result leaves it open.
        SelbenexUtil.Log("上传图片后才能够===== " + result);
        if ("0".Equals(result))
        {
            CloseMe();
        }
    }

    /// <summary>
    /// The reply must contain a claim object with regist_no, and an empty number stops here with a
    /// toast. Otherwise the policy's type and the number open the native upload screen, and the
    /// returned id is kept for OnDestroy.
    /// </summary>
    void HanldJson(JsonData data)
    {
        JsonData claim = data["claim"];
        string regist_no = claim.optString("regist_no");
        if (string.IsNullOrEmpty(regist_no))
        {
            ViewManager.inst.ShowToast("获取报案号为空");
            return;
        }

        OpenInsuranceLoadImgUiId = SelbenexNativeManager.inst.OpenInsuranceLoadImgUi(MemberData.optString("type"), regist_no);

        SelbenexNativeManager.inst.RegisterOperationCallback(OpenInsuranceLoadImgUiId, mLoadImgFInish);

    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }
    public void OnRequestSuccess(string url, LitJson.JsonData data)
    {
        // Only the claim post is handled; replies for other paths are ignored.
        if (url.Equals("/webservice/addMemberClaim"))
        {
            SelbenexUtil.Log("上传成功=============================" + data.ToJson());
            HanldJson(data);
        }
    }
    public void OnRequestStart(string url)
    {
        // ShowLoading and HideLoading bracket every request made through _request.
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }
}
