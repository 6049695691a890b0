using System;
using System.Collections.Generic;
using DG.Tweening;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class LDSystemSendMSgActivity : SelbenexView,ISelbenexHttpReciever
{
    private SelbenexHttpRequest request;

    public Button btn_back;
    public Button btn_type;
    public Text tv_title;
    public SelbenexLayoutGroup lg_msg;
    private List<JsonData>  msgList;
    //---------------headview-------------------------------
    private Text tv_load_more;
    private Image iv_load_more;
    private Button btn_load_more;
    private String type;
    private int page_num=1;
    //---------------headview-------------------------------
    public string SendTokenOperationId { get; private set; }
    private string mGetMessageRecordFromMobileOperationId;
    void Start ()
    {
         msgList=new List<JsonData>();   
         request = gameObject.AddComponent<SelbenexHttpRequest>();
         request.SetReciever(this);  
        btn_back.onClick.AddListener(mBackEvent);
        btn_type.onClick.AddListener(mCLickSelectTypeEvent);
    }

    public override void OnViewShown(System.Object data, System.Object result)
    {
        if (data != null){

            type = (String) data;
            ShowData();
            InitData();
        }
    }

    private void ShowData()
    {
        if ("1".Equals(type))
        {
            tv_title.text = "系统消息";
        }
        else if ("2".Equals(type))
        {
            tv_title.text = "产检通知";
        }
        else if ("4".Equals(type))
        {
            tv_title.text = "好友申请";
        }
    }

    private void mCLickSelectTypeEvent()
    {
        ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Messege/DialogSysMsgSelectType"));

    }

    private GameObject mHeader;
    private void InitHead() {

        mHeader = SelbenexUtil.Instantiate("UIPrefabs/Messege/SystemchatNullBg");
        tv_load_more = mHeader.GetComponentInChildren<Text>();
        iv_load_more =mHeader.GetComponentInChildren<Image>();
        iv_load_more.gameObject.SetActive(false);
        tv_load_more.gameObject.SetActive(true);
        btn_load_more = mHeader.GetComponentInChildren<Button>();
        btn_load_more.onClick.AddListener(mClickMoreEvent);
        lg_msg.AddHeader(mHeader);
    }

    private float heandUpdastaAleadyHeight;
    public void HeaderUpdate(int status)
    {
        heandUpdastaAleadyHeight = lg_msg.totalHeight;
        tv_load_more.gameObject.SetActive(false);
        iv_load_more.gameObject.SetActive(true);
        SelbenexTweener.BeginRotateTween(iv_load_more.gameObject, new Vector3(0, 360, 0 ), 0, 360, null, 1f, true);
        InitData(true);

    }

    private void mClickMoreEvent()
    {
        HeaderUpdate(0);
    }

    private void mBackEvent()
    {
        Messenger.Broadcast<string>("BC_UNREAD_NUMBER_ZERO_SYSTEM", type);
        ViewManager.inst.HideWindow(this.gameObject, 1);

    }

    private void OnReceiveToken(string result,string resultData)
    {


    }


    private void InitData(bool isLoadMore=false) {
        if (!isLoadMore)
        {
            msgList.Clear();
        }
        JsonData data = new JsonData();
        data["token"] = MireDex.userInfo.getToken();
        data["userid"] = MireDex.userInfo.getUid();
        data["msg_type"] = type;
        data["now_page"] = page_num;
        data["page_size"] = 15;
        request.RequestUrlByPost("/webservice/getMessageList", data, "1");



    }

    //获取消息成功
    private void mGetMessageRecordSuccess(string resultState, List<JsonData> data)
    {

        for (int i = data.Count - 1; i>=0; i--)
        {
            var message = data[i];
            JsonData msgData = message["Content"];

            GameObject mLine = SelbenexUtil.Instantiate("UIPrefabs/Messege/SYstemchatTime");
            mLine.GetComponentInChildren<Image>().GetComponentInChildren<Text>().text = msgData.optString("SendTime");
            lg_msg.AddView(mLine);

            mOtnerSendMsgEvent(msgData, "1");

        }


    }






    /// <summary>
    /// 收到别人发送的消息
    /// </summary>
    /// <param name="data"></param>
    private void mReceiveMessageSuccess(JsonData data)
    {
        JsonData msg = new JsonData();
        msg = JsonMapper.ToObject(data.optString("Content"));
        mOtnerSendMsgEvent(msg.optString("Content"), (long)data["SendTime"]);
    }

    /// <summary>
    /// 消息发送状态回调
    /// </summary>
    /// <param name="resultState"></param>
    /// <param name="resultData"></param>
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


    void mOtnerSendMsgEvent(JsonData data, String mark)
    {
        GameObject content = SelbenexUtil.Instantiate("UIPrefabs/Messege/SystemSendMsg");
        content.GetComponent<SystemSendMsg>().SetMsg(data);
        lg_msg.AddOne(content);

    }
    //其他人发送的消息
    void mOtnerSendMsgEvent(String msg,long sendtime)
    {
        JsonData data = new JsonData();
        data["msg"] = msg;
        data["TargetImg"] = String.Empty;
        GameObject content = SelbenexUtil.Instantiate("UIPrefabs/Messege/OtherSendMsg");
        content.GetComponent<OtnerSendMsg>().SetMsg(data);
        lg_msg.AddOne(content);

    }


    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        Debug.Log(data.ToJson());
        if ("/webservice/getMessageList".Equals(url)) {

            HandlerJSon1(data["list"]);

        }

    }

    public void OnRequestStart(string url)
    {
        
    }

    public void OnRequestEnd(string url)
    {
       
    }

    private void HandlerJSon1(JsonData data) {

        if (page_num > 1) {
            for (int i = 0; i < lg_msg.viewList.Count; i++)
            {

                Destroy(lg_msg.viewList[i]);
            }
            lg_msg.viewList.Clear();

            tv_load_more.gameObject.SetActive(true);
            iv_load_more.gameObject.SetActive(false);
            if (data.Count < 15) {
                btn_load_more.enabled =false;
                tv_load_more.text = "没有更多了";
            }
        }

        for (int i=0;i< data.Count;i++) {

            msgList.Add(data[i]);
        }
        mGetMessageRecordSuccess("0", msgList);
        if (page_num == 1)
        {
            InitHead();
        }
        else {

            lg_msg.SetheandUpdastePosition(lg_msg.totalHeight- heandUpdastaAleadyHeight);
        }

        page_num++;
    }

    public override void OnCoveredAnimation()
    {
        
    }

    public override void OnResumeAnimation()
    {
       
    }
}
