/*
 * Runs one private chat screen, showing history and incoming messages as bubbles in a layout group
 * and sending typed text as the user's own bubble. OnViewShown reads TargetId from the
 * conversation JsonData, subscribes to the per-target "mReceiveMessageSuccess"+TargetId broadcast
 * and requests 30 stored messages from SelbenexNativeManager. The callback
 * mGetMessageRecordSuccess adds those messages to the layout. lastTime is shared by the history
 * loader, the sender and the receiver to decide when a time line goes in before a message.
 * OnDestroy removes the broadcast listener and the history callback.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class KJSendMessage : SelbenexView
{

    public Button btn_send, btn_more;
    public InputField et_msg;
    public Button btn_back;
    public Text tv_friend_name;

    public SelbenexLayoutGroup lg_msg;
    JsonData chatData;
    /// <summary>
    /// Compared by KJTimeManager.GetTimeInterval against each new message time. When the check
    /// passes, a time line is added and lastTime moves to that time; history loading sets it to the
    /// last record's SendTime.
    /// </summary>
    long lastTime;

    string TargetId;

    string mGetMessageRecordFromMobileOperationId;
    public string SendTokenOperationId
    {
        private set;
        get;
    }
    void Start()
    {
        //设置监听
        btn_send.onClick.AddListener(mMineSendMsgEvent);
        btn_back.onClick.AddListener(mBackEvent);
        et_msg.onValueChanged.AddListener(mEtChangeEvent);
        // The send button stays disabled until the input has text.
        btn_send.enabled = false;
    }
    void mEtChangeEvent(string str)
    {
        //输入框发生变化，设置背景色
        if (str.Length > 0)
        {
            // Enables and recolours the button only when it switches from disabled, so further
            // typing does not repeat the work. An empty field disables it again.
            if (!btn_send.enabled)
            {
                btn_send.enabled = true;
                btn_send.GetComponent<Image>().color = SelbenexConst.COLOR_AUDIT;
            }
        }
        else
        {
            btn_send.enabled = false;
            btn_send.GetComponent<Image>().color = MessegeConst.COLOR_CANNOT_SEND;
        }
    }
    void mBackEvent()
    {
        // The broadcast is sent before the window is hidden.
        Messenger.Broadcast("finishThisChat");
        ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<JsonData>("mReceiveMessageSuccess" + TargetId, mReceiveMessageSuccess);
        SelbenexNativeManager.inst.UnregisterOperationCallback(mGetMessageRecordFromMobileOperationId, mGetMessageRecordSuccess);
    }
    //连接后台测试token
    private void OnReceiveToken(string result, string resultData)
    {
        SelbenexUtil.Log("成功返回数据了result == " + result + "resultData ==" + resultData);
    }

    public override void OnViewShown(object data, object result)
    {
        lg_msg.ChildViewCount = 40;
        if (data != null)
        {
            chatData = (JsonData)data;
            TargetId = chatData.optString("TargetId");
            tv_friend_name.text = chatData.optString("friendName", "匿名");
            // The key includes TargetId, so each chat hears only its own partner. OnDestroy
            // removes the same key, which relies on TargetId not changing afterwards.
            Messenger.AddListener<JsonData>("mReceiveMessageSuccess" + TargetId, mReceiveMessageSuccess);

            // The returned operation id is what registers, and later unregisters, the history
            // callback.
            mGetMessageRecordFromMobileOperationId = SelbenexNativeManager.inst.GetMessageRecordFromMobile(LDChatStatus.KJ_Private, TargetId, 30);
            //添加接收情况监听
            SelbenexNativeManager.inst.RegisterOperationCallback(mGetMessageRecordFromMobileOperationId, mGetMessageRecordSuccess);
        }
    }
    #region Part1:白话翻译原生数据回调的各种方法
    void mGetMessageRecordSuccess(string resultState, string resultData)
    {
        // Kept separate from lastTime, so history time lines are spaced only against each other.
        long lastShowTime =0;
        SelbenexUtil.Log("获取历史消息成功，传到了发送消息界面 == " + resultData + " =================================TargetId==" + TargetId);
        JsonData jsonData = JsonMapper.ToObject(resultData);
        for (int i = 0; i < jsonData.Count; i++)
        {
            JsonData item = jsonData[i];
            // Each record's Content is a JSON string whose own Content field holds the text.
            JsonData msgData = JsonMapper.ToObject(item.optString("Content"));

            if (KJTimeManager.GetTimeInterval(lastShowTime, (long)item["SendTime"]))
            {
                GameObject timeLine = SelbenexUtil.Instantiate("UIPrefabs/Messege/chatTime");
                lastShowTime = (long)item["SendTime"];
                timeLine.GetComponent<Text>().text = KJTimeManager.mTimeToTadayAndOther((long)item["SendTime"]);
                lg_msg.AddView(timeLine);
            }
            // A record whose SenderUserId equals the logged-in uid becomes an own bubble carrying
            // its MessageSentStatus. Other records become partner bubbles through the overload
            // that adds no time line.
            string loginUserId = MireDex.userInfo.getUid().ToString();
            if ((loginUserId).Equals(item.optString("SenderUserId")))
            {
                SelbenexUtil.Log(item.ToJson() + "改历史消息是自己发送的 item.optString(LDChatStatus.KEY_MessageSentStatus)======= " + item.optString("MessageSentStatus"));
                //改历史消息是自己发送的
                mMineSendMsgEvent(msgData.optString("Content"), "1", item.optString("MessageSentStatus"));
            }
            else
            {
                //改历史消息是他人发送的
                SelbenexUtil.Log("改历史消息是他人发送的 ======= " + msgData.optString("Content"));
                mOtnerSendMsgEvent(msgData.optString("Content"), "1");
            }

            // After the last record, lastTime takes its SendTime, so the next live message is
            // compared against the newest history entry.
            if (i == jsonData.Count - 1)
            {
                lastTime = (long)item["SendTime"];
            }
        }
    }

    void mReceiveMessageSuccess(JsonData data)
    {
        SelbenexUtil.Log("消息到来了消息界面了 == " + data.ToJson());
        SelbenexUtil.Log("消息是11 == " + data.optString("Content"));
        JsonData msgData = new JsonData();
        msgData = JsonMapper.ToObject(data.optString("Content"));
        // Live messages use the overload that takes a time, so they can get a time line.
        mOtnerSendMsgEvent(msgData.optString("Content"), (long)data["SendTime"]);
    }
    #endregion

    /// <summary>
    /// Empty input is ignored. Otherwise the text is sent as a new message, with isHistory "0" and
    /// status "0".
    /// </summary>
    void mMineSendMsgEvent()
    {
        if (string.IsNullOrEmpty(et_msg.text))
        {
            return;
        }
        mMineSendMsgEvent(et_msg.text, "0","0");
    }

    /// <summary>
    /// Only new messages ("0") are checked against the current time. History ("1") skips the check
    /// because mGetMessageRecordSuccess already placed its time lines.
    /// </summary>
    void mMineSendMsgEvent(string msg, string isHistory, string status = "0")
    {

        //获取时间
        if ("0".Equals(isHistory))
        {
            long sendtime = KJTimeManager.GetTimeFromDataTime(System.DateTime.Now);

            if (KJTimeManager.GetTimeInterval(lastTime, sendtime))//如果这个时间间隔满足显示时间的条件1分钟，那么就添加一个显示时间
            {
                GameObject timeLine = SelbenexUtil.Instantiate("UIPrefabs/Messege/chatTime");
                timeLine.GetComponent<Text>().text = KJTimeManager.mTimeToTadayAndOther(sendtime);
                lastTime = sendtime;
                lg_msg.AddView(timeLine);
            }
        }

        JsonData json = new JsonData();
        json["Content"] = msg;
        json["TargetId"] = TargetId;
        json["isHistory"] = isHistory;
        json["ConversationType"] = LDChatStatus.KJ_Private;
        json["MessageSentStatus"] = status;
        GameObject imageObject = SelbenexUtil.Instantiate("UIPrefabs/Messege/MySendMsg");
        SelbenexUtil.Log(status + "====data消息界面去设置显示 == " + json.ToJson());
        imageObject.GetComponent<MineSendMsg>().SetMsg(json);
        // Clearing the input fires onValueChanged with an empty string, which disables the send
        // button again.
        et_msg.text = string.Empty;
        lg_msg.AddOne(imageObject);
    }

    void OnReceiveMessage(string resultState, string resultData)
    {
        // "0" shows a success toast and "1" a failure toast; any other state shows nothing.
        if ("0".Equals(resultState))
        {

            ViewManager.inst.ShowToast("消息发送成功");

        }
        else if ("1".Equals(resultState))
        {
            ViewManager.inst.ShowToast("消息发送失败");
        }
    }

    /// <summary>
    /// Partner bubble without a time check, used for history rows; mark is not read.
    /// </summary>
    void mOtnerSendMsgEvent(string msg, string mark)
    {
        SelbenexUtil.Log("消息是22 == " + msg);
        JsonData json = new JsonData();
        json["msg"] = msg;
        // The avatar URL comes from the cache key written by KJMessage.HandlerMessageJson.
        json["TargetImg"] = MessageUtil.GetCacheData("imageurl"+TargetId);

        GameObject imageObject = SelbenexUtil.Instantiate("UIPrefabs/Messege/OtherSendMsg");
        imageObject.GetComponent<OtnerSendMsg>().SetMsg(json);
        SelbenexUtil.Log("imageObject.preferredHeight == " + imageObject.GetComponent<RectTransform>().rect.height);
        lg_msg.AddOne(imageObject);
    }

    /// <summary>
    /// Live partner message: checks against lastTime for a time line, then builds the same bubble
    /// as the other overload.
    /// </summary>
    void mOtnerSendMsgEvent(string msg, long sendtime)
    {
        SelbenexUtil.Log("消息是22 == " + msg);
        SelbenexUtil.Log("lastTimelastTimelastTimelastTimelastTime  === " + KJTimeManager.mTimeToTadayAndOther(lastTime));
        SelbenexUtil.Log("发公时间sendtimesendtime是  === " + KJTimeManager.mTimeToTadayAndOther(sendtime));
        if (KJTimeManager.GetTimeInterval(lastTime, sendtime))
        {//如果这个时间间隔满足显示时间的条件1分钟，那么就添加一个显示时间
            GameObject timeLine = SelbenexUtil.Instantiate("UIPrefabs/Messege/chatTime");
            timeLine.GetComponent<Text>().text = KJTimeManager.mTimeToTadayAndOther(sendtime);
            lastTime = sendtime;
            lg_msg.AddView(timeLine);
        }

        JsonData json = new JsonData();
        json["msg"] = msg;
        json["TargetImg"] = MessageUtil.GetCacheData("imageurl" + TargetId);

        GameObject imageObject = SelbenexUtil.Instantiate("UIPrefabs/Messege/OtherSendMsg");
        imageObject.GetComponent<OtnerSendMsg>().SetMsg(json);
        SelbenexUtil.Log("imageObject.preferredHeight == " + imageObject.GetComponent<RectTransform>().rect.height);
        lg_msg.AddOne(imageObject);
    }
}
