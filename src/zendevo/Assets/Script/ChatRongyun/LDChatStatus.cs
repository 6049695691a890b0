/*
 * Holds the string constants shared by the chat code: tags for connection, conversation-list and
 * delete events, conversation kinds and message kinds, send-result codes, dictionary keys for
 * conversation and message fields, HTTP reply keys and local cache keys. The class has no methods
 * or state, so callers only read the constants.
 */
using UnityEngine;

/// <summary>
/// Every member is a const and so is implicitly static, which means callers read them as
/// LDChatStatus.Name without needing an instance on a GameObject.
/// </summary>
public class LDChatStatus : MonoBehaviour
{
    public const string KJ_ConnectRongyun = "KJ_ConnectRongyun";
    /// <summary>
    /// Unlike the other tags, this value has no "KJ_" prefix, so any comparison has to use this
    /// constant rather than build the string from the name.
    /// </summary>
    public const string KJ_GetConversationList = "GetConversationList";

    public const string KJ_DeleteOneConversation = "KJ_DeleteOneConversation";

    /// <summary>
    /// Conversation kinds: one tag for each type of chat a conversation can belong to.
    /// </summary>
    public const string KJ_Private = "KJ_Private";
    public const string KJ_Discuss = "KJ_Discuss";
    public const string KJ_Group = "KJ_Group";
    public const string KJ_ChatRoom = "KJ_ChatRoom";
    public const string KJ_System = "KJ_System";

    /// <summary>
    /// Message kinds: text, image, voice, image-with-text and location messages each get their own
    /// tag.
    /// </summary>
    public const string KJ_TxtMsg = "KJ_TxtMsg";
    public const string KJ_ImgMsg = "KJ_ImgMsg";
    public const string KJ_VcMsg = "KJ_VcMsg";
    public const string KJ_ImgTextMsg = "KJ_ImgTextMsg";
    public const string KJ_LBSMsg = "KJ_LBSMsg";


    // 黑名单请求错误信息
    public const string BLACK_LIST = "\"REJECTED_BY_BLACKLIST\"";
    // 发送消息取消
    public const string SEND_MSG_CANCEL = "1";
    // 发送消息失败
    public const string SEND_MSG_FAILURE = "2";
    // 发送消息被拒绝
    public const string SEND_MSG_DESTROYED = "3";

    /// <summary>
    /// Key names for the fields of a conversation or message record; matching is case-sensitive.
    /// </summary>
    public const string KEY_ConversationType = "ConversationType";
    public const string KEY_TargetId = "TargetId";
    public const string KEY_MESSAGE_CONTENT = "Content";
    public const string KEY_MessageType = "MessageType";
    public const string KEY_SendTime = "SendTime";
    public const string KEY_ConversationTitle = "ConversationTitle";
    public const string KEY_LatestMessageId = "LatestMessageId";//最后一条消息的id
    public const string KEY_LatestMessageContent = "LatestMessageContent";//最后一条消息的内容
    public const string KEY_SenderUserName = "SenderUserName";
    public const string KEY_UnreadMessageCount = "UnreadMessageCount";
    public const string KEY_LatestSentTime = "LatestSentTime";
    public const string KEY_MessageObjectName = "MessageObjectName";
    public const string KEY_MentionedCount = "MentionedCount";
    public const string KEY_MessageSentStatus = "MessageSentStatus";
    public const string KEY_ConversationDraft = "ConversationDraft";
    public const string KEY_NotificationStatus = "NotificationStatus";
    public const string KEY_ReceivedMessageStatus = "ReceivedMessageStatus";
    public const string KEY_ReceivedMessageTime = "ReceivedMessageTime";

    public const string KEY_SenderUserId = "SenderUserId";
    public const string KEY_MessageId = "MessageId";

    public const string KEY_ConnecStatus = "ConnecStatus";
    public const string KEY_Value = "Value";

    // HTTP请求返回的信息
    public const string KEY_Msg = "Msg";
    /// <summary>
    /// This key is lowercase, unlike its neighbours, and has to match exactly.
    /// </summary>
    public const string KEY_Type = "type";

    public const string KEY_TotleUnReadNumber = "TotleUnReadNumber";//总的未读数量

    //本地缓存
    public const string KEY_CACHE_NickName = "nickname";
    public const string KEY_CACHE_ImageUrl = "imageurl";
    public const string KEY_CACHE_Remarks = "reamrks";

}
