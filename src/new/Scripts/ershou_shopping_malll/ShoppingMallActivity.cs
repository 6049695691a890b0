/*
 * A shop entry window. The two shopping buttons open the shop in a native web view after a login
 * check, and close hides the window. Awake adds an HTTP request component with this view as its
 * receiver: a request start shows the loading indicator, its end hides it, errors go to
 * RalraRix.HandleError, and success is ignored.
 */
using Selbenex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShoppingMallActivity : SelbenexView, ISelbenexHttpReciever
{
    public GameObject  imageGame;
    public Button btn_close;
    public Button btn_shopping;
    public Button btn_shopping1;
    private SelbenexHttpRequest _request;

    private void Awake()
    {
        // This is done in Awake so the receiver is in place before any Start or click could issue
        // a request.
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
    }

    void Start()
    {
        btn_close.onClick.AddListener(mClickCloseEvent);
        btn_shopping.onClick.AddListener(mClickShoppingEvent);
        btn_shopping1.onClick.AddListener(mClickShoppingEvent);
    }

    void mClickShoppingEvent()
    {
        if (RalraRix.JudgeLogin(false))
        {
            // The user id and token come from the stored user info and go into the query string.
            // Mode "2" is passed to the native web view with an empty title.
            string url = "https://shop.example//shop/goShop?userid=" + MireDex.userInfo.getUid() + "&token=" + MireDex.userInfo.getToken();
            SelbenexNativeManager.inst.StartWebViewFromMobile(url, string.Empty, "2");
        }
    }

    public override void OnViewHidden()
    {
        // This does the same as the prevention hub on hide: the back button is set to ShowIsDot
        // and BC_CLOSE_MAINUI_OPEN_UI is broadcast.
        RalraRix.ChangeTitle(BackButStatus.ShowIsDot);
        Messenger.Broadcast("BC_CLOSE_MAINUI_OPEN_UI");
    }

    void mClickCloseEvent()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom,null,true,true);
    }

    private void RequstAddInsurance()
    {
        
    }

    

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, LitJson.JsonData data)
    {

    }

    public void OnRequestStart(string url)
    {
        // Start and end are paired per request, so the loading indicator covers exactly the
        // request's lifetime.
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }
}
