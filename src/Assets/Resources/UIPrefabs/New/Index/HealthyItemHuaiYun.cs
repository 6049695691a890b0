/*
 * Builds a panel of pregnancy topic buttons, each wired to a handler in Start. Some handlers open
 * the knowledge-base list window, passing a dictionary that holds a title and a topic code. The
 * rest go through ShowHelp or ShowMomHelp. These open a native web view whose query carries the
 * topic code and the user's due date. The web-view path only acts when JudgeLogin passes. If no
 * due date is set, it shows a dialog whose confirm action opens the due-date setting window.
 */
using System.Collections.Generic;
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class HealthyItemHuaiYun : SelbenexView
{
    public Button meiritaijiaoBtn;
    public Button yunqiyingyangBtn;
    public Button yunqizhidaoBtn;
    public Button yunqihuliBtn;
    public Button yunqibianhuaBtn;
    public Button baobaketangBtn;
    public Button yunqixinliBtn;
    public Button yunqianquanBtn;
    public Button yunmabangzhuBtn;
    public Button wenzhenshiBtn;
    public Button meirirenwuBtn;

    void Start()
    {
        meiritaijiaoBtn.onClick.AddListener(meiritaijiao);
        yunqiyingyangBtn.onClick.AddListener(yunqiyingyang);
        yunqizhidaoBtn.onClick.AddListener(yunqizhidao);
        yunqihuliBtn.onClick.AddListener(yunqihuli);
        yunqibianhuaBtn.onClick.AddListener(yunqibianhua);
        baobaketangBtn.onClick.AddListener(baobaketang);
        yunqixinliBtn.onClick.AddListener(yunqixinli);
        yunqianquanBtn.onClick.AddListener(yunqianquan);
        yunmabangzhuBtn.onClick.AddListener(yunmabangzhu);
        wenzhenshiBtn.onClick.AddListener(wenzhenshi);
        meirirenwuBtn.onClick.AddListener(meirirenwu);
    }

    /// <summary>
    /// The topic handlers differ only in their title and code. Some go to the web view (ShowHelp or
    /// ShowMomHelp), others to the list window (togoList).
    /// </summary>
    void meiritaijiao()
    {
        ShowHelp("每日胎教", "K2007");
    }

    void yunqiyingyang()
    {
        Dictionary<string,string> dic = new Dictionary<string,string>();
        dic.Add("title","孕期营养");
        dic.Add("code", "K2005");
        togoList(dic);
    }

    void yunqizhidao()
    {
        ShowHelp("孕期知道", "K2002");
    }

    void yunqihuli()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("title", "孕期护理");
        dic.Add("code", "K2003");
        togoList(dic);
    }

    void yunqibianhua()
    {
        ShowHelp("孕期变化", "K2001");
    }

    void baobaketang()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("title", "准爸课堂");
        dic.Add("code", "K2008");
        togoList(dic);
    }

    void yunqixinli()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("title", "孕期心理");
        dic.Add("code", "K2006");
        togoList(dic);
    }

    void yunqianquan()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("title", "孕期安全");
        dic.Add("code", "K2004");
        togoList(dic);
    }

    void yunmabangzhu()
    {
        ShowMomHelp("孕妈帮助", "K2010");
    }

    void wenzhenshi()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("title", "问诊室");
        dic.Add("code", "K2009");
        togoList(dic);
    }

    void meirirenwu()
    {
        ShowHelp("每日任务", "K2011");
    }

    /// <summary>
    /// Uses the same list path as the other list handlers, with code T160.
    /// </summary>
    void piYao()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("title", "辟谣小工具");
        dic.Add("code", "T160");
        togoList(dic);
    }

    /// <summary>
    /// The dictionary is handed to the list activity as its view data. It holds the keys "title"
    /// and "code".
    /// </summary>
    void togoList(Dictionary<string,string> dic)
    {
        var go = SelbenexUtil.Instantiate("UIPrefabs/New/Common/knowledgeBaseListActivity");
        ViewManager.inst.ShowWindow(go, dic, Transition.PushInFromBottom);
    }

    void ShowHelp(string title, string code)
    {
        // If JudgeLogin returns false, the method does nothing more: no web view and no dialog.
        if (RalraRix.JudgeLogin(false))
        {
            if (!string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
            {
                // mData only holds the request. Only its "url" entry is read back. The title is
                // passed to the web view separately as an argument.
                LitJson.JsonData mData = new LitJson.JsonData();
                mData["SubTitle"] = title;
                // For example, the code K2007 gives a query of type_code=K2007&due_date= followed
                // by the string from getDue_date, appended as it is.
                mData["url"] = "http://content.example//webservice/knowledgeListByTimeAxisVersionTwo?type_code=" + code + "&due_date=" + MireDex.userInfo.getDue_date();
                SelbenexNativeManager.inst.StartWebViewFromMobile(mData.optString("url"), title, "0");
            }
            else
            {
                // The due date is part of the query, so it must be set first. Confirming this
                // dialog calls OnclickYes.
                ViewManager.inst.ShowDialog("请先设置您的预产期~", OnclickYes);
            }
        }
    }

    /// <summary>
    /// Follows the same steps as ShowHelp. Only the endpoint path in the URL differs.
    /// </summary>
    void ShowMomHelp(string title, string code)
    {
        if (RalraRix.JudgeLogin(false))
        {
            if (!string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
            {
                LitJson.JsonData mData = new LitJson.JsonData();
                mData["SubTitle"] = title;
                mData["url"] = "http://content.example//webservice/knowledgeListByTwoLayerVersionTwo?type_code=" + code + "&due_date=" + MireDex.userInfo.getDue_date();
                SelbenexNativeManager.inst.StartWebViewFromMobile(mData.optString("url"), title, "0");
            }
            else
            {
                ViewManager.inst.ShowDialog("请先设置您的预产期~", OnclickYes);
            }
        }
    }

    /// <summary>
    /// The dialog result is ignored. The due-date setting window opens with no data.
    /// </summary>
    private void OnclickYes(object data)
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/SetBabyDateActivity"), null);
    }
}
