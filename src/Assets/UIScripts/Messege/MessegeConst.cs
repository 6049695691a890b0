/*
 * Holds the string keys for the app's message broadcasts, the colors used by message list items,
 * two status code strings and two pieces of connection state. The constants are fixed, but the
 * Color fields and the connection fields are static and writable, so every script in the process
 * sees and can change the same values.
 */
using UnityEngine;

public class MessegeConst
{
	public const string BC_DELETE_FRIEND_DYNAMIC_COLLECTION = "deleteFriendOrDynamicOrCollection";
	public const string BC_MYSELL_OPERATE_SUCCESS = "operateSuccess";
	public const string BC_ADDRESS_SELECT_SUCCESS = "address_select_select_success";
	public const string BC_CITY_PROVINCE = "address_city_select";
	public const string BC_AREA_PROVINCE = "address_area_select";
	public const string BC_MSG_JUDGE_LOGIN = "MessageJudgeIsLogin";
	public const string BC_DELETE_CONVERSATION_SUCCESS = "ToDeleteConversationSuccess";
	public const string BC_FINISH_THE_CHAT = "finishThisChat";
	public const string BC_RONGYUN_CONNECT_STATE_CHANGE = "rongyunConnectStateChange";
	public const string BC_FROM_CHATROOM_MESSAGE = "mReceiveFromChatRoomMessageSuccess";
	public const string BC_MESSAGEUTIL_RECEIVE_MSG_PRIVATE = "ReceiveMessageIsPrivate";
	public const string BC_MESSAGEUTIL_RECEIVE_MSG_CHATROOM = "ReceiveMessageIsChatroom";
	/// <summary>
	/// Color32 converts to Color by dividing each byte by 255, so 51 becomes 0.2 and 153 becomes
	/// 0.6.
	/// </summary>
	public static Color COLOR_SHOW_ITEM = new Color32(51, 51, 51, 255);
	public static Color COLOR_NO_SHOW_ITEM = new Color32(153, 153, 153, 255);
	public static Color COLOR_AGREE_APPLY_LABEL = new Color32(50, 175, 75, 255);
	public static Color COLOR_AENT_STATE_IS_AGENT = new Color32(50, 175, 75, 255);
	public static Color COLOR_CANNOT_SEND = new Color32(237, 244, 248, 255);
	public static Color COLOR_NORMAL = new Color32(75, 100, 110, 255);
	public const string STATUS_SUCCESS = "0";
	public const string STATUS_FAILURE = "1";
	/// <summary>
	/// Starts at -1 before any status has been stored, and rytoken starts as null.
	/// </summary>
	public static int RyConnecStatus = -1;
	public static string rytoken;
}
