/*
 * Star-rating dialog for a finished consultation. Five buttons each call changeImage with their
 * index, which paints the stars up to that index yellow and sets starCount to index plus one.
 * Submit posts addConsultationEvaluate with that score and the shown data's TargetId as con_id. A
 * successful reply closes the dialog the same way the back button does.
 */
using UnityEngine.UI;
using Selbenex;
using UnityEngine;
using LitJson;

public class DialogStarRate : SelbenexView, ISelbenexHttpReciever {
	public Button but;
	public Button but1;
	public Button but2;
	public Button but3;
	public Button but4;
	/// <summary>
	/// Must hold at least five images, because changeImage indexes 0 to 4 directly.
	/// </summary>
	public Image[] imageArray;
	public Button btn_bind;
	public Button btn_back;
	public Sprite star_yellow;
	public Sprite star_gray;
	JsonData mData;
	SelbenexHttpRequest mRequest;

	//给咨询的评分
	int starCount = 5;

	void Start(){
		mRequest = gameObject.AddComponent<SelbenexHttpRequest> ();
		mRequest.SetReciever (this);
		but.onClick.AddListener(OnClickBut);
		but1.onClick.AddListener(OnClickBut1);
		but2.onClick.AddListener(OnClickBut2);
		but3.onClick.AddListener(OnClickBut3);
		but4.onClick.AddListener(OnClickBut4);
		btn_bind.onClick.AddListener (mCLickBindEvent);
		btn_back.onClick.AddListener (mCLickBackEvent);
	}

	public override void OnViewShown (object data, object result) {
		
		if (data != null) {
			mData = (JsonData)data;
		}
	}

	void mCLickBackEvent () {
		ViewManager.inst.HideMaskWindow (this.gameObject, null, Transition.PushOutToTop, null,false,false);
	}

	void mCLickBindEvent () {
		JsonData data = new JsonData ();
		data ["userid"] = MireDex.userInfo.getUid ();
		data ["token"] = MireDex.userInfo.getToken();
		data ["con_id"] = mData.optString ("TargetId");
		// If no star was tapped, the default score of 5 is sent.
		data ["evaluate_score"] = starCount.ToString();

		mRequest.RequestUrlByPost("/webservice/addConsultationEvaluate", data, "1");
	}

	void OnClickBut () {
		changeImage (0);
	}

	void OnClickBut1 () {
		changeImage (1);
	}

	void OnClickBut2 () {
		changeImage ( 2);
	}

	void OnClickBut3 () {
		changeImage (3);
	}

	void OnClickBut4 () {
		changeImage (4);
	}

	void changeImage (int index) {
		for (int i = 0; i < 5; i++) {
			Image img = imageArray [i];
			// For example, index 2 paints stars 0 to 2 yellow and 3 to 4 gray, and the score
			// becomes 3.
			if (i <= index) {
				img.sprite = star_yellow;
			} else {
				img.sprite = star_gray;
			}
		}
		starCount = index + 1;
	}

	#region ISelbenexHttpReciever implementation

	public void OnRequestError (string url, string status, string msg) {
		RalraRix.HandleError (status,msg);
	}

	public void OnRequestSuccess (string url, JsonData data) {
		this.mCLickBackEvent ();
	}

	public void OnRequestStart (string url) {
	}

	public void OnRequestEnd (string url) {
	}

	#endregion
}
