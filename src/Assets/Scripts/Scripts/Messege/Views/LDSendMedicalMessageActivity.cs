/*
 * Runs a chat screen for consulting a doctor. On start it requests the doctor list and animates a
 * loading label until the request ends. When the list arrives it takes the first doctor as the
 * chat target and shows a greeting from that doctor. Incoming messages arrive through a global
 * messenger event and are parsed from a nested JSON string; each becomes either a knowledge card
 * or a text bubble with the doctor's avatar. A shared lastTime decides when a time divider is
 * inserted before a message, and every incoming bubble reads doctor_data, which the doctor-list
 * response sets.
 */
using Selbenex;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LDMedicalSendMsgActivity : SelbenexView, ISelbenexHttpReciever
{
    public string SendTokenOperationId { get; private set; }
    public Button btn_send;
    public Button btn_more;
    public InputField et_msg;
    public Button btn_back;
    public Text tv_friend_name;
    public Text tv_loading;
    public SelbenexLayoutGroup lg_msg;
    private SelbenexHttpRequest request;
    private JsonData chatData;
    /// <summary>
    /// Send time of the message that last received a time divider; it starts at 0, so the first
    /// message is compared against 0.
    /// </summary>
    private long lastTime = 0;
    /// <summary>
    /// Doctor id taken from the doctor-list response; while it is null or empty, the send button
    /// does nothing.
    /// </summary>
    private string TargetId;
    private bool isHaveDoctor = false;
    /// <summary>
    /// First entry of the doctor list; its imgurl is the avatar for every incoming bubble, so
    /// incoming messages need it set first.
    /// </summary>
    private JsonData doctor_data;
    private string mGetMessageRecordFromMobileOperationId;
    /// <summary>
    /// Handle of the dot animation, stored so OnRequestEnd can stop it.
    /// </summary>
    private Coroutine mRequestDoctorCoroutine;
 


    // Use this for initialization
    void Start()
    {
        btn_send.onClick.AddListener(mMineSendMsgEvent);
        btn_back.onClick.AddListener(mBackEvent);
        et_msg.onValueChanged.AddListener(mEtChangeEvent);
        // Send starts disabled until mEtChangeEvent sees text in the input box.
        btn_send.enabled = false;
        // The request component must exist before InitData posts through it; its callbacks return
        // to this view's ISelbenexHttpReciever methods.
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
        lg_msg.ChildViewCount = 40;
        Messenger.AddListener<JsonData>("mReceiveMedicalMessageSuccess", mReceiveMessageSuccess);
        InitHead();
        // Started before InitData so the loading label animates while the doctor-list request is
        // in flight.
        mRequestDoctorCoroutine = StartCoroutine(StartFindMEdicalDoctor());
        InitData();
    }

    void InitData()
    {
        // Posts the user's token and id to fetch the doctor list; the reply goes to
        // OnRequestSuccess and then HandlerJson.
        JsonData jsonData = new JsonData();
        jsonData["token"] = MireDex.userInfo.getToken();
        jsonData["userid"] = MireDex.userInfo.getUid();
        request.RequestUrlByPost("/webservice/getDoctorList", jsonData, "1");
    }

  

    void InitHead()
    {
        // Placeholder background, added as the first child of the message list before any bubble.
        GameObject obj = SelbenexUtil.Instantiate("UIPrefabs/Messege/chatNullBg");
        lg_msg.AddView(obj);

    }

    /// <summary>
    /// 输入框改变
    /// </summary>
    /// <param name="str"></param>
    void mEtChangeEvent(string str)
    {
        // Enables and whitens the send button only on the first non-empty text, so later
        // keystrokes skip the GetComponent lookup; an empty box disables the button and applies
        // the cannot-send color.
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
    /// 返回按钮事件
    /// </summary>
    void mBackEvent()
    {
        ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom, null, true, true);
    }

    void OnDestroy()
    {
        // Pairs with the AddListener in Start, so the global messenger stops calling into this
        // destroyed view.
        Messenger.RemoveListener<JsonData>("mReceiveMedicalMessageSuccess", mReceiveMessageSuccess);
    }

    void OnReceiveToken(string result, string resultData)
    {
        SelbenexUtil.Log("成功返回数据了result == " + result + "resultData ==" + resultData);



    }

    public override void OnViewShown(object data, object result)
    {
    }

    void mReceiveMessageSuccess(JsonData data)
    {
        SelbenexUtil.Log("消息到来了消息界面了 == " + data.ToJson());
        SelbenexUtil.Log("消息是11 == " + data.optString("Content"));
        // The payload's Content is itself a JSON string. If it has a knowledge key, it becomes a
        // knowledge card; otherwise its inner Content text becomes a text bubble. SendTime is cast
        // straight to long, so it must hold one.
        JsonData temp_data = new JsonData();
        temp_data = JsonMapper.ToObject(data.optString("Content"));

        if (temp_data.Keys.Contains("knowledge"))
        {
            mShowKnowLedgeMsgEvent(temp_data["knowledge"], (long)data["SendTime"]);
        }
        else
        {
            mOtnerSendMsgEvent(temp_data.optString("Content"), (long)data["SendTime"]);
        }


    }

    void mShowKnowLedgeMsgEvent(JsonData jsonData, long sendtime)
    {
        string temp_data = jsonData.ToJson();


        SelbenexUtil.Log("消息是22 == " + temp_data);
        SelbenexUtil.Log("lastTimelastTimelastTimelastTimelastTime  === " + KJTimeManager.mTimeToTadayAndOther(lastTime));
        SelbenexUtil.Log("发公时间sendtimesendtime是  === " + KJTimeManager.mTimeToTadayAndOther(sendtime));


        // When GetTimeInterval returns true, a divider showing sendtime is added and lastTime
        // moves forward, so the next message is measured from this one.
        if (KJTimeManager.GetTimeInterval(lastTime, sendtime))
        {
            GameObject time_object = SelbenexUtil.Instantiate("UIPrefabs/Messege/chatTime");
            time_object.GetComponentInChildren<Image>().GetComponentInChildren<Text>().text = KJTimeManager.mTimeToTadayAndOther(sendtime);
            lastTime = sendtime;
            lg_msg.AddView(time_object);
        }


        // Changes the passed knowledge object in place: title is copied to SubTitle and the
        // doctor's avatar is added before the card reads it.
        jsonData["SubTitle"] = jsonData.optString("title");
        jsonData["TargetImg"] = doctor_data.optString("imgurl");
        GameObject other_msg_object = SelbenexUtil.Instantiate("UIPrefabs/Messege/OtherKnowLedgeMsg");
        other_msg_object.GetComponent<OtnerKnawledgeMsg>().SetMsg(jsonData);
        SelbenexUtil.Log("imageObject.preferredHeight == " + other_msg_object.GetComponent<RectTransform>().rect.height);
        lg_msg.AddOne(other_msg_object);

    }

    /// <summary>
    /// 发送消息
    /// </summary>
    void mMineSendMsgEvent()
    {
        // Both text and a doctor id are required, so nothing is shown before HandlerJson has
        // picked a doctor.
        if (!string.IsNullOrEmpty(et_msg.text)&& !string.IsNullOrEmpty(TargetId))
            mMineSendMsgEvent(et_msg.text, "0");
    }

 

    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="isHistory">0表示是新来的消息，1 表示历史消息</param>
    void mMineSendMsgEvent(string msg, string isHistory, string status = "0")
    {
        // Only new messages ("0") check the current clock for a divider; history messages skip
        // this check.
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
        // Display record for the user's own bubble; status defaults to "0".
        JsonData mData = new JsonData();
        mData["Content"] = msg;
        mData["TargetId"] = TargetId;
        mData["isHistory"] = isHistory;
        mData["ConversationType"] = "KJ_Private";
        mData["MessageSentStatus"] = status;

        GameObject mine_msg_object = SelbenexUtil.Instantiate("UIPrefabs/Messege/MySendMsg");
        SelbenexUtil.Log("====data消息界面去设置显示 == " + mData.ToJson());
        mine_msg_object.GetComponent<MineSendMsg>().SetMsg(mData);
        // Setting the text also raises onValueChanged, which disables the send button again.
        et_msg.text = string.Empty;
        lg_msg.AddOne(mine_msg_object);
    }

    void OnReceiveMessage(string resultState, string resultData)
    {
        // Shows a toast for result state "0" or "1"; any other state is ignored.
        if (resultState.Equals("0"))
        {
            ViewManager.inst.ShowToast("消息发送成功");
        }
        else if (resultState.Equals("1"))
        {
            ViewManager.inst.ShowToast("消息发送失败");
        }
    }

    /// <summary>
    /// Greeting path: adds the bubble without a time divider and leaves lastTime unchanged.
    /// </summary>
    void mOtnerSendMsgEvent(string msg, string mark)
    {
        SelbenexUtil.Log("消息是22 == " + msg);
        JsonData mData = new JsonData();
        mData["msg"] = msg;
        mData["TargetImg"] = doctor_data.optString("imgurl");
        GameObject other_msg_object = SelbenexUtil.Instantiate("UIPrefabs/Messege/OtherSendMsg");
        other_msg_object.GetComponent<OtnerSendMsg>().SetMsg(mData);
        SelbenexUtil.Log("imageObject.preferredHeight == " + other_msg_object.GetComponent<RectTransform>().rect.height);


        lg_msg.AddOne(other_msg_object);
    }

    void mOtnerSendMsgEvent(string msg, long sendtime)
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

        JsonData mData = new JsonData();
        mData["msg"] = msg;
        mData["TargetImg"] = doctor_data.optString("imgurl");
        GameObject other_msg_object = SelbenexUtil.Instantiate("UIPrefabs/Messege/OtherSendMsg");
        other_msg_object.GetComponent<OtnerSendMsg>().SetMsg(mData);
        SelbenexUtil.Log("imageObject.preferredHeight == " + other_msg_object.GetComponent<RectTransform>().rect.height);


        lg_msg.AddOne(other_msg_object);
    }

  

   

    #region 网络请求

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        // Only the doctor-list response is handled; its list array goes to HandlerJson.
        if ("/webservice/getDoctorList".Equals(url))
        {
            HandlerJson(data["list"]);
        }
    }

    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
        // Runs after any request ends, whether it succeeded or failed, stopping the dot animation
        // and hiding the loading label.
        StopCoroutine(mRequestDoctorCoroutine);
        tv_loading.gameObject.SetActive(false);
    }

    void HandlerJson(JsonData jsonData)
    {
        // An empty list shows a busy toast and leaves TargetId and doctor_data unset, so sending
        // stays blocked.
        if (jsonData.Count < 1)
        {
            ViewManager.inst.ShowToast("现在咨询用户较多，请稍候重试！");
            return;
        }
        // Only the first doctor in the list is used.
        doctor_data = jsonData[0];
        TargetId = doctor_data.optString("doctor_id");

        // Greeting built from the doctor's name and shown as an incoming message.
        string about_me = "您好，我是" + doctor_data.optString("doctor_name") + ",有什么可以帮您的吗？";
        mOtnerSendMsgEvent(about_me, "1");
    }

    #endregion

    #region 协程方法

    IEnumerator StartFindMEdicalDoctor()
    {
        // number cycles 0→1→2→0, showing one, two, then three dots for 0.3 s each, so a full cycle
        // takes 0.9 s. The loop ends only when the coroutine is stopped.
        int number = 0;
        while (true)
        {
            switch (number)
            {
                case 0:
                    tv_loading.text = "正在为你分配专家.";
                    number++;
                    break;
                case 1:
                    tv_loading.text = "正在为你分配专家..";
                    number++;
                    break;
                case 2:
                    tv_loading.text = "正在为你分配专家...";
                    number = 0;
                    break;
            }
            yield return new WaitForSeconds(0.3f);
        }
    }
    #endregion


}
