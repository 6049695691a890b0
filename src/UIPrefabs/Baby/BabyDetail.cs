/*
 * View that loads one child's details: when shown with JsonData holding a babyId, it posts
 * getChildById using the user id and token read from PlayerPrefs. Responses are told apart by URL
 * in OnRequestSuccess, and errors go to RalraRix.HandleError.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

public class BabyDetail : SelbenexView, ISelbenexHttpReciever
{
    SelbenexHttpRequest mRequest;

    void Awake()
    {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
    }

    void Start()
    {

    }

    /// <summary>
    /// Null data skips the request; non-null data must be JsonData with a babyId key, as built by
    /// BabyList.ShowBabyDetailUIById, or the indexer fails.
    /// </summary>
    public override void OnViewShown(object data, object result)
    {
        if (data == null)
        {
            return;
        }
        // PlayerPrefs.GetString returns an empty string for a missing key, so the request is still
        // sent without credentials.
        string uid = PlayerPrefs.GetString("Userid");
        string token = PlayerPrefs.GetString("Token");
        RequestBabyDetail(uid, token, (data as JsonData)["babyId"].ToString());
    }

    public override void OnViewHidden()
    {
    }

    void RequestBabyDetail(string uid, string token, string babyId)
    {
        JsonData json = new JsonData();
        json["userid"] = uid;
        json["token"] = token;
        json["childid"] = babyId;
        mRequest.RequestUrlByPost("/webservice/getChildById", json, "1");
    }

    /// <summary>
    /// Same payload as the detail request plus the new period, posted to editChild.
    /// </summary>
    void RequestEditBaby(string uid, string token, string babyId, string period)
    {
        JsonData json = new JsonData();
        json["userid"] = uid;
        json["token"] = token;
        json["childid"] = babyId;
        json["period"] = period;
        mRequest.RequestUrlByPost("/webservice/editChild", json, "1");
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    /// <summary>
    /// Each response is matched by its request URL, since one request component serves both calls.
    /// </summary>
    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/getChildById"))
        {
            ViewManager.inst.ShowDialog("TODO:刷新UI", null, null, null, string.Empty);
        }
        else if (url.Equals("/webservice/editChild"))
        {
            ViewManager.inst.ShowDialog("TODO:刷新UI，编辑baby", null, null, null, string.Empty);
        }
    }

    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }
}
