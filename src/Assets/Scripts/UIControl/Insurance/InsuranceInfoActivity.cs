/*
 * Collects a member's details for a new insurance record and posts them to addMemberInsurance.
 * Inputs are checked when editing ends. IDcheckout validates the ID number, fills BirthText from a
 * valid one and turns an invalid one red. PhoneNumCheck sets PhoneCurrent, and the city comes from
 * a native area picker through a registered callback. Update re-checks every frame that all fields
 * are filled and both checks passed, and changes EnsureBtn only when that outcome flips. On a
 * non-null reply, the Mysurance window opens with the returned insurance data and this window
 * closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class InsuranceInfoActivity : SelbenexView,ISelbenexHttpReciever{

	public Button CloseBtn;//关闭窗口按钮
	private SelbenexHttpRequest _request;
	public InputField NameText;//姓名输入框
	public Button DocuType;//证件类型选择
	public InputField DocuNum;//证件号码选择输入框
	public Button CityBtn;//所在城市按钮
	public InputField PhoneNum;//手机号码输入框
	public Button EnsureBtn;//确认按钮
	public InputField DetailAddress;//详细地址输入框
	public Text InsStartDate;//服务开始日期
	public Text InsEndDate;//服务结束日期
	public Button btn_back;  //返回按键
	public Button btn_home;  //首页按键
	[SerializeField] private Text BirthText;
	[SerializeField] private Text CityText;
	/// <summary>
	/// Starting true means the first Update that finds the form incomplete disables EnsureBtn.
	/// After that, interactable is written only when the flag changes.
	/// </summary>
	private bool IsReady = true;//是否满足按钮的生效条件
	/// <summary>
	/// This is the normal ID text colour; ColorCheck restores it after IDcheckout has turned the
	/// text red.
	/// </summary>
	private Color InputColor = new Color32(145,224,204,255);
	private bool IdCurrent;//身份证是否合格
	private bool PhoneCurrent;//手机号码是否合格
	private JsonData mData = null;//服务器返回的保险信息数据

	void Start () {
		_request = gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);
		Init();
	}

	private void Init(){
		CloseBtn.onClick.AddListener (CloseMe);
		CityBtn.onClick.AddListener(SelectCity);
		DocuNum.onEndEdit.AddListener(IDcheckout);
		DocuNum.onValueChanged.AddListener(ColorCheck);//当身份证输入框内容发生变化时
		PhoneNum.onEndEdit.AddListener(PhoneNumCheck);
		EnsureBtn.onClick.AddListener(RequstAddInsurance);
		btn_back.onClick.AddListener(mClickBackEvent);
		btn_home.onClick.AddListener(mClickHomeEvent);
		// If today is day D, the period runs from D+1 at 00:00:00 to one year after D+1 at
		// 23:59:59.
		InsStartDate.text = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd 00:00:00");
        InsEndDate.text = DateTime.Now.AddYears(1).AddDays(1).ToString("yyyy-MM-dd 23:59:59");
	}

	/// 窗口展示时调用，用于刷新界面显示
	public override void OnViewShown(object data,object result){
		if (data != null) {
		} else if (result != null) {
		}
	}

	private void CloseMe() {
		ViewManager.inst.HideWindow(gameObject,null,Transition.PushOutToBottom);
	}
	
	private void Update(){
		// Name and ID are read from their displayed text components. BirthText and CityText must
		// hold something other than the 请选择 placeholder. The phone number counts only through
		// PhoneCurrent.
		if (!string.IsNullOrEmpty(NameText.textComponent.text)&&!string.IsNullOrEmpty(DocuNum.textComponent.text)&&!string.IsNullOrEmpty(BirthText.text)&&BirthText.text!="请选择"&&!string.IsNullOrEmpty(CityText.text)&&CityText.text !="请选择"&&IdCurrent&&PhoneCurrent&&!string.IsNullOrEmpty(DetailAddress.text)) {
			if (!IsReady) {
				IsReady = true;
				EnsureBtn.interactable = true;
			}
		} else {
			if (IsReady) {
				IsReady = false;
				EnsureBtn.interactable = false;
			}
		}
	}

	
	//---------------------请求保险相关-----------------------------//
	private string AreaStrFromMobileId;
	//选择所在市级
	private void SelectCity() {
		if (RalraRix.JudgeLogin(false)) {
			// The id returned by the picker is kept so the handler can be unregistered under the
			// same id later.
			AreaStrFromMobileId = SelbenexNativeManager.inst.SelectAreaFromMobile();
			SelbenexNativeManager.inst.RegisterOperationCallback(AreaStrFromMobileId,AreaSelectedHandler);
		}
	}
	private void AreaSelectedHandler(string result, string resultData) {
		// Result "0" fills the city, "1" shows a retry toast and "2" does nothing. The handler is
		// unregistered after every result.
		if ("0".Equals(result)) {
			Debug.Log("选择的地区数据为~~~" + resultData);
			JsonData da = JsonMapper.ToObject(resultData);
			// Province, city and district are joined with no separator.
			string adds = da.optString("province") + da.optString("city") + da.optString("district");
			CityText.text = adds;
		} else if ("1".Equals(result)) {
			ViewManager.inst.ShowToast("选择失败,请重试");
		} else if ("2".Equals(result)) {
		}
		SelbenexNativeManager.inst.UnregisterOperationCallback(AreaStrFromMobileId, AreaSelectedHandler);
	}
	
	#region 网络协议请求

	/// <summary>
	/// 请求 保险相关
	/// </summary>
	private void RequstAddInsurance() {
		JsonData _params = new JsonData();
		_params["userid"] = MireDex.userInfo.getUid();
		_params["token"] = MireDex.userInfo.getToken();
        // A fixed sex code is always sent; the birth date sent is the one derived from the ID
        // number.
        _params["sex"] = "106002";
		_params["name"] = NameText.text;
		_params["cert_no"] = DocuNum.text;
		_params["birth"] = BirthText.text;
		// The address sent is the picked area followed directly by the typed detail.
		_params["address"] = CityText.text + DetailAddress.text;
		_params["mobile"] = PhoneNum.text;
		_request.RequestUrlByPost("/webservice/addMemberInsurance", _params, "1");
	}


    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
        Debug.LogError("OnRequestError" + msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/addMemberInsurance"))
        {
            // A null reply only shows a network-error toast and keeps the form open.
            if (data != null)
            {
                mData = data["insurance"];
                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Insurance/Mysurance"), mData, Transition.PushInFromBottom);
                ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom);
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

	#endregion

    #region 重写方法

    public override void OnCoveredAnimation() {

	}

	public override void OnResumeAnimation() {

	}

    #endregion

    private void mClickHomeEvent() {
        RalraRix.BackToMainUi();
    }

    private void mClickBackEvent() {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom);
    }

    #region 身份证检测

    /// <summary>
    /// 监听身份证输入框发生内容变化
    /// </summary>
    private void ColorCheck(string id)
    {
        // The colour is written only when it differs, so ordinary typing leaves it untouched.
        if (DocuNum.textComponent.color != InputColor)
        {
            //证件号码输入框的输入文本颜色变为正常颜色
            DocuNum.textComponent.color = InputColor;
        }
    }


    /// <summary>
    /// 在身份证输入框输入身份证号码脱离光标时,可以对输入的身份证号码合法性进行检测在身份证输入框输入合法身份证号码脱离光标时,输入框的文本颜色恢复正常颜色
    /// </summary>
    /// <param name="id">Identifier.</param>
    private void IDcheckout(string id)
    {
        // An 18-character number goes through the 18-digit check and any other length through the
        // 15-digit check, so a 17-character entry fails the 15-digit check. The variable holds
        // whichever result applies.
        bool isIDCard18 = id.Length == 18 ? SelbenexUtil.IsIDCard18(id) : SelbenexUtil.IsIDCard15(id);
        if (isIDCard18)
        {
            IdCurrent = true;
            // Only a valid ID writes BirthText, which in turn satisfies the birth condition in
            // Update.
            BirthText.text = SelbenexUtil.GetBirthByIDCard(id); 
        }
        else
        {
  			IdCurrent = false;
            ViewManager.inst.ShowToast("请填写正确的身份证号码!");
            // The red colour stays until the next edit, when ColorCheck resets it.
            DocuNum.textComponent.color = new Color32(234, 82, 111, 255);
        }
    }
    #endregion
    #region 手机号码检测
    /// <summary>
    /// 使用正则表达式对手机号码进行检测
    /// </summary>
    /// <param name="phonenum">phonenum.</param>
    private void PhoneNumCheck(string phonenum)
    {
        bool result = SelbenexUtil.IsPhoneNum(phonenum);
        if (result)
        {
            PhoneCurrent = true;
            return;
        }
        else
        {
			PhoneCurrent = false;
            // PhoneCurrent stays false until a later end of editing passes the check.
            ViewManager.inst.ShowToast("请输入正确的手机号");
        }
    }

    #endregion
}
