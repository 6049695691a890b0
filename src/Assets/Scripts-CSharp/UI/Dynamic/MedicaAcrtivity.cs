/*
 * Shows a medical services menu whose visible sections and content height depend on the user's
 * status, and routes each button to a sub-window, a native call or a dialog. Awake creates the
 * HTTP request component and registers this view as its receiver, so every request sent from here
 * reports back through the four callback methods below. The medical-through buttons do not open a
 * window directly. They post a one-record list query, and OnRequestSuccess picks one of three
 * windows from the reply. Hiding the view resets the title bar and broadcasts a message for the
 * main UI.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class MedicaAcrtivity : SelbenexView, ISelbenexHttpReciever
{
    public Button btn_close;
    public Button btn_hereditaty_disease;
    public Button btn_hereditaty_disease1;
    public Button btn_heart_disease;
    public Button btn_heart_disease1;
    public Button btn_medical_through;
    public Button btn_medical_through1;
    public Button btn_archives;
    public Button btn_ill_tracking;
    public GameObject go_hereditaty_disease;
    public GameObject go_heart_disease;
    public GameObject go_medical_through;
    public GameObject go_archives;
    public GameObject go_ill_tracking;
    public RectTransform rt_content;

    /// <summary>
    /// Owned by this GameObject and created in Awake, which runs before Start wires the buttons, so
    /// it exists before any click can send a request.
    /// </summary>
    private SelbenexHttpRequest _request;

    private void Awake()
    {
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
    }

    // Use this for initialization
    private void Start()
    {
        btn_close.onClick.AddListener(mClickCloseEvent);
        // Each of the disease and medical-through sections has two buttons bound to the same
        // handler, so either button opens the same flow.
        btn_hereditaty_disease.onClick.AddListener(mClickHereditatyDiseaseEvent);
        btn_heart_disease.onClick.AddListener(mClickHeartDiseaseEvent);
        btn_medical_through.onClick.AddListener(mClickMedicalThroughEvent);

        btn_hereditaty_disease1.onClick.AddListener(mClickHereditatyDiseaseEvent);
        btn_heart_disease1.onClick.AddListener(mClickHeartDiseaseEvent);
        btn_medical_through1.onClick.AddListener(mClickMedicalThroughEvent);
        btn_archives.onClick.AddListener(mClickArchivesEvent);
        btn_ill_tracking.onClick.AddListener(mClickIllTractingEvent);

        // Called only from Start, after the listeners are attached, so the layout is not
        // re-evaluated if the user status changes while this view stays open.
        ShowView();
    }

    /// <summary>
    ///     判断用户状态选择页面的内容
    /// </summary>
    private void ShowView()
    {
        // A null or empty status leaves every section visible at the prefab's default content
        // height.
        if (!string.IsNullOrEmpty(RalraRix.GetUserStatus()))
        {
            var status = RalraRix.GetUserStatus();
            // Status "2" hides three sections and sets the content height to 1322. Status "3"
            // hides two sections and uses 1918. Status "4" or any other value changes nothing.
            if ("2".Equals(status))
            {
                go_archives.SetActive(false);
                go_ill_tracking.SetActive(false);
                go_medical_through.SetActive(false);
                rt_content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 1322);
            }
            else if ("3".Equals(status))
            {
                go_ill_tracking.SetActive(false);
                go_medical_through.SetActive(false);
                rt_content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 1918);
            }
            else if ("4".Equals(status))
            {
            }
        }
    }

    public override void OnViewHidden()
    {
        RalraRix.ChangeTitle(BackButStatus.ShowIsDot);
        Messenger.Broadcast("BC_CLOSE_MAINUI_OPEN_UI");
    }

    private void mClickHeartDiseaseEvent()
    {
        // JudgeLogin(false) gates the window; when it returns false, nothing opens from here.
        if (RalraRix.JudgeLogin(false))
        {
            var life_tool = SelbenexUtil.Instantiate("UIPrefabs/New/Medical/HeartDiseaseActivity");
            ViewManager.inst.ShowWindow(life_tool, null, Transition.PushInFromBottom);
        }
    }

    private void mClickHereditatyDiseaseEvent()
    {
        if (RalraRix.JudgeLogin(false))
        {
            var life_tool = SelbenexUtil.Instantiate("UIPrefabs/New/Medical/HereditaryMetabolicDiseaseActivity");
            ViewManager.inst.ShowWindow(life_tool, null, Transition.PushInFromBottom);
        }
    }

    private void mClickMedicalThroughEvent()
    {
        // There is no login check here; the next window is chosen only after the server replies in
        // OnRequestSuccess.
        RequstAddInsurance();
    }

    private void mClickArchivesEvent()
    {
        if (RalraRix.JudgeLogin(false))
        {
            SelbenexNativeManager.inst.UploadMedicalRecord(1, string.Empty);
        }
    }

    private void mClickIllTractingEvent()
    {
        // Only shows a fixed message; this button never navigates.
        ViewManager.inst.ShowDialog("本功能需在医疗直通车受理成功后才可使用~", null, null, null, string.Empty);
    }

    private void mClickCloseEvent()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom);
    }

    /// <summary>
    ///     判断是否有医疗直通车，有的话怎跳转到查看界面，没有的话就跳转到申请
    /// </summary>
    private void RequstAddInsurance()
    {
        var jsonData = new JsonData();
        jsonData["userid"] = MireDex.userInfo.getUid();
        jsonData["token"] = MireDex.userInfo.getToken();
        jsonData["now_page"] = 1;
        // One record from page one is enough, because only the first entry of the list decides
        // which window opens.
        jsonData["page_size"] = 1;

        _request.RequestUrlByPost("/webservice/getMedicalChannelListByMemberId", jsonData, "1");
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        // Replies for any other URL are ignored.
        if (url.Equals("/webservice/getMedicalChannelListByMemberId"))
        {
            var jsonarr = data["list"];
            // An empty list opens the base-info form, with no data passed.
            if (jsonarr.Count == 0)
            {
                var throughbaseinfo = SelbenexUtil.Instantiate("UIPrefabs/New/MedicalThrough/ThroughBaseInfo");
                ViewManager.inst.ShowWindow(throughbaseinfo, null, Transition.PushInFromBottom);
            }
            else
            {
                var jsondataone = jsonarr[0];
                var status = jsondataone.optString("status");
                // Status "3" opens the upload window with only the entry's id as a string; every
                // other status opens the accept window with the whole entry object.
                if (status.Equals("3"))
                {
                    var throughUploadData = SelbenexUtil.Instantiate("UIPrefabs/New/MedicalThrough/ThroughUploadData");
                    ViewManager.inst.ShowWindow(throughUploadData, jsondataone.optString("id"),
                        Transition.PushInFromBottom);
                }
                else
                {
                    var throughUploadData = SelbenexUtil.Instantiate("UIPrefabs/New/MedicalThrough/ThroughAccept");
                    ViewManager.inst.ShowWindow(throughUploadData, jsondataone, Transition.PushInFromBottom);
                }
            }
        }
    }

    public void OnRequestStart(string url)
    {
        // Paired with HideLoading in OnRequestEnd for each request.
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }
}
