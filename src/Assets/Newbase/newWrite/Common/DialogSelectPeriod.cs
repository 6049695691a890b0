/*
 * Shows a picker dialog that fills a cached scroll list with role cells from the list passed in
 * when it is shown. As the user scrolls, it keeps the JsonData of the cell at the current
 * position. OK sends that data to the callback set through SetOnResultCallback, and then hides the
 * dialog. SetOnResultCallback must be called before OK is pressed.
 */
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DialogSelectPeriod : SelbenexView
{
    private SelbenexCachedListView mListView;
    /// <summary>
    /// 确定按钮
    /// </summary>
    public Button btn_ok;
    /// <summary>
    /// 取消按钮
    /// </summary>
    public Button btn_cancel;
    /// <summary>
    /// 列表item
    /// </summary>
    private GameObject itemPrefab;

    private JsonData SelectRole;

    private List<object> textData;

    private UnityEngine.Events.UnityAction<JsonData> OnResult;

    void Start()
    {
        itemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/MyHome/RoleSelectCell");
        btn_ok.onClick.AddListener(mClickOkEvent);
        btn_cancel.onClick.AddListener(mClickCancelEvent);
        mListView = GetComponentInChildren<SelbenexCachedListView>();
        mListView.ShouldClampToItem = true;
    }

    private void OnMoveChange(Vector2 arg0)
    {
        // Picks the cell at the current vertical scroll position. If no RoleSelectCell is found,
        // the earlier SelectRole stays as it was.
        RoleSelectCell item = mListView.GetCurrentChildByPosY() as RoleSelectCell;
        if (item)
        {
            SelectRole = item.mData;
        }
    }

    public void SetOnResultCallback(UnityEngine.Events.UnityAction<JsonData> OnResult)
    {
        this.OnResult = OnResult;
    }

    public override void OnViewShown(object data, object result)
    {
        if (data != null)
        {
            textData = (List<object>)data;
            mListView.InitWith(textData, itemPrefab);
            mListView.scrollRect.onValueChanged.AddListener(OnMoveChange);
        }
        else
        {
            // A null list gives nothing to show, so the dialog is hidden at once.
            mClickCancelEvent();
        }

    }
    /// <summary>
    /// 取消
    /// </summary>
    private void mClickCancelEvent()
    {
        ViewManager.inst.HideMaskWindow(gameObject, null, Transition.PushOutToBottom, null, false, false);
    }

    /// <summary>
    /// 确定
    /// </summary>
    private void mClickOkEvent()
    {
        // Reads the position again so that a value is chosen even if the user never scrolled and
        // onValueChanged never fired. The Vector2 argument is not used.
        OnMoveChange(Vector2.zero);
        OnResult(SelectRole);
        mClickCancelEvent();
    }
}
