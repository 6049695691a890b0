/*
 * Runs the password-recovery screen, where the user enters a phone number, asks for a verification
 * code, then submits a new password with that code. Start wires the buttons and toggle, and
 * creates the one HTTP request component that carries every call. Replies come back through the
 * receiver callbacks and are told apart only by their URL string. A successful code request starts
 * a 60-second countdown on the code button. A successful reset hides this window and shows a
 * toast.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Selbenex;
using LitJson;
using System.Text.RegularExpressions;

public class ForgetPassword : SelbenexView, ISelbenexHttpReciever {

	public Button backToLoginUIBtn;
	public Button registerBtn;    //确定按钮
  	public Button getValiCodeBtn;
    public Button btn_email;

  	public GameObject mLoginUI;
   	public GameObject mRegisterUI;

  	public Toggle pwdVisibleToggle;

  	public InputField txtPhone;
  	public InputField txtPWD;
  	public InputField txtVali;

  	/// <summary>
  	/// Added and bound to this view in Start, so every request must wait until Start has run;
  	/// success and error replies are matched back by the URL string passed to RequestUrlByPost.
  	/// </summary>
  	private SelbenexHttpRequest _request;

  	// Use this for initialization
  	void Start () {
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);

        backToLoginUIBtn.onClick.AddListener(showLoginUI);
  		registerBtn.onClick.AddListener(registerUser);
  		getValiCodeBtn.onClick.AddListener(getValiCode);
        btn_email.onClick.AddListener(mCLickEmailEvent);
        pwdVisibleToggle.onValueChanged.AddListener(OnPwdVisibleChanged);

        txtPhone.keyboardType = TouchScreenKeyboardType.NamePhonePad;
        txtVali.keyboardType = TouchScreenKeyboardType.NumberPad;

	}

    private void mCLickEmailEvent()
    {
        GameObject registerView = SelbenexUtil.Instantiate("UIPrefabs/Login/EmailPsw");
        ViewManager.inst.ShowCanvasWindow(registerView);
    }

    /// <summary>
    /// Switching contentType does not redraw text already typed, so ForceLabelUpdate re-renders it.
    /// The toggle's Background image is white while the password is hidden and fully transparent
    /// while it is shown.
    /// </summary>
    private void OnPwdVisibleChanged(bool isVisible) {
    	if(isVisible) {
    		txtPWD.contentType = InputField.ContentType.Standard;
    	} else {
    		txtPWD.contentType = InputField.ContentType.Password;
    	}

    	txtPWD.ForceLabelUpdate();
    	pwdVisibleToggle.transform.Find("Background").GetComponent<Image>().color = !isVisible?Color.white:new Color(0,0,0,0);
    }


  void showLoginUI() {
    ViewManager.inst.HideWindow(gameObject);
  }

  void getValiCode() {
  	// Only the length is checked: any 11 characters pass, including letters, which the
  	// NamePhonePad keyboard allows.
  	if (txtPhone.text.Length != 11) {
  		ViewManager.inst.ShowDialog("请输入正确的手机号");
  		return;
  	}

  	JsonData jsonData = new JsonData();
  	jsonData["phone"] = txtPhone.text;
  	jsonData["type"] = "1"; //用于找回密码
  	_request.RequestUrlByPost("webservice/getVerificationCode", jsonData, "1");

  	// Stays disabled until OnRequestSuccess starts the countdown or OnRequestError turns it back
  	// on.
  	getValiCodeBtn.interactable = false;
  }

  /// <summary>
  /// Decrements before drawing, so with 60 the label shows 59, 58, … 0, one per second, and then
  /// returns to its idle text after about 60 seconds.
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

  	if(txtPWD.text.Length < 6){
  		ViewManager.inst.ShowDialog("密码不能低于六位");
  		return;
  	}

    // Accepts 8 to 16 ASCII letters or digits and rejects strings made only of digits or only of
    // letters. For example, "abc12345" passes, while "12345678", "abcdefgh" and "abc_1234" fail.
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

  	// This exact string, leading slash included, is what OnRequestSuccess compares against, so the
  	// two must change together.
  	_request.RequestUrlByPost("/webservice/setNewPassword", jsonData, "1");
  }

  public void OnRequestError(string url, string status, string msg) {
  	ViewManager.inst.ShowDialog("请求失败:" + msg);
  	// Only a failed code request resets the code button; a failed reset just shows the dialog.
  	if(url.Equals("webservice/getVerificationCode")) {
  		getValiCodeBtn.GetComponentInChildren<Text>().text = "获取验证码";
  		getValiCodeBtn.interactable = true;
  	}
  }

  public void OnRequestSuccess(string url, JsonData data) {
  	if(url.Equals("/webservice/setNewPassword")) {
  		showLoginUI();
  		ViewManager.inst.ShowToast("成功找回密码！");
  		return;
  	}else if(url.Equals("webservice/getVerificationCode")) {
  		StartCoroutine(CountDown(60));
  	}

  }
  public void OnRequestStart(string url) {
  	ViewManager.inst.ShowLoading();
  }
  public void OnRequestEnd(string url) {
  	ViewManager.inst.HideLoading();
  }

  /// <summary>
  /// Slides the view from x 0 to x -750 when another window covers it, and OnResumeAnimation plays
  /// the reverse.
  /// </summary>
  override public void OnCoveredAnimation() {
    SelbenexTweener.BeginPosTween(gameObject, new Vector3(0, 0, 0), new Vector3(-750, 0, 0));
  }

  override public void OnResumeAnimation() {
    SelbenexTweener.BeginPosTween(gameObject, new Vector3(-750, 0, 0), new Vector3(0, 0, 0));
  }

}
