/*
 * Shows a menu of twelve food-category buttons, each opening the shared knowledge-base list window
 * for one category. Every handler builds a new dictionary with a "title" and a "code" and hands it
 * to togoList. togoList instantiates the list prefab and shows it with that dictionary as data.
 * The codes run from T1001 to T1012, one per button, with no repeats. The close button hides this
 * view with a push-out-to-bottom transition and no result.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using System.Collections.Generic;

public class NewCanEat : SelbenexView
{

    public Button closeBtn;
    public Button mZhuShiBut;
    public Button mShuCaiBut;
    public Button mShuiGuoBut;
    public Button mXiaoChiBut;
    public Button mRouDanBut;
    public Button mYinPingBut;
    public Button mDouNaiBut;
    public Button mJiaGongBut;
    public Button mShuiBut;
    public Button mTiaoWeiBut;
    public Button mJianGuoBut;
    public Button mBuPingBut;

    /// <summary>
    /// All thirteen listeners are added once in Awake, so each button has exactly one handler. Any
    /// unassigned Button field makes AddListener throw when the view wakes.
    /// </summary>
    void Awake()
    {
        closeBtn.onClick.AddListener(mClickCloseEvent);
        mZhuShiBut.onClick.AddListener(ZhuShiAction);
        // The food handlers have lowercase pinyin names; for example, shucai sends title 蔬菜菌类 with
        // code T1002.
        mShuCaiBut.onClick.AddListener(shucai);
        mShuiGuoBut.onClick.AddListener(shuiguo);
        mXiaoChiBut.onClick.AddListener(lingshi);
        mRouDanBut.onClick.AddListener(roudanlei);
        mYinPingBut.onClick.AddListener(yinping);
        mDouNaiBut.onClick.AddListener(dounai);
        mJiaGongBut.onClick.AddListener(jiagong);
        mShuiBut.onClick.AddListener(shuichangping);
        mTiaoWeiBut.onClick.AddListener(tiaoweiping);
        mJianGuoBut.onClick.AddListener(jianguolei);
        mBuPingBut.onClick.AddListener(buping);
    }

    /// <summary>
    /// The window opened by togoList reads its title and category from these two keys, so both are
    /// always filled.
    /// </summary>
    void ZhuShiAction()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "主食");
        data.Add("code", "T1001");
        togoList(data);
    }

    void shucai()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "蔬菜菌类");
        data.Add("code", "T1002");
        togoList(data);
    }

    void shuiguo()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "水果");
        data.Add("code", "T1003");
        togoList(data);
    }

    void lingshi()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "零食小吃");
        data.Add("code", "T1004");
        togoList(data);
    }

    void roudanlei()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "肉/蛋类");
        data.Add("code", "T1005");
        togoList(data);
    }

    void yinping()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "饮品");
        data.Add("code", "T1006");
        togoList(data);
    }

    void dounai()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "豆/奶制品");
        data.Add("code", "T1007");
        togoList(data);
    }

    void jiagong()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "加工食品");
        data.Add("code", "T1008");
        togoList(data);
    }

    void shuichangping()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "水产品");
        data.Add("code", "T1009");
        togoList(data);
    }

    void tiaoweiping()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "调味品");
        data.Add("code", "T1010");
        togoList(data);
    }

    void jianguolei()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "坚果类");
        data.Add("code", "T1011");
        togoList(data);
    }

    void buping()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("title", "补品草药");
        data.Add("code", "T1012");
        togoList(data);
    }


    /// <summary>
    /// This method is the same as the one in NewCanDo. Each call instantiates a new list window, so
    /// repeated clicks open separate windows stacked on top.
    /// </summary>
    void togoList(Dictionary<string, string> dic)
    {
        GameObject go = SelbenexUtil.Instantiate("UIPrefabs/New/Common/knowledgeBaseListActivity");
        ViewManager.inst.ShowWindow(go, dic, Transition.PushInFromBottom, null, true);
    }
    /// <summary>
    /// Hides only this view; list windows already opened by togoList are left as they are.
    /// </summary>
    void mClickCloseEvent()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom, null, true, true);
    }
}
