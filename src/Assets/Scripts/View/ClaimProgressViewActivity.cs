/*
 * Fetches the member's claim status and paints a step-by-step progress bar. Start hides Next,
 * wires the buttons and posts to checkMemberClaimStatus; the response marks the first status steps
 * as completed. OnViewShown fills in the policy number and name from the passed record. Next sets
 * type_code to "2" and opens the type-choice screen, which then goes straight to the upload
 * screen.
 */
using Selbenex;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;


public class ClaimProgressViewActivity : SelbenexView, ISelbenexHttpReciever {

    public Image[] progressImg;
    public Image[] lingImg;
    public Sprite already_complete_circular;

    Color color;

    public Button btn_next;

    public Button btn_back;
    public Button btn_home;
    public Text tv_insurance_order, tv_insurance_name;
    private SelbenexHttpRequest request;
    private JsonData mData;
    private SelbenexImageDownloader mDownloader;
    void Start() {
        // Tint for the connector lines of completed steps.
        color = new Color32(126,89,192,255);

        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);


        btn_next.onClick.AddListener(mClickNextEvent);
        btn_next.gameObject.SetActive(false);
        btn_back.onClick.AddListener(mClickBackEvent);
        btn_home.onClick.AddListener(mClickHomeEvent);
        RequestData();
    }

    private void mClickHomeEvent() {
        RalraRix.BackToMainUi();
    }

    private void mClickBackEvent() {
        ViewManager.inst.HideWindow(gameObject);
    }

    private void mClickNextEvent() {
        // Forces the choice screen into its upload branch instead of its claim-form branch.
        mData["type_code"] = "2";
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Insurance/ClaimChoose"), mData, Transition.PushInFromBottom);
    }

    public override void OnViewShown(object data, object result) {
        if(data != null) {
            mData = (JsonData)data;
            // GetComponentInChildren also checks the object itself, so this finds the first Text
            // on the object or its children.
            tv_insurance_order.GetComponentInChildren<Text>().text = mData.optString("policy_no");
            tv_insurance_name.GetComponentInChildren<Text>().text = mData.optString("name");
        }
    }

    void RequestData() {
        JsonData json = new JsonData();
        json["userid"] = MireDex.userInfo.getUid();
        json["token"] = MireDex.userInfo.getToken();

        request.RequestUrlByPost("/webservice/checkMemberClaimStatus", json, "1");
    }

    void HandJSon(JsonData data) {
        // A missing status defaults to 1, so at least the first step is shown as completed.
        int status = data.optInt("status" , 1);
        // Next appears only while the status is below 7.
        if(status < 7) {
            btn_next.gameObject.SetActive(true);
        }
        // For example, status 3 marks progressImg 0–2 and tints lingImg 0–2 when they exist.
        // lingImg may be shorter and is bounds-checked, but progressImg is not, so status must not
        // exceed progressImg.Length.
        for(int i = 0;i < status;i++) {
            progressImg[i].sprite = already_complete_circular;
            if(i < lingImg.Length) {
                lingImg[i].color = color;
            }
        }
    }

    public void OnRequestError(string url, string status, string msg) {
        SelbenexUtil.Log(status+ "=========statusmsg === "+msg);
        RalraRix.HandleError(status, msg);
    }

    /// <summary>
    /// There is only one request, so every success is treated as the status response.
    /// </summary>
    public void OnRequestSuccess(string url, JsonData data) {
        SelbenexUtil.Log("asdfasdfasdf======"+data.ToJson());
        HandJSon(data);
    }

    public void OnRequestStart(string url) {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url) {
        ViewManager.inst.HideLoading();
    }
}
