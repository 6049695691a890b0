/*
 * Acts as a list header cell with four category buttons. Their listeners are attached in Start.
 * Each button builds a dictionary with a fixed title and category code (K5001 to K5004) and opens
 * a new article list window with it. That window reads the title for its heading and the code for
 * its requests.
 */
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class FashionPregnantHeander : SelbenexCachedListViewItem
{
    public Button btn_mianmianjudao;
    public Button btn_stunnerDevelopmentPlan;
    public Button btn_farewell_glass_heart;
    public Button btn_style_life;

    void Start()
    {
        InitView();
    }

    private void InitView()
    {
        btn_mianmianjudao.onClick.AddListener(mClickMMJDEvent);
        btn_stunnerDevelopmentPlan.onClick.AddListener(mClickSDPEvent);
        btn_farewell_glass_heart.onClick.AddListener(mClickFGHEvent);
        btn_style_life.onClick.AddListener(mClickStyleLifeEvent);
    }

    /// <summary>
    /// 面面俱到
    /// </summary>
    void mClickMMJDEvent()
    {
        // The "title" and "code" keys are the ones the article list view reads on its first show.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("title", "面面俱到");
        dic.Add("code", "K5001");
        ToHealthyArticleList(dic);
    }

    /// <summary>
    /// 小尤物
    /// </summary>
    void mClickSDPEvent()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("title", "尤物养成计划");
        dic.Add("code", "K5002");
        ToHealthyArticleList(dic);
    }

    /// <summary>
    /// 告别玻璃心
    /// </summary>
    void mClickFGHEvent()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("title", "告别玻璃心");
        dic.Add("code", "K5003");
        ToHealthyArticleList(dic);
    }

    /// <summary>
    /// 格调生活
    /// </summary>
    void mClickStyleLifeEvent()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("title", "格调生活");
        dic.Add("code", "K5004");
        ToHealthyArticleList(dic);
    }

    /// <summary>
    /// 跳转到时尚页面
    /// </summary>
    /// <param name="dic"></param>
    private void ToHealthyArticleList(Dictionary<string, string> dic)
    {
        // A fresh instance is created on every click, so each click opens its own window, pushed
        // in from the right.
        GameObject mGameobjcet = SelbenexUtil.Instantiate("UIPrefabs/Healthy/SocialEntertainment/FashionPregnantHealthyArticleList");
        ViewManager.inst.ShowWindow(mGameobjcet, dic, Transition.PushInFromRight, SelbenexTweenCurves.TweenMethod.Linear, true);
    }
}
