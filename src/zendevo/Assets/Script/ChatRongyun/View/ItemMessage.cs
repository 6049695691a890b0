using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemMessage : SelbenexCachedListViewItem
    , IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public Image iv_msg_friend_image;
    public Text tv_msg_friend_name;
    public Text tv_last_msg;
    public Text tv_last_msg_time;
    public Text tv_unread_msg_count;
    public Image iv_unread_bg;

    public Button btn_bg;

    JsonData mData;
    /// <summary>
    /// 消息
    /// </summary>
    JsonData msgData;

    SelbenexHttpRequest mHttpRequest;
    SelbenexImageDownloader mHeaderdownloader;
    /// <summary>
    /// 消息对方id
    /// </summary>
    string TargetId;
    /// <summary>
    /// 长按的方式进行操作
    /// </summary>
    bool isDown = false;
    float lastIsDownTime = 0;
    float delay = 0.5f;
    int UnreadMessageCount;
    bool WhetherInchat;
    /// <summary>
    /// 备注
    /// </summary>
    private string remarks;
    /// <summary>
    /// 头像
    /// </summary>
    private string imageurl;
    /// <summary>
    /// 昵称
    /// </summary>
    private string nickname;
    void Awake()
    {
        mHeaderdownloader = iv_msg_friend_image.gameObject.AddComponent<SelbenexImageDownloader>();
        Messenger.AddListener<JsonData>("mReceiveMessageSuccess", mReceiveMessageSuccess);
        iv_unread_bg.gameObject.SetActive(false);
    }

    void mReceiveMessageSuccess(JsonData data)
    {
        string sendUserId = data.optString("SenderUserId");
        if (sendUserId.Equals(TargetId))
        {
            SelbenexUtil.Log("在会话链表收到消息了，这条消息是" + tv_msg_friend_name.text + "的 --SenderUserId==" + TargetId + "----SenderUserId ==" + sendUserId);
            msgData = JsonMapper.ToObject(data.optString("Content"));
            tv_last_msg.text = msgData.optString("Content");
            tv_last_msg_time.text = KJTimeManager.mTimeToTadayAndOther((long)data["SendTime"]);
            if (!WhetherInchat)
            {
                UnreadMessageCount++;
                ShowUnReadCount();
            }
        }
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<JsonData>("mReceiveMessageSuccess", mReceiveMessageSuccess);
    }

    void Start()
    {
        
    }

    public override void UpdateViewWithData(object data, int index)
    {
        mData = null;
        nickname = string.Empty;
        imageurl = string.Empty;
        remarks = string.Empty;
        mData = (JsonData)data;
        SelbenexUtil.Log("与我聊天的会话信息是 == " + mData.ToJson());
        ShowData();
        RequestData();
    }
    //获取数据展示
    void ShowData()
    {
        UnreadMessageCount = 0;
        TargetId = mData.optString("TargetId");
        msgData = JsonMapper.ToObject(mData.optString("LatestMessageContent"));
         tv_last_msg.text = msgData.optString("Content");//消息内容
        UnreadMessageCount = mData.optInt("UnreadMessageCount");//未读条数
        ShowUnReadCount();
        //最后时间
        string longstr = mData.optString("LatestSentTime");
        long time = long.Parse(longstr);
        tv_last_msg_time.text = KJTimeManager.mTimeToTadayAndOther(time);

    }

    void ShowUnReadCount()
    {
        SelbenexUtil.Log("未读数量是 == " + UnreadMessageCount);
        if (UnreadMessageCount > 0 && UnreadMessageCount <= 99)
        {
            iv_unread_bg.gameObject.SetActive(true);
            tv_unread_msg_count.text = UnreadMessageCount.ToString();
        }
        else if (UnreadMessageCount > 99)
        {
            iv_unread_bg.gameObject.SetActive(true);
            tv_unread_msg_count.text = "...";
        }
    }
    //条转聊天界面
    void mClickMsgEvent()
    {
        JsonData msgData = new JsonData();
        msgData["friendName"] = tv_msg_friend_name.text;
        msgData["TargetId"] = mData.optString("TargetId");
        msgData["TargetImg"] = imageurl;

        //点击的时候将未读数量至0
        if (UnreadMessageCount > 0)
        {
            SelbenexNativeManager.inst.ClearAllMessagesUnreadStatusFromMobile(mData.optString("ConversationType"), mData.optString("TargetId"));
            UnreadMessageCount = 0;
            mData["UnreadMessageCount"] = 0;
            tv_unread_msg_count.text = string.Empty;
            iv_unread_bg.gameObject.SetActive(false);
        }

        Messenger.AddListener("finishThisChat", FinishThisChatCallBack);
        WhetherInchat = true;
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Message/MessageActivity"), msgData, Transition.PushInFromBottom);
    }

    void FinishThisChatCallBack()
    {
        WhetherInchat = false;
        Messenger.RemoveListener("finishThisChat", FinishThisChatCallBack);
    }
    //请求数据，主要是头像和昵称
    void RequestData()
    {
        remarks = MessageUtil.GetCacheData("reamrks" + mData.optString("TargetId"));
        imageurl = MessageUtil.GetCacheData("imageurl" + mData.optString("TargetId"));
        nickname = MessageUtil.GetCacheData("nickname" + mData.optString("TargetId"));

        if (string.IsNullOrEmpty(remarks))
        {
            tv_msg_friend_name.text = nickname;
        }
        else
        {
            tv_msg_friend_name.text = remarks;
        }


        if (!string.IsNullOrEmpty(imageurl))
        {
            mHeaderdownloader.Download(imageurl);
        }

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
        lastIsDownTime = Time.time;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
        if (Time.time - lastIsDownTime < delay)
        {
            mClickMsgEvent();

        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isDown = false;
    }

    void Update()
    {
        if (isDown && Time.time - lastIsDownTime > delay)
        {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Message/DeleteConversationDialog"), mData, Transition.PushInFromBottom);
            isDown = false;
        }
    }
}
