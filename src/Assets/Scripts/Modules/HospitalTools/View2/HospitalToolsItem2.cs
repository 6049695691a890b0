/*
 * Wires a grid of tool buttons. Each instantiates a window prefab and shows it through
 * ViewManager, sliding in from the bottom, or hands off to SelbenexNativeManager. Most handlers go
 * on only when RalraRix.JudgeLogin() returns true. Several also need a due date from
 * MireDex.userInfo; when it is null or empty, a dialog appears whose callback OnclickYes opens the
 * date-setting window in place of the tool. The weight tool adds a check for weight and height,
 * with its own dialog and callback OnClickToEdit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class HospitalToolsItem2 : SelbenexMonobehaviour  {

	public Button mCanEatBut;
	public Button mTaiDongBut;
	public Button btnKanBchaodan;
	public Button btnChanjianshijian;
	public Button btnGongsuojilu;
	public Button btnJilutizhong;
	public Button btnTaijiaoyinyue;
	public Button btnTaijiaogushi;
	public Button btnTaiXinjilu;
	public Button btnJilurenshen;
	public Button btnJiFuWei;
	public Button mRecordOfProgesteroneBut;
	public Button btn_piyao;
	public Button btn_nengbunengzuo;


	/// <summary>
	/// Each button gets its one listener here, so every button field must be assigned in the scene.
	/// </summary>
	private void Start()
	{
		mCanEatBut.onClick.AddListener (this.CanEatAction);
		mTaiDongBut.onClick.AddListener (this.TaiDongAction);
		btnKanBchaodan.onClick.AddListener (this.ToKanBchaodan);
		btnChanjianshijian.onClick.AddListener (this.ToChanjianshijian);
		btnGongsuojilu.onClick.AddListener (this.ToGongsuojilu);
		btnJilutizhong.onClick.AddListener (this.ToJilutizhong);
		btnTaijiaoyinyue.onClick.AddListener (this.ToTaijiaoyinyue);
		btnTaijiaogushi.onClick.AddListener (this.ToTaijiaogushi);
		btnTaiXinjilu.onClick.AddListener (this.ToTaiXinJiLu);
		btnJilurenshen.onClick.AddListener (this.ToJiLuRenShen);
		btnJiFuWei.onClick.AddListener (this.ToJiLuFuWei);
		btn_piyao.onClick.AddListener (this.piYao);
		btn_nengbunengzuo.onClick.AddListener (mClickNengBuNengBunengzuoEvent);
		mRecordOfProgesteroneBut.onClick.AddListener (this.OnClickRecordOfProgesteroneBut);
	}


	void mClickNengBuNengBunengzuoEvent ()
	{
		// This window opens only when JudgeLogin passes; otherwise the tap does nothing in this
		// handler.
		if (RalraRix.JudgeLogin ()) {
			ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Prepare/PrepareCanDo"), null,Transition.PushInFromBottom);
		}
	}


	/// <summary>
	/// One of the few handlers with no JudgeLogin check; the two music buttons and piYao also skip
	/// it.
	/// </summary>
	void CanEatAction()
	{
		ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Prepare/PrepareCanEat"), null,Transition.PushInFromBottom);
	}
	
	void TaiDongAction()
	{
		if (RalraRix.JudgeLogin ()) {
			ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/HospitalTools/Pregnancy/TaiDongJiLu"), null, Transition.PushInFromBottom);
		}
	}
	
	void ToKanBchaodan()
	{
		if (RalraRix.JudgeLogin ()) {
			ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/HospitalTools/Pregnancy/BChaoDan"), null, Transition.PushInFromBottom);
		}
	}

	void ToChanjianshijian()
	{
		if (RalraRix.JudgeLogin ()) {
			// A null or empty due date diverts to the prompt dialog. The tool window is not opened
			// on that tap; the user reaches the date-setting window through OnclickYes.
			if (string.IsNullOrEmpty (MireDex.userInfo.getDue_date ())) {
				ViewManager.inst.ShowDialog ("请先设置您的预产期~", OnclickYes);
			} else {
				ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/HospitalTools/Pregnancy/ChanJianShiJian"), null, Transition.PushInFromBottom);
			}
		}
 	}
	
	void ToGongsuojilu()
	{
		if (RalraRix.JudgeLogin ()) {
			ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/HospitalTools/Pregnancy/GongSuoJiLu"), null, Transition.PushInFromBottom);
		}
	}
	
	void ToJilutizhong()
	{
		if (RalraRix.JudgeLogin ()) {
			// Checks run in order: due date first, then weight and height. A user missing all of
			// them sees only the due-date prompt, and a missing weight or a missing height alone
			// triggers the second prompt.
			if (string.IsNullOrEmpty (MireDex.userInfo.getDue_date ())) {
				ViewManager.inst.ShowDialog ("请先设置您的预产期~", OnclickYes);
			} else if (string.IsNullOrEmpty (MireDex.userInfo.getWeight ()) || string.IsNullOrEmpty (MireDex.userInfo.getHeight ())) {
				ViewManager.inst.ShowDialog ("请先前往个人中心设置您的身高体重~", OnClickToEdit);
			} else {
				ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/HospitalTools/Graph/ToolGraphWeight"), null, Transition.PushInFromBottom);
			}
		}
	}

	/// <summary>
	/// Dialog callback shared by every due-date prompt. It ignores its data argument and opens the
	/// settings window with null data.
	/// </summary>
	void OnclickYes(object data){
		ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/SetBabyDateActivity"), null,Transition.PushInFromBottom);
	}

	/// <summary>
	/// Callback for the weight and height prompt in ToJilutizhong; opens the person-center window
	/// with null data.
	/// </summary>
	void OnClickToEdit(object data){
		ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate ("UIPrefabs/PersonCenter/PersonCenterMoreActivity"), null,Transition.PushInFromBottom);
	}

	void ToTaiXinJiLu()
	{
		if (RalraRix.JudgeLogin ()) {
			if (string.IsNullOrEmpty (MireDex.userInfo.getDue_date ())) {
				ViewManager.inst.ShowDialog ("请先设置您的预产期~", OnclickYes);
			} else {
				ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/HospitalTools/Pregnancy/Taixinjilu"), null, Transition.PushInFromBottom);
			}
		}
	}
	
	void ToJiLuRenShen()
	{
		if (RalraRix.JudgeLogin ()) {
			if (string.IsNullOrEmpty (MireDex.userInfo.getDue_date ())) {
				ViewManager.inst.ShowDialog ("请先设置您的预产期~", OnclickYes);
			} else {
				ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/HospitalTools/Pregnancy/ScoreRenShen"), null, Transition.PushInFromBottom);
			}
		}
	}
	
	void ToJiLuFuWei()
	{
		if (RalraRix.JudgeLogin ()) {
			if (string.IsNullOrEmpty (MireDex.userInfo.getDue_date ())) {
				ViewManager.inst.ShowDialog ("请先设置您的预产期~", OnclickYes);
			} else {
				ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/HospitalTools/Pregnancy/ScoreFuWei"), null, Transition.PushInFromBottom);
			}
		}
	}


	void OnClickRecordOfProgesteroneBut()
	{
		if (RalraRix.JudgeLogin ()) {
			if (string.IsNullOrEmpty (MireDex.userInfo.getDue_date ())) {
				ViewManager.inst.ShowDialog ("请先设置您的预产期~", OnclickYes);
			} else {
				ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/YunTong"), null,Transition.PushInFromBottom);

			}
		}
	}

	void ToTaijiaoyinyue()
	{
		// Passes 3 to the native player, while ToTaijiaogushi passes 4. Neither uses ViewManager
		// or checks JudgeLogin.
		SelbenexNativeManager.inst.PushPlayMusicView (3);
	}
	
	void ToTaijiaogushi()
	{	
		SelbenexNativeManager.inst.PushPlayMusicView (4);
	}

	void piYao(){
		// Builds the window data from a title and a code, which togoList passes unchanged to the
		// article list window.
		Dictionary<string,string> dic = new Dictionary<string, string> ();
		dic.Add ("title", "辟谣小工具");
		dic.Add ("code", "T160");
		togoList (dic);
	}
	void togoList(Dictionary<string,string> dic){

		GameObject act = SelbenexUtil.Instantiate ("UIPrefabs/Healthy/HealthyArticleList");
		// Called with only the window and its data, so unlike the other handlers no transition is
		// given here.
		ViewManager.inst.ShowWindow (act, dic);
	}
}
