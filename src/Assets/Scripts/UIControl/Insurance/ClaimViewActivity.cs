/*
 * Shows the claim record for one insurance policy. OnViewShown keeps the policy data it is given
 * and posts getMemberClaim with the user id, the token and the policy's c_ply_no. OnRequestSuccess
 * stores the reply's claim object in mData. When a claim is present, ShowData fills the text
 * fields and the apply button is relabelled as a progress link; otherwise the empty-state image
 * replaces the scroll view. The apply button then opens either the claim progress window with
 * mData, or the claim choice window with MemberData. A loading indicator is shown from the start
 * of each request to its end.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class ClaimViewActivity : SelbenexView, ISelbenexHttpReciever {

	private SelbenexHttpRequest _request;
	public Button ApplyBtn;
	public Button ProgressBtn;
	public Button btn_back;  //返回按键
	public Button btn_home;  //首页按键
	public GameObject NoneImage;//无理赔记录界面
	public GameObject ScrollView;//有理赔记录界面
	private JsonData MemberData;//保险信息
	private JsonData mData = null;//服务器准备好的理赔信息

	public Text MemberName;
	public Text PhoneNum;
	public Text IDNum;
	public Text PolicyNum;
	public Text Reason;
	public Text Casualty;
	public Text DamageAddr;
	public Text DamageDate;
	public Text Context;
	
	// Use this for initialization
	void Start () {
		_request = gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);
		Init();
	}


	/// 窗口展示时调用，用于刷新界面显示
	public override void OnViewShown(object data,object result){
		if (data != null) {
			MemberData = (JsonData)data;
			Debug.LogWarning("个人保险信息数据为~~~~" +MemberData.ToJson());
		}
		// When no new data is passed, the request reuses the MemberData kept from an earlier show.
		RequestMemberClaim(MemberData.optString("c_ply_no"));
	}
	
	private void Init(){
        ApplyBtn.onClick.AddListener(mCLickApplyEvent);
        btn_back.onClick.AddListener(mClickBackEvent);
        btn_home.onClick.AddListener(mClickHomeEvent);
	}

	private void mClickHomeEvent() {
		RalraRix.BackToMainUi();
	}

	private void mClickBackEvent() {
	    ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom);
	}

	private void mCLickApplyEvent(){
        // mData is set only by a getMemberClaim reply, so until a claim arrives the button takes
        // the new-claim path.
        if (mData != null)
        {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/Insurance/LiPei/ClaimProgressViewActivity"), mData, Transition.PushInFromBottom);
        }
        else
        {
            // type_code is written into the stored MemberData object itself, so the key stays on
            // it for later uses of MemberData.
            MemberData["type_code"] = "1";
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/Insurance/LiPei/ClaimChooseActivity"), MemberData, Transition.PushInFromBottom);
        }
	}

	#region 网络协议请求

	private void RequestMemberClaim(string policy) {
		JsonData _params = new JsonData();
		_params["userid"] = MireDex.userInfo.getUid();
		_params["token"] = MireDex.userInfo.getToken();
		_params["policy_no"] = policy;
		_request.RequestUrlByPost("/webservice/getMemberClaim", _params, "1");
	}

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/getMemberClaim")) {
            mData = data["claim"];
            if (mData != null)
            {
                // The button is enabled in both branches; only the claim branch changes its label
                // and fills in the details.
                ApplyBtn.interactable = true;
                ApplyBtn.GetComponentInChildren<Text>().text = "查看理赔进度";
                ShowData(mData);
            }
            else
            {
                NoneImage.SetActive(true);
                ScrollView.SetActive(false);
                ApplyBtn.interactable = true;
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

	/// <summary>
	/// 展示理赔记录数据用
	/// </summary>
	private void ShowData(JsonData data) {
		Debug.Log("得到的个人理赔数据为~~~~~" + data.ToJson());
		ScrollView.SetActive(true);
		NoneImage.SetActive(false);
		MemberName.GetComponentInChildren<Text>().text = data.optString("name");
		PhoneNum.GetComponentInChildren<Text>().text = data.optString("phone_number");
		IDNum.GetComponentInChildren<Text>().text = data.optString("identify_number");
		PolicyNum.GetComponentInChildren<Text>().text = data.optString("policy_no");
		string temps = data.optString("damage_code");
		// Known damage codes become labels: 414, 415 and 416 each map to a fixed text. Any other
		// code is shown as received, so "999" stays "999".
		if (temps == "414") {
			temps = "普通疾病";
		} else if (temps == "415") {
			temps = "重大疾病";
		} else if (temps == "416") {
			temps = "其他";
		}
		Reason.GetComponentInChildren<Text>().text = temps;
		string temp = data.optString("extent_casualtiess");
		// Casualty extents 1, 2, 3, 4 and 6 have labels. A 5 or any other value is displayed raw.
		if (temp == "1") {
			temp = "身故";
		}else if(temp == "2"){
			temp = "医疗";
		}else if(temp == "3"){
			temp = "住院津贴";
		}else if(temp == "4"){
			temp = "重大疾病";
		}else if(temp == "6"){
			temp = "其他";
		}
		Casualty.GetComponentInChildren<Text>().text = temp;
        // The four address parts are joined with no separator between them.
        DamageAddr.GetComponentInChildren<Text>().text = data.optString("damage_province") + data.optString("damage_city") + data.optString("damage_district") + data.optString("damage_address");
        DamageDate.GetComponentInChildren<Text>().text = data.optString("damage_date");
		Context.GetComponentInChildren<Text>().text = data.optString("context");
		// The content under ScrollView (its first child's first child) grows by Context's
		// preferred height minus 33. For example, content 800 tall with a 120 preferred height
		// becomes 887, leaving room for long claim text.
		RectTransform MainScrollView = ScrollView.transform.GetChild(0).GetChild( 0 ) as RectTransform;
		MainScrollView.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, MainScrollView.rect.height + Context.preferredHeight - 33);

        // Context's own parent grows by the same amount, so the text container and the scroll
        // content stay in step.
        RectTransform ChildScrollView =Context.rectTransform.parent as RectTransform;
        ChildScrollView.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, ChildScrollView.rect.height + Context.preferredHeight - 33);
	}
}
