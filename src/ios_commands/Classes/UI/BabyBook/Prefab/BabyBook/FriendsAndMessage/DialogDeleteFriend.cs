/*
 * Confirmation dialog for deleting a friend. OnViewShown names the friend, preferring description
 * and falling back to nickname. OK broadcasts bc_BC_DELETE_FRIEND_HOME with no arguments and then
 * closes, so the listener must already know which friend is meant. Cancel only closes.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class DialogDeleteFriend : SelbenexView
{
    public Button btn_ok;
    public Button btn_cancel;
    public Text tv_waring_label;
    JsonData mData;

    void Start()
    {
        btn_ok.onClick.AddListener(mClickOkEvent);
        btn_cancel.onClick.AddListener(mClickCancelEvent);
    }

    public override void OnViewShown(object data, object result)
    {
        if (data != null)
        {
            mData = (JsonData) data;
            if (!string.IsNullOrEmpty(mData.optString("description")))
            {
                tv_waring_label.text = "确定删除好友“" + mData.optString("description") + "”吗？";
            }
            else
            {
                tv_waring_label.text = "确定删除好友“" + mData.optString("nickname") + "”吗？";
            }
        }
    }

    /**
     * 点击取消按钮
     */
    void mClickCancelEvent()
    {
        ViewManager.inst.HideMaskWindow(gameObject, null, Transition.PushOutToTop);
    }

    /**
     * 点击确定按钮
     */
    void mClickOkEvent()
    {
        Messenger.Broadcast("bc_BC_DELETE_FRIEND_HOME");
        mClickCancelEvent();
    }
}
