/*
 * Hosts an embedded web view inside a UI rectangle and loads pages into it. Awake finds or adds
 * the WebViewObject and caches the RectTransform, which Start needs to initialise the view and fit
 * it to the rectangle. ShowWebView shows the view after a short delay and loads the page, and the
 * load callbacks hide the loading icon. The back action steps back through the page history and
 * closes the window once there is nothing left to go back to.
 */
using System;
using System.Collections;
using UnityEngine;
using Selbenex;

public class NewWebView : MonoBehaviour
{
	public GameObject loadingIcon;

	[HideInInspector]
     public WebViewObject mWebViewObject;
    private RectTransform mRectTrans;

    void Awake() {
        mWebViewObject = gameObject.GetComponent<WebViewObject>();

        if (mWebViewObject == null) {
			mWebViewObject = gameObject.AddComponent<WebViewObject> ();
        }

        mRectTrans = gameObject.GetComponent<RectTransform>();
    }

    // Use this for initialization
	void Start () {
		// Both of the later callbacks hide the loading icon, so whichever fires first ends it, and
		// the activeSelf check makes a second call do nothing.
		mWebViewObject.Init (WebViewCallback,
			false,
			"Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53",

			(msg) => {
				if(loadingIcon && loadingIcon.activeSelf) {
					loadingIcon.SetActive(false);
				}
			},
			(msg) => {
				if(loadingIcon && loadingIcon.activeSelf) {
					loadingIcon.SetActive(false);
				}
			},
			true);



        //+++
        float framecalculat = Screen.width / 750.0f;

        // The rect size is scaled from a 750-wide layout to screen pixels, with the same factor on
        // both axes: on a 1500-wide screen the factor is 2, so a 700x1000 rect becomes 1400x2000.
        float heightFactor = framecalculat;
        float widthFactor = heightFactor;

        float width = mRectTrans.rect.width * widthFactor;
        float heigth = mRectTrans.rect.height * heightFactor;

        // The RectTransform position is used as the pixel offset from the bottom-left corner.
        int leftMargin = (int)mRectTrans.position.x;
        int bottomMargin = (int)mRectTrans.position.y;

        // The right and top margins are what remains after the offset and the scaled size. With
        // x=50 and a width of 1400 on a 1500 screen, the right margin is 50.
        int rightMargin = (int)(Screen.width - leftMargin - width);
        int topMargin = (int)(Screen.height - heigth - bottomMargin);

        mWebViewObject.SetMargins(leftMargin, topMargin, rightMargin, bottomMargin);
        //---
    }

    void WebViewCallback(string msg) {
        Debug.Log("WebViewCallback" + msg);
    }

    void OnClickGoBack() {
        if (mWebViewObject.CanGoBack()) {
            mWebViewObject.GoBack();
        } else {
            ViewManager.inst.HideWindow(gameObject);
        }
    }

    public void ShowWebView(string url) {
        StartCoroutine(ShowWebViewIEnumerator(url));
    }

    IEnumerator ShowWebViewIEnumerator(string url) {
        // The view becomes visible only after 0.3 seconds.
        yield return new WaitForSeconds(0.3f);
        mWebViewObject.SetVisibility(true);
        // The parameters are appended with "&", so the url passed in should already contain a
        // query string.
        mWebViewObject.LoadURL(url + "&fontSize=" + SelbenexConst.textSizeTYpe + "&userid=" + MireDex.userInfo.getUid() + "&token=" + MireDex.userInfo.getToken());
		if(loadingIcon) {
			loadingIcon.SetActive(true);
		}
    }
}
