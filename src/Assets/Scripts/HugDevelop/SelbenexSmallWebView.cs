/*
 * Shows a web page inside a framed window. Awake creates and configures a separate web view
 * object, and OnViewShown takes the title and url from JsonData passed in by the view manager. The
 * page is loaded after a short delay, and the loading icon is shown until the load-finished or
 * load-failed callback hides it. The back button hides the window, OnViewHidden hides the web
 * view, and OnDestroy destroys the web view object, which is not a child of this view.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

namespace Selbenex
{
    public class SelbenexSmallWebView : SelbenexView
    {
        public GameObject loadingIcon;
        public Text title;
        public GameObject header;

        public Button btn_back;

        WebViewObject mWebViewObject;
        void Awake()
        {
            btn_back.onClick.AddListener(mCLickBackEvent);

            // The web view lives on its own new root GameObject, so it has to be cleaned up
            // separately in OnDestroy.
            if (mWebViewObject == null)
            {
                GameObject go = new GameObject("wvo");
                mWebViewObject = go.AddComponent<WebViewObject>();
            }
            mWebViewObject.Init(
                        new System.Action<string>(WebViewCallback),
                        false,
                        "Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53",
                        new System.Action<string>((string msg) =>
                        {
                            //加载失败事件
                            if (loadingIcon && loadingIcon.activeSelf)
                            {
                                loadingIcon.SetActive(false);
                            }
                        }),
                        new System.Action<string>((string msg) =>
                        {
                            //加载完成事件
                            if (loadingIcon && loadingIcon.activeSelf)
                            {
                                loadingIcon.SetActive(false);
                            }
                        })
                        , true
                        );
            int i = Screen.height / 1334;

            // The margins scale pixel values by Screen.height / 1334. Multiplication happens
            // before the integer division: a 1334-pixel-high screen gives 62, 226, 62, 138, and a
            // 667-pixel-high screen gives 31, 113, 31, 69.
            mWebViewObject.SetMargins(62 * Screen.height / 1334, 226 * Screen.height / 1334, 62 * Screen.height / 1334, 138 * Screen.height / 1334);
        }
        void Start()
        {
            RalraRix.ShowAlpahWindow();
        }

        private void mCLickBackEvent()
        {
            ViewManager.inst.HideWindow(gameObject, 1, Transition.PushOutToBottom);
        }
        void OnDestroy()
        {
            if (mWebViewObject)
            {
                Destroy(mWebViewObject.gameObject);
                mWebViewObject = null;
            }
        }

        private void WebViewCallback(string msg)
        {
            Debug.Log("WebViewCallback" + msg);
        }

        public override void OnViewShown(object data, object result)
        {
            RalraRix.HideAlphaWindow();
            // Data must be JsonData. A missing title shows as empty text, and a missing url leaves
            // the web view unloaded.
            if (data is JsonData)
            {
                JsonData param = data as JsonData;

                if (param.Keys.Contains("title"))
                {
                    this.title.text = param["title"].ToString();
                }
                else
                {
                    this.title.text = string.Empty;
                }

                if (param.Keys.Contains("url"))
                {
                    StartCoroutine(ShowWebView(param["url"].ToString()));
                }
            }
            else
            {
                Debug.LogError("[WebView Error] 参数错误! 传入的参数应该是一个JsonData，并且具有如下字段{url:value, title:value}");
            }

        }

        public override void OnViewHidden()
        {
            mWebViewObject.SetVisibility(false);
        }

        System.Collections.IEnumerator ShowWebView(string url)
        {
            Debug.LogError("请求WebView的网址是：" + url);
            // Waits 0.3 seconds before making the web view visible and loading the url. The
            // loading icon is turned on after LoadURL and is turned off by the Init callbacks.
            yield return new WaitForSeconds(0.3f);
            mWebViewObject.SetVisibility(true);
            mWebViewObject.LoadURL(url);
            loadingIcon.SetActive(true);
        }
    }
}
