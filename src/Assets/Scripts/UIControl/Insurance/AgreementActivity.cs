/*
 * Shows an agreement page in an embedded web view and holds the user on it until they agree.
 * NextBtn becomes interactable only while AgreeTog is on. Pressing it opens the insurance info
 * window and slides this one out to the left. Back and home buttons leave the page. Of the HTTP
 * callbacks, only errors are handled.
 */
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class AgreementActivity : SelbenexView, ISelbenexHttpReciever {
	
	private SelbenexHttpRequest _request;
	public Toggle AgreeTog;
	public Button NextBtn;
	public Button btn_back;//返回按键
	public Button btn_home;
    public NewWebView mNewWebView;
	
	// Use this for initialization
	void Start () {
        // The request component is added to this object and given this view as its receiver, so
        // the ISelbenexHttpReciever methods below get its callbacks.
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);

		AgreeTog.onValueChanged.AddListener(ClickAgreeTog);
		NextBtn.onClick.AddListener(ClickNext);
        btn_back.onClick.AddListener(mClickBackEvent);
        btn_home.onClick.AddListener(mClickHomeEvent);
		ShowWeb();
	}

	public override void OnViewHidden()
	{
        // The web view is switched off together with the page, so it does not stay on screen after
        // the window hides.
        mNewWebView.mWebViewObject.SetVisibility(false);
	}

	private void mClickHomeEvent() {
		RalraRix.BackToMainUi();
	}

	private void mClickBackEvent() {
	    ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom);
	}

	// 同意复选框选择事件
	private void ClickAgreeTog(bool agree) {
		// NextBtn's interactable state follows the toggle on every change, so unticking AgreeTog
		// disables it again.
		if (agree) {
			NextBtn.interactable = true;
		} else {
			NextBtn.interactable = false;
		}
	}
	
	// 点击下一步按钮
	private void ClickNext() {
		ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/Insurance/ReceiveInsurance/InsuranceInfoActivity"),null, Transition.PushInFromRight);
		// The next window is shown before this one is hidden, so the two transitions run together.
		ViewManager.inst.HideWindow(gameObject,null,Transition.PushOutToLeft,SelbenexTweenCurves.TweenMethod.Linear,false,true);
	}

	private void CloseMe() {
		ViewManager.inst.HideWindow(gameObject,null,Transition.PushOutToBottom);
	}
	
	private void ClickAC1(){
		SelbenexNativeManager.inst.StartWebViewFromMobile("myywshbx","母婴意外伤害保险（B款）条款","1");
	}

	private void ClickAC2() {
		SelbenexNativeManager.inst.StartWebViewFromMobile("fjmyjbbx","附加母婴疾病保险（B款）条款","1");
	}

	private void ClickAC3() {
		SelbenexNativeManager.inst.StartWebViewFromMobile("mygatdjbbxtk","华安母婴关爱特定疾病保险条款","1");
	}


    private void ShowWeb()
    {
        string _url = "http://ensureapp.example//webservice/knowledgeDetailFour?id=5D85123402194C49ADC364D96640ED42";
        mNewWebView.ShowWebView(_url);
    }

    #region 网络请求相关

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, LitJson.JsonData data)
    {
    }

    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }

    #endregion
}
