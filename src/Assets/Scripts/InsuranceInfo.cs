/*
 * Form for entering the insured person's details and creating a policy. Init wires ID and phone
 * validation to end-of-edit events and fills in the coverage dates. Update enables EnsureBtn only
 * while every field is filled and both checks have passed. The native area picker fills CityText,
 * and the confirm button posts the form to addMemberInsurance; a successful reply opens the policy
 * view and closes this form.
 */
using Selbenex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//信息完善页面
public class InsuranceInfo : SelbenexView, ISelbenexHttpReciever
{
    public Button CloseBtn;
    SelbenexHttpRequest _request;
    public InputField NameText;
    public Button DocuType;
    public InputField DocuNum;
    [SerializeField]
    Text BirthText;
    [SerializeField]
    Text CityText;
    public Button CityBtn;
    public InputField PhoneNum;
    public Button EnsureBtn;

    public InputField DetailAddress;
    public Text InsStartDate;
    public Text InsEndDate;

    /// <summary>
    /// Normal ID text colour; ColorCheck restores it on the next edit after IDcheckout turns an
    /// invalid number red.
    /// </summary>
    Color InputColor = new Color32(145, 224, 204, 255);//原始颜色

    bool IdCurrent;
    bool PhoneCurrent;

    /// <summary>
    /// Starts true so the first Update with incomplete fields disables EnsureBtn. After that,
    /// interactable is set only when readiness changes, not every frame.
    /// </summary>
    bool IsReady = true;

    LitJson.JsonData mData;
    string AreaStrFromMobileId;

    void Start()
    {
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
        Init();

    }
    void Init()
    {
        CloseBtn.onClick.AddListener(CloseMe);
        CityBtn.onClick.AddListener(SelectCity);
        DocuNum.onEndEdit.AddListener(IDcheckout);
        DocuNum.onValueChanged.AddListener(ColorCheck);
        PhoneNum.onEndEdit.AddListener(PhoneNumCheck);
        EnsureBtn.onClick.AddListener(RequstAddInsurance);

        // Coverage runs from midnight on the day after opening to 23:59:59 one year after that
        // day. These texts are only displayed and are not part of the request.
        InsStartDate.text = System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd 00:00:00");
        InsEndDate.text = System.DateTime.Now.AddYears(1).AddDays(1).ToString("yyyy-MM-dd 23:59:59");
    }
    /// <summary>
    /// Neither data nor result is used, so the form always starts empty.
    /// </summary>
    public override void OnViewShown(System.Object data, System.Object result)
    {
        if (data != null)
        {
        }
        else
        {
            if (result != null)
            {
            }
        }
    }

    void CloseMe()
    {
        ViewManager.inst.HideWindow(gameObject);
    }

    void Update()
    {
        // Name and ID are read from the inputs' text components. Birth and city must also differ
        // from the 请选择 placeholder, which counts as unset. The phone text is covered by
        // PhoneCurrent, which is true only after a valid end of edit.
        if (!string.IsNullOrEmpty(NameText.textComponent.text) && !string.IsNullOrEmpty(DocuNum.textComponent.text) && !string.IsNullOrEmpty(BirthText.text) && BirthText.text != "请选择" && !string.IsNullOrEmpty(CityText.text) && CityText.text != "请选择" && IdCurrent && PhoneCurrent && !string.IsNullOrEmpty(DetailAddress.text))
        {
            if (!IsReady)
            {
                IsReady = true;
                EnsureBtn.interactable = true;
            }
        }
        else
        {
            if (IsReady)
            {
                IsReady = false;
                EnsureBtn.interactable = false;
            }
        }
    }
    void SelectCity()
    {
        if (RalraRix.JudgeLogin())
        {
            // The returned id lets AreaSelectedHandler unregister itself once a result arrives.
            AreaStrFromMobileId = SelbenexNativeManager.inst.SelectAreaFromMobile();
            SelbenexNativeManager.inst.RegisterOperationCallback(AreaStrFromMobileId, AreaSelectedHandler);
        }
    }

    void AreaSelectedHandler(string result, string resultData)
    {
        if ("0".Equals(result))
        {
            Debug.Log("选择的地区数据为~~~" + resultData);
#pragma warning disable 0219
            //iOS/Android交互数据，result=0表示成功
            LitJson.JsonData responseData = LitJson.JsonMapper.ToObject(resultData);
            // Only the joined text is kept; unlike ClaimApply, the separate parts are not stored.
            string cityText = responseData.optString("province") + responseData.optString("city") + responseData.optString("district");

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
        // Unregistered after every result, so each tap on CityBtn registers a fresh callback.
        SelbenexNativeManager.inst.UnregisterOperationCallback(AreaStrFromMobileId, AreaSelectedHandler);
#pragma warning restore 0219
    }

    //发送添加保险请求
    void RequstAddInsurance()
    {
        LitJson.JsonData data = new LitJson.JsonData();
        data["userid"] = (LitJson.JsonData)MireDex.userInfo.getUid();
        data["token"] = (LitJson.JsonData)MireDex.userInfo.getToken();

        // sex is sent as this fixed value on every submission.
        data["sex"] = (LitJson.JsonData)"106002";
        data["name"] = (LitJson.JsonData)NameText.text;
        data["cert_no"] = (LitJson.JsonData)DocuNum.text;
        data["birth"] = (LitJson.JsonData)BirthText.text;
        // The address is the city text followed directly by the detail text, with no separator.
        data["address"] = (LitJson.JsonData)(CityText.text + DetailAddress.text);
        data["mobile"] = (LitJson.JsonData)PhoneNum.text;
        _request.RequestUrlByPost("/webservice/addMemberInsurance", data, "1");
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
        Debug.LogError("OnRequestError" + msg);
    }

    public void OnRequestSuccess(string url, LitJson.JsonData data)
    {
        if (url.Equals("/webservice/addMemberInsurance"))
        {
            //得到保险信息 显示个人保险
            if (data != null)
            {
                // Opens the policy view with the new record, then hides this form.
                mData = data["insurance"];
                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Insurance/Mysurance"), mData);
                ViewManager.inst.HideWindow(gameObject);
            }
            else
            {
                ViewManager.inst.ShowToast("很不好意思，网络出错了");
            }

        }
    }

    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }
    public override void OnCoveredAnimation()
    {
    }
    public override void OnResumeAnimation()
    {

    }

    void ColorCheck(string id)
    {
        if (DocuNum.textComponent.color != InputColor)
        {
            DocuNum.textComponent.color = InputColor;
        }
    }
    void IDcheckout(string id)
    {
        bool result;
        // Any length other than 18, including empty, is checked with the 15-digit rule. A valid ID
        // sets IdCurrent and refills BirthText; an invalid one clears IdCurrent, shows a toast and
        // turns the text red until the next edit.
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
            DocuNum.textComponent.color = new Color32(234, 82, 111, 255);
        }
    }

    void PhoneNumCheck(string phonenum)
    {
        // PhoneCurrent follows the latest end-of-edit result, so Update disables the button after
        // an invalid edit even if an earlier one was valid.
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
}
