/*
 * Runs the registration panel, which shares its window with the login panel. It requests a
 * verification code for a phone number, then registers with phone, password, code, a fixed
 * reg_type and the p_no field. The policy toggle turns the register button on and off, and the
 * back button slides the panels back to login. A successful registration stores the login data,
 * hides the window and, after a short delay, opens the profile form. A successful code request
 * starts a 60-second countdown on the code button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Selbenex;
using LitJson;
using System.Text.RegularExpressions;

public class Register : SelbenexView, ISelbenexHttpReciever {

	public Button backToLoginUIBtn;
	public Button registerBtn;    //确定按钮
  	public Button getValiCodeBtn;
  	public Button readPolicyBtn;

  	public GameObject mLoginUI;
  	public GameObject mRegisterUI;

  	public Toggle agreePolicyToggle;
  	public Toggle pwdVisibleToggle;

  	public InputField txtPhone;
  	public InputField txtPWD;
  	public InputField txtVali;
    public InputField txtDoctor;

  	private SelbenexHttpRequest _request;

  	// Use this for initialization
  	void Start () {
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);

        backToLoginUIBtn.onClick.AddListener(showLoginUI);
  		registerBtn.onClick.AddListener(registerUser);
  		getValiCodeBtn.onClick.AddListener(getValiCode);
  		readPolicyBtn.onClick.AddListener(ShowPolicyUI);

  		agreePolicyToggle.onValueChanged.AddListener(OnPolicyChanged);
  		pwdVisibleToggle.onValueChanged.AddListener(OnPwdVisibleChanged);

        txtPhone.keyboardType = TouchScreenKeyboardType.NamePhonePad;
        txtVali.keyboardType = TouchScreenKeyboardType.NumberPad;
        

	}

  	void OnPwdVisibleChanged(bool isVisible) {
    	if(isVisible) {
    		txtPWD.contentType = InputField.ContentType.Standard;
    	} else {
    		txtPWD.contentType = InputField.ContentType.Password;
    	}

    	txtPWD.ForceLabelUpdate();

    	pwdVisibleToggle.transform.Find("Background").GetComponent<Image>().color = !isVisible?Color.white:new Color(0,0,0,0);
  	}

  	/// <summary>
  	/// 打开服务条款
  	/// </summary>
  	private void ShowPolicyUI(){
        // Tells Login's covered and resume animations to slide the register panel while the
        // agreement window is on top.
        Login.pushType = 1;
        GameObject prefab = SelbenexUtil.Instantiate("UIPrefabs/New/MineCenter/LDUserAgreement");
        ViewManager.inst.ShowCanvasWindow(prefab, "register");
  	}

  	/// <summary>
  	/// The register button can be pressed only while the agreement toggle is on.
  	/// </summary>
  	void OnPolicyChanged(bool isAgree) {
  		registerBtn.interactable = isAgree;
  	}

  	/// <summary>
  	/// Moves the register panel up to y 1454 over 0.4 seconds; 0.2 seconds later it slides the
  	/// login panel from x -750 back to 0.
  	/// </summary>
  	void showLoginUI() {
  		SelbenexTweener.BeginPosTween(mRegisterUI, Vector3.zero, new Vector3(0, 1454, 0), null, 0.4f);

  		StartCoroutine(
  		RalraRix.DelayToInvokeDo(()=>{
		    SelbenexTweener.BeginPosTween(mLoginUI, new Vector3(-750, 0, 0), new Vector3(0, 0, 0), null, 0.4f);
  		}, 0.2f));
  	}

  	/// <summary>
  	/// Sends only the phone, with no type field, unlike the password-recovery request; the button
  	/// stays off until a reply arrives.
  	/// </summary>
  	void getValiCode() {
  		if (txtPhone.text.Length != 11) {
  			ViewManager.inst.ShowDialog("请输入正确的手机号");
  			return;
  		}

  		JsonData jsonData = new JsonData();
  		jsonData["phone"] = txtPhone.text;
  		_request.RequestUrlByPost("webservice/getVerificationCode",jsonData, "1");

  		getValiCodeBtn.interactable = false;
  	}

  	/// <summary>
  	/// With 60 the label counts 59 down to 0, one step per second, before the button is re-enabled.
  	/// </summary>
  	IEnumerator CountDown(int seconds) {
    	Text valiText = getValiCodeBtn.GetComponentInChildren<Text>();

    	while(seconds > 0) {
      		seconds--;
      		valiText.text = seconds + "秒";
      		yield return new WaitForSeconds(1.0f);
    	}
    	valiText.text = "获取验证码";
    	getValiCodeBtn.interactable = true;
  	}

  	void registerUser() {
  		if (txtPhone.text.Length != 11) {
  			ViewManager.inst.ShowDialog("请输入正确的手机号");
  			return;
  		}

  		if (txtPWD.text.Length == 0) {
  			ViewManager.inst.ShowDialog("请输入密码");
  			return;
  		}

        // Requires 8 to 16 ASCII letters and digits that mix both kinds, so "pass1234" passes and
        // "password" fails.
        string strRegex = @"^(?![0-9]+$)(?![a-zA-Z]+$)[0-9A-Za-z]{8,16}$";
        bool flag = Regex.IsMatch(txtPWD.text,strRegex);
        if (!flag)
        {
            ViewManager.inst.ShowToast("正确的密码是由8~16位的字母数字组成的哦~");
            return ;
        }

  		if (txtVali.text.Length == 0) {
  			ViewManager.inst.ShowDialog("请输入验证码");
  			return;
  		}

  		JsonData jsonData = new JsonData();
  		jsonData["phone"] = txtPhone.text;
  		jsonData["password"] = txtPWD.text;
  		jsonData["code"]= txtVali.text;
  		jsonData["reg_type"] = "1";
        // p_no is sent even when the field is empty.
        jsonData["p_no"] = txtDoctor.text;
        Debug.LogError("register phone=" + txtPhone.text + " p_no=" + txtDoctor.text);

  		_request.RequestUrlByPost("webservice/register", jsonData, "1");
  	}

  	public void OnRequestError(string url, string status, string msg) {
	  	ViewManager.inst.ShowDialog("请求失败:" + msg);

	  	// Only a failed code request restores the code button; a failed registration just shows
	  	// the dialog.
	  	if(url.Equals("webservice/getVerificationCode")) {
	  		getValiCodeBtn.GetComponentInChildren<Text>().text = "获取验证码";
	  		getValiCodeBtn.interactable = true;
	  	}
  	}
  	public void OnRequestSuccess(string url, JsonData data) {
  		if(url.Equals("webservice/register")) {
	    	RalraRix.HandlerLoginData(data, txtPWD.text);
	  	  	// The profile form is opened 0.4 seconds after this hide starts, through the coroutine
	  	  	// that follows.
	  	  	ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToTop, SelbenexTweenCurves.TweenMethod.easeInBack, false, true);
            StartCoroutine(RalraRix.DelayToInvokeDo(() =>{
                mClickMoreEvent();
            }, 0.4f));

	  	} else if(url.Equals("webservice/getVerificationCode")) {
	  		StartCoroutine(CountDown(60));
	    } 
  	}
  	/// <summary>
  	/// Every request from this panel shows the loading overlay, and OnRequestEnd hides it.
  	/// </summary>
  	public void OnRequestStart(string url) {
  		ViewManager.inst.ShowLoading();
  	}
  	public void OnRequestEnd(string url) {
  		ViewManager.inst.HideLoading();
  	}

    /// 打开专题选择界面   更多喜好
    private void mClickMoreEvent() {
        GameObject go = SelbenexUtil.Instantiate("UIPrefabs/New/MineCenter/FilloutInfo");
        ViewManager.inst.ShowWindow(go, "register");
    }

}
