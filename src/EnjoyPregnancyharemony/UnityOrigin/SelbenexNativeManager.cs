using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace Selbenex
{
    public class SelbenexNativeManager : MonoBehaviour
    {
        private static SelbenexNativeManager mInst;

        public static SelbenexNativeManager inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = ApplicationManager.inst.gameObject.AddComponent<SelbenexNativeManager>();
                }
                return mInst;
            }
        }

        private List<string> mLoadOperationList;
        private string mUnityRecieverName;
        readonly object mLock = new object();
        private int currentOperationId = 1000;
        //通用回调
        private string mUnityRecieverFunctionName = "RecieveMessageFormMobile";
        //token的唯一id
        private string mSendTokenOperationId = "sendToken";
        //发送token的回调
        private string mUnityReceiveSendTokenFunctionName = "RecieveSendTokenDataFormMobile";
        //发送message的回调
        private string mUnityReceiveSendMessageFunctionName = "RecieveSendMessageDataFormMobile";
        //接收远程融云发过来的消息
        public string mReceiveMessageOperationId = "ReceiveMessage";
        //接收融云登录成功的数据
        public string mReceiveLoginId = "mReceiveLoginId";
        //返回用户信息的唯一id
        public string mReceiveLookUserInfoId = "mReceiveLookUserInfoId";
        //接受服务器未读数的唯一id
        public string GetTotleUnReadMsgNumberOperationId = "GetTotleUnReadMsgNumber";
        //接受服务器未读数的回调
        private string GetTotleUnReadMsgNumberFunctionName = "RecieveUnReadeNumber";
        //接收message的回调
        private string mUnityReceiveReceiveMessageFunctionName = "RecieveRecieveMessageDataFormMobile";
        //获取会话列表的唯一标识
        private string mGetConversationListOperationId = "GetConversationList";
        //接收获取会话列表信息的的回调
        private string mmUnityReceiveGetConversationListFunctionName = "ReceiveGetConversationListDataFromMobile";
        //获取会话记录
        private string mGetMessageRecordFromMobileOperationId = "GetMessageRecordFromMobile";
        //获取会话记录的回调
        private string mUnityReceiveGetMessageRecordFromMobileFunctionName = "ReceiveGetConversationListDataFromMobile";
        //该表某一条为已读的唯一id
        private string mDelegateConversationListOperationId = "DelegateConversationListOperationId";
        //该表某一条为已读的回调
        private string mDelegateConversationListFunctionName = "ReceiveGetConversationListDataFromMobile";
        //对方发过来的撤回消息
        private string mReceiveRecallMessageOperationId = "ReceiveRecallMessageOperationId";
        //对方发过来的撤回消息的回调
        private string mReceiveRecallMessageFunctionName = "ReceiveGetConversationListDataFromMobile";
        //撤回消息的唯一id
        private string mRecallMessageOperationId = "RecallMessageOperationId";
        //撤回消息的回调
        private string mRecallMessageFunctionName = "ReceiveGetConversationListDataFromMobile";
        //置为已读的标识
        private string mClearAllMessagesUnreadStatusOperationId = "ClearAllMessagesUnreadStatusOperationId";
        //置为已读的回调
        private string mClearAllMessagesUnreadStatusFunctionName = "ReceiveGetConversationListDataFromMobile";
        //加入聊天室的唯一标识
        private string mJoinChatRoomOperationId = "JoinChatRoomOperationId";
        //退出聊天室的唯一标识
        private string mQuitChatRoomOperationId = "QuitChatRoomOperationId";
        //日期选择器的唯一id
        private string mSelectTimeOperationId = "mSelectTimeOperationId";
        //地区选择器的唯一id
        private string mSelectAreaOperationId = "mSelectAreaOperationId";
        //剪切黏贴的管理者那的唯一标志
        private string mClipboardManagerId = "mClipboardManagerId";
        //获取安卓7天的步数的唯一标志
        private string mGetSevenDayStepsId = "mGetSevenDayStepsId";
        //打开孕友
        private string mPushToCircleFriendViewId = "mPushToCeXinLvViewId";
        //安卓请求定位
        public string mRequestMobileLocationId = "mRequestMobileLocationId";
        //第三方登录的唯一标志
        private string mThirdPartyLoginId = "mThirdPartyLoginId";
        //上传病例
        private string mUploadMedicalRecordId = "mUploadMedicalRecordId";
        //发送服务器和文件服务器地址给手机端
        private string mSendServerPathToMobileId = "mSendServerPathToMobileId";
        //打开帖子
        private string mPushToPostDetailsViewId = "PushToPostDetailsView";

        //获取会话列表页渠道上发过来的回调
        string mStartConversationListFromMobileId = "StartConversationListFromMobile";

        //进入聊天界面
        string mStartChatInterfaceFromMobileId = "mStartChatInterfaceFromMobileId";
        //打开聊天界面
        string mstartGroupChatFromMobile = "startGroupChatFromMobile";
        //更新个人头像和昵称
        private string mUpdateMyNameAndImgFromMobileId = "mUpdateMyNameAndImgFromMobileId";
        //跟家庭成员开始聊天
        string mChatWithFamilyMemberId = "mChatWithFamilyMemberId";
        //接受家庭成员发送过来的消息
        public string mReceiveMemberMessageId = "mReceiveMemberMessageId";
		//接受家庭成员发送过来的语音消息
		public string mReceiveMemberVoidId = "mReceiveMemberVoidId";
        //换装的唯一标志
        public string mChatClothesId = "mChatClothesId";

        //接收家庭消息未读数的唯一标识
        public string mGetFamilyUnReadMsgNumberId = "mGetFamilyUnReadMsgNumberId";
        //接收医生工作站未读数的唯一标识
        public string mGetDoctorUnReadMsgNumberId = "mGetDoctorUnReadMsgNumberId";
        //获取指定会话的未读数
        public string mGetUnReadMsgNumberByGroupId = "mGetUnReadMsgNumberByGroupId";
        //打开保险
        public string OpenInsuranceLoadImgUiId = "OpenInsuranceLoadImgUiId";
        //调起支付SDK的唯一标志
        public string CallPayFromMobileId = "CallPayFromMobile";
        //获取版本号的唯一标志
        public string GetVersionFromMobileId = "GetVersionFromMobileId";

        //电台的唯一标示
        public string RadioStationPlayFromMobileId = "RadioStationPlayFromMobileId";
        //接受电台数据
        public string RadioStationPlayFromMobileFunctionName = "RecieveRadioStationPlayFromMobileFormMobile";

        //打开医生的写常规文本的unity界面
        public string mGroupChatId = "mGroupChatId";
		public string QunFaMsgDoctorFromMobileFunctionName = "RecieveQunFaMsgDoctorFromMobile";
        //清除缓存
        public string mClearCacheId = "ClearCacheId";
        //通过手机游客去咨询
        public string mTouristConsulation = "TouristConsulation";
        //选择孕周和孕天
        private string mSelectYunWeekAndYunDayId = "mSelectYunWeekAndYunDayId";
        //节日明显
        private string mChooseNationalId = "mChooseNationalId";

        private void Awake()
        {
            mUnityRecieverName = this.gameObject.name;
            mLoadOperationList = new List<string>();
        }

        private string GetCurrentOperationId()
        {
            return (currentOperationId++).ToString();
        }

        private string GetSendMsgOperationId()
        {
            return (currentOperationId++).ToString();
        }

        public void RegisterOperationCallback(string OperationId, Callback<string, string> callback)
        {
            Messenger.AddListener<string, string>(OperationId, callback);
        }

        public void UnregisterOperationCallback(string OperationId, Callback<string, string> callback)
        {
            if (!string.IsNullOrEmpty(OperationId) && Messenger.eventTable.ContainsKey(OperationId))
            {
                Messenger.RemoveListener<string, string>(OperationId, callback);
            }
        }

        public string GetDeviceId()
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                string returnString = jo.Call<string>("GetDeviceId");
                return returnString;
            }
