/*
 * Callbacks for the stages of a request, each given the request URL so one receiver can tell its
 * requests apart.
 */
using LitJson;

namespace Selbenex
{
    /// <summary>
    /// 网络请求回调(SelbenexHttpRequest调用)
    /// </summary>
    public interface ISelbenexHttpReciever
    {
        void OnRequestStart(string url);
        void OnRequestSuccess(string url, JsonData data);
        void OnRequestError(string url, string status, string msg);
        void OnRequestEnd(string url);
    }
}
