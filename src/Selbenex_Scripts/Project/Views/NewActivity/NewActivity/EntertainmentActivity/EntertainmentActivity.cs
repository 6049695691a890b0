/*
 * Drives an entertainment menu. Each of four features is reachable from two buttons that share one
 * handler. Most features open native screens through SelbenexNativeManager, and the video entry
 * opens the NewVideoActivity window instead. Every feature first checks JudgeLogin(false) and does
 * nothing when it returns false. Start wires the buttons, optionally enlarges the scroll content
 * to show the game item, and then lets ShowView trim the layout for user status "2". Hiding the
 * view resets the title and broadcasts a message.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

/// <summary>
/// Add the script to the GameObject of the prefab that needs to display.
/// </summary>
public class EntertainmentActivity : SelbenexView, ISelbenexHttpReciever {
	public Button btn_close;
	public Button btn_radio_station;
	public Button btn_radio_station1;
	public Button btn_video;
    public Button btn_video1;
    public Button btn_fashion_women;
	public Button btn_fashion_women1;
    public Button btn_baomihui;
    public Button btn_baomihui1;

	/// <summary>
	/// The request is created in Awake, so it exists before Start and before any callback.
	/// </summary>
	private SelbenexHttpRequest _request;

	/// <summary>
	/// When IsGameOpen is ticked in the Inspector, Start adds 606 to the scroll content height and
	/// shows GameItem.
	/// </summary>
	[Header("如果游戏上线，在这里打勾")]
	[SerializeField] private bool IsGameOpen;
    [SerializeField] private RectTransform ScrollContent;
    [SerializeField] private GameObject GameItem;

    public GameObject go_radio_station;
    public GameObject go_video;
    public GameObject go_fashion_women;
    public GameObject go_baomihui;
    public GameObject go_game;

    public RectTransform rt_content;

	public EntertainmentActivity () {
	}

	void Awake()
	{
		_request = gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);
	}
	
	void Start () {
		btn_close.onClick.AddListener (mClickCloseEvent);
		btn_radio_station.onClick.AddListener(mClickRadioStationEvent);
		// Each feature has two buttons that share one handler, so both behave the same way.
		btn_radio_station1.onClick.AddListener(mClickRadioStationEvent);
		btn_video.onClick.AddListener (mClickVideoEvent);

        btn_video1.onClick.AddListener(mClickVideoEvent);
        btn_fashion_women.onClick.AddListener(mCLickFashionWomenEvent);
		btn_fashion_women1.onClick.AddListener (mCLickFashionWomenEvent);

        btn_baomihui.onClick.AddListener(mCLickBaomihui);
        btn_baomihui1.onClick.AddListener(mCLickBaomihui);

        if (IsGameOpen) {
            ScrollContent.sizeDelta = new Vector2(0, ScrollContent.sizeDelta.y + 606);
            GameItem.SetActive(true);
        }

        ShowView();
    }

    /// <summary>
    /// Must run after the IsGameOpen adjustment, because it reads the enlarged height. For example,
    /// 2000 grows to 2606, and status "2" then sets rt_content to 2010 while hiding
    /// go_fashion_women.
    /// </summary>
    private void ShowView() {
        if (!string.IsNullOrEmpty(RalraRix.GetUserStatus())) {
            string userStatus = RalraRix.GetUserStatus();
            if ("2".Equals(userStatus)) {
                go_fashion_women.SetActive(false);
                rt_content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,ScrollContent.sizeDelta.y - 596);
            }
        }
    }

    /// <summary>
    /// The title returns to the dot-style back button, and listeners of BC_CLOSE_MAINUI_OPEN_UI are
    /// notified.
    /// </summary>
    public override void OnViewHidden () {
		RalraRix.ChangeTitle (BackButStatus.ShowIsDot);
		Messenger.Broadcast("BC_CLOSE_MAINUI_OPEN_UI");
	}

    private void mCLickBaomihui() {
        if (RalraRix.JudgeLogin(false)) {
            // Any exception from the native call is caught, so the click handler returns normally.
            try {
                SelbenexNativeManager.inst.PushToCircleFriendView();
            } catch (Exception e) {

            }
        }
    }

	private void mCLickFashionWomenEvent()
	{
        if (RalraRix.JudgeLogin(false)) {
            try {
                SelbenexNativeManager.inst.PushToFashionMomView(string.Empty);
            } catch (Exception e) {

            }
        }
	}

	private void mClickVideoEvent()
	{
        if (RalraRix.JudgeLogin(false)) {
            // The video window is built from its prefab and shown through ViewManager like any
            // other window.
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/Entertainment/NewVideoActivity"));
        }

    }

	private void mClickRadioStationEvent()
	{
        if (RalraRix.JudgeLogin(false)) {
            try {
                // Only the first argument carries a value, and the other three are empty strings.
                SelbenexNativeManager.inst.RadioStationPlayFromMobile("1", "", "", "");
            } catch (Exception e) {

            }
        }
    }

	private void mClickCloseEvent()
	{
		ViewManager.inst.HideWindow (this.gameObject);
	}

	public void OnRequestError (string url, string status, string msg)
	{
		RalraRix.HandleError(status, msg);
	}

	public void OnRequestSuccess (string url, JsonData data)
	{
		
	}

	public void OnRequestStart (string url)
	{
		ViewManager.inst.ShowLoading();
	}

	public void OnRequestEnd (string url)
	{
		ViewManager.inst.HideLoading();
	}
}
