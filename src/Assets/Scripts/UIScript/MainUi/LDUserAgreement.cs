/*
 * Shows a web page inside a view and sets the navigation title's button shape while the view
 * exists. Awake saves the current shape before Start changes it, and OnDestroy puts the saved
 * shape back. The back button starts hidden and is shown when the view is opened with the data
 * string "register".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

public class LDUserAgreement : SelbenexView
{
    public RectTransform   backTrans;
    public Button backBut;
    public NewWebView mNewWebView;

    ButShape mStatus;
    void Awake()
    {
        // Captured here, before Start changes the title, so OnDestroy has the earlier shape to
        // restore.
        mStatus = NavTitle.butStatus;

        backBut.onClick.AddListener(OnClickGoBack);
        backBut.gameObject.SetActive(false);

        if (RalraRix.isiPhoneX())
        {
            // Shifts the top area down 40 units when the device check passes.
            backTrans.anchoredPosition3D = new Vector2(0,-40);
        }

    }

    void Start()
    {
        RalraRix.ChangeTitle(BackButStatus.ShowIsXXXClickHide);
    }
    public override void OnViewShown(object data, object result)
    {
        string str = data as string;
        // Null, non-string or any other text leaves the back button hidden.
        if (!string.IsNullOrEmpty(str)&&str.Equals("register")) {
          
            backBut.gameObject.SetActive(true);
        }
        string url = "http://app.example//webservice/aboutUsDetail?type=8";

        mNewWebView.ShowWebView(url);
    }
    public override void OnViewHidden()
    {
        mNewWebView.mWebViewObject.SetVisibility(false);
    }

    void OnDestroy()
    {
        RalraRix.ChangeTitleWithButShape(mStatus);
    }

    void OnClickGoBack()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom);
    }
}
