/*
 * Lets the user type a question for the consultation the server reports as current. Start posts
 * getCurrentConsultation and the success handler stores the returned consultation object; submit
 * then posts addConsultationContent with that object's id and the typed text. A successful
 * submission opens a SubmitQuestion mask window, and that window's result callback hides this one.
 * The doctor name and header image come from the data passed to OnViewShown.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class AskQusetions : SelbenexView, ISelbenexHttpReciever {
	public RawImage mHeaderImage;
	public Text mNameText;
	public Button mSubmitButton;
	public InputField mQuestionInput;
	SelbenexHttpRequest mRequest;
	SelbenexImageDownloader mHeaderDownloader;
	/// <summary>
	/// Supplies con_id for submissions; it is replaced only when a getCurrentConsultation reply
	/// contains a non-null consultation.
	/// </summary>
	JsonData consultationData = new JsonData();

	void Awake () {
		// Both requests share this one component, and the ISelbenexHttpReciever methods below tell
		// their replies apart by url.
		mRequest = gameObject.AddComponent<SelbenexHttpRequest> ();
		mRequest.SetReciever (this);

		mSubmitButton.onClick.AddListener (OnClickSubmitButton);

		mHeaderDownloader = mHeaderImage.gameObject.AddComponent<SelbenexImageDownloader> ();
	}

	void Start () {
		RequestgetCurrentConculation ();
	}

	public override void OnViewShown (object data, object result) {
		if (data == null) {
			return;
		}

		JsonData info = (JsonData)data;
		mNameText.text = info.optString ("name");
		mHeaderDownloader.Download (info.optString ("imgurl"), 0);
	}

	void OnClickSubmitButton () {
		RequestSubmitQuestion ();
	}

	void mSubmitQuestionSuccess () {
		ViewManager.inst.HideWindow (this.gameObject, null, Transition.PushOutToBottom, null, true, true);
	}

	void RequestSubmitQuestion () {
		if (string.IsNullOrEmpty (mQuestionInput.text)) {
			ViewManager.inst.ShowToast ("请输入您要提问的问题！");
			return;
		}

		// Without a consultation id the question is not sent: the fetch is retried and the user
		// must tap submit again once it has arrived.
		if (string.IsNullOrEmpty (consultationData.optString("id"))) {
			RequestgetCurrentConculation ();
			return;
		}

		JsonData data = new JsonData ();
		data ["userid"] = MireDex.userInfo.getUid ();
		data ["token"] = MireDex.userInfo.getToken();
		data ["con_id"] = consultationData.optString("id");
		data ["content"] = mQuestionInput.text;

		mRequest.RequestUrlByPost("/webservice/addConsultationContent", data, "1");
	}

	void RequestgetCurrentConculation () {
		// JudgeLogin(false) gates the fetch; when it fails nothing is requested and
		// consultationData keeps its current value.
		if (RalraRix.JudgeLogin (false)) {
			JsonData data = new JsonData ();
			data ["userid"] = MireDex.userInfo.getUid ();
			data ["token"] = MireDex.userInfo.getToken ();

			mRequest.RequestUrlByPost ("/webservice/getCurrentConsultation", data, "1");
		}
	}

	#region ISelbenexHttpReciever implementation

	public void OnRequestSuccess (string url, JsonData data) {
		if (url.Equals ("/webservice/addConsultationContent")) {
			GameObject obj = SelbenexUtil.Instantiate ("UIPrefabs/MedicalThrough/SubmitQuestion");
			// This window is not closed here; it closes only when the SubmitQuestion window
			// invokes the callback set here.
			obj.GetComponent<SubmitQuestion> ().SetOnResultCallback (mSubmitQuestionSuccess);
			ViewManager.inst.ShowMaskWindow (obj, null, Transition.FadeIn, null, false);
		} else if (url.Equals ("/webservice/getCurrentConsultation")) {
			
			Debug.LogError(data.ToJson());
			// A missing key and a null value both leave the stored consultation unchanged and show
			// a dialog asking the user to exit and re-enter.
			if (!data.Keys.Contains ("consultation")) {
				ViewManager.inst.ShowDialog ("发生未知错误，请退出重新进入~");
				return;
			}
				
			if (data ["consultation"] == null) {
				ViewManager.inst.ShowDialog ("发生未知错误，请退出重新进入~");
				return;
			}
			consultationData = data ["consultation"];
		}
	}

	public void OnRequestError (string url, string status, string msg) {
		RalraRix.HandleError (status, msg);
	}

	public void OnRequestStart (string url) {
		ViewManager.inst.ShowLoading ();
	}

	public void OnRequestEnd (string url) {
		ViewManager.inst.HideLoading ();
	}

	#endregion

	// 不显示动画
	public override void OnCoveredAnimation () {
	}

	// 不显示动画
	public override void OnResumeAnimation () {
	}
}
