/*
 * Lets the user pick up to nine local images, upload them tagged with the record id received when
 * the view is shown, and then submit that record. Picked paths are kept in ImageList, and each one
 * gets a ThroughUploadImage tile; a tile's delete button broadcasts its path through Messenger so
 * the list drops it. Complete uploads the list, posts submitMedicalChannel when the upload
 * succeeds, and when that succeeds opens an accept window and closes this one. The complete button
 * is disabled while the requests run.
 */
using System;
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ThroughUploadData : SelbenexView, ISelbenexHttpUploadReciever, ISelbenexHttpReciever
{
	public Button mAddBut;
	public Button btn_complete;

	public Button btn_back;
	public Button btn_home;
	private SelbenexHttpRequest _request;
	public RectTransform mContentTransform;
	private string objectId;

	void Awake()
	{
		_request = gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);

		mAddBut.onClick.AddListener(OnClickAddBut);
		btn_complete.onClick.AddListener(mClickCompleteEvent);
		btn_back.onClick.AddListener(mClickBackEvent);
		btn_home.onClick.AddListener(mClickHomeEvent);
		// Removed in OnDestroy so broadcasts sent after this view is gone do not reach it.
		Messenger.AddListener<string>("DeleteImage", deleteImage);
	}
	void OnDestroy()
	{
		Messenger.RemoveListener<string>("DeleteImage", deleteImage);
	}
	/// <summary>
	/// A null argument keeps any earlier objectId.
	/// </summary>
	public override void OnViewShown(object data, object result)
	{
		if (data != null)
		{
			objectId = (string)data;
		}
	}

	#region 添加返回主页按钮
	void mClickBackEvent()
	{
		ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom);
	}
	void mClickHomeEvent()
	{
		RalraRix.BackToMainUi();
	}
	#endregion

	string mGetImageFromMobileOperationId;
	List<string> ImageList = new List<string>();

	#region GetImageFromMobile
	void OnClickAddBut()
	{
		if (ImageList.Count < 9)
		{
			// Asks only for the remaining slots: with 3 images held, the picker allows up to 6
			// more.
			mGetImageFromMobileOperationId = SelbenexNativeManager.inst.GetImageFromMobile(9-ImageList.Count, true, false);
			SelbenexNativeManager.inst.RegisterOperationCallback(mGetImageFromMobileOperationId, OnImageLoaded);
		}
		else
		{
			ViewManager.inst.ShowToast("最多上传9张哦~");
		}
	}

	/// <summary>
	/// Result "0" carries a JSON array of paths; "1" shows a failure toast; any other code only
	/// unregisters.
	/// </summary>
	void OnImageLoaded(string result, string resultData)
	{
		if ("0".Equals(result))
		{
			JsonData data = JsonMapper.ToObject(resultData);
			for (int i = 0; i < data.Count; i++)
			{
				ImageList.Add(data[i].ToString());
				GameObject thuimage = SelbenexUtil.Instantiate("UIPrefabs/New/MedicalThrough/ThroughUploadImage");

				ThroughUploadImage thu = thuimage.GetComponent<ThroughUploadImage>();

				thu.setImage(data[i].ToString());
				// Inserting at index 0 puts the newest tile first.
				SelbenexUtil.InsertToParent(mContentTransform, thuimage, 0);

			}
		}
		else if ("1".Equals(result))
		{
			ViewManager.inst.ShowToast("上传失败");
		}

		SelbenexNativeManager.inst.UnregisterOperationCallback(mGetImageFromMobileOperationId, OnImageLoaded);

	}
	#endregion
	#region 删除图片
	private void deleteImage(string imageName)
	{
		// List.Remove drops only the first match, so a path picked twice needs two deletes.
		ImageList.Remove(imageName);
	}

	#endregion

	#region 点击完成按钮
	void mClickCompleteEvent()
	{
		// Returns before the button is disabled, so the button stays usable after this toast.
		if (ImageList.Count == 0)
		{
			ViewManager.inst.ShowToast("请选择图片~");
			return;
		}
		btn_complete.interactable = false;
		JsonData data = new JsonData();
		for (int i = 0; i < ImageList.Count; i++)
		{
			data.Add(ImageList[i]);
		}
		JsonData extra = new JsonData();
		extra["objectId"] = objectId;
		extra["fileType"] = "28";
        // The success callback matches this exact URL string, so the two must stay identical.
        SelbenexUploadManager.inst.HttpUploadImages("https://upload.example/webservice/uploadFile", data, this, extra);
	}
	/// <summary>
	/// Called only after the upload succeeds, and it reuses the objectId set in OnViewShown.
	/// </summary>
	void ChangeStatus()
	{
		JsonData data = new JsonData();
		data["userid"] = MireDex.userInfo.getUid();
		data["token"] = MireDex.userInfo.getToken();
		data["id"] = objectId;
		_request.RequestUrlByPost("/webservice/submitMedicalChannel", data, "1");
	}
	#endregion
	#region 网络请求回调

	public void OnRequestError(String url, String status, String msg)
	{

		RalraRix.HandleError(status, msg);
		btn_complete.interactable = true;
	}
	public void OnRequestSuccess(String url, JsonData data)
	{

		if (url.Equals("https://upload.example/webservice/uploadFile"))
		{
			ChangeStatus();
		}
		else if (url.Equals("/webservice/submitMedicalChannel"))
		{
			// The accept window gets create_time from the reply and a status of "0".
			JsonData ata = new JsonData();
			ata["create_time"] = data.optString("create_time");
			ata["status"] = "0";
			GameObject thuimage = SelbenexUtil.Instantiate("UIPrefabs/New/MedicalThrough/ThroughAccept");
			ViewManager.inst.ShowWindow(thuimage, ata, Transition.PushInFromBottom);

			ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom);

		}
	}
	public void OnRequestStart(string url)
	{
		ViewManager.inst.ShowLoading();
	}

	public void OnRequestEnd(string url)
	{
		ViewManager.inst.HideLoading();
		// The button is re-enabled at the end of every request, including the upload that comes
		// before the submit.
		btn_complete.interactable = true;
	}

	/// <summary>
	/// Upload progress is received but not shown.
	/// </summary>
	public void OnProcess(float processValue)
	{

	}
	#endregion
}
