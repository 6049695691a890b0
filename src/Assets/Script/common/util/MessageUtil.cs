/*
 * Wraps the native messaging bridge for the UI as one shared instance. Each request asks the
 * native manager for an operation id, registers a callback under that id, and that callback
 * reports to the stored listener and then unregisters itself. Incoming messages and
 * connection-state changes use callbacks that stay registered, and they are routed by conversation
 * type to Messenger broadcasts. A chat partner's nickname and avatar are cached in PlayerPrefs,
 * keyed by user id.
 */
using System;
using Selbenex;
using LitJson;
using UnityEngine;

public class MessageUtil
{
    /// <summary>
    /// One listener is shared by the connect, conversation-list and delete callbacks, so whichever
    /// call set it last receives every later result.
    /// </summary>
    private ISelbenexMessageStatusListener listener;

    /// <summary>
    /// Created on first access to inst; the class has no explicit constructor, so the default
    /// public one still allows other instances.
    /// </summary>
    private static MessageUtil mUtil;

    /// <summary>
    /// Each operation-id field holds only the latest request of its kind; a second request sent
    /// before the first answers replaces the id that its callback later unregisters.
    /// </summary>
    private string mSendTokenToOperationId;    //连接Token操作Id

    private string mGetConversationOperationId;  //获得会话列表的操作Id

    private string mDelegateConversationListOperationId;  //删除会话列表的操作Id

    public static MessageUtil inst
    {

        get
        {
            if (mUtil == null)
            {
                mUtil = new MessageUtil();
            }
            return mUtil;
        }
    }


    /// <summary>
    /// A null listener is rejected and logged, and the previous listener is kept.
    /// </summary>
    public void SetListener(ISelbenexMessageStatusListener listener)
    {
        if (listener != null)
        {
            this.listener = listener;
        }
        else
        {
            SelbenexUtil.LogError("listener不能为空");
        }
    }

    /// <summary>
    /// 接收消息的监听
    /// </summary>
    public void OpenMessageReceiveListener()
    {
        // The eventTable check registers the receive callback only once, even though
        // ConnectRongyun calls this method on every connect.
        if (!Messenger.eventTable.ContainsKey(SelbenexNativeManager.inst.mReceiveMessageOperationId))
        {
            SelbenexNativeManager.inst.RegisterOperationCallback(SelbenexNativeManager.inst.mReceiveMessageOperationId, mReceiveMessageSuccess);
        }
    }

    /// <summary>
    /// 收到别人发送消息
    /// </summary>
    /// <param name="resultState"></param>
    /// <param name="resultData"></param>
    private void mReceiveMessageSuccess(string resultState, string resultData)
    {

        // The payload carries ConversationType, TargetId and a Content field that is itself a JSON
        // string, so Content is parsed a second time below.
        JsonData data = JsonMapper.ToObject(resultData);
        SelbenexUtil.Log("我在消息界面收到消息了 === " + resultData);
        String ConversationType = data.optString("ConversationType");
        // Private messages split on whether Content has a "type" key: with it, a single medical
        // broadcast is sent; without it, the sender is cached and then broadcast on a per-sender
        // event, for example "mReceiveMessageSuccess42" for TargetId 42, plus a general private
        // event.
        if ("KJ_Private".Equals(ConversationType))
        {

            string senduseid = data.optString("TargetId");  //发送消息的人的UserID
            JsonData msgContent = JsonMapper.ToObject(data.optString("Content"));  //消息体内容json对象

            if (msgContent.Keys.Contains("type"))
            {
                SelbenexUtil.Log("成功接收来自医疗单聊的消息 SendUserId ====== " + senduseid);
                Messenger.Broadcast("mReceiveMedicalMessageSuccess", data);
            }
            else
            {
                SelbenexUtil.Log("成功接收来自单聊的消息 SendUserId ====== " + senduseid);
                // Caching runs before the broadcasts, so subscribers that call GetCacheData
                // already see this message's nickname and avatar.
                HandlerMessageJson(msgContent, senduseid);

                Messenger.Broadcast("mReceiveMessageSuccess" + senduseid, data);
                Messenger.Broadcast("ReceiveMessageIsPrivate", data);
            }

        }
        else if ("KJ_ChatRoom".Equals(ConversationType))
        {

            SelbenexUtil.Log("成功接收聊天室的消息");
            Messenger.Broadcast("ReceiveMessageIsChatroom", data);
        }
        else if ("KJ_System".Equals(ConversationType))
        {
            // System messages are not broadcast: their unread status is cleared and only a toast
            // is shown. Any other conversation type is ignored.
            SelbenexNativeManager.inst.ClearAllMessagesUnreadStatusFromMobile("KJ_System", "-0001");
            SelbenexUtil.Log("成功接收系统的消息22");
            SelbenexUtil.Log("成功接收系统的消息11");
            ViewManager.inst.ShowToast("您有新的消息，请前往消息界面查看");
        }

    }


