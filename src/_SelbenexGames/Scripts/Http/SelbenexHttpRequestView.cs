/*
 * Gives a view empty, overridable handlers for the start, success, error and end of a request, so
 * a subclass overrides only the ones it needs.
 */
using LitJson;

namespace Selbenex
{
    /// <summary>
    /// 带网络请求的界面基类: 同一GameObject上的SelbenexHttpRequest在Awake时自动把它作为回调对象
    /// </summary>
    public class SelbenexHttpRequestView : SelbenexView, ISelbenexHttpReciever
    {
        public virtual void OnRequestStart(string url) { }

        public virtual void OnRequestSuccess(string url, JsonData data) { }

        public virtual void OnRequestError(string url, string status, string msg) { }

        public virtual void OnRequestEnd(string url) { }
    }
}
