/*
 * A panel of five category tabs that shows a knowledge list in an embedded web view and slides a
 * highlight marker under the chosen tab. Start wires the buttons and calls init, which records the
 * marker's starting x and opens category 0. Each tab handler ignores a click on the tab already
 * selected; otherwise it loads the category's page through ShowHelp and moves the marker with
 * setPosition, which also records SelectType. Hiding the panel turns the web view's visibility
 * off.
 */
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class NewDiseasePrevent : SelbenexView
{
    public Button btn_close;
    /// <summary>
    /// 辐射
    /// </summary>
    public Button btn_fushe;
    /// <summary>
    /// 感染
    /// </summary>
    public Button btn_ganran;
    /// <summary>
    /// 精神
    /// </summary>
    public Button btn_jingshen;
    /// <summary>
    /// 农药重金属
    /// </summary>
    public Button btn_longyao;
    /// <summary>
    /// 维生素
    /// </summary>
    public Button btn_weishengsu;
    public RectTransform rt_select;

    /// <summary>
    /// The marker's x for index 0; every tab offset is measured from it.
    /// </summary>
    private float startx;
    /// <summary>
    /// 0 辐射 1 感染 2 精神 3 农药 4维生素
    /// </summary>
    private int SelectType;

    void Start()
    {
        btn_close.onClick.AddListener(mClickCloseEvent);
        btn_fushe.onClick.AddListener(mClickFusheEvent);
        btn_ganran.onClick.AddListener(mClickGanRanEvent);
        btn_jingshen.onClick.AddListener(mClickJinShenEvent);
        btn_longyao.onClick.AddListener(mClickLongYaoEvent);
        btn_weishengsu.onClick.AddListener(mClickWeiShengSuEvent);
        init();
    }

    public NewWebView mNewWebView;

    private void init()
    {
        // This must be read before the first setPosition call, because setPosition overwrites
        // localPosition.x.
        startx = rt_select.localPosition.x;
        ShowHelp("辐射","K10001");
        setPosition(0);
    }

    void mClickCloseEvent()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom,null,true,true);
    }

    private void WebViewCallback(string msg)
    {
        UnityEngine.Debug.Log("WebViewCallback" + msg);
    }

    public override void OnViewShown(object data,object result)
    {
    }

    void mClickGanRanEvent()
    {
        if (SelectType == 1)
        {
            return;
        }
        ShowHelp("感染", "K10004");
        setPosition(1);
        
    }

    void mClickJinShenEvent()
    {
        if (SelectType == 2)
        {
            return;
        }
        ShowHelp("精神", "K10003");
        setPosition(2);
    }

    void mClickWeiShengSuEvent()
    {
        if (SelectType == 4)
        {
            return;
        }
        ShowHelp("维生素", "K10005");
        setPosition(4);
    }

    void mClickLongYaoEvent()
    {
        if (SelectType == 3)
        {
            return;
        }
        ShowHelp("农药", "K10002");
        setPosition(3);
    }

    void mClickFusheEvent()
    {
        if (SelectType == 0)
        {
            return;
        }
        ShowHelp("辐射", "K10001");
        setPosition(0);
    }

    void setPosition(int index)
    {
        SelectType = index;
        Vector3 v = rt_select.localPosition;
        // Tabs are spaced 120 units apart, so index 3 puts the marker at startx + 360.
        v.x = startx + index * 120;
        rt_select.localPosition = v;
    }

    void ShowHelp(string title,string code)
    {
        // The title argument is not used. The page address combines the category code with the
        // user's due date from the stored user info.
        string url = "http://content.example//webservice/knowledgeListByTimeAxisVersionTwo?type_code=" + code +"&due_date=" + MireDex.userInfo.getDue_date();
        mNewWebView.ShowWebView(url);
    }

    public override void OnViewHidden()
    {
        // Only the web view's visibility is changed here; the web view object itself is left in
        // place.
        mNewWebView.mWebViewObject.SetVisibility(false);
    }
}
