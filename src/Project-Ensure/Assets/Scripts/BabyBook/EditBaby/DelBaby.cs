/*
 * A confirmation popup that posts a delete request for BabyID; an empty id just closes it. On
 * success it clears the global selected baby if that baby was deleted, shows a toast, closes, and
 * then invokes OnClickEvent. A loading overlay covers the request, and errors go to the shared
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

/// <summary>
/// 删除宝宝的确认框：确定后请求删除BabyID这个宝宝，成功后关闭并通知编辑界面（OnClickEvent）
/// </summary>
public class DelBaby : SelbenexView, ISelbenexHttpReciever
{
    public Button btn_ok;
    public Button btn_cancel;

    /// <summary>
    /// Must be set by whoever opens the popup before OK is pressed, because it is hidden in the
    /// inspector.
    /// </summary>
    [HideInInspector]
    public string BabyID;

    public Callback OnClickEvent;

    private SelbenexHttpRequest mRequest;

    void Awake()
    {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        btn_ok.onClick.AddListener(mClickOkEvent);
        btn_cancel.onClick.AddListener(CloseMe);
    }

    void mClickOkEvent()
    {
        if (string.IsNullOrEmpty(BabyID))
        {
            CloseMe();
            return;
        }
        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        data["child_id"] = BabyID;
        mRequest.RequestUrlByPost("/webservice/deleteChild", data, "1");
    }

    void CloseMe()
    {
        ViewManager.inst.HideMaskWindow(gameObject, null, Transition.Popup, SelbenexTweenCurves.TweenMethod.Linear, false, false);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/deleteChild".Equals(url))
        {
            //删掉的是当前选中的宝宝
            if (MireDex.SelectBaby != null && BabyID.Equals(MireDex.SelectBaby.optString("id")))
            {
                MireDex.SelectBaby = null;
            }
            ViewManager.inst.ShowToast("删除成功");
            CloseMe();
            // The callback runs after the close call, so the opener acts once this popup has
            // started hiding.
            if (OnClickEvent != null)
            {
                OnClickEvent();
            }
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }
}
