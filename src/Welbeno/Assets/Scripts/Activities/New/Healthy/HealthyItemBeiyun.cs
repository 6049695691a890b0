/*
 * Wires eight pre-pregnancy topic buttons to the shared knowledge-base list window. Each handler
 * builds a dictionary with a title and a topic code and passes it to togoList. togoList
 * instantiates the list prefab and shows it through ViewManager with a push-in-from-bottom
 * transition. Listeners are added in Start, so they are in place only after Start has run.
 */
using UnityEngine;
using Selbenex;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public class HealthyItemBeiyun : SelbenexView
{
	public Button beiyunchangshiBtn;//备孕常识
	public Button yinshitiaoliBtn;//饮食调理
	public Button shouyunjiqiaoBtn;//受孕技巧
	public Button beiyunjinjiBtn;//备孕禁忌
	public Button yunqianjianchaBtn;//孕前检查
	public Button dayijiehuoBtn;//答疑解惑
	public Button buyunbuyuBtn;//不孕不育
	public Button lifeAssistantBtn;

	void Start() {
		// Each lambda only forwards to its handler; the listeners are added once for each run of
		// Start.
		beiyunchangshiBtn.onClick.AddListener(()=>{
			beiyunchangshi();
		});
		yinshitiaoliBtn.onClick.AddListener(()=>{
			yinshitiaoli();
		});
		shouyunjiqiaoBtn.onClick.AddListener(()=>{
			shouyunjiqiao();
		});
		beiyunjinjiBtn.onClick.AddListener(()=>{
			beiyunjinji();
		});
		yunqianjianchaBtn.onClick.AddListener(()=>{
			yunqianjiancha();
		});
		dayijiehuoBtn.onClick.AddListener(()=>{
			dayijiehuo();
		});
		buyunbuyuBtn.onClick.AddListener(()=>{
			buyunbuyu();
		});
		lifeAssistantBtn.onClick.AddListener(()=>{
			lifeAssistant();
		});
	}
	//备孕常识
	private void beiyunchangshi(){
		// The list window receives this dictionary as its data, under the keys "title" and "code".
		var paramDic = new Dictionary<string, string>();
		paramDic.Add("title", "备孕常识");
		paramDic.Add("code", "K1001");
		togoList(paramDic);
	}
	//饮食调理
	private void yinshitiaoli(){
		var paramDic = new Dictionary<string, string>();
		paramDic.Add("title", "饮食调理");
		paramDic.Add("code", "K1002");
		togoList(paramDic);
	}
	//受孕技巧
	private void shouyunjiqiao(){
		var paramDic = new Dictionary<string, string>();
		paramDic.Add("title", "受孕技巧");
		paramDic.Add("code", "K1003");
		togoList(paramDic);
	}
	//备孕禁忌
	private void beiyunjinji(){
		var paramDic = new Dictionary<string, string>();
		paramDic.Add("title", "备孕禁忌");
		paramDic.Add("code", "K1004");
		togoList(paramDic);
	}
	//孕前检查
	private void yunqianjiancha(){
		var paramDic = new Dictionary<string, string>();
		paramDic.Add("title", "孕前检查");
		paramDic.Add("code", "K1005");
		togoList(paramDic);
	}
	//答疑解惑
	private void dayijiehuo(){
		var paramDic = new Dictionary<string, string>();
		paramDic.Add("title", "答疑解惑");
		paramDic.Add("code", "K1006");
		togoList(paramDic);
	}
	//不孕不育
	private void buyunbuyu(){
		var paramDic = new Dictionary<string, string>();
		paramDic.Add("title", "不孕不育");
		paramDic.Add("code", "K1007");
		togoList(paramDic);
	}
	//生活助手
	private void lifeAssistant(){
		var paramDic = new Dictionary<string, string>();
		paramDic.Add("title", "生活助手");
		paramDic.Add("code", "K1008");
		togoList(paramDic);
	}
	//辟谣小工具
	private void piYao(){
		// Builds a request of the same title and code shape as the other handlers, with the code
		// T150.
		var paramDic = new Dictionary<string, string>();
		paramDic.Add("title", "辟谣小工具");
		paramDic.Add("code", "T150");
		togoList(paramDic);
	}
	/// <summary>
	/// Each call instantiates a new copy of the list prefab before showing it, so every click opens
	/// its own window instance.
	/// </summary>
	private void togoList(Dictionary<string, string> dic){
		var obj = SelbenexUtil.Instantiate("UIPrefabs/New/Common/knowledgeBaseListActivity");
		ViewManager.inst.ShowWindow(obj, dic, Transition.PushInFromBottom, null, true);
	}
}
