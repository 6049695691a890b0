/*
 * Clickable row that keeps the JsonData passed to setData, shows its title on the button's child
 * Text, and opens its url in a web view on click. A click before any data arrives does nothing.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

public class DiseaseItem : SelbenexView {
	public Button btn_bg;
	private JsonData mData;
	// Use this for initialization
	void Start () {
		btn_bg.onClick.AddListener (showDetail);
	}

	public void setData (JsonData data) {
		// A null argument leaves the previous data and label in place.
		if (data == null) {
			SelbenexUtil.LogError ("data is null");
			return;
		}
		mData = data;
		SelbenexUtil.Log ("mData == " + mData.ToJson ());
		btn_bg.GetComponentInChildren<Text> ().text = mData.optString ("title");
	}

	private void showDetail () {
		if (mData != null) {
			SelbenexNativeManager.inst.StartWebViewFromMobile (mData.optString ("url"), mData.optString ("title"), "0");
		}
	}
}
