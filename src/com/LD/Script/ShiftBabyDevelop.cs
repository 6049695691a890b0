/*
 * Screen for the outfit-change activity. Start fills the name label from MireDex.SelectBaby, and
 * showing the view has the baby speak and plays a clip. Hiding the view or pressing back stops
 * audio and hides both the ShiftBaby model and its object. Resuming after being covered shows the
 * model instance again.
 */
using UnityEngine;
using Selbenex;
using LitJson;
using UnityEngine.UI;

public class ShiftBabyDevelop : SelbenexView, ISelbenexHttpReciever
{

    public Text tv_baby_name;
    public Button btn_back;
    public ShiftBaby BabyCtrl;
    public BabyMessage mBabyMessage;

    private SelbenexHttpRequest mRequest;

    void Awake()
    {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        btn_back.onClick.AddListener(mClickBackEvent);
    }
    void Start()
    {
        RalraRix.ShowAlpahWindow();
        // MireDex.SelectBaby must already be set when Start runs.
        JsonData babyData = MireDex.SelectBaby;
        tv_baby_name.text = babyData.optString("nickname");

    }

    public override void OnViewShown(object data, object result)
    {
        // Closes the overlay opened by RalraRix.ShowAlpahWindow in Start.
        RalraRix.HideAlphaWindow();
        mBabyMessage.Say("啦啦啦啦啦啦,宝宝要美美的！穿漂亮衣服哦！");
        BaByPlayMusic.Instance.Play("zhun_bei_huan_zhuang");
    }

    public override void OnViewHidden()
    {
        BaByPlayMusic.Instance.Stop();
        BabyCtrl.onHide();
        BabyCtrl.gameObject.SetActive(false);
    }

    #region ISelbenexHttpReciever implementation

    public void OnRequestSuccess(string url, JsonData data)
    {

    }

    public void OnRequestError(string url, string status, string msg)
    {

    }

    public void OnRequestStart(string url)
    {

    }

    public void OnRequestEnd(string url)
    {
    }

    #endregion
    #region 内部逻辑

    void mClickBackEvent()
    {
        BaByPlayMusic.Instance.Stop();
        BabyCtrl.onHide();
        BabyCtrl.gameObject.SetActive(false);
        // Repeats the cleanup done in OnViewHidden, then asks ViewManager to hide this window.
        ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom);

    }

    public override void OnCoveredAnimation()
    {
        base.OnCoveredAnimation();
    }

    public override void OnResumeAnimation()
    {
        base.OnResumeAnimation();
        // onShow reactivates only the model instance. BabyCtrl's own GameObject, deactivated on
        // hide, is left as it is.
        BabyCtrl.onShow();
    }
    #endregion
}
