/*
 * Wires the post-birth topic buttons to two kinds of destination, plus two audio buttons. Most
 * topics go through togoList, which opens the knowledge-base list window with a title and a code.
 * Changshi and zhilikaifa go through ShowHelp, which needs a logged-in user with a due date and
 * opens a native web view whose URL carries the code and that due date. If the due date is empty,
 * a dialog asks the user to set it, and its confirm callback opens the baby-date settings window.
 * The morning music and story buttons call PushPlayMusicView with 1 and 2.
 */
using UnityEngine;
using Selbenex;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public class HealthyItemChuShengHou : SelbenexView
{
	public Button btn_changshi;
    public Button btn_yunzibing;
    public Button btn_hehurufang;
    public Button btn_yangyanrunhu;
    public Button btn_teshumama;
    public Button btn_dayijiehuo;
    public Button btn_richanghehu;
    public Button btn_jiankanghuli;
    public Button btn_zhilikaifa;
	public Button mMorningMusicBut;
	public Button mMorningStoryBut;

	void Start() {
		btn_changshi.onClick.AddListener(()=>{
			Changshi();
		});
		btn_yunzibing.onClick.AddListener(()=>{
			Yuanzibing();
		});
		btn_hehurufang.onClick.AddListener(()=>{
			hehurufang();
		});
		btn_yangyanrunhu.onClick.AddListener(()=>{
			yangyanrunhu();
		});
		btn_teshumama.onClick.AddListener(()=>{
			teshumama();
		});
		btn_dayijiehuo.onClick.AddListener(()=>{
			dayijiehuo();
		});
		btn_richanghehu.onClick.AddListener(()=>{
			richanghehu();
		});
		btn_jiankanghuli.onClick.AddListener(()=>{
			jiankanghuli();
		});
		btn_zhilikaifa.onClick.AddListener(()=>{
			zhilikaifa();   
		});
        // These two use method groups instead of lambdas, with the same effect.
        mMorningMusicBut.onClick.AddListener(OnClickMorningMusicBut);
        mMorningStoryBut.onClick.AddListener(OnClickMorningStoryBut);
    }
	//常识
	private void Changshi(){
		// Goes through ShowHelp rather than togoList, so it depends on the login and due-date
		// checks there.
		ShowHelp("常识", "K3002");
	}

	//月子病
	private void Yuanzibing(){
		var paramDic = new Dictionary<string, string>();
		paramDic.Add("title", "月子病");
		paramDic.Add("code", "K3003");
		togoList(paramDic);
	}
	//呵护乳房
	private void hehurufang(){
		var paramDic = new Dictionary<string, string>();
		paramDic.Add("title", "呵护乳房");
		paramDic.Add("code", "K3004");
		togoList(paramDic);
	}
	//养颜润肤
	private void yangyanrunhu(){
		var paramDic = new Dictionary<string, string>();
		paramDic.Add("title", "养颜润肤");
		paramDic.Add("code", "K3005");
		togoList(paramDic);

	}
	//特殊妈妈
	private void teshumama(){
		var paramDic = new Dictionary<string, string>();
		paramDic.Add("title", "特殊妈妈");
		paramDic.Add("code", "K3006");
		togoList(paramDic);

	}
	//答疑解惑
	private void dayijiehuo(){
		var paramDic = new Dictionary<string, string>();
		paramDic.Add("title", "答疑解惑");
		paramDic.Add("code", "K3007");
		togoList(paramDic);
	}
	//日常护理
	private void richanghehu(){
		var paramDic = new Dictionary<string, string>();
		paramDic.Add("title", "日常护理");
		paramDic.Add("code", "K4001");
		togoList(paramDic);
	}
	//健康护理
	private void jiankanghuli(){
		var paramDic = new Dictionary<string, string>();
		paramDic.Add("title", "健康护理");
		paramDic.Add("code", "K4002");
		togoList(paramDic);
	}
	//智力开发
	private void zhilikaifa(){
		// Like Changshi, this topic needs login and a due date before anything opens.
		ShowHelp("智力开发", "K70");
	}

	/// <summary>
	/// Behaves the same as togoList in HealthyItemBeiyun: a new list instance is shown each time,
	/// with the dictionary as its data.
	/// </summary>
	private void togoList(Dictionary<string, string> dic){
		var obj = SelbenexUtil.Instantiate("UIPrefabs/New/Common/knowledgeBaseListActivity");
		ViewManager.inst.ShowWindow(obj, dic, Transition.PushInFromBottom, null, true);
	}

	private void ShowHelp (string title, string code)
	{
		// The whole call does nothing when RalraRix.JudgeLogin(false) returns false.
		if (RalraRix.JudgeLogin (false)) {
			string dueDate = MireDex.userInfo.getDue_date();
			// A null or empty due date stops here with a dialog, and OnclickYes runs when it is
			// confirmed.
			if(string.IsNullOrEmpty(dueDate)){
				ViewManager.inst.ShowDialog ("请先设置您的预产期~",OnclickYes,null,null,string.Empty);
				return;
			}
			// Title and URL are placed in a JsonData and the URL is read back with optString; the
			// code K70, for example, ends up as type_code=K70 followed by the stored due date in
			// due_date.
			var paramDic = new JsonData();
			paramDic["title"] = title;
			paramDic["url"] = "http://content.example//webservice/knowledgeListByTwoLayerVersionTwo?type_code="+code+"&due_date="+dueDate;
			// The title is passed along with the URL, and the third argument "0" is passed as
			// given.
			SelbenexNativeManager.inst.StartWebViewFromMobile(paramDic.optString("url"), title, "0");
		}
	}

    void OnClickMorningMusicBut()
    {
        // The music button passes 1 and the story button passes 2 to the same native call.
        SelbenexNativeManager.inst.PushPlayMusicView(1);
    }

    void OnClickMorningStoryBut()
    {
        SelbenexNativeManager.inst.PushPlayMusicView(2);
    }
		
	/// <summary>
	/// The dialog data is ignored; confirming always opens a new SetBabyDateActivity window.
	/// </summary>
	void OnclickYes(object data){
		var Obj = SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/SetBabyDateActivity");
		ViewManager.inst.ShowWindow(Obj, null, Transition.PushInFromBottom, null, true);
	}
}
