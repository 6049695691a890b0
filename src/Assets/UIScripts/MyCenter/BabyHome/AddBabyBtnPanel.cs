/*
 * On click, instantiates the CreateBaby prefab and shows it as a window pushed in from the bottom,
 * passing no data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using LitJson;
using Selbenex;

public class AddBabyBtnPanel : SelbenexView
{
	public Button addBabyBtn;

	private void Start()
	{
		this.addBabyBtn.onClick.AddListener(new UnityAction(this.addBaby));
	}

	private void Update()
	{
	}

	private void addBaby()
	{
		GameObject win = SelbenexUtil.Instantiate("UIPrefabs/MyHomeSetting/CreateBaby");
		ViewManager.inst.ShowWindow(win, null, Transition.PushInFromBottom, null, true);
	}
}
