// Stand-in of unity-webview's WebViewObject: no browser; it keeps the loaded URLs (history), margins and visibility, logs each load and reports it done at the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    Action<string> onJS, onError, onLoaded;
    bool initialized, visibility;
    string pendingLoaded;
    readonly List<string> history = new List<string>();

    public int marginLeft, marginTop, marginRight, marginBottom;

    public string url { get { return history.Count > 0 ? history[history.Count - 1] : null; } }

    public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null, Action<string> ld = null, bool enableWKWebView = false)
    {
        onJS = cb; onError = err; onLoaded = ld;
        initialized = true;
    }

    public void LoadURL(string url)
    {
        if (string.IsNullOrEmpty(url)) return;
        history.Add(url);
        Debug.Log("[webview] " + url);
        pendingLoaded = url;
    }

    // The page counts as loaded at the next frame after Init.
    void Update()
    {
        if (!initialized || pendingLoaded == null) return;
        string done = pendingLoaded;
        pendingLoaded = null;
        if (onLoaded != null) onLoaded(done);
    }

    public void SetMargins(int left, int top, int right, int bottom) { marginLeft = left; marginTop = top; marginRight = right; marginBottom = bottom; }
    public void SetVisibility(bool v) { visibility = v; }
    public bool CanGoBack() { return history.Count > 1; }

    public void GoBack()
    {
        if (!CanGoBack()) return;
        history.RemoveAt(history.Count - 1);
        pendingLoaded = url;
    }
}
