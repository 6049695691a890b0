/*
 * Shows a heart-disease page with two short lists: experts and knowledge articles. On Start it
 * wires three buttons and posts two requests through one HTTP helper: an expert list and a
 * knowledge list under code K1041. Both responses come back through OnRequestSuccess, which routes
 * them by URL into the preassigned DiseaseItem slots. The two "more" buttons open list windows,
 * passing a title/code dictionary. The consultation button checks login and then either opens a
 * customer-service chat or shows an activation pay window.
 */
using LitJson;
using System;
using System.Collections.Generic;
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class HeartDiseaseActivity : SelbenexView, ISelbenexHttpReciever {
	public Button btn_consulation;
	public Button btn_jb_more;
	public Button btn_zj_more;
	public List<DiseaseItem> JBList;//疾病列表
	public List<DiseaseItem> ZJList;
	private SelbenexHttpRequest mRequest;
	/// <summary>
	/// The expert request and the expert "more" window both read this value, so the short list and
	/// the full list ask for the same category.
	/// </summary>
	string type = "2";
	// Use this for initialization
	void Start () {
		// The helper is added to this GameObject and calls back into this view. Both requests
		// share it, so responses can only be told apart by URL.
		mRequest = gameObject.AddComponent<SelbenexHttpRequest> ();
		mRequest.SetReciever (this);
		btn_consulation.onClick.AddListener (mClickConsulationEvent);
		btn_jb_more.onClick.AddListener (mClickJbMoreEvent);
		btn_zj_more.onClick.AddListener (mClickZjMoreEvent);

		// Both requests are sent without waiting for each other, so either reply may arrive first.
		// Each handler fills only its own slot list.
		RequestZJData ();
		RequestJBData ();

	}

	private void mClickJbMoreEvent () {
		Dictionary<string, string> data = new Dictionary<string, string> ();
		data.Add ("title", "疾病介绍");
		data.Add ("code", "K1041");
		GameObject knowledgeBase = SelbenexUtil.Instantiate ("UIPrefabs/New/Common/knowledgeBaseListActivity");
		ViewManager.inst.ShowWindow (knowledgeBase, data);
	}

	private void mClickZjMoreEvent () {
		Dictionary<string, string> data = new Dictionary<string, string> ();
		data.Add ("title", "专家介绍");
		data.Add ("type", type);
		data.Add ("code", "K1041");
		GameObject medicalZjList = SelbenexUtil.Instantiate ("UIPrefabs/New/Medical/MedicalZjListActivity");
		ViewManager.inst.ShowWindow (medicalZjList, data);
	}

	private void mClickConsulationEvent () {
		if (RalraRix.JudgeLogin (true)) {
			// Only a stored value of exactly "0" goes to the chat. Any other value, including
			// null, shows the activation window.
			if ("0".Equals(MireDex.userInfo.GetNeed_Pat())) {
				SelbenexNativeManager.inst.StartCustomerServiceChat ("HEART_SERVICE_ID", string.Empty,RalraRix.getUserNameByCustomerService());
			} else {//需要加钱
				string msg = "请先激活账号";
				ViewManager.inst.ShowMaskWindow (SelbenexUtil.Instantiate ("UIPrefabs/Main/PayForApp"), msg, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
			}
		}
	}

	void RequestZJData () {
		JsonData param = new JsonData ();
		param ["userid"] = MireDex.userInfo.getUid ();
		param ["token"] = MireDex.userInfo.getToken ();
		param ["now_page"] = 1;
		param ["page_size"] = 5;//默认只传5个数据给前端页面展示
		param ["type"] = type;
		mRequest.RequestUrlByPost ("/webservice/getExpertList", param, "1");
	}

	void RequestJBData () {
		JsonData param = new JsonData ();
		// Unlike the expert request, the knowledge request also works when logged out, by sending
		// an empty userid and token.
		if (MireDex.isLogin == 1) {
			param ["userid"] = MireDex.userInfo.getUid ();
			param ["token"] = MireDex.userInfo.getToken ();
		} else {
			param ["userid"] = string.Empty;
			param ["token"] = string.Empty;
		}
		param ["type_code"] = "K1041";
		param ["keyword"] = string.Empty;
		param ["now_page"] = 1;
		param ["page_size"] = 20;
		mRequest.RequestUrlByPost ("/webservice/getKnowledgeList", param, "1");
	}

	public void OnRequestStart (string url) {
		ViewManager.inst.ShowLoading ();
	}

	public void OnRequestEnd (string url) {
		ViewManager.inst.HideLoading ();
	}

	public void OnRequestError (string url, string status, string msg) {
		RalraRix.HandleError (status, msg);
	}

	public void OnRequestSuccess (string url, JsonData data) {
		if ("/webservice/getExpertList".Equals (url)) {
			//列表
			SelbenexUtil.Log ("请求完毕=============" + data.ToJson ());
			HandZjData (data);
		} else if ("/webservice/getKnowledgeList".Equals (url)) {
			SelbenexUtil.Log ("请求完毕111=============" + data.ToJson ());
			HandJBData (data);
		}
	}

	void HandJBData (JsonData data) {
		JsonData list = data ["list"];
		int length = 0;
		if (list == null) {
			return;
		}
		// length is the smaller of reply size and slot count. With 3 items and 5 slots it is 3,
		// and slots 3 and 4 keep whatever they showed before. With 8 items and 5 slots it is 5.
		if (list.Count >= JBList.Count) {//length为数据与5个按钮的较小值。也就是间接做到了只设置5个按钮
			length = JBList.Count;
		} else {
			length = list.Count;
		}

		for (int i = 0; i < length; i++) {
			JsonData item = list [i];
			JBList [i].setData (item);
		}
	}

	void HandZjData (JsonData data) {
		JsonData list = data ["list"];
		int length = 0;
		if (list == null) {
			return;
		}
		if (list.Count >= ZJList.Count) {//length为数据与5个按钮的较小值。也就是间接做到了只设置5个按钮
			length = ZJList.Count;
		} else {
			length = list.Count;
		}
		for (int i = 0; i < length; i++) {
			JsonData item = list [i];

			// Expert entries carry name and desc_url, but DiseaseItem reads title and url. So each
			// entry is copied into a new object under those keys.
			JsonData temp = new JsonData ();
			temp ["title"] = item.optString ("name");
			temp ["url"] = item.optString ("desc_url");

			ZJList [i].setData (temp);
		}
	}
}
