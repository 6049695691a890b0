using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

/// <summary>
/// Grid of activity categories. Each button opens the shared HealthyArticleList window, passing its
/// own title and code.
/// </summary>
public class PrepareCanDo:SelbenexView
{
 
  /// <summary>
  /// 着装
  /// </summary>
  /// <returns>The zhuo zhuang but.</returns>
  public Button mZhuoZhuangBut;
  /// <summary>
  /// 口腔护理
  /// </summary>
  /// <returns>The kou qinag hu li but.</returns>
  public Button mKouQinagHuLiBut;
  /// <summary>
  /// 居家生活
  /// </summary>
  /// <returns>The ju jia sheng huo but.</returns>
  public Button mJuJiaShengHuoBut;
  /// <summary>
  /// 面部护理
  /// </summary>
  /// <returns>The mian bu hu li but.</returns>
  public Button mMianBuHuLiBut;
  /// <summary>
  /// 家务
  /// </summary>
  /// <returns>The jia wu but.</returns>
  public Button mJiaWuBut;
  /// <summary>
  /// 身体护理
  /// </summary>
  /// <returns>The sheng ti hu li but.</returns>
  public Button mShengTiHuLiBut;
  /// <summary>
  /// 防辐射
  /// </summary>
  /// <returns>The fang fu she but.</returns>
  public Button mFangFuSheBut;
  /// <summary>
  /// 出行
  /// </summary>
  /// <returns>The chu xing but.</returns>
  public Button mChuXingBut;
  /// <summary>
  /// 身体强化
  /// </summary>
  /// <returns>The sheng ti qiangxi but.</returns>
  public Button mShengTiQiangxiBut;


  /// <summary>
  /// All nine button fields must be assigned in the Inspector. Otherwise Awake stops at the first
  /// missing one, and the buttons after it get no listener.
  /// </summary>
  void Awake ()
  {
    mZhuoZhuangBut.onClick.AddListener(ZhuoZhuangAction);
    mKouQinagHuLiBut.onClick.AddListener(KouQinagHuLiButAction);
    mJuJiaShengHuoBut.onClick.AddListener(JuJiaShengHuoButAction);
    mMianBuHuLiBut.onClick.AddListener(MianBuHuLiButAction);
    mJiaWuBut.onClick.AddListener(JiaWuButAction);
    mShengTiHuLiBut.onClick.AddListener(ShengTiHuLiButAction);
    mFangFuSheBut.onClick.AddListener(FangFuSheButAction);
    mChuXingBut.onClick.AddListener(ChuXingButAction);
    mShengTiQiangxiBut.onClick.AddListener(ShengTiQiangxiButAction);
  }

  /// <summary>
  /// 着装
  /// </summary>
  /// <returns>The zhuang action.</returns>
  void ZhuoZhuangAction ()
  {
    // Every handler builds a fresh dictionary on each click, so Add never meets a duplicate key.
    // "code" selects the article set (T14001 to T14009 here) and "title" is the display text.
    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title","着装");
    dic.Add("code","T14009");
    togoList(dic);
  }
  /// <summary>
  /// 口腔护理
  /// </summary>
  void KouQinagHuLiButAction ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title","口腔护理");
    dic.Add("code","T14005");
    togoList(dic);
  }
  /// <summary>
  /// 居家生活
  /// </summary>
  void JuJiaShengHuoButAction ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title","居家生活");
    dic.Add("code","T14004");
    togoList(dic);
  }
  /// <summary>
  /// 面部护理
  /// </summary>
  void MianBuHuLiButAction ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title","面部护理");
    dic.Add("code","T14006");
    togoList(dic);
  }
  /// <summary>
  /// 家务
  /// </summary>
  void JiaWuButAction ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title","家务");
    dic.Add("code","T14003");
    togoList(dic);
  }
  /// <summary>
  /// 身体护理
  /// </summary>
  void ShengTiHuLiButAction ()
  {

    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title","身体护理");
    dic.Add("code","T14007");
    togoList(dic);
  }
  /// <summary>
  /// 防辐射
  /// </summary>
  void FangFuSheButAction ()
  {

    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title", "防辐射");
    dic.Add("code","T14002");
    togoList(dic);
  }
  /// <summary>
  /// 出行
  /// </summary>
  void ChuXingButAction ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title", "出行");
    dic.Add("code","T14001");
    togoList(dic);
  }
  /// <summary>
  /// 身体强化
  /// </summary>
  void ShengTiQiangxiButAction ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    // The title sent here is the string the list shows, whatever the field summary says.
    dic.Add("title", "身体清理");
    dic.Add("code","T14008");
    togoList(dic);
  }
  /// <summary>
  /// 跳转到文章列表
  /// </summary>
  /// <returns>The togo list.</returns>
  /// <param name="dic">Dic.</param>
  void togoList (Dictionary<string,string> dic)
  {
    GameObject normal = SelbenexUtil.Instantiate("UIPrefabs/Healthy/HealthyArticleList");
    ViewManager.inst.ShowWindow(normal, dic, Transition.PushInFromRight, SelbenexTweenCurves.TweenMethod.Linear, true);
  }
}
