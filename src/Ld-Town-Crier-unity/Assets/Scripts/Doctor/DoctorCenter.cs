/*
 * Profile editor for the signed-in user. It fills nickname, real name, sex, search visibility and
 * avatar from MireDex.userInfo, lets the user change them locally, and posts them together to
 * /webservice/editUser on save. The avatar takes its own path: the native picker returns local
 * file paths, the first is previewed, and all are uploaded; the upload reply's imgurl is then
 * stored in mImgName and userInfo. After a successful edit, native code gets the nickname and new
 * image name if one exists, the reply goes to RalraRix.HandlerLoginData, and the window closes 1.5
 * seconds later.
 */
using UnityEngine;
using Selbenex;
using UnityEngine.UI;
using LitJson;
using System;

public class DoctorCenter : SelbenexView, ISelbenexHttpUploadReciever, ISelbenexHttpReciever {

	// 2 为女 1 为男
	private int select_sex = 2;
	// 选择性别图片
	public Image iv_man;
	public Image iv_woman;
	public Sprite img_sex_select;
	public Sprite img_sex_no_select;
	public Button btn_doctor_mien;
	public Button btn_img;
	public Button btn_toggle_man;
	public Button btn_toggle_woman;
	public Button btn_save;
	public Image iv_allow_search;
	public Image iv_no_allow_search;
	public Button btn_allow_search;
	/// <summary>
	/// String flag: "0" means not searchable, any other value means searchable. It is toggled
	/// locally and sent only on save.
	/// </summary>
	private string isAllowSearch = "1";

	public InputField et_nickname;
	public InputField et_realName;
	public RawImage iv_user;
	// 新的头像的名字
	private string mImgName;
	private SelbenexHttpRequest request;
	private SelbenexImageDownloader mImageDownloader;
	/// <summary>
	/// Native operation id, reused to unregister OnImageLoaded once the picker answers.
	/// </summary>
	private string mGetImageFromMobileOperationId;

	// Use this for initialization
	void Awake () {
		// Created in Awake because Start already uses the downloader and the request receiver.
		mImageDownloader = iv_user.gameObject.AddComponent<SelbenexImageDownloader>();
		btn_img.onClick.AddListener (mCLickSelectImgEvent);
		btn_toggle_man.onClick.AddListener (mClickSelectManEvent);
		btn_toggle_woman.onClick.AddListener (mClickSelectWoManEvent);
		btn_save.onClick.AddListener (mClickSaveEvent);
		btn_doctor_mien.onClick.AddListener (mClickDoctorMienEvent);
		btn_allow_search.onClick.AddListener (mClickAllowSearchEvent);
		request = gameObject.AddComponent<SelbenexHttpRequest>();
		request.SetReciever (this);
	}

