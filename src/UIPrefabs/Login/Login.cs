/*
 * Runs the login screen. It holds the login and register panels, fills in a cached account and
 * password, and sends phone-and-password logins. It also has a third-party login path through
 * native callbacks and a tourist path that fetches a chat token for customer service. Every HTTP
 * reply arrives in OnRequestSuccess or OnRequestError and is routed by URL. A successful login
 * stores the user data, broadcasts an update, may open a phone-binding or profile window, and
 * closes this window. The static pushType decides which panel slides when another window covers
 * this one or is removed.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class Login : SelbenexView, ISelbenexHttpReciever {
	public Button loginBtn;
  	public Button showRegisterUIBtn;
  	public Button closeLoginBtn;
  	public Button forgetPWDBtn;
  	public Button consulationBtn;

  	public GameObject mLoginUI;
   	public GameObject mRegisterUI;

  	public Toggle pwdVisibleToggle;

  	public InputField txtLoginPhone;
  	public InputField txtLoginPWD;

  	private SelbenexHttpRequest _request;
  	/// <summary>
  	/// Holds the handle returned by the native third-party login, so the same handle can unregister
  	/// the callback once a result arrives. Each new attempt overwrites it.
  	/// </summary>
  	private string mThirdPartyLoginId;

  	/// <summary>
  	/// Static, so the value is shared across all Login instances and is also set from
  	/// Register.ShowPolicyUI.
  	/// </summary>
  	public static int pushType; //1 表示push的是register， 2 表示 push的是ForgetPassword

  	// Use this for initialization
  	void Start () {
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);

  		loginBtn.onClick.AddListener(loginHandler);

  		showRegisterUIBtn.onClick.AddListener(showRegisterUI);
  		closeLoginBtn.onClick.AddListener(closeLoginUI);
  		forgetPWDBtn.onClick.AddListener(showForgetPWDUI);


  		pwdVisibleToggle.onValueChanged.AddListener(OnPwdVisibleChanged);
  		consulationBtn.onClick.AddListener(OnClickConsulation);

  		ShowUserData();

  	}

    /// <summary>
    /// Same visibility switch as on the other login screens: the label is redrawn after contentType
    /// changes, and the Background image is white when hidden and transparent when shown.
    /// </summary>
    void OnPwdVisibleChanged(bool isVisible) {
    	if(isVisible) {
    		txtLoginPWD.contentType = InputField.ContentType.Standard;
    	} else {
    		txtLoginPWD.contentType = InputField.ContentType.Password;
    	}

    	txtLoginPWD.ForceLabelUpdate();

    	pwdVisibleToggle.transform.Find("Background").GetComponent<Image>().color = !isVisible?Color.white:new Color(0,0,0,0);
  	}

    private void OnClickConsulation() {
        SelbenexNativeManager.inst.StartCustomerServiceChat("YOUR_CUSTOMER_SERVICE_TOKEN", "客服", RalraRix.getUserNameByCustomerService());
  	}

  	/// <summary>
  	/// The cached password is filled in only when a cached account exists; a password with no
  	/// account is ignored.
  	/// </summary>
  	void ShowUserData() {
  		if (!string.IsNullOrEmpty(RalraRix.GetCacheData("Key_User_Account"))) {
  			txtLoginPhone.text = RalraRix.GetCacheData("Key_User_Account");

  			if (!string.IsNullOrEmpty(RalraRix.GetCacheData("Key_User_Password"))) {
  				txtLoginPWD.text = RalraRix.GetCacheData("Key_User_Password");
  			}
  		}
  	}

  	/// <summary>
  	/// The number passed to ThirdPartyLogin selects the provider, 1 here and 2 and 3 in the next
  	/// two handlers. The handle it returns is registered with ThirdPartyLoginFromMobile, and any
  	/// exception is swallowed, so a failure shows nothing.
  	/// </summary>
  	void loginQQHandler() {
        try {
  			mThirdPartyLoginId = SelbenexNativeManager.inst.ThirdPartyLogin(1);
  			SelbenexNativeManager.inst.RegisterOperationCallback(mThirdPartyLoginId, ThirdPartyLoginFromMobile);
        } catch {

        }
  	}

  	void loginWeixinHandler() {
      try {
  			mThirdPartyLoginId = SelbenexNativeManager.inst.ThirdPartyLogin(2);
  			SelbenexNativeManager.inst.RegisterOperationCallback(mThirdPartyLoginId, ThirdPartyLoginFromMobile);
      } catch {

      }
  	}

  	void loginWeiboHandler() {
      try {
  			mThirdPartyLoginId = SelbenexNativeManager.inst.ThirdPartyLogin(3);
  			SelbenexNativeManager.inst.RegisterOperationCallback(mThirdPartyLoginId, ThirdPartyLoginFromMobile);
      } catch {

      }
  	}

  	/// <summary>
  	/// A result of "0" reads type, openid and name from the JSON payload and logs in with them. A
  	/// result of "1" shows a failure dialog. Any other result shows nothing, and in every case the
  	/// callback is unregistered.
  	/// </summary>
  	void ThirdPartyLoginFromMobile(string result, string resultData) {
  		if("0".Equals(result)) {
  			SelbenexUtil.Log("=======================" + result);
  			JsonData json = JsonMapper.ToObject(resultData);
  			string type = json.optString("type");
  			string openid = json.optString("openid");
  			string name = json.optString("name");

  			GoToLoginWithType(type, openid, name);
  		} else if("1".Equals(result)) {
  			ViewManager.inst.ShowDialog("抱歉三方登录失败，请使用手机号注册~");

  		}
  		SelbenexNativeManager.inst.UnregisterOperationCallback(mThirdPartyLoginId, ThirdPartyLoginFromMobile);
  	}

  	/// <summary>
  	/// Posts to the same login endpoint as loginHandler, adding the third-party type, openid and
  	/// nickname to whatever is currently in the phone and password fields, so its reply takes the
  	/// same success path.
  	/// </summary>
  	void GoToLoginWithType(string type, string openid, string name) {
  		JsonData jsonData = new JsonData();
	    jsonData["phone"] = txtLoginPhone.text;
    	jsonData["password"] = txtLoginPWD.text;
    	jsonData["type"] = type;
    	jsonData["openid"] = openid;
    	jsonData["nickname"] = name;
    	SelbenexUtil.Log("请求参数==============================" + "type=" + type + " nickname=" + name);
	    _request.RequestUrlByPost("webservice/login", jsonData, "1");
  	}

  	void GoToConsulation() {
  		
  		JsonData jsonData = new JsonData();

        // Sends an empty body; the reply goes to the tourist branch of OnRequestSuccess, which
        // needs a non-empty rongcloud_token.
        _request.RequestUrlByPost("/webservice/getTourUserInfo", jsonData, "1");
  	}



	/// <summary>
	/// Checks only that both fields are non-empty; format rules are left to the server's reply.
	/// </summary>
	void loginHandler() {
		if (txtLoginPhone.text.Length == 0) {
            ViewManager.inst.ShowDialog("请输入账号");
			return;
		}

		if (txtLoginPWD.text.Length == 0) {
			ViewManager.inst.ShowDialog("请输入密码");
			return;
		}

		JsonData jsonData = new JsonData();
	    jsonData["phone"] = txtLoginPhone.text;
    	jsonData["password"] = txtLoginPWD.text;

	    _request.RequestUrlByPost("webservice/login", jsonData, "1");
	}

    /// <summary>
    /// Slides the login panel off to x -750, then 0.2 seconds later drops the register panel from y
    /// 1334 to 0 over 0.3 seconds.
    /// </summary>
    void showRegisterUI() {
      SelbenexTweener.BeginPosTween(mLoginUI, Vector3.zero, new Vector3(-750, 0, 0));

      StartCoroutine(
      RalraRix.DelayToInvokeDo(()=>{
        SelbenexTweener.BeginPosTween(mRegisterUI, new Vector3(0, 1334, 0), new Vector3(0, 0, 0), null, 0.3f);
      }, 0.2f));
    }

    void showForgetPWDUI() {
    	// Set before the window is shown so that OnCoveredAnimation slides mLoginUI when the new
    	// window covers this one.
    	pushType = 2;
    	GameObject forgetPWD = SelbenexUtil.Instantiate("UIPrefabs/Login/ForgetPasword");
      	ViewManager.inst.ShowCanvasWindow(forgetPWD);
    }

  	public void OnRequestError(string url, string status, string msg) {
	  	RalraRix.HandleError(status, msg);
  	}

  	public void OnRequestSuccess(string url, JsonData data) {
    	
    	if(url.Equals("webservice/login")){
    		ViewManager.inst.HideLoading();
    		// A reply with no rongcloud_token counts as a failed login: the dialog is shown and
    		// the login window stays open.
    		if (data == null || string.IsNullOrEmpty(data.optString("rongcloud_token"))) {
    			ViewManager.inst.ShowDialog("登录失败！请重新登录~");
    			return;
    		}
    		// Receives the typed password along with the reply data; the broadcast that follows
    		// runs after that data has been handled.
    		RalraRix.HandlerLoginData(data, txtLoginPWD.text);
	    	Messenger.Broadcast("BC_NOTIFY_NEWMAIN_UPDATE_DATA");
            //phone 为空，绑定手机号
            if(string.IsNullOrEmpty(MireDex.userInfo.getPhone())){

                // Users with reg_type "2" skip phone binding; everyone else with no phone gets the
                // EditPhone window in mode 1.
                if (MireDex.userInfo.getReg_type()!="2")
                {
                    //绑定手机号
                    GameObject editPhone = SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/EditPhone");
                    EditPhone mEditName = editPhone.GetComponent<EditPhone>();
                    mEditName.type = 1;
                    ViewManager.inst.ShowMaskWindow(editPhone, null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
                }
            }
            else
            {
                // The profile form opens only when due_date is empty and reg_type is neither "2"
                // nor "8".
                if (MireDex.userInfo!=null && string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
                {
                    if(MireDex.userInfo.getReg_type()!="2" && MireDex.userInfo.getReg_type()!= "8")
                    {
                         GameObject filloutInfo = SelbenexUtil.Instantiate("UIPrefabs/New/MineCenter/FilloutInfo");
                         ViewManager.inst.ShowWindow(filloutInfo, "register");
                    }
                }
            }
    		// Reached on every login reply that has a token, so the login window closes even while
    		// a binding or profile window opens.
    		closeLoginUI();

    	}else if(url.Equals("/webservice/getTourUserInfo")) { //游客登录
          	string rongcloud_token = data.optString("rongcloud_token");
          	if (!string.IsNullOrEmpty(rongcloud_token)) {
            		RalraRix.StorageCacheData("tour_rcoken", rongcloud_token); //游客登录成功将token缓存下来
            		// The callback is registered under the native tourist handle before the chat
            		// starts, so the native result can reach TouristConsulation, which then
            		// unregisters it.
            		SelbenexNativeManager.inst.RegisterOperationCallback(SelbenexNativeManager.inst.mTouristConsulation, TouristConsulation);
            		SelbenexNativeManager.inst.TouristConsulation(rongcloud_token);
          	} else {
            		ViewManager.inst.ShowToast("链接客服失败，请重试~");
          	}
        }
  	}
  	public void OnRequestStart(string url) {
  		// Only the login request shows the loading overlay; the tourist request runs without it.
  		if("webservice/login".Equals(url)) {
  			ViewManager.inst.ShowLoading();
  		}
  	}
  	public void OnRequestEnd(string url) {
  		if("webservice/login".Equals(url)) {
  			ViewManager.inst.HideLoading();
  		}
  	}

  	/// <summary>
  	/// A result of "1" shows a retry toast; "0" and any other result show nothing. The callback is
  	/// always unregistered.
  	/// </summary>
  	private void TouristConsulation(string result, string resultData) {
	    if ("0".Equals(result)) {
	      //登录融云成功
	    } else if("1".Equals(result)) {
	      ViewManager.inst.ShowToast("链接客服失败，请重试~");
	    }
	    SelbenexNativeManager.inst.UnregisterOperationCallback(SelbenexNativeManager.inst.mTouristConsulation, TouristConsulation);
  	}

  	void closeLoginUI() {
	  	ViewManager.inst.HideMaskWindow(gameObject, null, Transition.PushOutToTop, SelbenexTweenCurves.TweenMethod.easeInBack, false, true);
  	}

  	/// <summary>
  	/// Same hide as closeLoginUI but with Transition.None and no curve.
  	/// </summary>
  	void closeLoginUIWhitoutAnimation() {
  		ViewManager.inst.HideMaskWindow(gameObject, null, Transition.None, null, true, true);
  	}

  	/// <summary>
  	/// A pushType of 2 slides the login panel and 1 slides the register panel to x -750; any other
  	/// value plays no animation. OnResumeAnimation reverses it.
  	/// </summary>
  	override public void OnCoveredAnimation() {
  		if(pushType == 2) {
		    SelbenexTweener.BeginPosTween(mLoginUI, new Vector3(0, 0, 0), new Vector3(-750, 0, 0));
  		} else if(pushType == 1) {
  			SelbenexTweener.BeginPosTween(mRegisterUI, new Vector3(0, 0, 0), new Vector3(-750, 0, 0));

  		}
  	}

  	override public void OnResumeAnimation() {
  		if(pushType == 2) {
  			SelbenexTweener.BeginPosTween(mLoginUI, new Vector3(-750, 0, 0), new Vector3(0, 0, 0));
  		} else if(pushType == 1) {
  			SelbenexTweener.BeginPosTween(mRegisterUI, new Vector3(-750, 0, 0), new Vector3(0, 0, 0));
  		}
  	}

}
