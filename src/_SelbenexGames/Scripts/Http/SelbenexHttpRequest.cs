/*
 * Sends GET and POST requests through Unity coroutines and reports each request's lifecycle to a
 * receiver: OnRequestStart, then OnRequestSuccess with the response's "data" node or
 * OnRequestError with a code and message, then OnRequestEnd. Awake picks up the receiver from a
 * SelbenexHttpRequestView component on the same GameObject, and SetReciever can replace it. Most
 * callbacks are skipped when no receiver is set. Responses are parsed as JSON with "status", "msg"
 * and "data" fields, and a status of "0" means success. Transport failures are reported with code
 * "-1" and unparsable bodies with "-500".
 */
using LitJson;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace Selbenex
{
    public class SelbenexHttpRequest : SelbenexMonobehaviour
    {
        /// <summary>
        /// Null until Awake finds the view component or SetReciever supplies a receiver.
        /// </summary>
        private ISelbenexHttpReciever mReciever = null;     //可从监听类中获取，先默认从构建的时候自动获取

        public ISelbenexHttpReciever Reciever
        {
            get { return mReciever; }
        }

        void Awake()
        {
            // Awake runs before Start, so the warning in Start sees what this lookup found; the
            // lookup gives null when the component is absent.
            this.mReciever = GetComponent<SelbenexHttpRequestView>();
        }

        void Start()
        {
            // This only warns: requests still run, and the null-checked callbacks are skipped.
            if (mReciever == null)
            {
                SelbenexUtil.LogWarning("SelbenexHttpRequest必须绑定在一个带有IbixHttpRequestView组件的GameObject上,或者调用方法SetReciever设置一个ISelbenexHttpReciever对象");
            }
        }

        /// <summary>
        /// Awake assigns the field without checking it, so a receiver set before Awake runs is
        /// replaced; call this afterwards.
        /// </summary>
        public void SetReciever(ISelbenexHttpReciever reciever)
        {
            this.mReciever = reciever;
        }


        public void RequestUrlByGet(string url)
        {
            // The coroutine belongs to this component, so the request is abandoned if the
            // GameObject is destroyed or deactivated. The url is a relative path that is appended
            // to a fixed base host.
            StartCoroutine(_RequestUrlByGet(url));
        }

        private IEnumerator _RequestUrlByGet(string url)
        {
            if (Reciever != null)
            {
                Reciever.OnRequestStart(url);
            }

            UnityWebRequest uwr = UnityWebRequest.Get("http://service.example/" + url);
            uwr.timeout = 5; //5秒后则为超时

            yield return uwr.SendWebRequest();


            // Only transport-level errors are checked here, so a response with an HTTP error code
            // but a body still goes through JSON parsing.
            if (!uwr.isNetworkError)
            {
                //解析相应

                JsonData jsonData = null;
                string status = null;
                string msg = null;

                try
                {
                    jsonData = JsonMapper.ToObject(uwr.downloadHandler.text);
                    // The cast requires a string status: a numeric status such as 0 throws and is
                    // reported as "-500" from the catch block.
                    status = (string)jsonData["status"];
                    msg = jsonData["msg"].ToString();
                }
                catch (System.Exception e)
                {
                    status = null;
                    if (Reciever != null)
                    {
                        Reciever.OnRequestError(url, "-500", "抱歉，您当前网络状态不佳，请稍后再试~");
                    }
                    SelbenexUtil.LogError(e.Message + "  " + e.StackTrace);
                }

                // A null status means the catch block has already sent the error callback, so
                // nothing more is reported here.
                if (status == null)
                {
                    //解析失败时已回调
                }
                else if (status.Equals("0"))
                {
                    if (Reciever != null)
                    {
                        JsonData data = jsonData["data"];
                        Reciever.OnRequestSuccess(url, data);
                    }
                }
                else
                {
                    if (Reciever != null)
                    {

                        Reciever.OnRequestError(url, status, msg);
                    }
                }


            }
            else
            {

                if (Reciever != null)
                {
                    // The raw UnityWebRequest error text is passed on as the message.
                    Reciever.OnRequestError(url, "-1", uwr.error);
                }

            }

            // Reached on every path through the coroutine, so receivers can rely on OnRequestEnd
            // to close any loading state opened in OnRequestStart.
            if (Reciever != null)
            {
                Reciever.OnRequestEnd(url);
            }
        }


        public void RequestUrlByPost(string url, JsonData parameters, string service_type = "1")
        {

            string serviceType;

            // Only "2" selects the second host; "1", null, empty or any other value falls back to
            // the default service host.
            if (!string.IsNullOrEmpty(service_type) && "2".Equals(service_type))
            {
                serviceType = "http://app.example/";
            }
            else
            {
                serviceType = "http://service.example/";
            }

            StartCoroutine(_RequestUrlByPost(url, parameters, serviceType));
        }




        private IEnumerator _RequestUrlByPost(string url, JsonData actionData, string service_path)
        {
            if (Reciever != null)
            {
                Reciever.OnRequestStart(url);
            }


            // Delays building and sending the form until the end of the frame in which
            // OnRequestStart fired.
            yield return new WaitForEndOfFrame();

            WWWForm form = new WWWForm();
            // Every POST carries four UTF-8 form fields holding JSON text: user, device and time
            // come from SelbenexRequestUtil, and action is the caller's parameters.
            form.AddField("user", SelbenexRequestUtil.MakeUserData().ToJson(), Encoding.UTF8);
            form.AddField("device", SelbenexRequestUtil.MakeDeviceData().ToJson(), Encoding.UTF8);
            form.AddField("time", SelbenexRequestUtil.MakeTimeData().ToJson(), Encoding.UTF8);
            form.AddField("action", actionData.ToJson(), Encoding.UTF8);

            UnityWebRequest uwr = UnityWebRequest.Post(service_path + url, form);
            uwr.timeout = 5; //5秒后则为超时
            yield return uwr.SendWebRequest();

            if (!uwr.isNetworkError)
            {
                //解析相应

                JsonData jsonData = null;

                try
                {
                    jsonData = JsonMapper.ToObject(uwr.downloadHandler.text);
                }

                catch (System.Exception e)
                {
                    Reciever.OnRequestError(url, "-500", "抱歉，您当前网络状态不佳，请稍后再试~");
                    Debug.LogError("--------------抱歉，您当前网络状态不佳，请稍后再试~--------------" + url);
                    Reciever.OnRequestEnd(url);
                    SelbenexUtil.LogError(e.Message + "  " + e.StackTrace);
                }

                // A null jsonData means parsing failed and the catch block has already reported
                // it.
                if (jsonData != null)
                {
                    string status = jsonData.optString("status");
                    // A missing or empty status is still treated as success, and the receiver gets
                    // a fresh empty JsonData instead of the "data" node.
                    if (!string.IsNullOrEmpty(status))
                    {
                        string msg = jsonData["msg"].ToString();

                        if (status.Equals("0"))
                        {
                            if (Reciever != null)
                            {
                                JsonData data = jsonData["data"];
                                Reciever.OnRequestSuccess(url, data);
                            }
                        }
                        else
                        {
                            if (Reciever != null)
                            {

                                Reciever.OnRequestError(url, status, msg);
                            }
                        }
                    }
                    else
                    {
                        if (Reciever != null)
                        {
                            JsonData data = new JsonData();
                            Reciever.OnRequestSuccess(url, data);
                        }
                    }

                }

            }
            else
            {

                if (Reciever != null)
                {
                    // Unlike the GET path, the receiver gets a fixed user-facing message, and the
                    // raw error and body go only to the log.
                    Reciever.OnRequestError(url, "-1", "抱歉，您当前网络状态不佳，请稍后再试~");
                    Debug.LogError("---------------抱歉，您当前网络状态不佳，请稍后再试~-------------" + url + "    " + uwr.error + "   " + uwr.downloadHandler.text);
                }


            }

            if (Reciever != null)
            {
                Reciever.OnRequestEnd(url);
            }
        }



    }
}