#else
            return "";
#endif
        }

        public string GetImageFromMobile(int selectNumber = 1, bool isCompress = true, bool isCut = false)
        {
            var OperationId = GetCurrentOperationId();
            mLoadOperationList.Add(OperationId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("getImageFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, OperationId, selectNumber, isCompress, isCut);
            }
#endif
            return OperationId;
        }

        public string SendTokenToMobile(string token,string userid = "",string url = "")
        {
            string mytoken = MireDex.userInfo.getToken();
            string mynickname = MireDex.userInfo.getNickName();
            string myurl = MireDex.userInfo.getImgurl();
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("sendTokenToAndroid", mUnityRecieverName, mUnityReceiveSendTokenFunctionName, mSendTokenOperationId,token, userid, url, MireDex.userInfo.getToken(), mynickname, myurl);
            }
#elif UNITY_IOS
	NativeCall.setToken(token);
#endif
            return mSendTokenOperationId;
        }

        public string SendMessageToMobile(string MessageJsonStr)
        {
            var OperationId = GetSendMsgOperationId();
            mLoadOperationList.Add(OperationId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("SendMessageToAndroid", mUnityRecieverName, mUnityReceiveSendMessageFunctionName, OperationId, MessageJsonStr);
            }
#endif
            return OperationId;
        }

        //获取会话列表的方法
        public string GetConversationListFromMobile()
        {
            mLoadOperationList.Add(mGetConversationListOperationId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("GetConversationListFromAndroid", mUnityRecieverName, mmUnityReceiveGetConversationListFunctionName, mGetConversationListOperationId);
            }
#endif
            return mGetConversationListOperationId;
        }

        //获取会话记录
        public string GetMessageRecordFromMobile(string conversationType, string targetId, int count)
        {
            mLoadOperationList.Add(mGetMessageRecordFromMobileOperationId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("GetMessageRecordFromAndroid", mUnityRecieverName, mUnityReceiveGetMessageRecordFromMobileFunctionName, mGetMessageRecordFromMobileOperationId, conversationType, targetId, count);
            }
#endif
            return mGetMessageRecordFromMobileOperationId;
        }

        //置该表的某一个为已读
        public string DelegateConversationListFromMobile(string conversationType, string targetId)
        {
            mLoadOperationList.Add(mDelegateConversationListOperationId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("DelegateConversationListFromAndroid", mUnityRecieverName, mDelegateConversationListFunctionName, mDelegateConversationListOperationId, conversationType, targetId);
            }
#endif
            return mDelegateConversationListOperationId;
        }

        //设置该表某一个的未读数为0
        public string ClearAllMessagesUnreadStatusFromMobile(string conversationType, string targetId)
        {
            mLoadOperationList.Add(mClearAllMessagesUnreadStatusOperationId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ClearAllMessagesUnreadStatusFromAndroid", mUnityRecieverName, mClearAllMessagesUnreadStatusFunctionName, mClearAllMessagesUnreadStatusOperationId, conversationType, targetId);
            }
#endif
            return mClearAllMessagesUnreadStatusOperationId;
        }

        //接收数据的方法
        public string ReceiveMessageToMobile()
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ReceiveMessageToAndroid", mUnityRecieverName, mUnityReceiveReceiveMessageFunctionName, mReceiveMessageOperationId);
            }
