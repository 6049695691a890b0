/*
 * Makes a pop-up that, when shown with a code string, posts it with the user's id and token to the
 * knowledge-list endpoint. It shows a loading indicator while the request runs and sends errors to
 * RalraRix.HandleError. It broadcasts the first list item on "BC_SHOW_BAOBAO_BABY_WEBVIEW" for
 * another listener to display. The back button hides it as a mask window.
 */
using UnityEngine;
using Selbenex;
using UnityEngine.UI;
using LitJson;
using System;

public class DialogHugBabyDevelop : SelbenexView, ISelbenexHttpReciever
{

    public Text tv_title;
    public Text tv_content;
    public Button btn_back;

    private string code;
    SelbenexHttpRequest request;

    void Start()
    {
        RalraRix.ShowAlpahWindow();
        btn_back.onClick.AddListener(mClickBackEvent);
        // Created in Start and used by InitData, which runs from OnViewShown.
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
    }

    public override void OnViewShown(object data, object result)
    {
        RalraRix.HideAlphaWindow();
        // With null data no request is made and the texts stay as they are.
        if (data != null)
        {
            code = (string)data;
            InitData();
        }
    }

    void InitData()
    {
        JsonData param = new JsonData();
        param["token"] = MireDex.userInfo.getToken();
        param["userid"] = MireDex.userInfo.getUid();
        param["code"] = code;
        request.RequestUrlByPost("/webservice/getDevelopKnowledgeList", param, "1");
    }
    void mClickBackEvent()
    {
        ViewManager.inst.HideMaskWindow(gameObject, null, Transition.PushOutToTop, null, true, true);
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/getDevelopKnowledgeList".Equals(url))
        {
            SelbenexUtil.Log(" =============================== " + data.ToJson());
            // Only the first list item is forwarded.
            HandlerJson(data["list"][0]);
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

    void HandlerJson(JsonData jsonData)
    {
        Messenger.Broadcast<JsonData>("BC_SHOW_BAOBAO_BABY_WEBVIEW", jsonData);
    }
}
