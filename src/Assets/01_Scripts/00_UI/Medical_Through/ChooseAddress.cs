/*
 * Builds a three-level province, city and area picker from the ChineseCities JSON resource. Every
 * level reuses the same cached list and tags each item with a type field. Cells raise
 * OnClickProvince, OnClickCity or OnClickArea through Messenger, and each handler records the
 * chosen name in mChooseData and loads the next level. Picking an area, or pressing complete once
 * a province is set, passes mChooseData to the SetOnResultCallback callback and hides the window.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class ChooseAddress : SelbenexView {
	public Button mCompleteBut;

	UnityEngine.Events.UnityAction<JsonData> OnResult;

	public SelbenexCachedListView listView;
	private GameObject ItemPrefab;
	private  JsonData mData;
	JsonData mChooseData;

	// Use this for initialization
	void Awake () {
		var txt = Resources.Load ("ChineseCities") as TextAsset; 
		// The root is read as an array of provinces; each has a city array, and each city has an
		// area array of plain names.
		this.mData = JsonMapper.ToObject (txt.text);

		mChooseData = new JsonData ();
		ItemPrefab = SelbenexUtil.GetPrefab
		("UIPrefabs/MedicalThrough/AddressCell");

		Messenger.AddListener<JsonData> ("OnClickProvince", OnClickProvince);
		Messenger.AddListener<JsonData> ("OnClickCity", OnClickCity);
		Messenger.AddListener<JsonData> ("OnClickArea", OnClickArea);
		mCompleteBut.onClick.AddListener (OnClickCompleteBut);
	}


	void OnDestroy () {
		Messenger.RemoveListener<JsonData> ("OnClickProvince", OnClickProvince);
		Messenger.RemoveListener<JsonData> ("OnClickCity", OnClickCity);
		Messenger.RemoveListener<JsonData> ("OnClickArea", OnClickArea);
	}

	void Start () {
		if (mData == null) {
			return;
		}

		List<object> dataList = new List<object> ();
		for (int i = 0; i < mData.Count; i++) {
			JsonData item = mData [i];
			// The type tag is written into the loaded data itself and tells the cell which level
			// it belongs to.
			item ["type"] = "province";
			dataList.Add (item);
		}
		listView.InitWith (dataList, ItemPrefab, false);
	}


	public void SetOnResultCallback (UnityEngine.Events.UnityAction<JsonData> OnResult) {
		this.OnResult = OnResult;
	}

	void OnClickProvince (JsonData data) {
		
		mChooseData ["province"] = data.optString ("name");

		Debug.LogError (" 选择的省是： " + data.optString ("name"));
		JsonData cityDataList = data ["city"];
		List<object> dataList = new List<object> ();
		for (int i = 0; i < cityDataList.Count; i++) {
			JsonData item = cityDataList [i];
			item ["type"] = "city";
			dataList.Add (item);
		}
		listView.InitWith (dataList, ItemPrefab, false);
	}

	void OnClickCity (JsonData data) {
		mChooseData ["city"] = data.optString ("name");
		Debug.LogError (" 选择的城市是： " + data.optString ("name"));
		JsonData areaDataList = data ["area"];
		List<object> dataList = new List<object> ();
		for (int i = 0; i < areaDataList.Count; i++) {
			// Areas are bare names, so each one is wrapped in a new object carrying name and type,
			// matching the shape of province and city items.
			JsonData item = new JsonData();
			item["name"] =areaDataList [i];
			item ["type"] = "area";
			dataList.Add (item);
		}
		listView.InitWith (dataList, ItemPrefab, false);
	}

	void OnClickArea (JsonData data) {
		mChooseData ["area"] = data.optString ("name");
		if (OnResult != null) {
			OnResult (mChooseData);
		}
		ViewManager.inst.HideWindow (this.gameObject, null, Transition.PushOutToBottom, null, true, true);
	}

	void OnClickCompleteBut () {
		// Only province is required here, so the result passed on may have no city or area.
		if (string.IsNullOrEmpty (mChooseData.optString ("province"))) {
			ViewManager.inst.ShowToast ("请选择地址~");
			return;	
		}
		if (OnResult != null) {
			OnResult (mChooseData);
		}
		ViewManager.inst.HideWindow (this.gameObject, null, Transition.PushOutToBottom, null, true, true);
	}
}