#endif
            return mReceiveMessageOperationId;
        }

        //撤回消息
        public string RecallMessageFromMobile(long messgaeId)
        {
            mLoadOperationList.Add(mRecallMessageOperationId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("RecallMessageFromAndroid", mUnityRecieverName, mRecallMessageFunctionName, mRecallMessageOperationId, messgaeId);
            }
#endif
            return mRecallMessageOperationId;
        }

        public string ReceiveRecallMessageToMobile()
        {
            mLoadOperationList.Add(mReceiveRecallMessageOperationId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ReceiveRecalMessageToAndroid", mUnityRecieverName, mReceiveRecallMessageFunctionName, mReceiveRecallMessageOperationId);
            }
#endif
            return mReceiveRecallMessageOperationId;
        }

        //加入聊天室
        public string JoinChatRoomFromMobile(string targetId, int messageCount)
        {
            mLoadOperationList.Add(mJoinChatRoomOperationId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("JoinChatRoomFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mJoinChatRoomOperationId, targetId, messageCount);
            }
#endif
            return mJoinChatRoomOperationId;
        }

        //退出聊天室
        public string QuitChatRoomFormMobile(string targetId)
        {
            mLoadOperationList.Add(mQuitChatRoomOperationId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("QuitChatRoomFormAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mQuitChatRoomOperationId, targetId);
            }
#endif
            return mQuitChatRoomOperationId;
        }

        //日期选择器
        public string SelectTimeFromMobile(int type)
        {
            mLoadOperationList.Add(mSelectTimeOperationId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("SelectTimeFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mSelectTimeOperationId, type);
            }
#endif
            return mSelectTimeOperationId;
        }

        //地区选择器
        public string SelectAreaFromMobile()
        {
            mLoadOperationList.Add(mSelectAreaOperationId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("SelectAreaFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mSelectAreaOperationId);
            }
#endif
            return mSelectAreaOperationId;
        }

        //剪切黏贴
        public string ClipboardManager(string type, string content = null)
        {
            mLoadOperationList.Add(mClipboardManagerId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ClipboardManagerFormAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mClipboardManagerId, content, type);
            }
#endif
            return mClipboardManagerId;
        }

        //安卓请求定位
        public string RequestMobileLocation()
        {
            mLoadOperationList.Add(mRequestMobileLocationId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("RequestMobileLocationFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mRequestMobileLocationId);
            }
#endif
            return mRequestMobileLocationId;
        }

        //获取未读数
        public string GetTotleUnReadMsgNumber()
        {
            mLoadOperationList.Add(GetTotleUnReadMsgNumberOperationId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("GetTotleUnReadMsgNumberFormAndroid", mUnityRecieverName, GetTotleUnReadMsgNumberFunctionName, GetTotleUnReadMsgNumberOperationId);
            }
#endif
            return GetTotleUnReadMsgNumberOperationId;
        }

        //获取安卓7天的步数
        public string RequestMobileSevenDayStep()
        {
            mLoadOperationList.Add(mGetSevenDayStepsId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("RequestMobileSevenDayStepFormAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mGetSevenDayStepsId);
            }
#endif
            return mGetSevenDayStepsId;
        }

        //打开孕友
        public string PushToCircleFriendView()
        {
            mLoadOperationList.Add(mPushToCircleFriendViewId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("PushToCircleFriendViewFormAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mPushToCircleFriendViewId);
            }
#endif
            return mPushToCircleFriendViewId;
        }

        //打开时尚辣妈
        public void PushToFashionMomView(string detailID)
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("PushToFashionMomViewFormAndroid", mUnityRecieverName, mUnityRecieverFunctionName, "PushToFashionMomViewID", detailID);
            }
#endif
        }

        //发送服务器和文件服务器地址给手机端 -- 短字符串
        public string SendServerPathToMobile(string server_path, string file_server_path)
        {
            mLoadOperationList.Add(mSendServerPathToMobileId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("SendServerPathToAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mSendServerPathToMobileId,server_path, file_server_path);
            }
#endif
            return mSendServerPathToMobileId;
        }


        //打开帖子
        public string PushToPostDetailsView(string post_id)
        {
            mLoadOperationList.Add(mPushToPostDetailsViewId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("PushToPostDetailsViewFormAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mPushToPostDetailsViewId,post_id);
            }
#endif
            return mPushToPostDetailsViewId;
        }

        //第三方登录
        public string ThirdPartyLogin(int type)
        {
            mLoadOperationList.Add(mThirdPartyLoginId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ThirdPartyLoginFormAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mThirdPartyLoginId, type);
            }
#endif
            return mThirdPartyLoginId;
        }

        //获取会话列表页
        public string StartConversationListFromMobile()
        {
            mLoadOperationList.Add(mStartConversationListFromMobileId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("StartConversationListFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mStartConversationListFromMobileId);
            }
#endif
            return mStartConversationListFromMobileId;
        }

        //打开聊天界面
        public string StartChatInterfaceFromMobile(string targetId, string targetName, string targetImg, string codeimg, string chat_type = "KJ_Private")
        {
            mLoadOperationList.Add(mStartChatInterfaceFromMobileId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("StartChatInterfaceFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mStartChatInterfaceFromMobileId, targetId,targetName,targetImg,codeimg, chat_type);
            }
#endif
            return mStartChatInterfaceFromMobileId;
        }

        //打开医生讨论组
        public string startGroupChatFromMobile(string targetGroupId, string title, string con_id, string user_name = "", string user_imgurl = "", string user_id = "")
        {
            mLoadOperationList.Add(mstartGroupChatFromMobile);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("startGroupChatFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mstartGroupChatFromMobile, targetGroupId, title, con_id, user_name, user_imgurl, user_id);
            }
#endif
            return mstartGroupChatFromMobile;
        }

        //跟家庭成员开始聊天
        public string ChatWithFamilyMember(string targetId, string targetName, string targetImg)
        {
            mLoadOperationList.Add(mChatWithFamilyMemberId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ChatWithFamilyMemberFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mChatWithFamilyMemberId, targetId, targetName, targetImg);
            }
#endif
            return mChatWithFamilyMemberId;
        }

        public string UpdateMyNameAndImgFromMobile(string targetName, string targetImg)
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("UpdateMyNameAndImgFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mUpdateMyNameAndImgFromMobileId, targetName, targetImg);
            }
#endif
            return mStartChatInterfaceFromMobileId;
        }

        //上传病例
        public string UploadMedicalRecord(int type, string memberid = "")
        {
            mLoadOperationList.Add(mUploadMedicalRecordId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("UploadMedicalRecordFormAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mUploadMedicalRecordId, type, memberid);
            }
#endif
            return mUploadMedicalRecordId;
        }

        //打开先心病微聊
        public string PushCongenitalHeartView(string userName)
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("PushCongenitalHeartViewFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, "PushCongenitalHeartViewId", userName);
            }
#endif
            return "PushCongenitalHeartViewId";
        }

        //打开遗传代谢
        public string PushGeneticMetabolicView(string userName)
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("PushGeneticMetabolicViewFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, "PushGeneticMetabolicViewId", userName);
            }
#endif
            return "PushGeneticMetabolicViewId";
        }

        //打开会员中心
        public void PushOtherCenterView(string otherUserId)
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("PushOtherCenterViewFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, "PushOtherCenterViewId", otherUserId);
            }
#endif
        }

        //播放音乐
        public void PushPlayMusicView(int type)
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("PushPlayMusicViewFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, "PushPlayMusicViewId", type);
            }
#endif
        }
        public void StopOrPlayMobileMuisc(int type)
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("StopOrPlayMobileMuiscFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, "StopOrPlayMobileMuiscId", type);
            }
#endif
        }

        public void PushHealthConsultView(string name, string type = "1")
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("PushHealthConsultViewFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, "PushHealthConsultViewId", name,type);
            }
#endif
        }

        //跟客服聊天
        public void StartCustomerServiceChat(string id, string VisitTitle, string userName)
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("StartCustomerServiceChatFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, "StartCustomerServiceChatId", id, VisitTitle, userName);
            }
