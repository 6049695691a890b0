/*
 * Shows the private-chat conversation list, or a login button while the user is logged out. Awake
 * subscribes to Messenger broadcasts for login checks, incoming private messages and deleted
 * conversations. Start loads the row prefab, wires the button and list footer, then runs the login
 * check. Once logged in, the list is requested from MessageUtil with this view as the status
 * listener, and SuccessFromRongyuun rebuilds the list from the reply. ConversationIdData tracks
 * the TargetId of each listed conversation, so an incoming message is either rebroadcast to an
 * open chat or turned into a new row.
 */
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;


public class KJMessage : SelbenexView, ISelbenexMessageStatusListener
{
    public Button btn_no_login;
    SelbenexCachedListView mListView;

    /// <summary>
    /// Rows given to the list view by InitWith. HandleConversationJson clears and refills it. A new
    /// conversation is appended here only when it is empty; otherwise it reaches the list view
    /// through a separate one-item list.
    /// </summary>
    List<object> textData;
    /// <summary>
    /// TargetIds of the listed conversations. HandlerMsgFromPrivate checks it to decide whether an
    /// incoming message belongs to an existing row.
    /// </summary>
    List<string> ConversationIdData;

    GameObject ItemPrefab;

    int nextPageIndex = 0;
    string mGetConversationOperationId;
    string mSendTokenToOperationId;



    /// <summary>
    /// Listeners are added before Start runs JudgeIsLogin, so a later "MessageJudgeIsLogin"
    /// broadcast can rerun the check. The lists are created here because the message handlers use
    /// them.
    /// </summary>
    void Awake()
    {
        //开始登陆
        Messenger.AddListener("MessageJudgeIsLogin", JudgeIsLogin);
        //收到单聊的消息了
        Messenger.AddListener<JsonData>("ReceiveMessageIsPrivate", mReceiveMessageSuccess);
        Messenger.AddListener<JsonData>("ToDeleteConversationSuccess", mDeleteConversationSuccess);
        ConversationIdData = new List<string>();
        textData = new List<object>();
        mListView = GetComponentInChildren<SelbenexCachedListView>();
    }

    void Start()
    {
        ItemPrefab = SelbenexUtil.Instantiate("UIPrefabs/Message/MessageItem");
        btn_no_login.onClick.AddListener(mNoLoginEvent);
        mListView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
        //是否已经登录
        JudgeIsLogin();
    }

    void OnDestroy()
    {

        Messenger.RemoveListener("MessageJudgeIsLogin", JudgeIsLogin);
        Messenger.RemoveListener<JsonData>("ToDeleteConversationSuccess", mDeleteConversationSuccess);
        Messenger.RemoveListener<JsonData>("ReceiveMessageIsPrivate", mReceiveMessageSuccess);

        SelbenexNativeManager.inst.UnregisterOperationCallback(mGetConversationOperationId, mGetConversationListSuccess);
        //移除监听
        Messenger.RemoveListener<int>("rongyunConnectStateChange", mConnectionRYSuccess);
        // The login listener is only added while logged out, and loginSuccess removes it itself,
        // so the key is checked before removing it.
        if (Messenger.eventTable.ContainsKey("bc_login_success"))
        {
            Messenger.RemoveListener("bc_login_success", loginSuccess);
        }
    }

    /// <summary>
    /// Removes the row from the list view and drops its TargetId, so a later message from that user
    /// builds a fresh row instead of being rebroadcast.
    /// </summary>
    void mDeleteConversationSuccess(JsonData data)
    {
        SelbenexUtil.Log("在消息界面准备去删除data了" + data.ToJson());
        if (data == null)
        {
            SelbenexUtil.Log("想要删除的data为空");
        }
        mListView.RemoveDataAndUpdateView(data);
        ConversationIdData.Remove(data.optString("TargetId"));
    }

