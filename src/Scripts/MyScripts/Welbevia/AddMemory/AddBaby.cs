/*
 * Menu window with three buttons. Each button first checks login through RalraRix.JudgeLogin, then
 * instantiates a follow-up form prefab and shows it masked with a push-in from the top. It then
 * sets that form's SexBuffer and hides this menu with no transition. As an HTTP receiver it only
 * forwards errors to RalraRix.HandleError.
 */
using LitJson;
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class AddBaby : SelbenexView, ISelbenexHttpReciever
{
    public Button CloseBtn;
    private SelbenexHttpRequest _request;

    public Button BoyBtn;
    public Button GirlBtn;
    public Button BabyBtn;


    void Start()
    {
        // The request component lives on this GameObject and reports back to this view; it is set
        // up before Init wires the buttons.
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);


        Init();
    }

    private void Init()
    {
        CloseBtn.onClick.AddListener(CloseMe);
        BoyBtn.onClick.AddListener(CreatBoy);
        GirlBtn.onClick.AddListener(CreatGirl);
        BabyBtn.onClick.AddListener(CreatBaby);
    }

    private void CloseMe()
    {
        ViewManager.inst.HideMaskWindow(gameObject, null, Transition.PushOutToTop, SelbenexTweenCurves.TweenMethod.Linear);
    }

    private void CreatBoy()
    {
        // Nothing opens when JudgeLogin returns false.
        if (RalraRix.JudgeLogin(false))
        {
            GameObject g = SelbenexUtil.Instantiate("UIPrefabs/AddBaby/AddBoyOrGirl");
            ViewManager.inst.ShowMaskWindow(g, null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.Linear);
            // AddBoyOrGirl reads SexBuffer only when its Complete button is pressed, so setting it
            // after showing the window is early enough; the girl button passes 2 instead.
            g.GetComponent<AddBoyOrGirl>().SexBuffer = 1;
            // The menu is removed instantly while the new form animates in.
            ViewManager.inst.HideMaskWindow(gameObject, null, Transition.None);
        }

    }

    private void CreatGirl()
    {
        if (RalraRix.JudgeLogin(false))
        {
            GameObject g = SelbenexUtil.Instantiate("UIPrefabs/AddBaby/AddBoyOrGirl");
            ViewManager.inst.ShowMaskWindow(g, null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.Linear);
            g.GetComponent<AddBoyOrGirl>().SexBuffer = 2;
            ViewManager.inst.HideMaskWindow(gameObject, null, Transition.None);
        }

    }

    private void CreatBaby()
    {
        if (RalraRix.JudgeLogin(false))
        {
            GameObject g = SelbenexUtil.Instantiate("UIPrefabs/AddBaby/AddPregnantBaby");
            ViewManager.inst.ShowMaskWindow(g, null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.Linear);
            // This button opens a different prefab, AddPregnantBaby, and hands it 0.
            g.GetComponent<AddPregnantBaby>().SexBuffer = 0;
            ViewManager.inst.HideMaskWindow(gameObject, null, Transition.None);
        }

    }

    public override void OnCoveredAnimation()
    {
    }

    public override void OnResumeAnimation()
    {
    }

    public void OnRequestError(string url, string status, string msg)
    {
        // Request errors are handed on unchanged with their status and message.
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
    }

    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }
}
