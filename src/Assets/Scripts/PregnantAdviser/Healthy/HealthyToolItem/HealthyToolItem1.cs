/*
 * Turns each of eight category buttons into a request to open a list screen: each handler builds a
 * dictionary with a display title and a category code and passes it to togoList. togoList
 * instantiates the HealthyArticleList prefab and shows it sliding in from the right, with that
 * dictionary as its data.
 */
using System.Collections.Generic;
using UnityEngine;
using Selbenex;
using LitJson;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class HealthyToolItem1 : SelbenexView
{
	public Button beiyunchangshiBtn;
	public Button yinshitiaoliBtn;
	public Button shouyunjiqiaoBtn;
	public Button beiyunjinjiBtn;
	public Button yunqianjianchaBtn;
	public Button dayijiehuoBtn;
	public Button buyunbuyuBtn;
	public Button lifeAssistantBtn;

	// Use this for initialization
	void Start () {
		beiyunchangshiBtn.onClick.AddListener (beiyunchangshi);
		yinshitiaoliBtn.onClick.AddListener (yinshitiaoli);
		shouyunjiqiaoBtn.onClick.AddListener (shouyunjiqiao);
		beiyunjinjiBtn.onClick.AddListener (beiyunjinji);
		yunqianjianchaBtn.onClick.AddListener (yunqianjiancha);
		dayijiehuoBtn.onClick.AddListener (dayijiehuo);
		buyunbuyuBtn.onClick.AddListener (buyunbuyu);
		lifeAssistantBtn.onClick.AddListener (lifeAssistant);
	}

	/// <summary>
	/// The "title" and "code" keys match what FuSheHealthyArticleList.OnViewShown reads; its paging
	/// request sends the code as type_code.
	/// </summary>
	void beiyunchangshi()
	{
		Dictionary<string,string> dic = new Dictionary<string,string> ();
		dic.Add ("title",  "备孕常识");
		dic.Add ("code", "K1001");
		togoList (dic);
	}

	void yinshitiaoli()
	{
		Dictionary<string,string> dic = new Dictionary<string,string> ();
		dic.Add ("title", "饮食调理");
		dic.Add ("code", "K1002");
		togoList (dic);
	}

	void shouyunjiqiao()
	{
		Dictionary<string,string> dic = new Dictionary<string,string> ();
		dic.Add ("title", "受孕技巧");
		dic.Add ("code", "K1003");
		togoList (dic);
	}

	void beiyunjinji()
	{
		Dictionary<string,string> dic = new Dictionary<string,string> ();
		dic.Add ("title", "备孕禁忌");
		dic.Add ("code", "K1004");
		togoList (dic);
	}

	void yunqianjiancha()
	{
		Dictionary<string,string> dic = new Dictionary<string,string> ();
		dic.Add ("title", "孕前检查");
		dic.Add ("code", "K1005");
		togoList (dic);
	}

	void dayijiehuo()
	{
		Dictionary<string,string> dic = new Dictionary<string,string> ();
		dic.Add ("title", "答疑解惑");
		dic.Add ("code", "K1006");
		togoList (dic);
	}

	void buyunbuyu()
	{
		Dictionary<string,string> dic = new Dictionary<string,string> ();
		dic.Add ("title", "不孕不育");
		dic.Add ("code", "K1007");
		togoList (dic);
	}

	void lifeAssistant()
	{
		Dictionary<string,string> dic = new Dictionary<string,string> ();
		dic.Add ("title", "生活助手");
		dic.Add ("code", "K1008");
		togoList (dic);
	}

	void piYao(){
		Dictionary<string,string> dic = new Dictionary<string,string> ();
		dic.Add ("title", "辟谣小工具");
		dic.Add ("code", "T150");
		togoList (dic);
	}

	/// <summary>
	/// Instantiates a new copy of the list prefab on each call rather than reusing one; the
	/// dictionary goes to ShowWindow as the window's data.
	/// </summary>
	void togoList(Dictionary<string,string> dic){
		GameObject article = SelbenexUtil.Instantiate ("UIPrefabs/Healthy/HealthyArticleList");
		ViewManager.inst.ShowWindow (article, dic, Transition.PushInFromRight,  SelbenexTweenCurves.TweenMethod.Linear,true);
	}
}
