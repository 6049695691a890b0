/*
 * A category landing page whose buttons open article lists or a second-level page. Some categories
 * have two buttons that share one handler. Three handlers pass a fixed title and code to a new
 * article list window. The fourth opens a separate page with no data. Search opens the search
 * window with the shared category prefix.
 */
using System.Collections.Generic;
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class LDFashionPregnantActivity : SelbenexView
{
	public Button btn_shishangyunfu;
	public Button btn_shisahngyunfu1;
	public Button btn_congxingchufa;
	public Button btn_congxingchufa1;
	public Button btn_jingzhinvren;
	public Button btn_shisahgnzazhi;
	public Button btn_serach;

	void Start () {
		InitView();
	}

	/// <summary>
	/// Incoming data is ignored; all of this page's content comes from its fixed handlers.
	/// </summary>
	public override void OnViewShown (object data, object result)
	{

	}

	private void InitView()
	{
		btn_serach.onClick.AddListener(OnClickSearchBut);
		//时尚孕妇
		btn_shishangyunfu.onClick.AddListener(mClickMMJDEvent);
		// Each pair of buttons opens the same category.
		btn_shisahngyunfu1.onClick.AddListener(mClickMMJDEvent);
		//从心出发
		btn_congxingchufa.onClick.AddListener(mClickFGHEvent);
		btn_congxingchufa1.onClick.AddListener(mClickFGHEvent);
		//精致女人
		btn_jingzhinvren.onClick.AddListener(mClickStyleLifeEvent);
		//时尚孕咪
		btn_shisahgnzazhi.onClick.AddListener(mClickSDPEvent);
	}

	/// <summary>
	/// 时尚孕妇
	/// </summary>
	void mClickMMJDEvent()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("title", "时尚孕妇");
		// K5005 is the only code these handlers use that the header cell's buttons do not.
		dic.Add("code", "K5005");
		ToHealthyArticleList(dic);
	}

	/// <summary>
	/// 进入时尚孕咪二级界面
	/// </summary>
	void mClickSDPEvent()
	{
		// Unlike the other handlers, no title or code is passed; the opened page receives null.
		GameObject mGameobjcet = SelbenexUtil.Instantiate("UIPrefabs/Healthy/SocialEntertainment/FashionMom");
		ViewManager.inst.ShowWindow(mGameobjcet,null,Transition.PushInFromRight, SelbenexTweenCurves.TweenMethod.Linear, true);

	}

	/// <summary>
	/// 从心出发
	/// </summary>
	void mClickFGHEvent()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("title", "从心出发");
		// Uses the same code, K5003, as the header cell's 告别玻璃心 button, so both open the same
		// article category under different titles.
		dic.Add("code", "K5003");
		ToHealthyArticleList(dic);
	}

	/// <summary>
	/// 精致女人
	/// </summary>
	void mClickStyleLifeEvent()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("title", "精致女人");
		dic.Add("code", "K5004");
		ToHealthyArticleList(dic);
	}

	/// <summary>
	/// 点击搜索页面
	/// </summary>
	private void OnClickSearchBut()
	{
		LitJson.JsonData SendData = new LitJson.JsonData();
		if (MireDex.isLogin == 1)
		{
			SendData["userid"] = MireDex.userInfo.getUid();
			SendData["token"] = MireDex.userInfo.getToken();
		}
		else
		{
			SendData["userid"] = string.Empty;
			SendData["token"] = string.Empty;
		}
		// "K50" matches the three-character prefix the article list stamps on its items, so search
		// covers the whole group instead of one category.
		SendData["type_code"] = "K50";
		SendData["title"] = "时尚孕妇";
		ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/SocialSearch"), SendData, Transition.PushInFromBottom);
	}

	/// <summary>
	/// 跳转到时尚页面
	/// </summary>
	/// <param name="dic"></param>
	private void ToHealthyArticleList(Dictionary<string, string> dic)
	{
		GameObject mGameobjcet = SelbenexUtil.Instantiate("UIPrefabs/Healthy/SocialEntertainment/FashionPregnantHealthyArticleList");
		ViewManager.inst.ShowWindow(mGameobjcet, dic, Transition.PushInFromRight, SelbenexTweenCurves.TweenMethod.Linear, true);
	}
}
