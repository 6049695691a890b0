/*
 * On Start, builds three JSON entries from text and value pairs in a fixed order. It feeds them to
 * the child cached list view with the message-type cell prefab. The back button closes the window
 * with a push-out-to-top transition.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

/// <summary>
/// 系统消息页选择消息类型的弹框（MsgTypeSelectCell列表），点某一类型或空白处关闭
/// </summary>
public class DialogSelectMsgType : SelbenexView
{
    public Button btn_back;

    private SelbenexCachedListView mListView;

    void Start()
    {
        btn_back.onClick.AddListener(mClickBackEvent);
        mListView = GetComponentInChildren<SelbenexCachedListView>();
        List<object> types = new List<object>();
        string[] texts = { "系统消息", "产检通知", "好友申请" };
        // Values pair with texts by index, so both arrays must keep the same length and order.
        string[] values = { "1", "2", "4" };
        for (int i = 0; i < texts.Length; i++)
        {
            JsonData type = new JsonData();
            type["text"] = texts[i];
            type["value"] = values[i];
            types.Add(type);
        }
        // The list view is found among the children at Start, so the prefab must contain one.
        mListView.InitWith(types, SelbenexUtil.GetPrefab("UIPrefabs/Messege/MsgTypeSelectCell"));
    }

    public void mClickBackEvent()
    {
        ViewManager.inst.HideMaskWindow(gameObject, null, Transition.PushOutToTop, null, false, false);
    }
}
