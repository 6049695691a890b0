/*
 * Opens the welfare instructions window from a button, once the login check passes.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

public class MemberWelfare : SelbenexView
{
	public Button mBut;

	void Awake()
	{
		mBut.onClick.AddListener(OnClickBut);
	}

	private void OnClickBut()
	{
		if (RalraRix.JudgeLogin(true))
		{
			ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/New/MineCenter/WelfareInstructions"), null, Transition.PushInFromBottom);
		}
	}
}
