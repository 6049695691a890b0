/*
 * Renders one row of a group-chat consultation list. UpdateViewWithData stores the row's JsonData
 * and fills in the member name, problem text and submit time. The details button always opens the
 * content dialog. The reply button only logs for status "1"; for any other status it opens
 * MessageActivity built from the member and doctor fields. The request component added in Start
 * uses its start and end callbacks to show and hide the loading overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;
/// <summary>
/// 群聊中对应的Cell
/// </summary>
public class ConsulationVompleteOnGroupCell : SelbenexCachedListViewItem, ISelbenexHttpReciever
{
    SelbenexHttpRequest request;
    public Text tv_name;
    public Text tv_problem;
    public Text tv_time;
    public Text tv_reply;
    public Text tv_banding_doctor;
    public Text tv_Reply_doctor;
    public Button btn_details;//查看详情
    public Button btn_Reply;//回复
    public JsonData mData;

    void Start()
    {
        request = this.gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
        btn_details.onClick.AddListener(mClickDetailevent);
        btn_Reply.onClick.AddListener(mClickReplyEvent);
    }

    private void mClickReplyEvent()
    {
        string status = mData.optString("status");
        if ("1".Equals(status))
        {
            SelbenexUtil.Log("抢单回答= ====== ");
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
            // This message window slides in from the bottom, while ConsulationNoHandlCell opens
            // the same prefab from the right.
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Messege/MessageActivity"), logDat, Transition.PushInFromBottom);

        }
    }

    private void mClickDetailevent()
    {
        // The dialog receives only the "content" string, not the whole row.
        ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/Doctor/DialogConsulationDetail"), mData.optString("content"), Transition.PushInFromTop);
        SelbenexUtil.Log("查看详情1=====");
        SelbenexUtil.Log("查看详情2=====" + mData.ToJson());
    }

    public override void UpdateViewWithData(object data, int index)
    {
        // Null data keeps the previously stored row, and showData draws it again.
        if (data != null)
        {
            mData = (JsonData)data;
        }
        showData();
    }

    private void showData()
    {
        SelbenexUtil.Log("data === " + mData.ToJson());
        tv_name.text = mData.optString("member_name");
        RalraRix.ChangeTextContent(mData.optString("content"), tv_problem, 2);
        tv_time.text = mData.optString("submit_time");

    }

    public void OnRequestError(string url, string status, string msg)
    {
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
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
