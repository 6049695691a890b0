/*
 * Collects a claim report for one insured member, submits it, and then hands off to the native
 * image-upload screen. OnViewShown receives the member record from the previous view and fills the
 * read-only fields. The user picks a reason and an injury level from dropdowns, and picks the area
 * and time through native pickers whose callbacks are registered by an id. Confirm validates the
 * form and posts it to /webservice/addMemberClaim. On success, the returned case number opens the
 * upload UI, whose "0" result closes this window. OnDestroy unregisters the time and upload
 * callbacks that are still pending.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ClaimApplyActivity : SelbenexView, ISelbenexHttpReciever
{
    public Button CloseBtn;

    /// <summary>
    /// Added as a component in Start with this view as its receiver, so the
    /// OnRequestStart/End/Success/Error methods below are its callbacks.
    /// </summary>
    SelbenexHttpRequest _request;

    //保单号
    public Text Policy;
    //被保姓名
    public Text Name;
    //手机号
    public Text PhoneNum;
    //证件号
    public Text IDNum;
    //生日
    public Text BirthText;
    //地址
    public InputField DamageAddr;
    //出险原因（要下拉框）
    public Dropdown DamageCode;
    //受伤情况（下拉框）
    public Dropdown Casualty;
    //出险情况（InputField）
    public InputField Context;
    //出险地点(所在地区)
    [SerializeField]
    private Text CityText;
    public Button CityBtn;

    //出险时间
    public Button TimeBtn;
    public Text TimeText;

    public Button EnsureBtn;
    public Button btn_back;
    public Button btn_home;

    /// <summary>
    /// Record passed in through OnViewShown; ShowData reads its display fields, and HanldJson later
    /// reads its "type" when opening the upload screen.
    /// </summary>
    JsonData MemberData;

    bool IdCurrent;
    bool PhoneCurrent;


    /// <summary>
    /// Id returned by the native area picker; AreaSelectedHandler uses it to unregister itself once
    /// a result arrives.
    /// </summary>
    string AreaStrFromMobileId;

    /// <summary>
    /// Filled only by a successful AreaSelectedHandler and sent as three separate request fields;
    /// they stay null until then.
    /// </summary>
    string Province;
    string City;
    string District;

    /// <summary>
    /// Id of the upload screen opened after a successful submit; OnDestroy needs it to unregister
    /// mLoadImgFInish.
    /// </summary>
    string OpenInsuranceLoadImgUiId;

    /// <summary>
    /// Id of the time picker; unlike the area id, its callback is not unregistered in its handler,
    /// only in OnDestroy.
    /// </summary>
    string SelectTimeFromMobileId;
    /// <summary>
    /// These defaults equal what index 0 maps to in OnCasualtySelect and OnReasonSelect, so a
    /// submit without touching the dropdowns still sends valid codes.
    /// </summary>
    string CasualtyCode="1";
    string ReasonCode="414";
    string time;
    /// <summary>
    /// The request component must exist before Init wires the buttons, because Confirm uses
    /// _request.
    /// </summary>
    void Start()
    {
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
        btn_back.onClick.AddListener(mClickBackEvent);
        btn_home.onClick.AddListener(mClickHomeEvent);
        
        
    }

    private void mClickHomeEvent() {
        RalraRix.BackToMainUi();
    }

    private void mClickBackEvent() {
        ViewManager.inst.HideWindow(gameObject);
    }

    public override void OnViewShown(object data, object result)
    {
        if(data != null)
        {
            // Direct cast: data of any type other than JsonData throws here instead of being
            // skipped.
            MemberData = (JsonData)data;
            SelbenexUtil.Log(" =============="+ MemberData.ToJson());
            ShowData();
        } else {
            Debug.LogError("TMD出错了，需要要取保单号");
        }
    }


    void ShowData()
    {
        Policy.text = MemberData.optString("c_ply_no");
        Name.text = MemberData.optString("name");
        PhoneNum.text = MemberData.optString("mobile");
        IDNum.text = MemberData.optString("cert_no");
        // Birth date is derived from the ID number rather than read from the record.
        BirthText.text = SelbenexUtil.GetBirthByIDCard(IDNum.text);
    }
    private void mCLickEnsureEvent()
    {
        RequestAddClaim();
    }

    void CloseMe()
    {
        ViewManager.inst.HideWindow(gameObject);
    }

    /// <summary>
    /// Checks run in order (name, area, address, summary, time), and the first empty one shows its
    /// toast and aborts; policy, phone and ID are not checked here.
    /// </summary>
    void RequestAddClaim(){
        if(string.IsNullOrEmpty(Name.text)){
            ViewManager.inst.ShowToast("请填写被保人姓名");
            return;
        }
        if(string.IsNullOrEmpty(CityText.text)){
            ViewManager.inst.ShowToast("请选择出险地区");
            return;
        }
        if (string.IsNullOrEmpty(DamageAddr.text))
        {
            ViewManager.inst.ShowToast("请填写出险地点");
            return;
        }
        if(string.IsNullOrEmpty(Context.text)){
            ViewManager.inst.ShowToast("请填写出险摘要");
            return;
        }
        if(string.IsNullOrEmpty(TimeText.text)){
            ViewManager.inst.ShowToast("请选择出险时间");
            return;
        }
        JsonData json = new JsonData();
        // The user id and token come from the logged-in user and accompany every request in these
        // views.
        json["userid"] = MireDex.userInfo.getUid();
        json["token"] = MireDex.userInfo.getToken();
        json["policy_no"] = Policy.text;
        json["name"] = Name.text;
        json["phone_number"] = PhoneNum.text;
        json["identify_number"] = IDNum.text;
        // The dropdown selections are sent as their mapped codes, not as the dropdown indexes.
        json["damage_code"] = ReasonCode;
        json["extent_casualtiess"] = CasualtyCode;
        json["context"] = Context.text;
        json["damage_province"] = Province;
        json["damage_city"] = City;
        json["damage_district"] = District;
        json["damage_address"] = DamageAddr.text;
        // The time is sent exactly as the native picker returned it.
        json["damage_date"] = TimeText.text;

        // The outcome comes back through OnRequestSuccess or OnRequestError.
        _request.RequestUrlByPost("/webservice/addMemberClaim", json, "1");
    }




    /// <summary>
    /// Validates an ID number and, when it passes, refreshes the birth text from it.
    /// </summary>
    void IDcheckout(string id){
        // Length decides the rule: exactly 18 characters uses the 18-digit check, and any other
        // length, e.g. 15 or 16, goes to the 15-digit check.
        bool isCurrentNum = id.Length == 18 ? SelbenexUtil.IsIDCard18(id) : SelbenexUtil.IsIDCard15(id);
        if(isCurrentNum){
            IdCurrent = true;
            BirthText.text = SelbenexUtil.GetBirthByIDCard(id);
        }else{
            IdCurrent = false;
            ViewManager.inst.ShowToast("请填写正确的身份证号码!");
        }
    }

    void PhoneNumCheck(string phonenum){
        bool isPhoneNum = SelbenexUtil.IsPhoneNum(phonenum);
        if(isPhoneNum){
            PhoneCurrent = true;
        }else{
            PhoneCurrent = false;
            ViewManager.inst.ShowToast("请输入正确的手机号");
        }
    }

    /// <summary>
    /// Maps dropdown index to reason code: 0→"414", 1→"415", 2→"416". Any other index keeps the
    /// previous code.
    /// </summary>
    void OnReasonSelect(int index){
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
            default:
                break;
        }
    }

    /// <summary>
    /// Maps index to casualty code: 0→"1" through 3→"4", and index 4 maps to "6". Higher indexes
    /// keep the previous code.
    /// </summary>
    void OnCasualtySelect(int index){
        SelbenexUtil.Log("index === "+index);
        switch (index){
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
            default:
                break;
        }
    }


    void OnDestroy(){
        // Unregisters only when an id was issued and Messenger still has an entry for it. The area
        // callback is not handled here because AreaSelectedHandler removes itself.
        if(!string.IsNullOrEmpty(SelectTimeFromMobileId) &&  Messenger.eventTable.ContainsKey(SelectTimeFromMobileId)){
            SelbenexNativeManager.inst.UnregisterOperationCallback(SelectTimeFromMobileId,SelectTimeHandler);
        }

        if(!string.IsNullOrEmpty(OpenInsuranceLoadImgUiId) && Messenger.eventTable.ContainsKey(OpenInsuranceLoadImgUiId)){
            SelbenexNativeManager.inst.UnregisterOperationCallback(OpenInsuranceLoadImgUiId,mLoadImgFInish);

        }
        
    }
    /// <summary>
    /// 选择时间
    /// </summary>
    void mClickSelectTimeEvent(){
        // The picker opens only when the login check passes.
        if(RalraRix.JudgeLogin(false)) {
        // Each tap issues a new id and overwrites the stored one, so OnDestroy can only unregister
        // the latest.
        SelectTimeFromMobileId = SelbenexNativeManager.inst.SelectTimeFromMobile(0);
        SelbenexNativeManager.inst.RegisterOperationCallback(SelectTimeFromMobileId,SelectTimeHandler);
        }
    }

    void SelectCity()
    {
        SelbenexUtil.Log("选择所在省市区 ======= " + RalraRix.JudgeLogin(false));
        if(RalraRix.JudgeLogin(false))
        {
            AreaStrFromMobileId = SelbenexNativeManager.inst.SelectAreaFromMobile();
            SelbenexNativeManager.inst.RegisterOperationCallback(AreaStrFromMobileId, AreaSelectedHandler);
        }
    }
    /// <summary>
    /// "0" means a time was chosen; the payload's "Time" value becomes the displayed and submitted
    /// date. Other results leave the previous time.
    /// </summary>
    void SelectTimeHandler(string result,string resultData){
        if("0".Equals(result)){
            Debug.Log("选择的时间为~~~"+resultData);
            JsonData json = JsonMapper.ToObject(resultData);
            time = json.optString("Time");
            TimeText.text = time;
        }
    }

    /// <summary>
    /// Any other result leaves the previous area untouched.
    /// </summary>
    void AreaSelectedHandler(string result, string resultData)
    {
        if ("0".Equals(result))
        {
            Debug.Log("选择的地区数据为~~~" + resultData);
            JsonData json = JsonMapper.ToObject(resultData);
            Province = json.optString("province");
            City = json.optString("city");
            District = json.optString("district");
            // Joined without separators, e.g. "A" + "B" + "C" shows "ABC".
            string strArea = Province + City + District;
            CityText.text = strArea;
        }
        else if ("1".Equals(result))
        {
            ViewManager.inst.ShowToast("选择失败,请重试");
        }
        else if ("2".Equals(result))
        {

        }

        // Runs for every result, so each area-picker id answers at most once.
        SelbenexNativeManager.inst.UnregisterOperationCallback(AreaStrFromMobileId, AreaSelectedHandler);
    }


    /// <summary>
    /// Only a "0" result closes the form; other results keep it open.
    /// </summary>
    void mLoadImgFInish(string result,string resultData){
        SelbenexUtil.Log("上传图片后才能够===== "+result);
        if("0".Equals(result)){
            CloseMe();
        }
    }

    /// <summary>
    /// Reads the case number from the response's "claim" node. An empty number stops here with a
    /// toast. Otherwise it opens the upload screen using the "type" that ClaimChooseActivity wrote
    /// into the record before opening this view.
    /// </summary>
    private void HanldJson(JsonData data) {
        
        JsonData claim = data["claim"];
        string registno = claim.optString("regist_no");
        if(string.IsNullOrEmpty(registno)) {
            ViewManager.inst.ShowToast("获取报案号为空");
            return;
        }
        OpenInsuranceLoadImgUiId = SelbenexNativeManager.inst.OpenInsuranceLoadImgUi(MemberData.optString("type"), registno);
        SelbenexNativeManager.inst.RegisterOperationCallback(OpenInsuranceLoadImgUiId, mLoadImgFInish);
    }




    public void OnRequestError(string url, string status, string msg) {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data) {
        // Only the claim submission is handled, since it is the only request this view sends.
        if (url.Equals("/webservice/addMemberClaim")) {

            SelbenexUtil.Log("上传成功============================="+data.ToJson());
            HanldJson(data);
        }
    }

    /// <summary>
    /// The loading overlay spans each request, shown here and hidden in OnRequestEnd.
    /// </summary>
    public void OnRequestStart(string url) {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url) {
        ViewManager.inst.HideLoading();
    }
}
