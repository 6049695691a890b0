/*
 * Wires four tool buttons in Awake, and each one opens its own window through ViewManager. Only
 * btn_nengbunengzuo is gated: it opens its window only when RalraRix.JudgeLogin(false) returns
 * true. piYao hands a title and a "code" to togoList, which opens the shared article list sliding
 * in from the right with that dictionary as its data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

public class HospitalToolsItem1 : MonoBehaviour
{
	public Button mCanEatBut, mConfinementBut, btn_piyao, btn_nengbunengzuo;

	void Awake()
	{
		mCanEatBut.onClick.AddListener(() => ToYinshi());
		mConfinementBut.onClick.AddListener(() => ConfinementAction());
		btn_piyao.onClick.AddListener(() => piYao());
		btn_nengbunengzuo.onClick.AddListener(() => mClickNengBuNengBunengzuoEvent());
	}

	void mClickNengBuNengBunengzuoEvent()
	{
		// When JudgeLogin returns false, this method opens no window.
		if(RalraRix.JudgeLogin(false))
			ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Prepare/PrepareCanDo"), null, Transition.PushInFromBottom, null);
	}

	void ToYinshi()
	{
		ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Prepare/PrepareCanEat"), null, Transition.PushInFromBottom, null);
	}

	void ConfinementAction()
	{
		ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Prepare/CalculateDate"), null, Transition.PushInFromBottom, null);
	}

	void piYao(){
		Dictionary<string, string> dic = new Dictionary<string, string> ();
		dic.Add ("title", "辟谣小工具");
		dic.Add ("code", "T150");

		togoList (dic);
	}

	/** 公共模块 */
	void togoList(Dictionary<string, string> dic)
	{
		GameObject go = SelbenexUtil.Instantiate ("UIPrefabs/Healthy/HealthyArticleList");
		ViewManager.inst.ShowWindow(go, (object)dic, Transition.PushInFromRight, SelbenexTweenCurves.TweenMethod.Linear);
	}
}
