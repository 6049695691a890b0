using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class NewConsultingRecordsCell : SelbenexCachedListViewItem
{
    public Image mImage;
    public Text mUnReadNumber;
    public Button mBackBut;
    public Text mQuestionText;
    public Text mStatusText;
    private JsonData mData;
    private readonly Color completeColor = new Color32(126, 92, 189, 255);
    private readonly Color processColor = new Color32(251, 171, 228, 255);

    private void Awake()
    {
        mBackBut.onClick.AddListener(mClickToDetailInfoEvent);
    }
    private void Start()
    {
        if (!string.IsNullOrEmpty(mData.optString("rc_group_id")) &&
            !Messenger.eventTable.ContainsKey(mData.optString("rc_group_id")))
        {
            Messenger.AddListener<JsonData>(mData.optString("rc_group_id"), HandleTheUnReaderNumber);
        }
    }
    private void OnDestroy()
    {
        if (!string.IsNullOrEmpty(mData.optString("rc_group_id")) &&
            Messenger.eventTable.ContainsKey(mData.optString("rc_group_id")))
        {
            Messenger.RemoveListener<JsonData>(mData.optString("rc_group_id"), HandleTheUnReaderNumber);
        }
    }

    /// <summary>
    ///     处理对应群的未读消息数
    /// </summary>
    /// <param name="UnReadeNumber"></param>
    private void HandleTheUnReaderNumber(JsonData UnReadeNumber)
    {
        Debug.LogError("ConsultingCell  " + UnReadeNumber.ToJson() + mData.optString("rc_group_id"));
        var unReadJsondata = UnReadeNumber["memberUnread"];
        var status = mData.optString("status");
        if ("2".Equals(status))
        {
            mImage.gameObject.SetActive(true);
            RalraRix.ShowUnReadCount(mUnReadNumber, mImage,
                unReadJsondata.optInt(mData.optString("rc_group_id")));
        }
        else if ("3".Equals(status))
        {
            if (string.IsNullOrEmpty(mData.optString("evaluate_score")))
            {
                mImage.gameObject.SetActive(true);
                RalraRix.ShowUnReadCount(mUnReadNumber, mImage,
                    unReadJsondata.optInt(mData.optString("rc_group_id")));
            }
            else
            {
                mImage.gameObject.SetActive(false);
            }
        }
    }

    public override void UpdateViewWithData(object data, int index)
    {
        mData = (JsonData) data;
        var status = mData.optString("status");
        if (status == "0")
        {
            mStatusText.text = "未提问";
            mStatusText.color = processColor;
        }
        else if (status == "1")
        {
            mStatusText.text = "等待中";
            mStatusText.color = processColor;
        }
        else if (status == "2")
        {
            mStatusText.text = "咨询中";
            mStatusText.color = processColor;
        }
        else if (status == "3")
        {
            if (string.IsNullOrEmpty(mData.optString("evaluate_score")))
            {
                mStatusText.text = "待评价";
                mStatusText.color = processColor;
            }
            else
            {
                mStatusText.text = "已完成";
                mStatusText.color = completeColor;
            }
        }
        mImage.gameObject.SetActive(false); 
        mQuestionText.text = mData.optString("content");
    }

    private void mClickToDetailInfoEvent()
    {
        var status = mData.optString("status");
        if (status == "0")
        {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/MedicalThrough/AskQuestions"), mData,
                Transition.PushInFromBottom);
        }
        else if (status == "1")
        {
            var go = SelbenexUtil.Instantiate("UIPrefabs/MedicalThrough/SubmitQuestion");
            go.GetComponent<SubmitQuestion>().type = 1;
            ViewManager.inst.ShowMaskWindow(go, null, Transition.FadeIn);
        }
        else if (status == "2")
        {
            SelbenexNativeManager.inst.startGroupChatFromMobile(mData.optString("rc_group_id"),
                "3qwertyuiopljkhgfdsazxc" + mData.optString("doctor_name"),
                mData.optString("id"), mData.optString("doctor_name"), mData.optString("doctor_imgurl"),
                mData.optString("doctor_id"));
        }
        else if (status == "3")
        {
            var jsonData = new JsonData();
            jsonData["TargetId"] = mData.optString("id");
            jsonData["friendName"] = mData.optString("doctor_name");
            jsonData["TargetImg"] = mData.optString("doctor_imgurl");
            jsonData["send_img"] = mData.optString("member_imgurl");
            jsonData["send_userid"] = mData.optString("member_id");
            jsonData["evaluate_score"] = mData.optString("evaluate_score");
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Messege/MessageActivity"), jsonData,
                Transition.PushInFromBottom);
            SelbenexNativeManager.inst.ClearAllMessagesUnreadStatusFromMobile("KJ_Group",mData.optString("group_id"));
        }
    }
}