	void Start(){
		if (!string.IsNullOrEmpty (MireDex.userInfo.getImgurl ())) {
			mImageDownloader.Download (MireDex.userInfo.getImgurl (), 0);
		}
		if (string.IsNullOrEmpty (MireDex.userInfo.getNickName ())) {
			// With no saved value, the first Text found under the input field gets the fallback
			// text. et_nickname.text stays empty, so an untouched field is saved as empty.
			et_nickname.GetComponentsInChildren<Text>()[0].text = "未填写";
		} else {
			et_nickname.text = MireDex.userInfo.getNickName();
		}
		if (string.IsNullOrEmpty (MireDex.userInfo.getRealName ())) {
			et_realName.GetComponentsInChildren<Text>()[0].text = "未填写";
		} else {
			et_realName.text = MireDex.userInfo.getRealName();
		}
		// Any stored sex other than 2 is shown as male.
		if (MireDex.userInfo.getSex () == 2) {
			mClickSelectWoManEvent ();
		} else {
			mClickSelectManEvent ();
		}
		// Replaces the default "1" with the stored value before the two indicator images are set.
		isAllowSearch = MireDex.userInfo.getAllow_search ();
		SHowAllowSearchShow ();
	}
	// 请求选择头像
	private void mCLickSelectImgEvent (){
		if (RalraRix.JudgeLogin (false)) {
			Debug.LogError ("点击选择人头像");
			mGetImageFromMobileOperationId = SelbenexNativeManager.inst.GetImageFromMobile (1, true, false);
			SelbenexNativeManager.inst.RegisterOperationCallback (mGetImageFromMobileOperationId, OnImageLoaded);
		}
	}
	// 选择头像回到
	private void OnImageLoaded(string result, string resultData) {
		if("0".Equals(result)) {
			// resultData is a JSON array of local paths. The first is previewed before the upload
			// starts, and the whole array goes to the uploader with fileType 1 and the user id as
			// objectId.
			JsonData jsonData = JsonMapper.ToObject(resultData);
			mImageDownloader.LoadLocalImage(jsonData[0].ToString());
			JsonData requestData = new JsonData ();
			requestData ["objectId"] = MireDex.userInfo.getUid(); 
			requestData ["fileType"] = "1"; 
			SelbenexUploadManager.inst.HttpUploadImages ("http://upload.example/webservice/uploadFile",jsonData,this,requestData);
		} else if("1".Equals(result)) {
			ViewManager.inst.ShowToast("上传失败");
		} else if("2".Equals(result)) {
			ViewManager.inst.ShowToast("上传取消");
		}
		// Unregistered after any result code.
		SelbenexNativeManager.inst.UnregisterOperationCallback (mGetImageFromMobileOperationId, OnImageLoaded);
	}
	// 点击男性别
	private void mClickSelectManEvent()
	{
		// Returns early when this sex is already selected, so the sprites are swapped only on an
		// actual change.
		if (select_sex == 1) {
			return;
		}
		iv_woman.sprite = img_sex_no_select;
		iv_man.sprite = img_sex_select;
		select_sex = 1;
	}
	// 点击女性别
	private void mClickSelectWoManEvent()
	{
		if (select_sex == 2) {
			return;
		}
		iv_woman.sprite = img_sex_select;
		iv_man.sprite = img_sex_no_select;
		select_sex = 2;
	}
	// 跳转到医生风采页面
	private void mClickDoctorMienEvent()
	{
		ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate("UIPrefabs/Main/Doctor/DoctorMien"), null, Transition.PushInFromBottom, null, true);
	}

	private void mClickAllowSearchEvent()
	{
		// Only local state changes here; the server sees the new value on the next save.
		ViewManager.inst.ShowToast ("保存后生效");
		if ("0".Equals (isAllowSearch)) {
			isAllowSearch = "1";
		} else {
			isAllowSearch = "0";
		}
		SHowAllowSearchShow ();
	}
	// 点击保存
	private void mClickSaveEvent()
	{
		// Length counts characters, so exactly 10 passes and 11 is rejected. An empty field
		// passes.
		if (et_nickname.text.Length > 10) {
			ViewManager.inst.ShowToast ("昵称不能超过十个字哦！");
			return;
		}
		if (et_realName.text.Length > 10) {
			ViewManager.inst.ShowToast ("真实姓名不能超过十个字哦！");
			return;
		}
		JsonData requestData = new JsonData ();
		requestData ["userid"] = MireDex.userInfo.getUid();
		requestData ["token"] = MireDex.userInfo.getToken();
		requestData ["nickname"] = et_nickname.text;
		requestData ["realname"] = et_realName.text;
		// sex is sent as a number, while allow_search stays a string.
		requestData ["sex"] = select_sex;
		requestData ["allow_search"] = isAllowSearch;
		request.RequestUrlByPost ("/webservice/editUser",requestData, "1");
		SelbenexUtil.Log ("获取用户数据成功 ===========2========== "+ et_nickname.text);
	}

	private void SHowAllowSearchShow()
	{
		if ("0".Equals (isAllowSearch)) {
			iv_no_allow_search.gameObject.SetActive (true);
			iv_allow_search.gameObject.SetActive (false);
		} else {
			iv_allow_search.gameObject.SetActive (true);
			iv_no_allow_search.gameObject.SetActive (false);
		}
	}

	public void OnRequestSuccess (string url, JsonData data)
	{
		// Upload replies arrive here because this view is also the upload receiver. Only the first
		// entry of imgs is read.
		if ("http://upload.example/webservice/uploadFile".Equals (url)) {
			JsonData result = data["imgs"][0];
			// When imgurl is empty, mImgName keeps any earlier value, and that value is written to
			// userInfo.
			if(!string.IsNullOrEmpty(result.optString("imgurl")))
			{
				mImgName = result.optString("imgurl");
			}
			string fileid = result.optString("file_id");
			MireDex.userInfo.setImgurl(mImgName);
			ViewManager.inst.ShowToast ("保存成功");
		} else if ("/webservice/editUser".Equals (url)) {
			// mImgName is set only by an upload reply, so the native update happens only after an
			// avatar change in this view.
			if(!string.IsNullOrEmpty(mImgName)) {

				SelbenexNativeManager.inst.UpdateMyNameAndImgFromMobile( MireDex.userInfo.getNickName() , mImgName);
			}
			ViewManager.inst.ShowToast ("保存成功");
			RalraRix.HandlerLoginData (data);
			// 点击保存成功，有一个客户端方面的延迟
			StartCoroutine(RalraRix.DelayToInvokeDo (() => {
				ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom, null, true, true);
			},1.5f));
		}

	}

	public void OnRequestError (string url, string status, string msg)
	{
		RalraRix.HandleError(status,msg);
	}

	public void OnRequestStart (string url)
	{
		// Only the edit request drives the loading overlay; other URLs reaching these callbacks
		// leave it alone.
		if ("/webservice/editUser".Equals (url)) {
			ViewManager.inst.ShowLoading ();
		}
	}

	public void OnRequestEnd (string url)
	{
		if ("/webservice/editUser".Equals (url)) {
			ViewManager.inst.HideLoading ();
		}
	}

	public void OnProcess (float processValue)
	{
	}
}
