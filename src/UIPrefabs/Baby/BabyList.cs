/*
 * View listing the user's children: shortly after starting it posts getMyChildren with the user id
 * and token from PlayerPrefs and handles responses by URL. ShowBabyDetailUIById opens the detail
 * view with the babyId packed into JsonData, the form BabyDetail.OnViewShown expects.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

public class BabyList : SelbenexView, ISelbenexHttpReciever
{
    SelbenexHttpRequest mRequest;

    void Awake()
    {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
    }

    void Start()
    {
        // The 0.2-second delay runs through RalraRix.DelayToInvokeDo; the component must stay
        // active for the coroutine to finish.
        StartCoroutine(RalraRix.DelayToInvokeDo(delegate
        {
            string uid = PlayerPrefs.GetString("Userid");
            string token = PlayerPrefs.GetString("Token");
            RequestGetBabyList(uid, token);
        }, 0.2f));
    }

    public override void OnViewShown(object data, object result)
    {

    }

    public override void OnViewHidden()
    {

    }

    void ShowBabyDetailUIById(string babyId)
    {
        JsonData json = new JsonData();
        json["babyId"] = babyId;
        // The JsonData is passed as the view data that BabyDetail.OnViewShown receives.
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/BabyDetail"), json, Transition.PushInFromBottom, null, true);
    }

    void RequestGetBabyList(string uid, string token)
    {
        JsonData json = new JsonData();
        json["userid"] = uid;
        json["token"] = token;
        mRequest.RequestUrlByPost("/webservice/getMyChildren", json, "1");
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    /// <summary>
    /// The createChild branch handles that URL too, besides the getMyChildren list request made
    /// here.
    /// </summary>
    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/createChild"))
        {
            ViewManager.inst.ShowDialog("TODO:刷新UI，创建baby", null, null, null, string.Empty);
        }
        else if (url.Equals("/webservice/getMyChildren"))
        {
            ViewManager.inst.ShowDialog("TODO:刷新UI，listview", null, null, null, string.Empty);
        }
    }

    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }
}
