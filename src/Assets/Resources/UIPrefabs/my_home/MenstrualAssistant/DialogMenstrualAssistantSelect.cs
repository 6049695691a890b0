/*
 * A confirm/cancel dialog holding a cached list view. Each time it is shown, initData hands
 * dataList and mPrefab to the list view. Both buttons close the dialog through HideMaskWindow with
 * the same PushOutToTop transition.
 */
using System.Collections.Generic;
using Selbenex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DialogMenstrualAssistantSelect : SelbenexView
{
    /// <summary>
    /// 取消
    /// </summary>
    public Button btn_cancel;
    /// <summary>
    /// 确定
    /// </summary>
    public Button btn_ok;
    /// <summary>
    /// listView
    /// </summary>
    public SelbenexCachedListView mListView;

    private List<object> dataList;

    private GameObject mPrefab;

    void Start()
    {
        btn_cancel.onClick.AddListener(mClickCancelEvent);
        btn_ok.onClick.AddListener(mClickOkEvent);
    }

    public override void OnViewShown(object data, object result)
    {
        initData();
    }

    private void initData()
    {
        // The list is rebuilt on every show rather than once in Start.
        mListView.InitWith(dataList, mPrefab);
    }

    /// <summary>
    /// 确定
    /// </summary>
    private void mClickOkEvent()
    {
        // OK closes the dialog exactly as Cancel does; nothing is read from the list here.
        ViewManager.inst.HideMaskWindow(gameObject, null, Transition.PushOutToTop,null,true,true);
    }

    /// <summary>
    /// 取消
    /// </summary>
    private void mClickCancelEvent()
    {
        ViewManager.inst.HideMaskWindow(gameObject, null, Transition.PushOutToTop, null, true, true);
    }
}
