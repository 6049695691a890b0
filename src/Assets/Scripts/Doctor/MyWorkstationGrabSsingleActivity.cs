using UnityEngine;
using LitJson;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Selbenex;

public class MyWorkstationGrabSsingleActivity : SelbenexView {

	//back
	public Button closeHealthyBtn;
	public Button btn_go;

	public Button btn_no_handler;
	public Button btn_handling;
	public Button btn_complete;

	public Image titleBG;
	public Image beiyunIconSelected;
	public Image beiyunIconUnSelected;
	public Image huaiyunIconSelected;
	public Image huaiyunIconUnSelected;
	public Image changhouIconSelected;
	public Image changhouIconUnSelected;
	public SelbenexGalleryHorizontal gallery;
	public Transform Content;

	private string status;
	private Text tv_no_handl;
	private Text tv_handling;
	private Text tv_complete;
	private Transform titleTransform;

	private JsonData group;

	private Vector3 scrollerV3;

	private Color baise =Color.white;
	private Color huise = new Color32 (178, 190, 196, 255);

	void OnDestroy()
	{
		Messenger.RemoveListener<int> ("BC_DOCTOR_GROUP_STATUS_CHANGE", groupStatusChange);
	}
	void Start () {

		Messenger.AddListener<int> ("BC_DOCTOR_GROUP_STATUS_CHANGE", groupStatusChange);

		btn_go.gameObject.SetActive (false);
		btn_go.onClick.AddListener (mClickGoEvent);
		closeHealthyBtn.onClick.AddListener(closeHealthyPanel);
		btn_no_handler.onClick.AddListener (clickBeiYun);
		btn_handling.onClick.AddListener (clickHuaiYun);
		btn_complete.onClick.AddListener (clickChangHou);

		tv_no_handl = btn_no_handler.GetComponentInChildren<Text> ();
		tv_handling = btn_handling.GetComponentInChildren<Text> ();
		tv_complete = btn_complete.GetComponentInChildren<Text> ();
		titleTransform = titleBG.transform;

		BeiYunStatus ();
		GameObject noHandlPrefab = SelbenexUtil.GetPrefab ("UIPrefabs/Main/Doctor/DoctorNoHandlFragment");
		GameObject handlPrefab = SelbenexUtil.GetPrefab ("UIPrefabs/Main/Doctor/DoctorHandlingFragment");
		GameObject completePrefab = SelbenexUtil.GetPrefab ("UIPrefabs/Main/Doctor/DoctorCompleteFragment");
		List<object> allDataList = new List<object> ();
		List<GameObject> allPrefabList = new List<GameObject> ();
		for (int i = 0; i < 3; i++) {
			
			Dictionary<int,string> dic = new Dictionary<int, string>();
			dic.Add (i, string.Empty);
			allDataList.Add (dic);
			if (i == 0) {
				allPrefabList.Add (noHandlPrefab);
			} else if ( i == 1 ){
				allPrefabList.Add (handlPrefab);
			} else if ( i == 2){
				allPrefabList.Add (completePrefab);
			}
		}
		gallery.InitAllViewWith (allDataList, allPrefabList);

	}

	public override void OnViewShown(object data,object result)
	{
		if (data != null) {
			group = (JsonData)data;
			btn_go.gameObject.SetActive (true);
		}
	}

	private void groupStatusChange(int arg1){
		closeHealthyPanel ();
	}

	private void mClickGoEvent(){
		ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/Main/Doctor/ManageMyWorkStationActivity"), group, Transition.PushInFromBottom, null, true);
	}
	private void closeHealthyPanel()
	{
		ViewManager.inst.HideWindow (gameObject,null,Transition.PushOutToRight);
	}

	private void clickBeiYun(){
		if ("0".Equals (status)) {
			return;
		}
		gallery.ScrollTo (0,20);
	}

	private void clickHuaiYun(){
		if ("1".Equals (status)) {
			return;
		}
		gallery.ScrollTo (1,20);
	}

	private void clickChangHou(){
		if ("2".Equals (status)) {
			return;
		}
		gallery.ScrollTo (2,20);
	}

	void Update()
	{
		if (!scrollerV3.Equals (Content.localPosition)) {
			
			float cur = (Math.Abs(Content.localPosition.x) - 375f)/750f;
			titleTransform.localPosition = new Vector3(-245f + 245f*cur,titleTransform.localPosition.y,0);
			if (Content.localPosition.x >= -400) {
				BeiYunStatus ();
			} else if (Content.localPosition.x >= -1150 && Content.localPosition.x <= -1100) {
				HuaiYunStatus ();
			} else if (Content.localPosition.x <= -1850) {
				ChangHouStatus ();
			}
		}
		scrollerV3 = Content.localPosition;
	}

	private void BeiYunStatus(){
		status = "0";
		beiyunIconSelected.gameObject.SetActive (true);
		beiyunIconUnSelected.gameObject.SetActive (false);
		huaiyunIconSelected.gameObject.SetActive (false);
		huaiyunIconUnSelected.gameObject.SetActive (true);
		changhouIconSelected.gameObject.SetActive (false);
		changhouIconUnSelected.gameObject.SetActive (true);
		tv_no_handl.color = baise;
		tv_handling.color = huise;
		tv_complete.color = huise;
	}

	private void HuaiYunStatus(){
		status = "1";
		beiyunIconSelected.gameObject.SetActive (false);
		beiyunIconUnSelected.gameObject.SetActive (true);
		huaiyunIconSelected.gameObject.SetActive (true);
		huaiyunIconUnSelected.gameObject.SetActive (false);
		changhouIconSelected.gameObject.SetActive (false);
		changhouIconUnSelected.gameObject.SetActive (true);
		tv_no_handl.color = huise;
		tv_handling.color = baise;
		tv_complete.color = huise;
	}

	private void ChangHouStatus(){
		status = "2";
		beiyunIconSelected.gameObject.SetActive (false);
		beiyunIconUnSelected.gameObject.SetActive (true);
		huaiyunIconSelected.gameObject.SetActive (false);
		huaiyunIconUnSelected.gameObject.SetActive (true);
		changhouIconSelected.gameObject.SetActive (true);
		changhouIconUnSelected.gameObject.SetActive (false);
		tv_handling.color = huise;
		tv_no_handl.color = huise;
		tv_complete.color = baise;

	}
	public override void OnCoveredAnimation()
	{
		base.OnCoveredAnimation();
	}

	/// <summary>
	/// Raises the resume animation event.
	/// </summary>
	public override void OnResumeAnimation()
	{
		base.OnResumeAnimation();
	}

}
