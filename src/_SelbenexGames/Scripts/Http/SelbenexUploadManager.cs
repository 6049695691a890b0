/*
 * Sends local image files, together with extra text fields, to a URL in one POST and reports the
 * outcome to a receiver. A component added on first use to the ApplicationManager's GameObject
 * runs each upload as a coroutine, so the callbacks arrive over later frames. The callbacks come
 * in a fixed order: OnRequestStart and OnProcess(0) first, then one of OnRequestSuccess or
 * OnRequestError, then OnRequestEnd. OnProcess(1) comes only once the request has been sent.
 */
using System.Collections;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

namespace Selbenex
{
    /// <summary>
    /// 图片上传: 把本地文件与附加参数以multipart/form-data一次POST到url,
    /// 应答与SelbenexHttpRequest相同({"status","msg","data"})
    /// </summary>
    public class SelbenexUploadManager : SelbenexMonobehaviour
    {
        private static SelbenexUploadManager mInst;

        public static SelbenexUploadManager inst
        {
            get
            {
                // A destroyed instance compares equal to null under Unity's object equality, so a
                // new component is added in that case too.
                if (mInst == null)
                {
                    mInst = ApplicationManager.inst.gameObject.AddComponent<SelbenexUploadManager>();
                }
                return mInst;
            }
        }

        /// <param name="url">上传地址(完整url, 回调时原样传回)</param>
        /// <param name="images">本地文件路径数组</param>
        /// <param name="extraParams">附加字段, 如objectId、fileType</param>
        public void HttpUploadImages(string url, JsonData images, ISelbenexHttpUploadReciever reciever, JsonData extraParams = null)
        {
            // Returns at once. Deactivating or destroying the GameObject that holds this component
            // stops the coroutine midway, and the receiver then gets no OnRequestEnd.
            StartCoroutine(_HttpUploadImages(url, images, reciever, extraParams));
        }

        private IEnumerator _HttpUploadImages(string url, JsonData images, ISelbenexHttpUploadReciever reciever, JsonData extraParams)
        {
            reciever.OnRequestStart(url);
            reciever.OnProcess(0f);

            WWWForm form = new WWWForm();
            // Extra parameters that are null or not a JSON object, such as an array, are ignored
            // without an error.
            if (extraParams != null && extraParams.GetJsonType() == JsonType.Object)
            {
                foreach (string key in extraParams.Keys)
                {
                    form.AddField(key, extraParams.optString(key), Encoding.UTF8);
                }
            }

            // A null or non-array images value uploads no files, but the POST is still sent with
            // only the extra fields.
            int count = images == null || images.GetJsonType() != JsonType.Array ? 0 : images.Count;
            for (int i = 0; i < count; i++)
            {
                string path = images[i].ToString();
                if (path.StartsWith("file://"))
                {
                    path = path.Substring("file://".Length);
                }
                // The first missing file aborts the whole upload before anything is sent: files
                // already read are discarded and OnProcess(1) is never reported.
                if (!File.Exists(path))
                {
                    reciever.OnRequestError(url, "-1", "图片不存在:" + path);
                    reciever.OnRequestEnd(url);
                    yield break;
                }
                string ext = Path.GetExtension(path).ToLowerInvariant();
                // Only .png and .gif get their own type; any other extension, or none, is labelled
                // image/jpeg.
                string mime = ext == ".png" ? "image/png" : ext == ".gif" ? "image/gif" : "image/jpeg";
                // Every file uses the same field name "file", so the server receives them as
                // repeated parts under one name.
                form.AddBinaryData("file", File.ReadAllBytes(path), Path.GetFileName(path), mime);
            }

            // With no files added, WWWForm sends the fields url-encoded rather than as
            // multipart/form-data.
            UnityWebRequest uwr = UnityWebRequest.Post(url, form);
            yield return uwr.SendWebRequest();
            reciever.OnProcess(1f);

            // Only network-level failures are handled here; an HTTP error status with a body still
            // goes on to JSON parsing below.
            if (uwr.isNetworkError)
            {
                SelbenexUtil.LogError("上传失败:" + url + "  " + uwr.error);
                reciever.OnRequestError(url, "-1", "抱歉，您当前网络状态不佳，请稍后再试~");
            }
            else
            {
                JsonData jsonData = null;
                try
                {
                    // A parse failure is logged and leaves jsonData null, which the next check
                    // reports as status -500.
                    jsonData = JsonMapper.ToObject(uwr.downloadHandler.text);
                }
                catch (System.Exception e)
                {
                    SelbenexUtil.LogError("上传应答无法解析:" + url + "  " + e.Message);
                }

                if (jsonData == null || jsonData.GetJsonType() != JsonType.Object)
                {
                    reciever.OnRequestError(url, "-500", "抱歉，您当前网络状态不佳，请稍后再试~");
                }
                else
                {
                    string status = jsonData.optString("status");
                    // A missing or empty status, or "0", means success: {"status":"0","data":[1]}
                    // passes [1], and a response without a data key passes a new empty JsonData.
                    if (string.IsNullOrEmpty(status) || status.Equals("0"))
                    {
                        reciever.OnRequestSuccess(url, jsonData.Keys.Contains("data") ? jsonData["data"] : new JsonData());
                    }
                    else
                    {
                        reciever.OnRequestError(url, status, jsonData.optString("msg"));
                    }
                }
            }
            // Reached after a network error, a parse error, a server error and a success alike;
            // only the missing-file branch returns earlier, after its own OnRequestEnd.
            reciever.OnRequestEnd(url);
        }
    }
}
