/*
 * A labelled button that opens mUrl in a native web view titled with title. The listener is
 * attached in Awake, before any Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

public class OtherButton : SelbenexMonobehaviour
{
    public Button mButton;

    public Text mText;

    public string mUrl;

    public string title;

    private void Awake()
    {
        mButton.onClick.AddListener(mButtonAction);
    }

    void mButtonAction()
    {
        SelbenexNativeManager.inst.StartWebViewFromMobile(mUrl, title, "0");
    }

}
