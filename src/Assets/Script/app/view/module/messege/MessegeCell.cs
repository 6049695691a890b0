using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 消息列表会话Cell
/// </summary>
public class MessegeCell : SelbenexCachedListViewItem, IDragHandler, IPointerDownHandler, IPointerUpHandler
{

    public Text tv_msg_friend_name;       //对方昵称
    public Text tv_last_msg;        //上一条信息内容
    public Text tv_last_msg_time;   //上一条消息发送时间
    public Text tv_unread_msg_count;  //未读消息的数量
    public Image iv_unread_bg;   //未读消息的提示数量背景
    public RawImage iv_friend_img;  //会话对方头像（对方头像）
    public Button btn_bg;  //Cell点击事件
    public Button btn_delete;
    private JsonData mData;
    private JsonData msgData;
    private SelbenexHttpRequest mHttpRequest;
    private SelbenexImageDownloader mHeaderdownloader;
    private int status;

    private bool isOnClick = true;
    private string TargetId;
    Vector3 translateV3 = Vector3.zero;
    Vector3 StarttranslateV3 = Vector3.zero;
    private float lastIsDownTime;
    private int UnreadMessageCount = 0;
    bool isvertical = true;
    bool ishorizontal = true;
    private bool WhetherInchat = false;
    private Tweener mytween;

    private void Awake()
    {
        mHeaderdownloader = iv_friend_img.gameObject.AddComponent<SelbenexImageDownloader>();
        Messenger.AddListener<JsonData>("mReceiveMessageSuccess", mReceiveMessageSuccess);
        Messenger.AddListener<JsonData>("mDeleteConversationSuccess", mDeleteConversationSuccess);
    }

    private void mDeleteConversationSuccess(JsonData data)
    {
        string targetId = data.optString("TargetId");
        if (targetId.Equals(TargetId))
        {
            SetStartPosition(base.gameObject.GetComponent<RectTransform>());
        }
    }

    float startX;
    string remarks;
    string imageurl;
    string nickname;

    private void mReceiveMessageSuccess(JsonData data)
    {
        var sendTargetId = data.optString("SenderUserId");
        if (sendTargetId.Equals(TargetId))
        {

            SelbenexUtil.Log(UnreadMessageCount + " === UnreadMessageCount" + "在会话链表收到消息了，这条消息是" + tv_msg_friend_name.text + "的 --SenderUserId==" + TargetId
            + "----SenderUserId ==" + sendTargetId);
            var msgContent = data.optString("Content");
            msgData = JsonMapper.ToObject(msgContent);
            this.tv_last_msg.text = msgData.optString("Content");
            this.tv_last_msg_time.text = KJTimeManager.mTimeToTadayAndOther((long)data["SendTime"]);
            if (!WhetherInchat)
            {
                UnreadMessageCount = UnreadMessageCount + 1;
                ShowUnReadCount();
            }
        }
    }
    private void OnDestroy()
    {
        Messenger.RemoveListener<JsonData>("mReceiveMessageSuccess", mReceiveMessageSuccess);
        Messenger.RemoveListener<JsonData>("mDeleteConversationSuccess", mDeleteConversationSuccess);
    }

    void Start()
    {

        btn_bg.onClick.AddListener(mClickBgBtnEvent);
        btn_delete.onClick.AddListener(mDeleteConversationEvent);
        //侧滑菜单
        startX = base.transform.position.x;
        StarttranslateV3 = base.gameObject.GetComponent<RectTransform>().localPosition;

    }

    private void mDeleteConversationEvent()
    {
    }

    public override void UpdateViewWithData(System.Object data, int index)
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

    private void ShowData()
    {
        UnreadMessageCount = 0;
        TargetId = mData.optString("TargetId");
        msgData = JsonMapper.ToObject(mData.optString("LatestMessageContent"));
        tv_last_msg.text = msgData.optString("Content");
        UnreadMessageCount = mData.optInt("UnreadMessageCount");
        ShowUnReadCount();
        string LatestSentTime = mData.optString("LatestSentTime");
        var lastime = long.Parse(LatestSentTime);
        tv_last_msg_time.text = KJTimeManager.mTimeToTadayAndOther(lastime);





    }

    private void ShowUnReadCount()
    {
        SelbenexUtil.Log("未读数量是 == " + UnreadMessageCount);

        if (UnreadMessageCount < 1)
        {
            iv_unread_bg.gameObject.SetActive(false);
            SelbenexUtil.Log("===================UnreadMessageCount < 1===================== " + UnreadMessageCount);
        }
        else
        {
            iv_unread_bg.gameObject.SetActive(true);
            SelbenexUtil.Log("===================UnreadMessageCount> 1===================== " + UnreadMessageCount);
            if ((UnreadMessageCount > 9) && (UnreadMessageCount < 99))
            {
                iv_unread_bg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 70);
                tv_unread_msg_count.text = UnreadMessageCount.ToString();
                SelbenexUtil.Log("====================9----99==================== ");
            }
            else if ((UnreadMessageCount > 0) && (UnreadMessageCount <= 9))
            {
                iv_unread_bg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 38);
                tv_unread_msg_count.text = UnreadMessageCount.ToString();
                SelbenexUtil.Log("====================0----9==================== ");
            }
            else
            {
                tv_unread_msg_count.text = "99+";
                iv_unread_bg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 70);
                SelbenexUtil.Log("====================99+==================== ");
            }
        }
    }




    private void mClickBgBtnEvent()
    {
        if (!isOnClick)
        {
            return;
        }
        switch (status)
        {
            case 0:
                mClickMsgEvent();
                break;
            case 1:
                SetStartPosition(base.gameObject.GetComponent<RectTransform>());
                break;
            default:
                break;
        }
    }

    private void mClickMsgEvent()
    {
        JsonData data = new JsonData();
        data["friendName"] = tv_msg_friend_name.text;
        data["TargetId"] = mData.optString("TargetId");
        data["TargetImg"] = imageurl;
       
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
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Messege/MessageActivity"), data);
    }

    private void FinishThisChatCallBack()
    {
        WhetherInchat = false;
        Messenger.RemoveListener("finishThisChat", FinishThisChatCallBack);
    }

    private void RequestData()
    {
        remarks = MessageUtil.GetCacheData("reamrks" + mData.optString("TargetId"));  //聊天对方的备注
        imageurl = MessageUtil.GetCacheData("imageurl" + mData.optString("TargetId"));  //聊天对方的头像
        nickname = MessageUtil.GetCacheData("nickname" + mData.optString("TargetId"));  //聊天对方的昵称
        SelbenexUtil.Log(remarks + "===remarks=====" + imageurl + "=imageurl==========" + nickname + "===nickname" );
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
            mHeaderdownloader.Download(imageurl, 0);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {

    }

    public void OnPointerUp(PointerEventData eventData)
    {


    }

    private void SetStartPosition(RectTransform rectTransform)
    {
        StarttranslateV3.y = rectTransform.localPosition.y;
        rectTransform.localPosition = StarttranslateV3;
        rectTransform.localScale = new Vector3(1, 1, 1);
        status = 0;
    }

    private void SetDeletePosition(RectTransform rectTransform)
    {
        rectTransform.localPosition = new Vector3(StarttranslateV3.x - 180, rectTransform.localPosition.y, 0);
        rectTransform.localScale = new Vector3(1, 1, 1);
        status = 1;
    }
}
