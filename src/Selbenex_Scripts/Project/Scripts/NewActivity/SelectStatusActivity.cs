/*
 * Lets the user pick one of three status codes ("2", "3" or "4") with buttons. A logged-in user
 * has the choice posted to /webservice/editUser through a request component that Start creates,
 * and this class is its receiver. On success the returned user is applied and the app goes back to
 * the main UI. A logged-out user has the code stored only in the local cache under
 * "user_status_default".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

/// <summary>
/// Add the script to the GameObject of the prefab that needs to display.
/// </summary>
public class SelectStatusActivity : SelbenexView,ISelbenexHttpReciever {
    public Button btn_beiyun;
    public Button btn_huaiyun;
    public Button btn_chushenghou;

    private SelbenexHttpRequest request;

	public SelectStatusActivity () {
	}
	
	void Start () {
        btn_beiyun.onClick.AddListener(mCLickBeiyunEvent);
        btn_huaiyun.onClick.AddListener(mCLickHuaiyunEvent);
        btn_chushenghou.onClick.AddListener(mCLickChushenghouEvent);

        // The request component is created in Start, so a button can only send once Start has run.
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
    }

    /// <summary>
    /// Each of the three handlers differs only in its status code. JudgeLogin(false) picks between
    /// the server path and the local cache.
    /// </summary>
    private void mCLickBeiyunEvent() {
        if (RalraRix.JudgeLogin(false)) {
            RequestNetwork("2");
        } else {
            StoreStatusToLocal("2");
        }
    }

    private void mCLickHuaiyunEvent() {
        if (RalraRix.JudgeLogin(false)) {
            RequestNetwork("3");
        } else {
            StoreStatusToLocal("3");
        }
    }

    private void mCLickChushenghouEvent() {
        if (RalraRix.JudgeLogin(false)) {
            RequestNetwork("4");
        } else {
            StoreStatusToLocal("4");
        }
    }

    private void StoreStatusToLocal(string pregnant_status) {
        RalraRix.StorageCacheData("user_status_default", pregnant_status);
    }



    /// <summary>
    /// The token and user id from MireDex.userInfo go with the status in the body of the post.
    /// </summary>
    private void RequestNetwork(string pregnant_status) {
        JsonData data = new JsonData();
        data["token"] = MireDex.userInfo.getToken();
        data["userid"] = MireDex.userInfo.getUid();
        data["pregnant_status"] = pregnant_status;
        request.RequestUrlByPost("/webservice/editUser", data);
    }


    public void OnRequestError(string url, string status, string msg) {
        RalraRix.HandleError(status, msg);
    }

    /// <summary>
    /// Only the editUser reply is handled. Its "user" field updates the user info before the main
    /// UI is shown again.
    /// </summary>
    public void OnRequestSuccess(string url, JsonData data) {
        if ("/webservice/editUser".Equals(url)) {
            SelbenexUtil.Log("====" + data.ToJson());
            RalraRix.HandleUserInfo(data["user"]);
            RalraRix.BackToMainUi();
        }
    }

    /// <summary>
    /// The loading overlay stays up from the start of the request until OnRequestEnd, whatever the
    /// outcome.
    /// </summary>
    public void OnRequestStart(string url) {
        ViewManager.inst.ShowLoading();

    }

    public void OnRequestEnd(string url) {
        ViewManager.inst.HideLoading();
    }
}
