/*
 * A callback contract with a success and a failure method for general operations, and another pair
 * for deleting one conversation. Only the delete-success method also receives parsed JSON data.
 */
using LitJson;

namespace Selbenex
{
    /// <summary>
    /// 融云连接与会话操作的结果回调(MessageUtil调用)
    /// </summary>
    public interface ISelbenexMessageStatusListener
    {
        void SuccessFromRongyuun(string type, string resultStatus, string resultData);
        void FailureFromRongyuun(string type, string resultStatus, string resultData);
        void DeleteOneConversationSuccess(string type, string resultStatus, string resultData, JsonData data);
        void DeleteOneConversationFailure(string type, string resultStatus, string resultData);
    }
}