#endif
        }

        //接收家庭未读消息列表发送过来的数据
        public string GetFamilyUnReadMsgNumber(string allFamilyList)
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("GetFamilyUnReadMsgNumberFormAndroid", mUnityRecieverName, "ReceiveFamilyUnReadMsgFromMobile", mGetFamilyUnReadMsgNumberId, allFamilyList);
            }
#endif
            return mGetFamilyUnReadMsgNumberId;
        }

        //接收医生工作站未读消息列表发送过来的数据
        public string GetDoctorUnReadMsgNumber(string allDoctorList)
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("GetDoctorUnReadMsgNumberFormAndroid", mUnityRecieverName, "ReceiveDoctorUnReadMsgFromMobile", mGetDoctorUnReadMsgNumberId, allDoctorList);
            }
#endif
            return mGetDoctorUnReadMsgNumberId;
        }

        //获取指定会话的未读数
        public string GetUnReadMsgNumberByGroup(string allGroupId)
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("GetUnReadMsgNumberByGroupFormAndroid", mUnityRecieverName, "ReceiveUnReadMsgNumberByGroupFromMobile", mGetUnReadMsgNumberByGroupId, allGroupId);
            }
#endif
            return mGetUnReadMsgNumberByGroupId;
        }

        //打开保险
        public string OpenInsuranceLoadImgUi(string type, string policyNumber)
        {
            mLoadOperationList.Add(OpenInsuranceLoadImgUiId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("OpenInsuranceLoadImgUiFormAndroid", mUnityRecieverName, mUnityRecieverFunctionName, OpenInsuranceLoadImgUiId, type, policyNumber);
            }
#endif
            return OpenInsuranceLoadImgUiId;
        }

        //调起支付SDK
        public string CallPayFromMobile(string type, string data)
        {
            mLoadOperationList.Add(CallPayFromMobileId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("CallPayFormAndroid", mUnityRecieverName, mUnityRecieverFunctionName, CallPayFromMobileId, type,data);
            }
#endif
            return CallPayFromMobileId;
        }

        //获取版本号
        public string GetVersionFromMobile()
        {
            mLoadOperationList.Add(GetVersionFromMobileId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("GetVersionFormAndroid", mUnityRecieverName, mUnityRecieverFunctionName, GetVersionFromMobileId);
            }
#endif
            return GetVersionFromMobileId;
        }

        //电台相关操作的唯一方法
        public string RadioStationPlayFromMobile(string type,string url = "", string progress = "", string data = "")
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("RadioStationPlayFormAndroid", mUnityRecieverName, RadioStationPlayFromMobileFunctionName, RadioStationPlayFromMobileId, type,url,progress,data);
            }
