/*
 * Shows a web page in a WebViewObject beneath a title bar, with a loading indicator. Awake creates
 * the WebViewObject on its own GameObject, wires load callbacks that hide the loading icon, and
 * sets the top margin. OnViewShown reads title, url and typeCode from JsonData and starts
 * ShowWebView, which loads the page after a short wait. OnDestroy tears down the web view and
 * restores the title-bar state saved in Awake.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Selbenex
{
    public class SelbenexWebView : SelbenexView
    {
        public Button btn_next;
        public GameObject loadingIcon;
        public Text title;

        private WebViewObject mWebViewObject;
        /// <summary>
        /// Title-bar button state captured in Awake and restored in OnDestroy.
        /// </summary>
        private ButShape mStatus;

        /// <summary>
        /// Set from the shown data. The value "K103" reveals the next button once loading finishes
        /// and hides the back button on destroy.
        /// </summary>
        private string typeCode = string.Empty;

        private void Awake() {
            mStatus = NavTitle.butStatus;
            if (mWebViewObject == null)
            {
                // The web view lives on its own root GameObject, not under this view, so OnDestroy
                // destroys it explicitly.
                GameObject go = new GameObject("wvo");
                mWebViewObject = go.AddComponent<WebViewObject>();
            }
            mWebViewObject.Init(WebViewCallback, false, "Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53", msg => {
                // Both callbacks do the same thing: hide the loading icon if it is showing and,
                // for typeCode "K103", reveal the next button.
                if (loadingIcon && loadingIcon.activeSelf)
                {
                    loadingIcon.SetActive(false);
                    if ("K103".Equals(typeCode))
                    {
                        btn_next.gameObject.SetActive(true);
                    }
                }
            }, msg => {
                if (loadingIcon && loadingIcon.activeSelf)
                {
                    loadingIcon.SetActive(false);
                    if ("K103".Equals(typeCode))
                    {
                        btn_next.gameObject.SetActive(true);
                    }
                }
            }, true);
            if (RalraRix.isiPhoneX())
            {
                // The top margin is scaled from a 750-wide reference. On a 1125-wide screen this
                // gives 288 * 1125 / 750 = 432, and the branch below gives 360.
                mWebViewObject.SetMargins(0, (int)(288 * Screen.width / 750f), 0, 0);
            }
            else
            {
                mWebViewObject.SetMargins(0, (int)(240 * Screen.width / 750f), 0, 0);
            }
            btn_next.onClick.AddListener(mClickNextEvent);
        }

        private void OnDestroy()
        {
            if (mWebViewObject)
            {
                Destroy(mWebViewObject.gameObject);
                mWebViewObject = null;
            }
            RalraRix.ChangeTitleWithButShape(mStatus);
            if ("K103".Equals(typeCode))
            {
                RalraRix.ChangeTitle(BackButStatus.Hide);
            }
        }

        void WebViewCallback(string msg) {
            Debug.Log("WebViewCallback" + msg);
        }

        void Start() {
            RalraRix.ChangeTitle(BackButStatus.ShowIsXXXClickHide);
        }

        public override void OnViewShown(object data, object result) {
            if (data is JsonData)
            {
                JsonData jData = data as JsonData;
                if (jData.Keys.Contains("SubTitle"))
                {
                    title.text = jData["SubTitle"].ToString();
                }
                else if (jData.Keys.Contains("title"))
                {
                    title.text = jData["title"].ToString();
                }
                else
                {
                    title.text = string.Empty;
                }

                if (jData.Keys.Contains("url"))
                {
                    StartCoroutine(ShowWebView(jData["url"].ToString()));
                }
                // typeCode is assigned after the coroutine starts, but the coroutine first waits
                // 0.3 s, so the value is in place before the page loads and the callbacks read it.
                if (jData.Keys.Contains("typeCode"))
                {
                    typeCode = jData.optString("typeCode");
                }
            }
            else
            {
                Debug.LogError("[WebView Error] 参数错误! 传入的参数应该是一个JsonData，并且具有如下字段{url:value, title:value}");
            }
        }

        public override void OnViewHidden() {
            // Hiding only makes the web view invisible; it stays alive until OnDestroy.
            mWebViewObject.SetVisibility(false);
        }

        IEnumerator ShowWebView(string url) {
            yield return new WaitForSeconds(0.3f);
            mWebViewObject.SetVisibility(true);
            // Parameters are appended with '&', so the incoming url must already contain a query
            // string.
            mWebViewObject.LoadURL(url + "&fontSize=" + SelbenexConst.textSizeTYpe + "&userid=" + MireDex.userInfo.getUid()
                + "&token=" + MireDex.userInfo.getToken());
            // The icon appears after LoadURL; the load callbacks set up in Awake hide it again.
            loadingIcon.SetActive(true);
        }

        private void OnClickGoBack() {
            // Back steps through web history first and closes the window only when there is
            // nothing to go back to.
            if (mWebViewObject.CanGoBack())
            {
                mWebViewObject.GoBack();
            }
            else
            {
                ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom);
            }
        }

        void mClickNextEvent()
        {
            ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToLeft);
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/MineCenter/NewPayView"), null, Transition.PushInFromBottom);
        }
    }
}
