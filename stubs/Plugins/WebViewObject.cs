// Stand-in of unity-webview's WebViewObject: no browser; it keeps the loaded URLs (history), margins and visibility and reports each load as done.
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
        if (pendingLoaded != null) Loaded(pendingLoaded);
    }

    public void LoadURL(string url)
    {
        if (string.IsNullOrEmpty(url)) return;
        history.Add(url);
        Loaded(url);
    }

    // The page counts as loaded at once; before Init the callback waits for it.
    void Loaded(string url)
    {
        pendingLoaded = initialized ? null : url;
        if (initialized && onLoaded != null) onLoaded(url);
    }

    public void SetMargins(int left, int top, int right, int bottom) { marginLeft = left; marginTop = top; marginRight = right; marginBottom = bottom; }
    public void SetVisibility(bool v) { visibility = v; }
    public bool CanGoBack() { return history.Count > 1; }

    public void GoBack()
    {
        if (!CanGoBack()) return;
        history.RemoveAt(history.Count - 1);
        Loaded(url);
    }
}