    private void HandlerMessageJson(JsonData data, string SendUserId)
    {

        // An empty nickname or imgurl keeps the old cached value, because StorageCacheData skips
        // empty values.
        StorageCacheData("nickname" + SendUserId, data.optString("nickname"));  //缓存聊天对方的昵称
        StorageCacheData("imageurl" + SendUserId, data.optString("imgurl")); //缓存会话列表用于显示头像
    }

    private void HandlerMsgFromChatRoom(JsonData data)
    {
        Messenger.Broadcast("mReceiveFromChatRoomMessageSuccess", data);
    }

    /// <summary>
    /// 监听融云连接状态变化
    /// </summary>
    public void ListenerRongYunConnectState()
    {
        // This callback is registered once and never unregistered, unlike the one-shot request
        // callbacks.
        SelbenexNativeManager.inst.RegisterOperationCallback("recieveConnecStatusChange", mConnectionRYSuccess);
    }

    private void mConnectionRYSuccess(string state, string resultData)
    {
        //resultData  {"ConnecStatus":"3"}
        JsonData dataResult = JsonMapper.ToObject(resultData);
        SelbenexUtil.Log("融云连接状态发送了改变 == " + dataResult.ToJson());
        int ConnecStatus = dataResult.optInt("ConnecStatus");
        // The status is stored globally before handling. Status 3 clears the login flag and raises
        // error 9008, and this happens before the broadcast, so subscribers see the state after
        // logout.
        MessegeConst.RyConnecStatus = ConnecStatus;
        if (ConnecStatus == 3)
        {
            MireDex.isLogin = 0;
            RalraRix.HandleError("9008", "您的账号已在其他设备登录，请重新登录！");
        }
        Messenger.Broadcast("rongyunConnectStateChange", ConnecStatus);
    }

    private void mClickYes(object arg1)
    {
        // Pushes the login prefab as a mask window that slides in from the top.
        ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Login/Login"), null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
    }

    /// <summary>
    /// The listener is replaced only when one is passed. The receive listener is opened even when
    /// the token is empty. Exceptions from sending are swallowed, so a failed send produces no
    /// callback at all.
    /// </summary>
    public void ConnectRongyun(String rytoken, ISelbenexMessageStatusListener listener = null)
    {
        if (listener != null)
        {
            this.listener = listener;
        }
        OpenMessageReceiveListener();

        if (string.IsNullOrEmpty(rytoken))
        {
            SelbenexUtil.LogError("NullPointException:链接融云的Token为空");
            return;
        }

        try
        {
            // The returned operation id is the key for the result callback, so it must be
            // registered under that id straight away.
            mSendTokenToOperationId = SelbenexNativeManager.inst.SendTokenToMobile(rytoken, MireDex.userInfo.getUid(), "http://service.example//webservice/uploadSteps");
            SelbenexNativeManager.inst.RegisterOperationCallback(mSendTokenToOperationId, ConnectRongyunSuccess);
        }
        catch
        {
        }
    }

    /// <summary>
    ///  获取会话列表
    /// </summary>
    /// <param name="listener"></param>
    public void GetConversationList(ISelbenexMessageStatusListener listener)
    {
        // Unlike SetListener, this also accepts null; in that case results are only logged.
        this.listener = listener;
        try
        {
            mGetConversationOperationId = SelbenexNativeManager.inst.GetConversationListFromMobile();
            SelbenexNativeManager.inst.RegisterOperationCallback(mGetConversationOperationId, mGetConversationListSuccess);
        }
        catch
        {
        }
    }

    /// <summary>
    /// 获取会话列表成功
    /// </summary>
    /// <param name="resultState"></param>
    /// <param name="resultData"></param>
    private void mGetConversationListSuccess(string resultState, string resultData)
    {
        //传递会话列表数据
        if ("0".Equals(resultState))
        {
            if (listener != null)
            {
                listener.SuccessFromRongyuun("GetConversationList", resultState, resultData);
            }
        }
        else
        {
            SelbenexUtil.LogError("获取会话列表失败 " + resultData);
            if (listener != null)
            {
                listener.FailureFromRongyuun("GetConversationList", resultState, resultData);
            }
        }
        // Unregistering after either outcome makes the callback one-shot; each GetConversationList
        // call registers it again.
        SelbenexNativeManager.inst.UnregisterOperationCallback(mGetConversationOperationId, mGetConversationListSuccess);
    }






