/*
 * Grid of the user's own images with file_type 26, fetched from
 * /webservice/getFileListByTypeAndObject and drawn as DoctorMienImgLayout cells. Each rebuild
 * destroys the old cells and clears urlList. It then adds one cell per file, carrying the current
 * edit flag and its index, plus one extra add cell while there are fewer than imgCount files. The
 * manage button flips isDelete between "0" and "1" and rebuilds. Each cell receives this view
 * along with its item.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class DoctorMien : SelbenexView, ISelbenexHttpReciever {

	public GridLayoutGroup layout;

	private SelbenexHttpRequest request;
	public Button btn_manager;
	/// <summary>
	/// Upper limit on images. The add cell's selectNumber is the remaining room, e.g. 7 files with
	/// the default 10 gives 3.
	/// </summary>
	public int imgCount = 10;
	private JsonData mData;
	// 图片的容器
	private List<GameObject> goList;
	// url 的集合
	public JsonData urlList;
	// 是否处于编辑状态
	private string isDelete = "0";
	// Use this for initialization
	void Start () {
		urlList = new JsonData();
		goList = new List<GameObject> ();
		request = gameObject.AddComponent<SelbenexHttpRequest> ();
		request.SetReciever (this);
		btn_manager.onClick.AddListener (mClickManagerEvent);
		requestFileData ();
	}

	private void mClickManagerEvent()
	{
		// Only "0" and "1" are ever assigned, so one branch runs on each click.
		if ("1".Equals (isDelete)) {
			isDelete = "0";
			btn_manager.GetComponent<Text> ().text = "管理";
			showLoadData ();
		} else if ("0".Equals (isDelete)) {
			isDelete = "1";
			btn_manager.GetComponent<Text> ().text = "完成";
			showLoadData ();
		}
	}

	// 显示数据
	private void showLoadData()
	{
		// Nothing is drawn before the first file list arrives, so pressing manage early only
		// changes the label.
		if (mData == null) {
			return;
		}
		if (goList.Count > 0) {
			int count = goList.Count;
			// Removing index 0 count times empties goList without skipping any element.
			for (int i = 0; i < count; i++) {
				Destroy (goList[0]);
				goList.RemoveAt(0);
			}
		}
		if(urlList != null) {
			urlList.Clear();
		}
		JsonData fileList = mData["list"];
		for (int i = 0; i < fileList.Count; i++) {
			JsonData item = fileList [i];
			// These keys are written into mData's own items, so each rebuild overwrites them
			// rather than adding new ones.
			item ["delete"] = isDelete;
			// 是否是默认
			item ["isDefault"] = "0";
			item ["selectNumber"] = 0;
			item ["position"] = i;
			JsonData url = new JsonData ();
			url ["imgurl"] = item.optString("real_name");
			url ["width"] = item.optString("width");
			url ["height"] = item.optString("height");
			urlList.Add (url);
			AddItem (item);
		}
		if (fileList.Count < imgCount) {
			JsonData defaultItem = new JsonData ();
			// The add cell is never in edit mode, uses position 0, and is added after the file
			// cells.
			defaultItem ["delete"] = "0";
			defaultItem ["isDefault"] = "1";
			defaultItem ["selectNumber"] = (imgCount - fileList.Count);
			defaultItem ["position"] = 0;
			AddItem (defaultItem);
		}
	}

	// 给layout 增加元素
	private void AddItem(JsonData item){
		// Each cell is a new instance, parented to the grid with its scale reset to one.
		GameObject go = SelbenexUtil.Instantiate("UIPrefabs/Main/Doctor/DoctorMienImgLayout"); 
		go.GetComponent<DoctorMienImgLayout> ().setDataShow (item,this);
		go.transform.parent = layout.transform;
		go.transform.localScale = Vector3.one;
		goList.Add (go);
	}

	public void requestFileData()
	{
		JsonData jsonData = new JsonData ();
		jsonData ["userid"] = MireDex.userInfo.getUid();
		jsonData ["token"] = MireDex.userInfo.getToken();
		jsonData ["object_id"] = MireDex.userInfo.getUid();
		// 医生风采的图片类型为 26
		jsonData ["file_type"] = "26";
		request.RequestUrlByPost ("/webservice/getFileListByTypeAndObject", jsonData, "1");

	}
	public void OnRequestEnd (string url)
	{
		ViewManager.inst.HideLoading ();
	}

	public void OnRequestStart (string url)
	{
		ViewManager.inst.ShowLoading ();
	}

	public void OnRequestError (string url, string status, string msg)
	{
		RalraRix.HandleError(status,msg);
	}

	public void OnRequestSuccess (string url, JsonData data)
	{
		if ("/webservice/getFileListByTypeAndObject".Equals (url)) {
			SelbenexUtil.Log ("获取数据成功==="+ data.ToJson ());
			// The reply is kept so later manage toggles can rebuild without another request.
			mData = data;
			showLoadData ();
		}

	}
}
