/*
 * Renders one consultation row in a recycled list and routes its two buttons by the row's
 * "operation_type" ("group" or "private") and "status". UpdateViewWithData stores the row's
 * JsonData and redraws the labels. The reply and details buttons then read that stored row to post
 * addConsultationDoctor, open a native group chat, open a message window or show the content
 * dialog. A successful post leads to a delayed broadcast and the consultation list window. From
 * Start to OnDestroy each cell also listens for group unread-count broadcasts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class ConsulationNoHandlCell : SelbenexCachedListViewItem, ISelbenexHttpReciever
{

    SelbenexHttpRequest request;
    public Text tv_name;
    public Text tv_problem;
    public Text tv_time;
    public Text tv_reply;
    public Text tv_Exhibition;
    public Text mUnReadNumberText;//查看详情的未读消息数
    public Image mUnReadNumberImage;//查看详情的未读消息数  背景
    public Button btn_details;//查看详情
    public Button btn_Reply;//回复
    public JsonData mData;

    void Start()
    {
        // The listener is added in Start and removed in OnDestroy with the same delegate, so a
        // destroyed cell stops receiving the broadcast.
        Messenger.AddListener<JsonData>("BC_GET_UNREADNUMBER_BY_DOCTOR_GROUP_SUCCESS", GetUnreadNUmberByFoctorGroupSuccess);
        request = this.gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
        btn_details.onClick.AddListener(mClickDetailevent);
        btn_Reply.onClick.AddListener(mClickReplyEvent);
    }


    private void OnDestroy()
    {
        Messenger.RemoveListener<JsonData>("BC_GET_UNREADNUMBER_BY_DOCTOR_GROUP_SUCCESS", GetUnreadNUmberByFoctorGroupSuccess);
    }

    /// <summary>
    /// Routing depends on the row. Group rows with status "1" post addConsultationDoctor, and group
    /// status "2" does nothing. Private status "2" opens the native group chat, and any other
    /// private status opens MessageActivity. Other operation types do nothing.
    /// </summary>
    private void mClickReplyEvent()
    {
        string status = mData.optString("status");
        string operation_type = mData.optString("operation_type");
        if ("group".Equals(operation_type))
        {
            if ("1".Equals(status))
            {
                SelbenexUtil.Log("抢单回答= ====== ");
                requestReply();
            }
            else if ("2".Equals(status))
            {
            }
        }
        else if ("private".Equals(operation_type))
        {
            if ("2".Equals(status))
            {
                // Every argument comes from the row: group id, a fixed prefix joined to the member
                // name, row id, member name, member image URL and member id.
                SelbenexNativeManager.inst.startGroupChatFromMobile(mData.optString("rc_group_id"), "2qwertyuiopljkhgfdsazxc" + mData.optString("member_name"), mData.optString("id"), mData.optString("member_name"), mData.optString("member_imgurl"), mData.optString("member_id"));
            }
            else
            {
                SelbenexUtil.Log("asdfasdgasdf= ====== ");
                JsonData logDat = new JsonData();
                logDat["friendName"] = mData.optString("member_name");
                logDat["TargetId"] = mData.optString("id");
                logDat["TargetImg"] = mData.optString("member_imgurl");
                logDat["send_img"] = mData.optString("doctor_imgurl");
                logDat["send_userid"] = mData.optString("doctor_id");
                logDat["evaluate_score"] = "555";
                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Messege/MessageActivity"), logDat, Transition.PushInFromRight);
            }

        }
    }

    /// <summary>
    /// Group rows and private rows with status "2" get the content dialog. Other private rows open
    /// MessageActivity with the same fields as the reply path, plus "isDictor" set to "1".
    /// </summary>
    private void mClickDetailevent()
    {
        string status = mData.optString("status");
        SelbenexUtil.Log("查看详情1=====");
        SelbenexUtil.Log("查看详情2=====" + mData.ToJson());
        string operation_type = mData.optString("operation_type");
        if ("group".Equals(operation_type))
        {
            ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/Doctor/DialogConsulationDetail"), mData.optString("content"), Transition.PushInFromTop);
        }
        else if ("private".Equals(operation_type))
        {
            if ("2".Equals(status))
            {
                ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/Doctor/DialogConsulationDetail"), mData.optString("content"), Transition.PushInFromTop);
            }
            else
            {
                JsonData logDat = new JsonData();
                logDat["friendName"] = mData.optString("member_name");
                logDat["TargetId"] = mData.optString("id");
                logDat["TargetImg"] = mData.optString("member_imgurl");
                logDat["send_img"] = mData.optString("doctor_imgurl");
                logDat["send_userid"] = mData.optString("doctor_id");
                logDat["evaluate_score"] = "555";

                logDat["isDictor"] = "1";
                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Messege/MessageActivity"), logDat, Transition.PushInFromRight);
            }
        }
    }

    /// <summary>
    /// Sends the user's token and id, with the row's "id" as "con_id". The result comes back
    /// through OnRequestSuccess.
    /// </summary>
    private void requestReply()
    {
        JsonData logDat = new JsonData();
        logDat["token"] = MireDex.userInfo.getToken();
        logDat["userid"] = MireDex.userInfo.getUid();
        logDat["con_id"] = mData.optString("id");
        request.RequestUrlByPost("/webservice/addConsultationDoctor", logDat, "1");
    }

    /// <summary>
    /// If data is null, the previously stored row is kept and drawn again. showData therefore needs
    /// mData to have been set at least once.
    /// </summary>
    public override void UpdateViewWithData(object data, int index)
    {
        if (data != null)
        {
            mData = (JsonData)data;
        }
        showData();
    }

    /// <summary>
    /// 群组未读消息数
    /// </summary>
    private void GetUnreadNUmberByFoctorGroupSuccess(JsonData data)
    {
        SelbenexUtil.Log(mData.optString("member_name") + "==未读消息数量是====== " + data.ToJson());
        // Every cell receives every broadcast, so only the group id match ties a count to its row.
        // Only rows in status "2" react. A broadcast with an empty "rc_group_id" is ignored, and
        // one for another group leaves the badge untouched.
        if ("2".Equals(mData.optString("status")))
        {
            string targetId = data.optString("rc_group_id");
            SelbenexUtil.Log("==未读消息数量是====== 11");
            if (string.IsNullOrEmpty(targetId))
            {
                return;
            }
            SelbenexUtil.Log("==未读消息数量是====== 22");
            if (targetId.Equals(mData.optString("rc_group_id")))
            {
                SelbenexUtil.Log("==是自己的消息未读数====== 33");
                // For example, a broadcast carrying this row's group id and "unreadCount" 3 passes
                // 3 to RalraRix.ShowUnReadCount, along with this cell's badge text and background.
                int unReadNumber = data.optInt("unreadCount");
                SelbenexUtil.Log("==是自己的消息未读数====== 44" + unReadNumber);
                RalraRix.ShowUnReadCount(mUnReadNumberText, mUnReadNumberImage, unReadNumber);
            }
        }
    }

    private void showData()
    {
        SelbenexUtil.Log("data === " + mData.ToJson());
        tv_name.text = mData.optString("member_name");
        RalraRix.ChangeTextContent(mData.optString("content"), tv_problem, 2);
        tv_time.text = mData.optString("submit_time");

        string status = mData.optString("status");
        // A newline follows each character so the label reads vertically. A status other than "1",
        // "2" or "3" leaves the label's text unchanged from its previous binding.
        if ("1".Equals(status))
        {
            tv_reply.text = "回\n复";
        }
        else if ("2".Equals(status))
        {
            tv_reply.text = "回\n复\n中";
        }
        else if ("3".Equals(status))
        {
            tv_reply.text = "查\n看";
        }

        // The exhibition label appears only for private rows with status "3" and an "is_show" of
        // "0", "1" or "2". Every other path hides it, so a reused cell never keeps an earlier
        // row's label.
        if ("private".Equals(mData.optString("operation_type")) && "3".Equals(status))
        {
            tv_Exhibition.gameObject.SetActive(true);
            string IsShow = mData.optString("is_show");
            if ("0".Equals(IsShow))
            {
                tv_Exhibition.text = "未展示";
            }
            else if ("1".Equals(IsShow))
            {
                tv_Exhibition.text = "展示中";
            }
            else if ("2".Equals(IsShow))
            {
                tv_Exhibition.text = "审核中";
            }
            else
            {
                tv_Exhibition.gameObject.SetActive(false);
            }
        }
        else
        {
            tv_Exhibition.gameObject.SetActive(false);
        }
    }

    IEnumerator ShowA()
    {
        // ShowB runs 0.1 seconds after the successful response rather than inside the request
        // callback.
        yield return new WaitForSeconds(0.1f);
        ShowB();
    }

    private void ShowB()
    {
        // The broadcast goes out before MyConsulationActivity opens, and that window receives no
        // data.
        Messenger.Broadcast("BC_REPLY_DOCTOR_BY_GROUP_SUCCESS");
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/Doctor/MyConsulationActivity"), null, Transition.PushInFromRight);
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        // Only addConsultationDoctor responses are acted on; the response body is logged and not
        // otherwise read.
        if ("/webservice/addConsultationDoctor".Equals(url))
        {
            SelbenexUtil.Log("医生抢单成功" + data.ToJson());
            StartCoroutine(ShowA());
        }
    }
    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }
}
