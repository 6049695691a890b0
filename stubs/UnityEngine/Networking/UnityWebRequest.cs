// Stand-in of UnityEngine.Networking's UnityWebRequest and UnityWebRequestAsyncOperation (real HTTP through HttpJob; the http_proxy setting is honoured).
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone { get { return webRequest.isDone; } }
        public override float progress { get { return webRequest.isDone ? 1f : webRequest.downloadProgress; } }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        HttpJob job;
        bool handlersDone;

        public UnityWebRequest() { method = kHttpVerbGET; }
        public UnityWebRequest(string url) : this() { this.url = url; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }   // seconds, 0 = none
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public bool isDone
        {
            get
            {
                if (job == null || !job.isDone) return false;
                // Here the download handler gets the whole body at once, the first time isDone is
                // read as true, whereas Unity's handlers take in data as it arrives.
                if (!handlersDone) { handlersDone = true; if (downloadHandler != null) downloadHandler.Receive(job.data); }
                return true;
            }
        }

        public bool isNetworkError { get { return isDone && job.networkError; } }
        public bool isHttpError { get { return isDone && job.httpError; } }
        public long responseCode { get { return isDone ? job.responseCode : 0; } }
        public string error { get { return isDone ? job.error : null; } }
        public float downloadProgress { get { return job == null ? -1f : job.downloadProgress; } }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (job != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            var h = new Dictionary<string, string>();
            byte[] body = uploadHandler != null ? uploadHandler.data : null;
            if (uploadHandler != null && uploadHandler.contentType != null ) h["Content-Type"] = uploadHandler.contentType;
            job = HttpJob.Start(url, method, body, h, timeout);
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        /// <summary>
        /// Does nothing in this stub; Unity's Dispose aborts the request and frees its native
        /// resources and, by default, its handlers.
        /// </summary>
        public void Dispose() { }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var upload = new UploadHandlerRaw(formData.data);
            upload.contentType = formData.headers["Content-Type"];
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }
    }
}
