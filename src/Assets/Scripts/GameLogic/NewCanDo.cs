/*
 * Shows a menu of nine buttons, each opening the shared knowledge-base list window for one topic.
 * Each click handler builds a new dictionary holding a "title" and a "code" and passes it to
 * togoList. togoList instantiates the list prefab and shows it with that dictionary as its view
 * data, sliding up from the bottom. The close button hides this view with no result. The nine
 * codes run from T14001 to T14009, one per button, with no repeats.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;
using System.Collections.Generic;

public class NewCanDo : SelbenexView
{

    public Button closeBtn;
    public Button mZhuoZhuangBut;
    public Button mKouQinagHuLiBut;
    public Button mJuJiaShengHuoBut;
    public Button mMianBuHuLiBut;
    public Button mJiaWuBut;
    public Button mShengTiHuLiBut;
    public Button mFangFuSheBut;
    public Button mChuXingBut;
    public Button mShengTiQingxiBut;

    /// <summary>
    /// Listeners are added once here. Each Button field must be assigned in the scene, or
    /// AddListener throws when the view wakes.
    /// </summary>
    void Awake()
    {
        closeBtn.onClick.AddListener(mClickCloseEvent);
        mZhuoZhuangBut.onClick.AddListener(ZhuoZhuangAction);
        mKouQinagHuLiBut.onClick.AddListener(KouQinagHuLiButAction);
        mJuJiaShengHuoBut.onClick.AddListener(JuJiaShengHuoButAction);
        mMianBuHuLiBut.onClick.AddListener(MianBuHuLiButAction);
        mJiaWuBut.onClick.AddListener(JiaWuButAction);
        mShengTiHuLiBut.onClick.AddListener(ShengTiHuLiButAction);
        mFangFuSheBut.onClick.AddListener(FangFuSheButAction);
        mChuXingBut.onClick.AddListener(ChuXingButAction);
        mShengTiQingxiBut.onClick.AddListener(ShengTiQiangxiButAction);
    }

    /// <summary>
    /// Every handler follows the same pattern; the list window reads the "title" and "code" keys,
    /// so both must be present.
    /// </summary>
    void ZhuoZhuangAction()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "着装");
        data.Add("code", "T14009");
        togoList(data);
    }

    void KouQinagHuLiButAction()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "口腔护理");
        data.Add("code", "T14005");
        togoList(data);
    }

    void JuJiaShengHuoButAction()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "居家生活");
        data.Add("code", "T14004");
        togoList(data);
    }

    void MianBuHuLiButAction()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "面部护理");
        data.Add("code", "T14006");
        togoList(data);
    }

    void JiaWuButAction()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "家务");
        data.Add("code", "T14003");
        togoList(data);
    }

    void ShengTiHuLiButAction()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "身体护理");
        data.Add("code", "T14007");
        togoList(data);
    }

    void FangFuSheButAction()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "防辐射");
        data.Add("code", "T14002");
        togoList(data);
    }

    void ChuXingButAction()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "出行");
        data.Add("code", "T14001");
        togoList(data);
    }

    /// <summary>
    /// The method name differs from the button field's spelling, and it sends code T14008.
    /// </summary>
    void ShengTiQiangxiButAction()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "身体清理");
        data.Add("code", "T14008");
        togoList(data);
    }

    /// <summary>
    /// Each click builds a fresh window instance, so repeated taps stack separate list windows
    /// rather than reusing one.
    /// </summary>
    void togoList(Dictionary<string, string> dic)
    {
        GameObject go = SelbenexUtil.Instantiate("UIPrefabs/New/Common/knowledgeBaseListActivity");
        ViewManager.inst.ShowWindow(go, dic, Transition.PushInFromBottom, null, true);
    }

    /// <summary>
    /// Passes null as the result, so the opener gets no data back from this menu.
    /// </summary>
    void mClickCloseEvent()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom, null, true, true);
    }
}
