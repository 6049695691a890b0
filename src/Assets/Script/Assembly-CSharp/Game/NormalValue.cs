/*
 * A row with name and value labels. Its button opens mUrl in a native web view titled with title,
 * passing "0" as the last argument.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class NormalValue : SelbenexMonobehaviour
{
	public Text mNameText;

	public Text mValueText;

	public Button mWebValueBut;

    public string mUrl;

    public string title;

     void Start()
    {
        mWebValueBut.onClick.AddListener(mWebValueButAction);
    }

    void mWebValueButAction()
    {
        SelbenexNativeManager.inst.StartWebViewFromMobile(mUrl, title, "0");
    }
}
