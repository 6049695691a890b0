/*
 * Lets the user enter an activation code, submit it to the server and see the codes already
 * activated. Start registers the buttons and the long-press listener, then InitData creates the
 * HTTP component and fetches the activated list. The activate button reuses that same component,
 * so InitData has to run before activation is sent. Both responses come back through
 * OnRequestSuccess, branched by URL: the list fills the list view, while a successful activation
 * updates the local user state and closes the view. A long press offers a paste dialog that asks
 * the native clipboard for text and puts it in the input.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Selbenex;
using LitJson;

public class NewActivationActivity : SelbenexView, ISelbenexHttpReciever, ISelbenexLongPressListener {

	public LDInputField et_activation_code;     // 激活邀请码
	public Button btn_activation;               // 激活

	public Button btn_back;                     //返回
	public Button btn_home;                     // 回到首页

	private  SelbenexHttpRequest request;

	public SelbenexCachedListView listview;
    private GameObject ItemPrefab;
    /// <summary>
    /// Holds the id returned by the native clipboard call, so the same callback can be unregistered
    /// after it fires.
    /// </summary>
    private String ClipboardManagerId;

    void Start()
    {
		
		btn_activation.onClick.AddListener(mCLickActivationEvent);
		btn_back.onClick.AddListener(mClickBackEvent);
		btn_home.onClick.AddListener(mClickHomeEvent);

        et_activation_code.setOnLongPressListener(this);

        ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/Main/ActivateCodeCell");
        InitData();
	}

    /// <summary>
    ///  请求已经激活的激活
    /// </summary>
    void InitData()
    {
	    // The request component is created here, so request stays null until Start reaches
	    // InitData.
	    request = gameObject.AddComponent<SelbenexHttpRequest>();
	    request.SetReciever(this);
        JsonData param = new JsonData();
        param["userid"] = MireDex.userInfo.getUid();
        param["token"] = MireDex.userInfo.getToken();
        request.RequestUrlByPost("/webservice/getActivateCodeByMemberId", param, "1");
    }



    void mClickHomeEvent()
    {
	    RalraRix.BackToMainUi ();
    }

	void mClickBackEvent()
    {
	    ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom);
    }

	void mCLickActivationEvent()
	{
		// Only empty input is rejected; any other text, including whitespace, is sent as typed.
		if (string.IsNullOrEmpty (et_activation_code.text)) {
			ViewManager.inst.ShowToast("请输入激活码");
			return;
		}

        JsonData parm = new JsonData();
        parm["userid"] = MireDex.userInfo.getUid();
        parm["token"] = MireDex.userInfo.getToken();
        parm["code"] = et_activation_code.text;
        request.RequestUrlByPost("/webservice/activateMember", parm, "1");
	}

    private void HandlerActivateList(JsonData data) {
        JsonData mJsonData = data["list"];
        List<object> list = new List<object>();
        for (int i = 0; i < mJsonData.Count; i ++) {
            list.Add(mJsonData[i]);
        }
        // Replaces the whole list with the fetched codes each time.
        listview.InitWith(list, ItemPrefab, false);
	}


	public void OnRequestError (string url, string status, string msg)
    {
		SelbenexUtil.Log ("错误==================" + msg);
		RalraRix.HandleError(status, msg);
    }


	public void OnRequestSuccess (string url, JsonData data)
	{
		if ("/webservice/getActivateCodeByMemberId".Equals(url)) {
			SelbenexUtil.Log("获取激活码链表成功" + data.ToJson());
			HandlerActivateList(data);
		} else if ("/webservice/activateMember".Equals(url)) {
			// 激活成功
			MireDex.userInfo.SetNeed_Pay("0");
			MireDex.userInfo.SetActivate("1");
			ViewManager.inst.ShowToast("恭喜您，成功激活");

			ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom);
		}
	}

	public void OnRequestStart (string url)
	{
		// Start and End wrap every request from this view, so the loading overlay covers both the
		// list fetch and the activation.
		ViewManager.inst.ShowLoading ();
	}

	public void OnRequestEnd (string url)
	{
		ViewManager.inst.HideLoading ();
	}


    public void LongPress() {
        ViewManager.inst.ShowDialog("粘贴",mClickOkEventr);
    }

    private void mClickOkEventr(object arg1){
		
        SelbenexUtil.Log("点击了粘贴");
        // The returned id keys the callback that receives the clipboard result.
        ClipboardManagerId = SelbenexNativeManager.inst.ClipboardManager("2", null);
        SelbenexNativeManager.inst.RegisterOperationCallback(ClipboardManagerId, mClipboardManagerEvent);
    }

    private void mClipboardManagerEvent(string resultStatus, string result) {
        SelbenexUtil.Log("获取成功， ====   " + result);

        // The input changes only when resultStatus is "0", the JSON type is "2" and content is
        // non-empty; any other result leaves it unchanged.
        if ("0".Equals(resultStatus)) {
            JsonData json = JsonMapper.ToObject(result);
            String mUserType = json.optString("type");

            if (!string.IsNullOrEmpty(mUserType)) {
                if ("2".Equals(mUserType)) {
                    String s = json.optString("content");
                    if (!string.IsNullOrEmpty(s)) {
                        SelbenexUtil.Log("获取成功，存在内容 =content===   " + s);
                        et_activation_code.text = s;
                    }
                }
            }
        }
        // Unregistered after every result, successful or not, so the callback does not stay
        // registered once it has fired.
        SelbenexNativeManager.inst.UnregisterOperationCallback(ClipboardManagerId, mClipboardManagerEvent);
    }
}
