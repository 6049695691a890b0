/*
 * Shows the existing claim for one policy, or lets the user start a new one. OnViewShown posts the
 * policy number to getMemberClaim. OnRequestSuccess keeps the reply's claim object in mData and
 * either fills the detail texts or shows the empty image. ApplyBtn then opens the progress view
 * with mData when a claim exists, or the claim chooser with the policy record when none does.
 */
using Selbenex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ClaimView : SelbenexView, ISelbenexHttpReciever
{
    public Button CloseBtn;
    SelbenexHttpRequest _request;
    public Button ApplyBtn;
    public Button ProgressBtn;
    public GameObject NoneImage;
    public GameObject ScrollView;
    LitJson.JsonData MemberData;
    /// <summary>
    /// Null until getMemberClaim returns a claim; mCLickApplyEvent branches on it, so a tap before
    /// the reply arrives takes the apply path.
    /// </summary>
    LitJson.JsonData mData;

    public Text MemberName;
    public Text PhoneNum;
    public Text IDNum;
    public Text PolicyNum;
    public Text Reason;
    public Text Casualty;
    public Text DamageAddr;
    public Text DamageDate;
    public Text Context;

    void Start()
    {
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
        Init();
    }

    //点击View时调用的方法
    public override void OnViewShown(System.Object data, System.Object result)
    {
        if (data != null)
        {
            MemberData = (LitJson.JsonData)data;
            Debug.LogWarning("个人保险信息数据为~~~~" + MemberData.ToJson());
        }
        //发送获取个人理赔信息请求
        RequestMemberClaim(MemberData.optString("c_ply_no"));
    }

    void Init()
    {
        ApplyBtn.onClick.AddListener(mCLickApplyEvent);
        CloseBtn.onClick.AddListener(CloseMe);
    }

    void mCLickApplyEvent()
    {
        if (mData != null)  //查看理赔
        {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Insurance/ClaimProgressView"), mData);
        }
        else
        {   //跳转到申请理赔
            // Adds type_code "1" to the policy record itself before passing it to the chooser, so
            // the record changes in place.
            MemberData["type_code"] = (LitJson.JsonData)"1";
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Insurance/ClaimChoose"), MemberData);
        }
    }
    void CloseMe()
    {
        ViewManager.inst.HideWindow(gameObject);
    }


    void RequestMemberClaim(string policy)
    {
        LitJson.JsonData data = new LitJson.JsonData();
        data["userid"] = (LitJson.JsonData)MireDex.userInfo.getUid();
        data["token"] = (LitJson.JsonData)MireDex.userInfo.getToken();
        data["policy_no"] = (LitJson.JsonData)policy;
        _request.RequestUrlByPost("/webservice/getMemberClaim", data, "1");
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, LitJson.JsonData data)
    {
        if (url.Equals("/webservice/getMemberClaim"))
        {
            // The claim may be null when the member has none. Both branches re-enable ApplyBtn,
            // and only the filled branch relabels it to view claim progress.
            mData = data["claim"];
            if (mData != null)  //说明存在数据显示理赔
            {
                ApplyBtn.interactable = true;
                ApplyBtn.GetComponentInChildren<Text>().text = "查看理赔进度";
                ShowData(mData);
            }
            else
            {
                NoneImage.SetActive(true);
                ScrollView.SetActive(false);
                ApplyBtn.interactable = true;
            }

        }
    }

    /// <summary>
    /// Empty, so this view shows no loading indicator.
    /// </summary>
    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }

    void ShowData(LitJson.JsonData data)
    {
        Debug.Log("得到的个人理赔数据为~~~~~" + data.ToJson());
        ScrollView.SetActive(true);
        NoneImage.SetActive(false);
        MemberName.text = "被保人：" + data.optString("name");
        PhoneNum.text = "被保人电话号码：" + data.optString("phone_number");
        IDNum.text = "被保人身份证号：" + data.optString("identify_number");
        PolicyNum.text = "保单号：" + data.optString("policy_no");

        // Codes 414, 415 and 416 become labels in the same order as the ClaimApply reason
        // dropdown; any unknown code is shown as the raw string.
        string str = data.optString("damage_code");
        //出险原因转为中文显示
        if (str == "414")
        {
            str = "普通疾病";
        }
        else if (str == "415")
        {
            str = "重大疾病";
        }
        else if (str == "416")
        {
            str = "其他";
        }
        Reason.text = "出险原因：" + str;

        // Casualty codes 1 to 4 and 6 get labels; for example, "6" shows the label for other, and
        // any other value is shown raw.
        string data2 = data.optString("extent_casualtiess");
        //伤亡关系转为中文显示
        if (data2 == "1")
        {
            data2 = "身故";
        }
        else if (data2 == "2")
        {
            data2 = "医疗";
        }
        else if (data2 == "3")
        {
            data2 = "住院津贴";
        }
        else if (data2 == "4")
        {
            data2 = "重大疾病";
        }
        else if (data2 == "6")
        {
            data2 = "其他";
        }

        Casualty.text = "伤亡程度：" + data2;

        // The address is the four parts joined with no separator, in province, city, district and
        // detail order.
        DamageAddr.text = "出险地点：" + data.optString("damage_province") + data.optString("damage_city") + data.optString("damage_district") + data.optString("damage_address");
        DamageDate.text = "出险日期：" + data.optString("damage_date");
        Context.text = "出险摘要：" + data.optString("context");

        // Grows the scroll content and the summary's parent by the summary's preferred height
        // minus 33; for example, a preferred height of 80 adds 47 to each. Each call adds to the
        // current height.
        RectTransform rectTrans = ScrollView.transform.GetChild(0).GetChild(0) as RectTransform;
        rectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rectTrans.rect.height + Context.preferredHeight - 33);

        RectTransform transfrom2 = Context.rectTransform.parent as RectTransform;
        transfrom2.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, transfrom2.rect.height + Context.preferredHeight - 33);


    }
}
