/*
 * Shows the chat record of one consultation. OnViewShown takes the chat entry, posts its TargetId
 * as con_id to load the record, and may open a rating dialog. The response is kept in mData; its
 * chat_record JSON string is replayed as bubbles with time dividers, and its is_show state drives
 * an exhibition button that only the record's doctor sees. Clicking that button opens a confirm
 * dialog, whose confirmation returns through the global BC_DIALOG_CONFIG_OK message and posts an
 * apply or cancel request. Successful replies update the button text and mData's is_show locally,
 * then broadcast fileForExhibition.
 */
using Selbenex;
using LitJson;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class LDSendMessage : SelbenexView, ISelbenexHttpReciever
{

    public Button btn_send;
    public Button btn_more;
    public Button btn_Exhibition;
    public InputField et_msg;
    public Button btn_back;
    public Text tv_friend_name;

    public SelbenexLayoutGroup lg_msg;
    /// <summary>
    /// Entry passed to OnViewShown; it supplies TargetId, names, avatars and the user's own sender
    /// id, and must be set before the record is replayed.
    /// </summary>
    private JsonData chatData;

    /// <summary>
    /// Send time that last received a time divider for new messages; it starts at 0.
    /// </summary>
    private long lastTime = 0;

    private string TargetId;

    /// <summary>
    /// 请求服务器相关操作
    /// </summary>
    private SelbenexHttpRequest request;

    public string SendTokenOperationId
    {
        get; private set;
    }

    /// <summary>
    /// Full getConsultationChatRecord response; its id and is_show drive the exhibition actions,
    /// and it stays null until that response arrives.
    /// </summary>
    private JsonData mData;

    // Use this for initialization
    private void Start()
    {
        // Subscribed for the view's lifetime and removed in OnDestroy; any confirm dialog that
        // broadcasts this message reaches configOkCallBack.
        Messenger.AddListener<JsonData>("BC_DIALOG_CONFIG_OK", configOkCallBack);
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
        btn_send.onClick.AddListener(mMineSendMsgEvent);
        btn_back.onClick.AddListener(mBackEvent);
        btn_Exhibition.onClick.AddListener(mClickExhibitionEvent);
        // Hidden until the record response shows that the current user is the doctor.
        btn_Exhibition.gameObject.SetActive(false);
        et_msg.onValueChanged.AddListener(mEtChangeEvent);
        btn_send.enabled = false;

        GameObject obj = SelbenexUtil.Instantiate("UIPrefabs/Messege/chatNullBg");
        lg_msg.AddView(obj);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener<JsonData>("BC_DIALOG_CONFIG_OK", configOkCallBack);
    }

    private void configOkCallBack(JsonData data)
    {
        // Type "1" confirms applying for exhibition and posts the record id as object_id with
        // audit_type "2". Type "2" confirms cancelling and posts the same id as con_id. Both read
        // mData, so they assume the record response has arrived.
        if ("1".Equals(data.optString("type")))
        {
            //弹出的咨询记录展示的弹框，点击确定

            JsonData param_mData = new JsonData();
            param_mData["userid"] = MireDex.userInfo.getUid();
            param_mData["token"] = MireDex.userInfo.getToken();
            param_mData["object_id"] = mData.optString("id");
            param_mData["audit_type"] = "2";
            request.RequestUrlByPost("/webservice/addAuditObject", param_mData, "1");
        }
        else if ("2".Equals(data.optString("type")))
        {//取消展示
            JsonData param_mData = new JsonData();
            param_mData["userid"] = MireDex.userInfo.getUid();
            param_mData["token"] = MireDex.userInfo.getToken();
            param_mData["con_id"] = mData.optString("id");
            request.RequestUrlByPost("/webservice/cancelShowConsultation", param_mData, "1");
        }
    }

    public override void OnViewShown(object data, object result)
    {
        lg_msg.ChildViewCount = 40;
        // A null data leaves the view empty and sends no request.
        if (data != null)
        {
            chatData = (JsonData)data;

            TargetId = chatData.optString("TargetId");

            tv_friend_name.text = chatData.optString("friendName", "匿名");
            requestData(TargetId);

            // The rating dialog opens only when the user's reg type is neither "2" nor "8" and the
            // entry has no evaluate_score yet; for example, reg type "1" with an empty score opens
            // it.
            if (MireDex.userInfo.getReg_type() != "2" && MireDex.userInfo.getReg_type() != "8" &&
                string.IsNullOrEmpty(chatData.optString("evaluate_score")))
            {
                Debug.LogError("显示评分页面");
                ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/MedicalThrough/DialogStarRate"), chatData, Transition.PushInFromTop, null, false);
            }
        }
    }

    private void requestData(string con_id)
    {


        // Posts the user's id and token with the consultation id; the reply is handled in
        // OnRequestSuccess.
        JsonData param = new JsonData();
        param["userid"] = MireDex.userInfo.getUid();
        param["token"] = MireDex.userInfo.getToken();
        param["con_id"] = con_id;


        SelbenexUtil.Log("请求参数===" + param.ToJson());

        request.RequestUrlByPost("/webservice/getConsultationChatRecord", param, "1");
    }


    /// <summary>
    /// 输入框改变
    /// </summary>
    /// <param name="str"></param>
    private void mEtChangeEvent(string str)
    {
        // Enables the send button on the first non-empty text; an empty box disables it and
        // applies the cannot-send color.
        if (str.Length > 0)
        {
            if (btn_send.enabled == false)
            {
                btn_send.enabled = true;
                btn_send.GetComponent<Image>().color = Color.white;
            }
        }
        else
        {
            btn_send.enabled = false;
            btn_send.GetComponent<Image>().color = MessegeConst.COLOR_CANNOT_SEND;
        }
    }

    /// <summary>
    /// 展示事件
    /// </summary>
    private void mClickExhibitionEvent()
    {
        // Does nothing before the record response has set mData.
        if (mData == null)
        {
            return;
        }

        // is_show "0" opens an apply dialog and "1" opens a cancel dialog; the dialog's type comes
        // back in BC_DIALOG_CONFIG_OK. State "2" or any other value opens nothing.
        string show_temp = mData.optString("is_show");
        if ("0".Equals(show_temp))
        {
            JsonData dialogData = new JsonData();
            dialogData["content"] = "你确定要展示该条咨询记录吗？";
            dialogData["type"] = "1";
            ViewManager.inst.ShowMaskWindow((GameObject)SelbenexUtil.Instantiate("UIPrefabs/Main/Doctor/DialogFileForExhibitionConfig"), dialogData, Transition.PushInFromTop, null, false);
        }
        else if ("1".Equals(show_temp))
        {
            JsonData dialogData = new JsonData();
            dialogData["content"] = "你确定要取消展示吗？";
            dialogData["type"] = "2";
            ViewManager.inst.ShowMaskWindow((GameObject)SelbenexUtil.Instantiate("UIPrefabs/Main/Doctor/DialogFileForExhibitionConfig"), dialogData, Transition.PushInFromTop, null, false);
        }
    }


    /// <summary>
    /// 返回按钮事件
    /// </summary>
    private void mBackEvent()
    {
        // Broadcast before hiding, so listeners learn this chat is closed.
        Messenger.Broadcast("finishThisChat");
        ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom, null, true, true);
    }


    private void OnReceiveToken(string result, string resultData)
    {
        SelbenexUtil.Log("成功返回数据了result == " + result + "resultData ==" + resultData);
    }

    private void mReceiveMessageSuccess(JsonData data)
    {
        SelbenexUtil.Log("消息到来了消息界面了 == " + data.ToJson());
        SelbenexUtil.Log("消息是11 == " + data.optString("Content"));
        JsonData temp_data = new JsonData();
        // Content is a nested JSON string whose own Content is the text; SendTime is cast to long,
        // so it must hold one.
        temp_data = JsonMapper.ToObject(data.optString("Content"));
        mOtnerSendMsgEvent(temp_data.optString("Content"), (long)data["SendTime"]);
    }

    /// <summary>
    /// 发送消息
    /// </summary>
    private void mMineSendMsgEvent()
    {
        // Empty text does nothing; otherwise the text is shown as a new message from the user.
        if (string.IsNullOrEmpty(et_msg.text))
        {
            return;
        }
        mMineSendMsgEvent(et_msg.text, "0");
    }

    private void OnReceiveMessage(string resultState, string resultData)
    {
        if ("0".Equals(resultState))
        {
            ViewManager.inst.ShowToast("消息发送成功");
        }
        else if ("1".Equals(resultState))
        {
            ViewManager.inst.ShowToast("消息发送失败");
        }
    }


    private void mOtnerSendMsgEvent(string msg, long sendtime)
    {
        SelbenexUtil.Log("消息是22 == " + msg);

        SelbenexUtil.Log("lastTimelastTimelastTimelastTimelastTime  === " + KJTimeManager.mTimeToTadayAndOther(lastTime));
        SelbenexUtil.Log("发公时间sendtimesendtime是  === " + KJTimeManager.mTimeToTadayAndOther(sendtime));


        if (KJTimeManager.GetTimeInterval(lastTime, sendtime) == true)
        {
            GameObject time_object = SelbenexUtil.Instantiate("UIPrefabs/Messege/chatTime");
            time_object.GetComponentInChildren<Image>().GetComponentInChildren<Text>().text = KJTimeManager.mTimeToTadayAndOther(sendtime);
            lastTime = sendtime;
            lg_msg.AddView(time_object);
        }

        // This local mData shadows the field, so the stored record response stays unchanged.
        JsonData mData = new JsonData();
        mData["msg"] = msg;
        // Live incoming bubbles use the avatar cached under imageurl plus TargetId, while history
        // bubbles use chatData's TargetImg.
        mData["TargetImg"] = MessageUtil.GetCacheData("imageurl" + TargetId);
        GameObject other_msg_object = SelbenexUtil.Instantiate("UIPrefabs/Messege/OtherSendMsg");
        other_msg_object.GetComponent<OtnerSendMsg>().SetMsg(mData);
        SelbenexUtil.Log("imageObject.preferredHeight == " + other_msg_object.GetComponent<RectTransform>().rect.height);


        lg_msg.AddOne(other_msg_object);
    }

    #region 网络请求

    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/getConsultationChatRecord".Equals(url))
        {
            SelbenexUtil.Log("请求数据成功==== " + data.ToJson());
            // Kept for the exhibition click and confirm handlers.
            mData = data;
            // chat_record holds a JSON array as a string; an empty value means there is no history
            // to replay.
            if (!String.IsNullOrEmpty(data.optString("chat_record")))
            {
                JsonData months_data = JsonMapper.ToObject(data.optString("chat_record"));
                mGetMessageRecordSuccess(months_data);
            }

            // The button shows only when the logged-in user id matches the record's doctor_id and
            // is_show is present: "0" offers applying, "1" offers cancelling, "2" means under
            // review, and any other value hides it.
            if (MireDex.userInfo.getUid().Equals(data.optString("doctor_id"))
                && !string.IsNullOrEmpty(data.optString("is_show")))
            {

                btn_Exhibition.gameObject.SetActive(true);
                string show_str = data.optString("is_show");

                if ("0".Equals(show_str))
                {
                    btn_Exhibition.GetComponent<Text>().text = "申请展示";
                }
                else if ("1".Equals(show_str))
                {
                    btn_Exhibition.GetComponent<Text>().text = "取消展示";

                }
                else if ("2".Equals(show_str))
                {
                    btn_Exhibition.GetComponent<Text>().text = "审核中";
                }
                else
                {
                    btn_Exhibition.gameObject.SetActive(false);
                }
            }
            else
            {
                btn_Exhibition.gameObject.SetActive(false);
            }
        }
        else if ("/webservice/addAuditObject".Equals(url))
        {
            //申请成功
            ViewManager.inst.ShowDialog("申请成功，请等待管理人员审核");
            btn_Exhibition.GetComponent<Text>().text = "审核中";
            // Updated locally, so the next click finds state "2" and opens no dialog.
            mData["is_show"] = "2";
            //申请成功后，发送广播，目的是重新刷新咨询记录的咨询数据
            Messenger.Broadcast("fileForExhibition");
        }
        else if ("/webservice/cancelShowConsultation".Equals(url))
        {
            //取消成功
            btn_Exhibition.GetComponent<Text>().text = "申请展示";
            // Reset to "0", so the next click offers applying again.
            mData["is_show"] = "0";
            Messenger.Broadcast("fileForExhibition");

        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url)
    {
        // Every request, including the exhibition ones, shows the loading overlay until
        // OnRequestEnd hides it.
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }

    private void mGetMessageRecordSuccess(JsonData data)
    {
        // Records whose SenderUserId equals chatData's send_userid are drawn as the user's own
        // bubbles; all others are drawn as incoming.
        string mineId = chatData.optString("send_userid");
        var tempTime = 0L;
        SelbenexUtil.Log("获取历史消息成功，传到了发送消息界面 == " + data.ToJson());
        // Iterates from the last array element to the first, so the record is shown in reverse
        // array order.
        for (int i = data.Count - 1; i >= 0; i--)
        {
            JsonData temp_data = data[i];

            // tempTime is local and starts at 0, so history dividers are spaced only among
            // themselves and leave lastTime unchanged.
            if (KJTimeManager.GetTimeInterval(tempTime, (long)temp_data["SendTime"]) == true)
            {
                GameObject time_object = SelbenexUtil.Instantiate("UIPrefabs/Messege/chatTime");
                tempTime = (long)temp_data["SendTime"];
                time_object.GetComponentInChildren<Image>().GetComponentInChildren<Text>().text = KJTimeManager.mTimeToTadayAndOther((long)temp_data["SendTime"]);
                lg_msg.AddView(time_object);
            }

            if (mineId.Equals(temp_data.optString("SenderUserId")))
            {
                // History flag "1" skips the live divider check in mMineSendMsgEvent; the status
                // "textx" is passed through to the bubble.
                mMineSendMsgEvent(temp_data.optString("Content"), "1", "textx");
            }
            else
            {
                mOtnerSendMsgEvent(temp_data.optString("Content"), "1");
            }

            if (i == data.Count)
            {
                lastTime = (long)temp_data["SendTime"];
            }


        }
    }

    public string UTF8String(string input)
    {
        // Encodes the string to UTF-8 bytes and decodes them back, returning the round-tripped
        // string.
        var utf8 = new UTF8Encoding();
        var bytes = utf8.GetBytes(input);
        var stringTemp = utf8.GetString(bytes);
        return stringTemp;
    }

    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="isHistory">0表示是新来的消息，1 表示历史消息</param>
    private void mMineSendMsgEvent(string msg, string isHistory, string status = "0")
    {
        // Only new messages ("0") check the current clock for a divider and advance lastTime;
        // history replay adds its own dividers.
        if ("0".Equals(isHistory))
        {
            long temp_lastTime = KJTimeManager.GetTimeFromDataTime(System.DateTime.Now);
            SelbenexUtil.Log("mine---lastTimelastTimelastTimelastTimelastTime  === " + KJTimeManager.mTimeToTadayAndOther(lastTime));
            SelbenexUtil.Log("mine ---- 发公时间sendtimesendtime是  === " + KJTimeManager.mTimeToTadayAndOther(temp_lastTime));

            if (KJTimeManager.GetTimeInterval(lastTime, temp_lastTime))
            {
                GameObject time_object = SelbenexUtil.Instantiate("UIPrefabs/Messege/chatTime");
                time_object.GetComponentInChildren<Image>().GetComponentInChildren<Text>().text = KJTimeManager.mTimeToTadayAndOther(temp_lastTime);
                lastTime = temp_lastTime;
                lg_msg.AddView(time_object);
            }
        }
        JsonData mData = new JsonData();
        mData["Content"] = msg;
        mData["TargetId"] = TargetId;
        mData["isHistory"] = isHistory;
        mData["ConversationType"] = "KJ_Private";
        mData["MessageSentStatus"] = status;
        // The user's own avatar comes from chatData's send_img.
        mData["ming_img_url"] = chatData.optString("send_img");

        GameObject mine_msg_object = SelbenexUtil.Instantiate("UIPrefabs/Messege/MySendMsg");
        SelbenexUtil.Log("====data消息界面去设置显示 == " + mData.ToJson());
        mine_msg_object.GetComponent<MineSendMsg>().SetMsg(mData);
        // This also runs during history replay, so each replayed message of the user's clears the
        // input box and, through onValueChanged, disables send.
        et_msg.text = string.Empty;
        lg_msg.AddOne(mine_msg_object);

    }

    private void mOtnerSendMsgEvent(string msg, string mark)
    {
        SelbenexUtil.Log("消息是22 == " + msg);
        JsonData mData = new JsonData();
        mData["msg"] = msg;
        // Incoming history bubble with no divider of its own, because mGetMessageRecordSuccess
        // adds dividers before calling it.
        mData["TargetImg"] = chatData.optString("TargetImg");
        GameObject other_msg_object = SelbenexUtil.Instantiate("UIPrefabs/Messege/OtherSendMsg");
        other_msg_object.GetComponent<OtnerSendMsg>().SetMsg(mData);
        SelbenexUtil.Log("imageObject.preferredHeight == " + other_msg_object.GetComponent<RectTransform>().rect.height);


        lg_msg.AddOne(other_msg_object);
    }
    #endregion


}
