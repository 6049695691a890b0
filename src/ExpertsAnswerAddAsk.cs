/*
 * Lets the user pick up to three images from the device, shows a preview for each, then uploads
 * them and posts a question that carries the returned file ids. Awake wires the two buttons and
 * creates the HTTP request component that reports back to this view. The center button starts the
 * upload; the upload's success callback builds the id string and calls ChangeStatus, which posts
 * the question. The question's success callback broadcasts an event and closes the window. Any
 * request error re-enables the center button so the user can retry.
 */
using Selbenex;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExpertsAnswerAddAsk : SelbenexView, ISelbenexHttpReciever,ISelbenexHttpUploadReciever
{
    public Text symptoms;
    public Text symptoms_detail;
    public InputField symptoms_detail_input;
    public Button btn_center;
    public Button mAddBut;
    public RectTransform mImageTransform;

    /// <summary>
    /// Taken from the view data in OnViewShown and posted as the "type" field; it stays null if the
    /// view is shown with null data.
    /// </summary>
    private string type;
    private SelbenexHttpRequest _request;
    /// <summary>
    /// Id of the current native pick operation; OnImageLoaded unregisters its callback with this
    /// id.
    /// </summary>
    private string mGetImageFromMobileOperationId;

    /// <summary>
    /// Image strings in the order they were picked; the limit of three is kept only by the check in
    /// OnClickAddBut.
    /// </summary>
    private List<string> ImageList = new List<string> ();
    private void Awake()
	{
        btn_center.onClick.AddListener(ClickCenter);
        mAddBut.onClick.AddListener(OnClickAddBut);
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
    }

    public override void OnViewShown(object data, object result)
    {
        if (data != null)
        {
            type = (string)data;
        }
    }

    void OnClickAddBut()
    {
        if (ImageList.Count < 3) {
            // Asks for at most the remaining slots: with one image already chosen, 3 - 1 = 2 more
            // may be picked.
            mGetImageFromMobileOperationId = SelbenexNativeManager.inst.GetImageFromMobile (3 - ImageList.Count, true,false);
            SelbenexNativeManager.inst.RegisterOperationCallback (mGetImageFromMobileOperationId, OnImageLoaded);
        } else {
            ViewManager.inst.ShowToast ("最多上传3张哦~");
        }
	}
    
    private void OnImageLoaded (string result, string resultData)
	{
		// Result "0" means resultData is a JSON array of image strings; "1" shows a failure toast;
		// any other result only unregisters.
		if ("0".Equals(result))
		{
            JsonData images = JsonMapper.ToObject(resultData);
            for (int i = 0; i < images.Count; i++)
            {
                ImageList.Add(images[i].ToString());
                GameObject ThroughImages = SelbenexUtil.Instantiate("UIPrefabs/New/MedicalThrough/ThroughUploadImage");
                ThroughUploadImage Through = ThroughImages.GetComponent<ThroughUploadImage>();
                Through.setImage(images[i].ToString());
                // Index 0 puts the newest preview first under mImageTransform.
                SelbenexUtil.InsertToParent(mImageTransform, ThroughImages, 0);
            }            
        }
		else if("1".Equals(result))
		{
			ViewManager.inst.ShowToast("上传失败");
		}
		// Unregistered whatever the result, so the next pick registers its callback afresh.
		SelbenexNativeManager.inst.UnregisterOperationCallback(mGetImageFromMobileOperationId, OnImageLoaded);
	}
    private void ClickCenter()
    {
        // Stays disabled until OnRequestError re-enables it; on success the window closes.
        btn_center.interactable = false;
        JsonData images = new JsonData();
        for (int i = 0; i < ImageList.Count; i++)
        {
            images.Add(ImageList[i]);
        }
        JsonData paramsData = new JsonData();
        paramsData["fileType"] = "30";
        // Its result arrives in OnRequestSuccess keyed by this full URL, so the comparison there
        // must use the same string.
        SelbenexUploadManager.inst.HttpUploadImages("http://service.example/webservice/uploadFile", images, this, paramsData);
    }
    private void ChangeStatus(string images)
    {
        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        data["title"] = symptoms.text;
        data["content"] = symptoms_detail_input.text;
        data["type"] = type;
        data["images"] = images;
        _request.RequestUrlByPost("/webservice/addEnQuestion", data, "1");
    }

    #region 网络回调
    public void OnRequestSuccess(string url, JsonData data) {
        if (url.Equals("http://service.example/webservice/uploadFile"))
        {
            JsonData JImages = data["imgs"];
            string images = string.Empty;
            for (int i = 0; i < JImages.Count; i++)
            {
                JsonData item = JImages[i];
                // Each id is followed by a comma: ids 7 and 9 give "7,9,".
                images = images + item["file_id"]+",";
            }
            ChangeStatus(images);
        }
        else if (url.Equals("/webservice/addEnQuestion"))
        {
            Messenger.Broadcast("ExpertsAnswerAskSuccess");
            ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom, null, true, true);
        }
    }
    public void OnRequestError(string url, string status, string msg) {
        RalraRix.HandleError(status, msg);
        // Re-enabled for any failed request, upload or post, so the user can retry.
        btn_center.interactable = true;
    }

    public void OnRequestStart(string url) {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url) {
        ViewManager.inst.HideLoading();
    }
    public void OnProcess(float processValue)
    {
        
    }
    #endregion
}
