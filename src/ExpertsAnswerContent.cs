/*
 * Detail view that creates its own HTTP request component in Awake, with itself as the receiver.
 * RequestData posts the user's id and token to /webservice/getKnowledgeList. The start and end of
 * any request show and hide the shared loading indicator, and errors are passed to
 * RalraRix.HandleError.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ExpertsAnswerContent : SelbenexView,ISelbenexHttpReciever
{
    public Button btn_center;
    private SelbenexHttpRequest _request;

    private void Awake()
	{
		btn_center.onClick.AddListener (ClickCenter);
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        // Registering as the receiver here routes the request's callbacks to the methods below.
        _request.SetReciever(this);
    }
    private void RequestData()
    {
        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        _request.RequestUrlByPost("/webservice/getKnowledgeList", data, "1");
    }
    private void ClickCenter()
    {
        
    }
    #region 网络回调
    public void OnRequestSuccess(string url, JsonData data) {

    }

    public void OnRequestError(string url, string status, string msg) {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url) {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url) {
        ViewManager.inst.HideLoading();
    }
    #endregion
}
