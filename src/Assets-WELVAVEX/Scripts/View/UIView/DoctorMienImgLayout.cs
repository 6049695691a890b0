/*
 * Runs one cell of the doctor's picture wall. setDataShow stores the row and the parent
 * DoctorMien. A row with isDefault "0" downloads its picture by real_name, and any other row acts
 * as the add slot. Tapping the add slot asks the native plugin for pictures and uploads what it
 * returns; tapping a picture opens the native large-image viewer over the parent's urlList. A
 * delete posts the row's file_id, and a successful upload or delete makes the parent call
 * requestFileData. Both taps return early until setDataShow has supplied a parent and a row.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class DoctorMienImgLayout : SelbenexView, ISelbenexHttpReciever, ISelbenexHttpUploadReciever
{
    public Button btn_img, btn_delete;
    private SelbenexHttpRequest request;
    private DoctorMien doctorMien;
    private SelbenexImageDownloader downLoader;
    private JsonData mData;

    /// <summary>
    /// The same id is used to unregister OnImageLoaded once the picker reports back.
    /// </summary>
    private string mGetImageFromMobileOperationId;
    //获得原生插件操作Id

    void Start()
    {
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
        btn_delete.onClick.AddListener(mClickDeleteEvent);
        btn_img.onClick.AddListener(mClickImgEvent);
    }

    public void setDataShow(JsonData data, DoctorMien doctorMien)
    {
        downLoader = btn_img.GetComponent<RawImage>().gameObject.AddComponent<SelbenexImageDownloader>();
        // A null parent or row leaves the earlier value in place rather than clearing it.
        if (doctorMien != null)
        {
            this.doctorMien = doctorMien;
        }
        if (data != null)
        {
            mData = data;
            if ("0".Equals(mData.optString("isDefault")))
            {
                downLoader.Download(mData.optString("real_name"), 0);
                // The delete button shows only for real pictures whose delete flag is "1"; the add
                // slot always hides it.
                if ("1".Equals(mData.optString("delete")))
                {
                    btn_delete.gameObject.SetActive(true);
                }
                else
                {
                    btn_delete.gameObject.SetActive(false);
                }
            }
            else
            {
                btn_delete.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 点击删除文件事件
    /// </summary>
    private void mClickDeleteEvent()
    {
        if (doctorMien == null || mData == null)
        {
            return;
        }
        JsonData mRequest = new JsonData();
        mRequest["userid"] = MireDex.userInfo.getUid();
        mRequest["token"] = MireDex.userInfo.getToken();
        mRequest["file_id"] = mData.optString("file_id");
        request.RequestUrlByPost("/webservice/deleteFileByFileId", mRequest, "2");
    }

    /// <summary>
    /// 点击上传文件事件
    /// </summary>
    private void mClickImgEvent()
    {
        SelbenexUtil.Log("mClickImgEvent====" + mData.ToJson());
        if (doctorMien == null || mData == null)
        {
            return;
        }
        if ("1".Equals(mData.optString("isDefault")))
        {
            mGetImageFromMobileOperationId = SelbenexNativeManager.inst.GetImageFromMobile(mData.optInt("selectNumber"), true, false);
            // The callback is keyed by the id just returned, so it is tied to this picker call.
            SelbenexNativeManager.inst.RegisterOperationCallback(mGetImageFromMobileOperationId, OnImageLoaded);
        }
        else
        {
            JsonData urlData = new JsonData();
            SelbenexUtil.Log(mData.optString("position") + "==position   ==--   doctorMien.urlList.ToJson()=====" + doctorMien.urlList.ToJson());
            SelbenexNativeManager.inst.StartSelectBigImgFromMobile(doctorMien.urlList.ToJson(), mData.optString("position"));
        }
    }

    private void OnImageLoaded(string result, string resultData)//上传图片
    {
        // Result "0" carries picture data: resultData is parsed as JSON and uploaded with objectId
        // set to the user's uid.
        if ("0".Equals(result))
        {
            ViewManager.inst.ShowLoading();
            //上传图片
            JsonData mRequest = (JsonData)JsonMapper.ToObject(resultData);
            JsonData para = new JsonData();
            para["objectId"] = MireDex.userInfo.getUid();
            para["fileType"] = "26";
            SelbenexUploadManager.inst.HttpUploadImages("http://upload.example/webservice/uploadFile", mRequest, this, para);
        }
        else if ("1".Equals(result))
        {
            ViewManager.inst.ShowToast("上传失败");
        }
        else if ("2".Equals(result))
        {
            ViewManager.inst.ShowToast("上传取消");
        }
        // Runs for every result code, including codes other than 0, 1 and 2, so each tap's
        // callback is removed once it has been called.
        SelbenexNativeManager.inst.UnregisterOperationCallback(mGetImageFromMobileOperationId, OnImageLoaded);
    }

    #region 网络请求

    /// <summary>
    /// Both the upload and the delete request report back here, and the url tells them apart.
    /// </summary>
    public void OnRequestError(string url, string status, string msg)
    {
        // For uploads, this closes the loading indicator opened in OnImageLoaded before the shared
        // error handling runs.
        if ("http://upload.example/webservice/uploadFile".Equals(url))
        {
            ViewManager.inst.HideLoading();
        }
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("http://upload.example/webservice/uploadFile".Equals(url))
        {
            SelbenexUtil.Log("上传成功=============");
            ViewManager.inst.HideLoading();
            // After an upload the parent reloads its file data.
            doctorMien.requestFileData();
        }
        else if ("/webservice/deleteFileByFileId".Equals(url))
        {
            SelbenexUtil.Log("删除成功=============");
            doctorMien.requestFileData();
        }
    }

    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }

    /// <summary>
    /// Upload progress is ignored.
    /// </summary>
    public void OnProcess(float processValue)
    {
    }

    #endregion
}