    void mNoLoginEvent()
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/person/loginModular/LoginActivity"), null, Transition.PushInFromBottom);
    }
    //判断是否已经登录
    void JudgeIsLogin()
    {
        // An isLogin of 0 shows the login button and 1 shows the list. Any other value leaves the
        // view unchanged.
        if (MireDex.isLogin == 0)
        {
            NoLogin();
        }
        else if (MireDex.isLogin == 1)
        {
            AlreadyLogin();
        }
    }
    void AlreadyLogin()
    {
        btn_no_login.gameObject.SetActive(false);
        mListView.gameObject.SetActive(true);
        //融云连接是否成功的广播
        if (!Messenger.eventTable.ContainsKey("recieveConnecStatusChange"))
        {
            Messenger.AddListener<int>("rongyunConnectStateChange", mConnectionRYSuccess);
        }
        //判断连接状态，不成功的话一直获取，成功的话不需要获取（主要：防止此界面创建了多次）
        if (MessegeConst.RyConnecStatus == 0)
        {
            MessageUtil.inst.GetConversationList(this);
        }
    }
    /// <summary>
    /// Only status 0 triggers a list fetch. Every other value is only logged, including 5, which
    /// logs the same text as 0.
    /// </summary>
    void mConnectionRYSuccess(int status)
    {
        switch (status)
        {
            case 0:
                SelbenexUtil.Log("已连接");
                MessageUtil.inst.GetConversationList(this);
                break;
            case 1:
                SelbenexUtil.Log("连接中");
                break;
            case 2:
                SelbenexUtil.Log("断开连接");
                break;
            case 3:
                SelbenexUtil.Log("其他客户的在线呗踢下线");
                break;
            case 4:
                SelbenexUtil.Log("服务器异常或无法连接");
                break;
            case 5:
                SelbenexUtil.Log("已连接");
                break;
            case 6:
                SelbenexUtil.Log("Token失效");
                break;
            case 7:
                SelbenexUtil.Log("未知其他错误");
                break;
        }
    }
    void NoLogin()
    {
        SelbenexUtil.Log("没有登录，设置监听");
        // The listener is skipped when "bc_login_success" is listed in permanentMessages.
        if (!Messenger.permanentMessages.Contains("bc_login_success"))
        {
            Messenger.AddListener("bc_login_success", loginSuccess);
        }
        btn_no_login.gameObject.SetActive(true);
        mListView.gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows the list and then unsubscribes itself, so a later login broadcast does not run
    /// AlreadyLogin again from this view.
    /// </summary>
    void loginSuccess()
    {
        SelbenexUtil.Log("登录成功 ll");
        AlreadyLogin();
        Messenger.RemoveListener("bc_login_success", loginSuccess);
    }
    void OnFooterPullUpdate()
    {
    }
    void mReceiveMessageSuccess(JsonData data)
    {
        SelbenexUtil.Log("我在消息界面收到单聊的消息了 === " + data.ToJson());
        HandlerMsgFromPrivate(data);
    }

    /// <summary>
    /// Sender details are cached for every message first. The row list is only touched when the
    /// sender has no conversation yet; a known sender is rebroadcast as "mReceiveMessageSuccess"
    /// with no row update here.
    /// </summary>
    void HandlerMsgFromPrivate(JsonData data)
    {
        string SendUserId = data.optString("TargetId");

        //每次消息都会存储，然后要和好友的头像、昵称做关联
        HandlerMessageJson(data.optString("Content"), SendUserId);
        if (ConversationIdData.Contains(SendUserId))
        {//如果是已经存在该消息的会话列表了了，直接发送广播继续（继续）
            SelbenexUtil.Log("已经存在该消息的会话列表了了，直接发送广播继续");
            Messenger.Broadcast<JsonData>("mReceiveMessageSuccess", data);

        }
        else
        {//如果该消息在会话列表没有，现在添加进去
            SelbenexUtil.Log("该消息在会话列表没有，现在添加进去");
            //这是为了保存之前的会话列表的   重新建立一个会话
            JsonData json = new JsonData();
            // The new row uses the same keys as the fetched conversation items, with
            // UnreadMessageCount starting at 1.
            json["TargetId"] = SendUserId;
            json["LatestMessageContent"] = data.optString("Content");
            json["LatestSentTime"] = data.optString("SendTime");
            json["UnreadMessageCount"] = 1;

            ConversationIdData.Add(SendUserId);
            // With rows already shown, the new row is appended through AddListDataAndUpdateView.
            // With an empty list, InitWith builds the view from textData holding just this row.
            if (textData.Count > 0)
            {
                List<object> mlistData = new List<object>();
                mlistData.Add(json);
                mListView.AddListDataAndUpdateView(mlistData);
            }
            else
            {
                textData.Add(json);
                mListView.InitWith(textData, ItemPrefab, false);
            }
        }

    }
    /// <summary>
    /// 先判断是否是含有nickname和imgurl存储本地，然后方便使用
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="SendUserId"></param>
    void HandlerMessageJson(string msg, string SendUserId)
    {
        SelbenexUtil.Log("SendUserId  =   ----------------------------------------" + SendUserId);
        // The message Content is itself a JSON string. Its nickname and imgurl are cached under
        // the sender id, for example sender 42 gives "imageurl42", which KJSendMessage reads for
        // the avatar.
        JsonData msgJson = JsonMapper.ToObject(msg);

        MessageUtil.StorageCacheData("nickname" + SendUserId, msgJson.optString("nickname"));
        MessageUtil.StorageCacheData("imageurl" + SendUserId, msgJson.optString("imgurl"));
    }


    void mGetConversationListSuccess(string resultState, string resultData)
    {

        SelbenexUtil.Log("成功获取会话列表数据 === " + resultData);
        // A result state of "0" means success; any other state is only logged.
        if ("0".Equals(resultState))
        {
            HandleConversationJson(resultData);
        }
        else
        {
            SelbenexUtil.LogError("获取会话列表事变 " + resultData);
        }
    }

    void HandleConversationJson(string resultData)
    {
        // Clearing both lists first makes every fetch a full replacement. resultData must be a
        // JSON array of conversation objects, each supplying a TargetId.
        textData.Clear();
        ConversationIdData.Clear();
        JsonData jsondata = JsonMapper.ToObject(resultData);
        for (int i = 0; i < jsondata.Count; i++)
        {
            textData.Add(jsondata[i]);
            ConversationIdData.Add(jsondata[i].optString("TargetId"));
        }

        mListView.InitWith(textData, ItemPrefab, false);
    }

    #region *********************ISelbenexMessageStatusListener   methods***************************
    //连接成功的回掉
    public void SuccessFromRongyuun(string type, string resultStatus, string resultData)
    {
        //连接成功
        if (LDChatStatus.KJ_ConnectRongyun.Equals(type))
        {

            SelbenexUtil.Log("连接融云成功");

        }

        //获取会话列表的回掉
        if (LDChatStatus.KJ_GetConversationList.Equals(type))
        {
            // The reply to MessageUtil.GetConversationList(this) arrives here, told apart from the
            // connect reply by type.
            HandleConversationJson(resultData);
        }

    }

    public void FailureFromRongyuun(string type, string resultStatus, string resultData)
    {
        //连接
        if (LDChatStatus.KJ_ConnectRongyun.Equals(type))
        {
        }

        //获取会话列表的回掉
        if (LDChatStatus.KJ_GetConversationList.Equals(type))
        {
            // Only a failed list fetch shows a toast; connect failures are ignored.
            ViewManager.inst.ShowToast("获取数据失败，请稍后重试");
        }
    
    }

    public void DeleteOneConversationSuccess(string type,string resultStatus,string resultData,JsonData data)
    {
    }

    public void DeleteOneConversationFailure(string type, string resultStatus, string resultData)
    {
        
    }
    #endregion
}