#endif
            return RadioStationPlayFromMobileId;
        }

        //医生打开讨论组发消息界面
        public void GroupChatFromMobile(string uploadId = "", string uploadName = "", string msg = "")
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("GroupChatFormAndroid", mUnityRecieverName, QunFaMsgDoctorFromMobileFunctionName, mGroupChatId, uploadId,uploadName,msg);
            }
#endif
        }

        //发送文字大小给手机
        public void SendTextSizeTYpeToMobile(string type)
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("SendTextSizeTYpeToAndroid", mUnityRecieverName, mUnityRecieverFunctionName, "SendTextSizeTYpeToId", type);
            }
#endif
        }

        //发送消息给ios提示是否隐藏医生工作站
        public void SendiOSisHiden(string isHide)
        {
#if UNITY_IOS
			NativeCall.SendiOSisHiden(isHide);
#endif
        }

        //清除缓存
        public void ClearCacheFromMobile(string type)
        {
            mLoadOperationList.Add(mClearCacheId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ClearCacheFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mClearCacheId, type);
            }
#endif
        }

        //分享
        public void ShareFromMobile(string content)
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ShareToAndroid", mUnityRecieverName, mUnityRecieverFunctionName, "ShareFromMobileId", content);
            }
#endif
        }

        //通过手机游客去咨询
        public void TouristConsulation(string token)
        {
            mLoadOperationList.Add(mTouristConsulation);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("TouristConsulationFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mTouristConsulation, token);
            }
#endif
        }

        //打开网页
        public void StartWebViewFromMobile(string url = "", string title = "", string type = "0")
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("StartWebViewFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, "StartWebViewId", url, title, type);
            }
