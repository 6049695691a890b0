/*
 * Shows a web page in a native web view whenever "BC_SHOW_BAOBAO_BABY_WEBVIEW" is broadcast with a
 * JsonData that holds a "url". The web view object is created in Start, and OnDestroy removes the
 * listener and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Selbenex;
using UnityEngine;
using UnityEngine.UI;


public class BaoBaoWebView : SelbenexView
{

    WebViewObject mWebViewObject;
    private void Start()
    {
        Messenger.AddListener<JsonData>("BC_SHOW_BAOBAO_BABY_WEBVIEW", this.ShowData);
        if (mWebViewObject == null)
        {
            GameObject go = new GameObject("wvo");
            mWebViewObject = go.AddComponent<WebViewObject>();
        }
        // The top margin is computed as 100 * height / 1334 in integer arithmetic, for example 200
        // on a 2668-pixel-tall screen.
        mWebViewObject.SetMargins(0, 100 * Screen.height / 1334, 0, 0);
        
    }

    void ShowData(JsonData data)
    {
        string url = data.optString("url");
        StartCoroutine(ShowWebView(url));
    }

    IEnumerator ShowWebView(string url)
    {
        Debug.LogError("请求WebView的网址是："+url);
        // The page loads 0.3 s after the request arrives.
        yield return new WaitForSeconds(0.3f);
        mWebViewObject.SetVisibility(true);
        mWebViewObject.LoadURL(url);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<JsonData>("BC_SHOW_BAOBAO_BABY_WEBVIEW", this.ShowData);
        if (mWebViewObject != null)
        {
            Destroy(mWebViewObject.gameObject);
            mWebViewObject = null;
        }
    }
}
