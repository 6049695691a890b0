using UnityEngine;
using LitJson;
using UnityEngine.UI;
using Selbenex;

public class UploadDoctorQBCode : SelbenexView ,ISelbenexHttpUploadReciever, ISelbenexHttpReciever  {

	public Button mUploadCodeBut;
	public Button mChooseCode;
	public RawImage mQBCodeImage;
	private SelbenexHttpRequest request;

	private string mGetImageFromMobileOperationId;

	private  SelbenexImageDownloader mImageDownloader;

	private JsonData mCodeData;
	void Awake()
	{
		request = gameObject.AddComponent<SelbenexHttpRequest>();
		request.SetReciever(this);
		mImageDownloader =  mQBCodeImage.gameObject.AddComponent<SelbenexImageDownloader>();
	}
	void Start () {
		mUploadCodeBut.onClick.AddListener (OnClickUploadCodeBut);
		mChooseCode.onClick.AddListener (OnClickChooseCoderBut);
	}
	public override void OnViewShown(object data, object result)
	{
		if (data != null) {
			mCodeData = (JsonData)data;
			mImageDownloader.Download (mCodeData.optString ("code"), 2);
		}
	}

	private void OnClickUploadCodeBut(){
		ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/Main/Doctor/ObtainDoctorQBCode"), null, Transition.PushInFromBottom, null, true);
	}
	private void OnClickChooseCoderBut(){
		Debug.LogError ("点击选择人头像");

		mGetImageFromMobileOperationId = SelbenexNativeManager.inst.GetImageFromMobile(1, true, false);
		SelbenexNativeManager.inst.RegisterOperationCallback(mGetImageFromMobileOperationId,  OnImageLoaded);

	}
	private	void OnImageLoaded(string result,string resultData){

		if ("0".Equals(result)) {
			JsonData data = LitJson.JsonMapper.ToObject (resultData);

			mImageDownloader.LoadLocalImage (data [0].ToString());
			JsonData ja = new JsonData ();
			ja ["objectId"] = MireDex.userInfo.getUid ();
			ja ["fileType"] = "25";
			SelbenexUploadManager.inst.HttpUploadImages ("http://app.example/webservice/uploadFile", data,this, ja);
		}else if ("1".Equals(result)) {
			ViewManager.inst.ShowToast("上传失败");
		}

		SelbenexNativeManager.inst.UnregisterOperationCallback(mGetImageFromMobileOperationId,  OnImageLoaded);
	}
	#region ISelbenexHttpUploadReciever implementation

	public void OnRequestError(string url, string status, string msg)
	{
		RalraRix.HandleError(status, msg);
	}

	public void OnRequestSuccess(string url, JsonData data)
	{
		ViewManager.inst.ShowDialog("上传成功");

	}

	public void OnRequestStart(string url)
	{
	}

	public void OnRequestEnd(string url)
	{
	}

	public void OnProcess(float processValue)
	{

	}
	#endregion
}