#endif
        }

        //打开图片并查看大图
        public void StartSelectBigImgFromMobile(string urlList, string position)
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("StartSelectBigImgAndroid", mUnityRecieverName, mUnityRecieverFunctionName, "StartSelectBigImgFromMobileId", urlList, position);
            }
#endif
        }

        //去详情页
        public void PushToExpertsAnswerContent(string questionId, string type)
        {
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("PushToExpertsAnswerContentToAndroid", mUnityRecieverName, mUnityRecieverFunctionName, "PushToExpertsAnswerContentId", questionId,type);
            }
#endif
        }

        //选择孕周和孕天
        public string SelectYunWeekAndYunDay()
        {
            mLoadOperationList.Add(mSelectYunWeekAndYunDayId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("SelectYunWeekAndYunDayFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mSelectYunWeekAndYunDayId);
            }
#endif
            return mSelectYunWeekAndYunDayId;
        }

        //节日明显
        public string ChooseNational()
        {
            mLoadOperationList.Add(mChooseNationalId);
#if UNITY_ANDROID
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ChooseNationalFromAndroid", mUnityRecieverName, mUnityRecieverFunctionName, mChooseNationalId);
            }
#endif
            return mChooseNationalId;
        }

        public void RecieveMessageFormMobile(string Data)
        {
            SelbenexUtil.Log("操作成功到了C# data = " + Data);
            JsonData mapData = JsonMapper.ToObject(Data);
            string OperationId = mapData["OperationId"].ToString();
            string Result = mapData["Result"].ToString();
            string msgData = mapData["Data"].ToJson();
            if (!mLoadOperationList.Contains(OperationId))
            {
                Debug.LogError("不可用的操作：" + OperationId);
                return;
            }

            if (mLoadOperationList.Remove(OperationId))
            {
                Messenger.Broadcast<string, string>(OperationId, Result, msgData);
            }
        }

        public void RecieveSendTokenDataFormMobile(string Data)
        {
            SelbenexUtil.Log("Token操作成功到了C# data = " + Data);
            JsonData mapData = JsonMapper.ToObject(Data);
            string OperationId = mapData["OperationId"].ToString();
            string Result = mapData["Result"].ToString();
            string msgData = mapData["Data"].ToJson();
            if (!mSendTokenOperationId.Equals(OperationId))
            {
                Debug.LogError("不可用的操作：" + OperationId);
                return;
            }
            Messenger.Broadcast<string, string>(OperationId, Result, msgData);
        }

        //接收message的回调方法
        public void RecieveRecieveMessageDataFormMobile(string Data)
        {
            SelbenexUtil.Log("接收消息成功到了C# data = " + Data);
            JsonData mapData = JsonMapper.ToObject(Data);
            string OperationId = mapData["OperationId"].ToString();
            string Result = mapData["Result"].ToString();
            string msgData = mapData["Data"].ToJson();
            if (!mReceiveMessageOperationId.Equals(OperationId))
            {
                Debug.LogError("不可用的操作：" + OperationId);
                return;
            }

            Messenger.Broadcast<string, string>(OperationId, Result, msgData);
        }

        public void RecieveConnecStatusChange(string Data)
        {
            SelbenexUtil.Log("用来接收融云连接状态变化的消息成功到了C# data = " + Data);
            JsonData mapData = JsonMapper.ToObject(Data);
            string OperationId = mapData["OperationId"].ToString();
            string Result = mapData["Result"].ToString();
            string msgData = mapData["Data"].ToJson();
            if (!"recieveConnecStatusChange".Equals(OperationId))
            {
                Debug.LogError("不可用的操作：" + OperationId);
                return;
            }

            Messenger.Broadcast<string, string>(OperationId, Result, msgData);
        }
        //接收融云登录成功的回调方法
        public void RecieveLogin(string Data)
        {
            SelbenexUtil.Log("RecieveLoginC# data = " + Data);
            JsonData mapData = JsonMapper.ToObject(Data);
            string OperationId = mapData["OperationId"].ToString();
            string Result = mapData["Result"].ToString();
            string msgData = mapData["Data"].ToJson();
            if (!mReceiveLoginId.Equals(OperationId))
            {
                Debug.LogError("不可用的操作：" + OperationId);
                return;
            }

            Messenger.Broadcast<string, string>(OperationId, Result, msgData);
        }
        //接收查看会员信息的回调
        public void RecieveLookUserInfo(string Data)
        {
            SelbenexUtil.Log("看会员信息C# data = " + Data);
            JsonData mapData = JsonMapper.ToObject(Data);
            string OperationId = mapData["OperationId"].ToString();
            string Result = mapData["Result"].ToString();
            string msgData = mapData["Data"].ToJson();
            if (!mReceiveLookUserInfoId.Equals(OperationId))
            {
                Debug.LogError("不可用的操作：" + OperationId);
                return;
            }

            Messenger.Broadcast<string, string>(OperationId, Result, msgData);
        }

        //接收未读数的回调
        public void RecieveUnReadeNumber(string Data)
        {
            SelbenexUtil.Log("RecieveUnReadeNumber# data = " + Data);
            JsonData mapData = JsonMapper.ToObject(Data);
            string OperationId = mapData["OperationId"].ToString();
            string Result = mapData["Result"].ToString();
            string msgData = mapData["Data"].ToJson();
            if (!GetTotleUnReadMsgNumberOperationId.Equals(OperationId))
            {
                Debug.LogError("不可用的操作：" + OperationId);
                return;
            }

            Messenger.Broadcast<string, string>(OperationId, Result, msgData);
        }

        //发送消息的回调接口
        public void RecieveSendMessageDataFormMobile(string Data)
        {
            SelbenexUtil.Log("发送Message操作成功到了C# data = " + Data);
            JsonData mapData = JsonMapper.ToObject(Data);
            string OperationId = mapData["OperationId"].ToString();
            string Result = mapData["Result"].ToString();
            string msgData = mapData["Data"].ToJson();
            if (!mLoadOperationList.Contains(OperationId))
            {
                Debug.LogError("不可用的操作：" + OperationId);
                return;
            }

            if (mLoadOperationList.Remove(OperationId))
            {
                Messenger.Broadcast<string, string>(OperationId, Result, msgData);
            }
        }

        //接收获取会话列表信息的回调接口
        public void ReceiveGetConversationListDataFromMobile(string Data)
        {
            SelbenexUtil.Log("ReceiveGetConversationList操作成功到了C# data = " + Data);
            JsonData mapData = JsonMapper.ToObject(Data);
            string OperationId = mapData["OperationId"].ToString();
            string Result = mapData["Result"].ToString();
            string msgData = mapData["Data"].ToJson();

            if (!mLoadOperationList.Contains(OperationId))
            {
                Debug.LogError("不可用的操作：" + OperationId);
                return;
            }

            if (mLoadOperationList.Remove(OperationId))
            {
                Messenger.Broadcast<string, string>(OperationId, Result, msgData);
            }
        }

        //接受当前聊天界面 发过来的消息
        public void ReceiveMemberMessageFromMobile(string Data)
        {
            SelbenexUtil.Log("接受到来自手机的家庭成员发送的消息：C# data = " + Data);
            JsonData mapData = JsonMapper.ToObject(Data);
            string OperationId = mapData["OperationId"].ToString();
            string Result = mapData["Result"].ToString();
            string msgData = mapData["Data"].ToJson();

            Messenger.Broadcast<string, string>(OperationId, Result, msgData);
        }

		//接受当前聊天界面 发过来的语音消息
		public void ReceiveMemberVoidFromMobile(string Data)
		{
			SelbenexUtil.Log("接受到来自手机的家庭成员发送的语音消息：C# data = " + Data);
			JsonData mapData = JsonMapper.ToObject(Data);
			string OperationId = mapData["OperationId"].ToString();
			string Result = mapData["Result"].ToString();
			string msgData = mapData["Data"].ToJson();

			Messenger.Broadcast<string, string>(OperationId, Result, msgData);
		}

        //接受当前换装所需要的参数
        public void ReceiveClothesIdFromMobile(string data)
        {
            SelbenexUtil.Log("接受到来自手机的换装衣服数据为：C# data = " + data);
            JsonData mapData = JsonMapper.ToObject(data);
            string OperationId = mapData["OperationId"].ToString();
            string Result = mapData["Result"].ToString();
            string msgData = mapData["Data"].ToJson();

            Messenger.Broadcast<string, string>(OperationId, Result, msgData);
        }

        //接收手机发送的数据、家庭未读数的数据
        public void ReceiveFamilyUnReadMsgFromMobile(string data)
        {
            SelbenexUtil.Log("接受到来自手机的家庭未读数数据为：C# data = " + data);
            JsonData mapData = JsonMapper.ToObject(data);
            string OperationId = mapData["OperationId"].ToString();
            string Result = mapData["Result"].ToString();
            string msgData = mapData["Data"].ToJson();

            Messenger.Broadcast<string, string>(OperationId, Result, msgData);
        }

        //接收手机发送的数据、医生工作站未读数的数据
        public void ReceiveDoctorUnReadMsgFromMobile(string data)
        {
            SelbenexUtil.Log("接受到来自手机的家庭未读数数据为：C# data = " + data);
            JsonData mapData = JsonMapper.ToObject(data);
            string OperationId = mapData["OperationId"].ToString();
            string Result = mapData["Result"].ToString();
            string msgData = mapData["Data"].ToJson();

            Messenger.Broadcast<string, string>(OperationId, Result, msgData);
        }

        //接收手机发送的数据、获取指定会话的未读数
        public void ReceiveUnReadMsgNumberByGroupFromMobile(string data)
        {
            SelbenexUtil.Log("接受到来自手机的医生工作站未读数据为：C# data = " + data);
            JsonData mapData = JsonMapper.ToObject(data);
            string OperationId = mapData["OperationId"].ToString();
            string Result = mapData["Result"].ToString();
            string msgData = mapData["Data"].ToJson();

            Messenger.Broadcast<string, string>(OperationId, Result, msgData);
        }

        //接收群发消息
        public void RecieveQunFaMsgDoctorFromMobile(string Data)
        {
            SelbenexUtil.Log("接收消息成功到了C# data = " + Data);
            JsonData mapData = JsonMapper.ToObject(Data);
            string OperationId = mapData["OperationId"].ToString();
            string Result = mapData["Result"].ToString();
            string msgData = mapData["Data"].ToJson();
            if (!mGroupChatId.Equals(OperationId))
            {
                Debug.LogError("不可用的操作：" + OperationId);
                return;
            }
            Messenger.Broadcast<string, string>(OperationId, Result, msgData);
        }

        //电台收到的方法
        public void RecieveRadioStationPlayFromMobileFormMobile(string Data)
        {
            SelbenexUtil.Log("接收消息成功到了C# data = " + Data);
            JsonData mapData = JsonMapper.ToObject(Data);
            string OperationId = mapData["OperationId"].ToString();
            string Result = mapData["Result"].ToString();
            string msgData = mapData["Data"].ToJson();
            if (!RadioStationPlayFromMobileId.Equals(OperationId))
            {
                Debug.LogError("不可用的操作：" + OperationId);
                return;
            }
            Messenger.Broadcast<string, string>(OperationId, Result, msgData);
        }

        public void RecieveBackHomeFromMobileFormMobile(string Data)
        {
            SelbenexUtil.Log("接收消息成功到了C# data = " + Data);
            JsonData mapData = JsonMapper.ToObject(Data);
            string OperationId = mapData["OperationId"].ToString();
            string Result = mapData["Result"].ToString();
            string msgData = mapData["Data"].ToJson();
            if (!"RecieveBackHomeFromMobileFormMobileID".Equals(OperationId))
            {
                Debug.LogError("不可用的操作：" + OperationId);
                return;
            }
            RalraRix.BackToMainUi();
        }
    }
}