    #region ================ 融云基础功能 ================

    /// <summary>
    /// 连接到融云服务器回调
    /// </summary>
    /// <param name="resultStatus"></param>
    /// <param name="resultData"></param>
    private void ConnectRongyunSuccess(string resultStatus, string resultData)
    {
        // Only statuses "0", "1" and "2" reach the listener; any other status is dropped but still
        // unregisters. Success also resets the global connect status to 0.
        if ("0".Equals(resultStatus))
        {
            SelbenexUtil.Log("连接融云成功");
            MessegeConst.RyConnecStatus = 0;
            if (listener != null)
            {
                listener.SuccessFromRongyuun("KJ_ConnectRongyun", resultStatus, resultData);
            }
        }
        else if ("1".Equals(resultStatus))
        {
            SelbenexUtil.Log("连接融云失败");
            if (listener != null)
            {
                listener.FailureFromRongyuun("KJ_ConnectRongyun", resultStatus, resultData);
            }
        }
        else if ("2".Equals(resultStatus))  //  {"status","2"}
        {
            SelbenexUtil.Log("Token失效");
            if (listener != null)
            {
                listener.FailureFromRongyuun("KJ_ConnectRongyun", resultStatus, resultData);
            }
        }
        SelbenexNativeManager.inst.UnregisterOperationCallback(mSendTokenToOperationId, ConnectRongyunSuccess);
    }

    #endregion



    #region ================ 存储获取聊天对方的信息（聊天界面页面刷新） ================

    public static void StorageCacheData(string key, string value)
    {
        // Empty keys or values are silently ignored, so an entry cannot be cleared through this
        // method.
        if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
            return;

        PlayerPrefs.SetString(key, value);
    }

    public static string GetCacheData(string key)
    {
        // Returns null both for an empty key, which is logged, and for a key that has never been
        // stored.
        if (string.IsNullOrEmpty(key))
        {
            SelbenexUtil.LogError("NullPointException:key can not be null");
            return null;
        }

        if (!PlayerPrefs.HasKey(key))
        {
            return null;
        }

        return PlayerPrefs.GetString(key);
    }

    #endregion


    #region ================ 删除会话列表指定的聊天会话 ================

    /// <summary>
    /// Keeps the conversation passed to DeleteOneConversation so the success callback can hand it
    /// back to the listener; a second delete before the first answers replaces it.
    /// </summary>
    private LitJson.JsonData data;
    public void DeleteOneConversation(JsonData data)
    {
        this.data = data;
        Debug.Log("点击了删除聊天记录！！！" + data.ToJson());
        mDelegateConversationListOperationId = SelbenexNativeManager.inst.DelegateConversationListFromMobile
                (data.optString("ConversationType"), data.optString("TargetId"));
        SelbenexNativeManager.inst.RegisterOperationCallback(mDelegateConversationListOperationId, DeleteConversationCallBack);
    }



    /// <summary>
    /// This callback does not check the listener for null, so one must be set before
    /// DeleteOneConversation is called.
    /// </summary>
    private void DeleteConversationCallBack(String resultState, String resultData)
    {

        if ("0".Equals(resultState))
        {
            SelbenexUtil.Log("删除会话列表成功了 ======= ");
            listener.DeleteOneConversationSuccess("KJ_DeleteOneConversation", resultState, resultData, data);
        }
        else
        {
            listener.DeleteOneConversationFailure("KJ_DeleteOneConversation", resultState, resultData);
            SelbenexUtil.Log("删除会话列表失败了 == " + resultData);
        }

        SelbenexNativeManager.inst.UnregisterOperationCallback(mDelegateConversationListOperationId, DeleteConversationCallBack);
    }

    #endregion

    /// <summary>
    /// 启动聊天界面
    /// </summary>
    /// <param name="targetId">会话ID</param>
    public static void StartChatInterface(string targetId, string targerName, string targetImg, string codeimg = "")
    {
        // Always opens a "KJ_Private" conversation; codeimg is passed through as an empty string
        // when omitted.
        SelbenexNativeManager.inst.StartChatInterfaceFromMobile(targetId, targerName, targetImg, codeimg, "KJ_Private");
    }
}
