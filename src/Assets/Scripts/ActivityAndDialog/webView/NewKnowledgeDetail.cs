/*
 * Shows a web page in a NewWebView under a header title, configured from a JsonData passed to
 * OnViewShown. Awake saves the nav title's button shape so that OnDestroy can restore it. When the
 * typeCode is "K103", a next button is shown that leads on to the pay view, and on destroy the
 * title is hidden instead of restored.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class NewKnowledgeDetail : SelbenexView {

	public Text title;//头部标题
	public NewWebView mNewWebView;//id="mNewWebView"
	public Button btn_next;
	private ButShape mStatus;
	string typeCode = string.Empty;


	void Awake()
	{
		// Captured in Awake, before Start changes the title, so OnDestroy can put the original
		// shape back.
		mStatus = NavTitle.butStatus;
		btn_next.onClick.AddListener (mClickNextEvent);
	}
	void Start () {
		//隐藏最下层，中间层，显示头部标题+按钮
		RalraRix.ChangeTitle(BackButStatus.ShowIsXXXClickHide);
	}
	public override void OnViewShown (object data, object result)
	{
		if (data is JsonData) {
			JsonData maps = data as JsonData;
			// SubTitle takes precedence over title; with neither key present, the header is
			// cleared.
			if (maps.Keys.Contains("SubTitle"))
			{
				title.text = maps ["SubTitle"].ToString ();
			}
			else if (maps.Keys.Contains("title"))
			{
				title.text = maps ["title"].ToString ();
			}else {
				title.text = string.Empty;
			}
			//接收addweb传递值：确定导航条处理方式
			if (maps.Keys.Contains("url")) {
				mNewWebView.ShowWebView (maps.optString("url"));
			}
			if (maps.Keys.Contains ("typeCode")) {
				typeCode = maps.optString ("typeCode");
				if ("K103".Equals(typeCode)) {//添加记录页面----进行特殊处理
					btn_next.gameObject.SetActive (true);
				}
			}
		} else {
			Debug.LogError ("[WebView Error] 参数错误! 传入的参数应该是一个JsonData，并且具有如下字段{url:value, title:value}");
			return;
		}
	}

    public override void OnViewHidden() {
		mNewWebView.mWebViewObject.SetVisibility (false);
    }

    void OnDestroy() {
		if ("K103".Equals(typeCode)) {
			RalraRix.ChangeTitle(BackButStatus.Hide);
		}else{
			RalraRix.ChangeTitleWithButShape (mStatus);
		}
    }
	//下一步按钮
	void mClickNextEvent(){
		// Hides this panel first, then pushes NewPayView in from the bottom.
		ViewManager.inst.HideWindow (gameObject, null, Transition.PushOutToLeft, null, true, true);
		ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/MineCenter/NewPayView"), null, Transition.PushInFromBottom, null, true);
	}
}
