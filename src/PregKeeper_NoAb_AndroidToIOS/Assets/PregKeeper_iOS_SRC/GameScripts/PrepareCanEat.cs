using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

/// <summary>
/// Grid of food categories. It uses the same list window as PrepareCanDo but with T1001 to T1012
/// codes, four digits after the T rather than five.
/// </summary>
public class PrepareCanEat:SelbenexView
{
 
  /// <summary>
  /// 主食
  /// </summary>
  /// <returns>The zhu shi but.</returns>
  public Button mZhuShiBut;
  /// <summary>
  /// 蔬菜
  /// </summary>
  /// <returns>The shu cai but.</returns>
  public Button mShuCaiBut;
  /// <summary>
  /// 水果
  /// </summary>
  /// <returns>The shui guo but.</returns>
  public Button mShuiGuoBut;
  /// <summary>
  /// 零食小吃
  /// </summary>
  /// <returns>The xiao chi but.</returns>
  public Button mXiaoChiBut;
  /// <summary>
  /// 肉蛋
  /// </summary>
  /// <returns>The rou dan but.</returns>
  public Button mRouDanBut;
  /// <summary>
  /// 饮品
  /// </summary>
  /// <returns>The yin ping but.</returns>
  public Button mYinPingBut;
  /// <summary>
  /// 豆奶
  /// </summary>
  /// <returns>The dounai but.</returns>
  public Button mDouNaiBut;
  /// <summary>
  /// 加工
  /// </summary>
  /// <returns>The jia gong but.</returns>
  public Button mJiaGongBut;
  /// <summary>
  /// 水产品
  /// </summary>
  /// <returns>The shui but.</returns>
  public Button mShuiBut;
  /// <summary>
  /// 调味品
  /// </summary>
  /// <returns>The tiao wei but.</returns>
  public Button mTiaoWeiBut;
  /// <summary>
  /// 坚果类
  /// </summary>
  /// <returns>The jian guo but.</returns>
  public Button mJianGuoBut;
  /// <summary>
  /// 补品
  /// </summary>
  /// <returns>The bu but.</returns>
  public Button mBuPingBut;


  /// <summary>
  /// Every button field must be assigned in the Inspector, or Awake fails partway and the later
  /// buttons stay unwired.
  /// </summary>
  void Awake ()
  {
    mZhuShiBut.onClick.AddListener(ZhuShiAction);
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
  /// 主食
  /// </summary>
  /// <returns>The shi action.</returns>
  void ZhuShiAction ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title","主食");
    dic.Add("code","T1001");
    togoList(dic);
  }

  void shucai ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    // The title passed can be longer than the button's label; the 蔬菜 button sends 蔬菜菌类.
    dic.Add("title","蔬菜菌类");
    dic.Add("code","T1002");
    togoList(dic);
  }

  void shuiguo ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title","水果");
    dic.Add("code","T1003");
    togoList(dic);
  }

  void lingshi ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title","零食小吃");
    dic.Add("code","T1004");
    togoList(dic);
  }

  void roudanlei ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title","肉/蛋类");
    dic.Add("code","T1005");
    togoList(dic);
  }

  void yinping ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title","饮品");
    dic.Add("code","T1006");
    togoList(dic);
  }

  void dounai ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title","豆/奶制品");
    dic.Add("code","T1007");
    togoList(dic);
  }

  void jiagong ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title","加工食品");
    dic.Add("code","T1008");
    togoList(dic);
  }

  void shuichangping ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title","水产品");
    dic.Add("code","T1009");
    togoList(dic);
  }

  void tiaoweiping ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title","调味品");
    dic.Add("code","T1010");
    togoList(dic);
  }

  void jianguolei ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title","坚果类");
    dic.Add("code","T1011");
    togoList(dic);
  }

  void buping ()
  {
    Dictionary<string,string> dic = new Dictionary<string, string>();
    dic.Add("title","补品草药");
    dic.Add("code","T1012");
    togoList(dic);
  }

  /// <summary>
  /// Keys "title" and "code" must match what HealthyArticleList reads, since both category views
  /// send them the same way.
  /// </summary>
  void togoList (Dictionary<string,string> dic)
  {
    GameObject normal = SelbenexUtil.Instantiate("UIPrefabs/Healthy/HealthyArticleList");
    ViewManager.inst.ShowWindow(normal, dic, Transition.PushInFromRight, SelbenexTweenCurves.TweenMethod.Linear, true);
  }
}
