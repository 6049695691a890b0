/*
 * Drives a Unity screen that shows the selected baby's nickname, plays a greeting bubble and sound
 * when shown, and turns three action buttons into knowledge-list requests whose first result opens
 * a dialog. Every HTTP reply arrives through OnRequestSuccess or OnRequestError, which branch on
 * the request URL. While the user is logged in, a coroutine checks every 10 seconds for a random
 * system message in the shared BabyMessage list and shows it as a clickable bubble. Clicking a
 * bubble opens a window and removes that entry from the list. Coroutine handles are kept in fields
 * and set back to null when stopped, so the "start only if null" checks never run two copies, and
 * OnViewHidden stops them all.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;
using DG.Tweening;
using UnityEngine.Events;
using System.Collections;

public class HugBabyDevelop : SelbenexView, ISelbenexHttpReciever
{
    #region define
    //抚触状态  宝宝当前今日是否被抚触过
    private bool ButStatus;
    int currentTexture;

    public UnityEngine.UI.Image iv_3D_bg;
    public UnityEngine.UI.Button btn_pick_up;
    public UnityEngine.UI.Button btn_put_down;
    public UnityEngine.UI.Button btn_ergobaby;
    public UnityEngine.UI.Button btn_back;
    public UnityEngine.UI.Text tv_baby_name;
    public LDBaby mBaby;
    public BabyMessage mBabyMessage;

    //每周轮盘
    public WeeklyWheel mWeeklyWheel;


    private const float EXPAND_DURATION = 0.5f;
    private float startPosY;
    private float endPosY;
    /// <summary>
    /// Created once in Awake. Every request from this view goes through it, and replies come back
    /// through the ISelbenexHttpReciever callbacks on this class.
    /// </summary>
    private SelbenexHttpRequest mRequest;
    private Coroutine mRequestMessageCoroutine;                 // 请求宝宝信息协程
    /// <summary>
    /// A null handle means the loop is not running. The Stop helpers reset these to null, and the
    /// start sites check for null before starting a loop.
    /// </summary>
    private Coroutine mCheckBaByMessageCoroutine;               //随机显示宝宝说话的气泡
    private Coroutine mCheckSystemMessageCoroutine;             // 显示系统通知

	[SerializeField]
	LDBaby BabyCtrl;
	/// <summary>
	/// Set to 2 after the first session-expired (9006) error has opened the login window, so later
	/// 9006 errors open nothing.
	/// </summary>
	int isFirstLoad;
	/// <summary>
	/// Set to 1 after the first error that falls into the general branch of OnRequestError, so the
	/// 9000/9008 login redirects happen at most once.
	/// </summary>
	int isFirst;
    //此变量用于判断当前是否触摸
    private bool Is_Touched;
    [HideInInspector]
    public static bool isBuyPresent = false;
    /// <summary>
    /// Start sets this from the login state, and OnAnimationEnd flips it on each call.
    /// </summary>
    private bool mIsStatusPanelShowing = true;
    private Vector2 ValueBoxV2 = new Vector2(68, 44);
    #endregion

    /// <summary>
    /// Wires the buttons and the messenger event, then hides BabyCtrl until it is needed.
    /// </summary>
    void Awake()
    {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        btn_back.onClick.AddListener(mClickBackEvent);
        btn_pick_up.onClick.AddListener(mClickPickUpEvent);
        btn_put_down.onClick.AddListener(mClickPutDwnEvent);
        btn_ergobaby.onClick.AddListener(mClickErgobabyEvent);
        Messenger.AddListener("StartSystemMessage", StartSystemMessage);
        BabyCtrl.gameObject.SetActive(false);
    }
    private void OnDestroy()
    {
        // Pairs with the AddListener in Awake so the messenger stops calling StartSystemMessage on
        // a destroyed view.
        Messenger.RemoveListener("StartSystemMessage", StartSystemMessage);
    }
    void Start()
    {
        // The alpha window shown here is hidden again at the start of OnViewShown.
        RalraRix.ShowAlpahWindow();
        if (MireDex.isLogin == 1)
        {
            mIsStatusPanelShowing = true;
        }
        else
        {
            mIsStatusPanelShowing = false;
        }
    }

    /// <summary>
    /// A non-null result only plays a sound and says a bubble. A null result also activates mBaby
    /// and starts GetAnimator. Both paths then request the default baby and start the
    /// system-message loop if it is not already running.
    /// </summary>
    public override void OnViewShown(object data, object result)
    {
        RalraRix.HideAlphaWindow();
        if (result != null)
        {
            BaByPlayMusic.Instance.Play("fang_xia_bao_bao", false);
            mBabyMessage.Say("好棒！记得经常学习照顾我的这些小知识哦！", null, null);
        }
        else
        {
            mBaby.gameObject.SetActive(true);
			StartCoroutine (GetAnimator ());
            BaByPlayMusic.Instance.Play("xiang_yao_bao_bao", false);
            mBabyMessage.Say("啊~心情很不错呀！宝宝想要抱抱~~", null, null);
        }

        RequestGetDefaultBaby();

        if (mCheckSystemMessageCoroutine == null)
        {
            mCheckSystemMessageCoroutine = StartCoroutine(CheckSystemMessage());
        }
    }

	/// <summary>
	/// Polls at the end of each frame until BabyCtrl.babyTransform is set, then calls
	/// SetModelIsShow(false). If the transform is never set, the coroutine keeps waiting.
	/// </summary>
	IEnumerator GetAnimator(){
		while (BabyCtrl.babyTransform == null) {
			yield return new WaitForEndOfFrame ();
		}
		BabyCtrl.SetModelIsShow (false);

	}

    /// <summary>
    /// Stops all three coroutines before stopping the music and hiding BabyCtrl, so no bubble loop
    /// keeps running behind a hidden view.
    /// </summary>
    public override void OnViewHidden()
    {
		
        StopRequestMessage();
        StopBaByMessage();
        StopSystemMessage();
        BaByPlayMusic.Instance.Stop();
        BabyCtrl.onHide();
        BabyCtrl.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handler for the messenger event "StartSystemMessage". It stops both bubble loops and starts
    /// a fresh system loop, whose first check runs at once because its wait comes at the end of
    /// each pass.
    /// </summary>
    private void StartSystemMessage()
    {
        StopBaByMessage();
        StopSystemMessage();
        if (mCheckSystemMessageCoroutine == null)
        {
            mCheckSystemMessageCoroutine = StartCoroutine(CheckSystemMessage());
        }
    }

    #region ButtonClickMethod
    void OnClickClose()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom);
    }
    /// <summary>
    /// Each action button sends its own code (D01, D02, D03) to the same knowledge-list request.
    /// </summary>
    void mClickPickUpEvent()
    {
        RequestData("D01");
    }
    void mClickPutDwnEvent()
    {
        RequestData("D02");
    }
    void mClickErgobabyEvent()
    {
        RequestData("D03");
    }
    /// <summary>
    /// Stops the music and hides both baby objects before the window slides out.
    /// </summary>
    void mClickBackEvent()
    {
        BaByPlayMusic.Instance.Stop();
        mBaby.onHide();
        BabyCtrl.gameObject.SetActive(false);
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom);
    }

    #endregion

    #region SendHttpRequestMethod
    /// <summary>
    /// The reply is handled in the getDevelopKnowledgeList branch of OnRequestSuccess.
    /// </summary>
    void RequestData(string code)
    {
        JsonData sendData = new JsonData();
        sendData["token"] = MireDex.userInfo.getToken();
        sendData["userid"] = MireDex.userInfo.getUid();
        sendData["code"] = code;
        mRequest.RequestUrlByPost("/webservice/getDevelopKnowledgeList", sendData, "1");
    }
    #endregion 

    #region CallBackMethod
    void OnAnimationEnd()
    {
        mIsStatusPanelShowing = !mIsStatusPanelShowing;
    }
    /// <summary>
    /// Each bubble handler below opens its window, then removes the JsonData it was given from the
    /// shared list so the same message is not picked again. The Contains check makes the removal a
    /// no-op if the entry is already gone.
    /// </summary>
    void ToClickSigninEvent(object data)
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Signin/Sginin"), null, Transition.PushInFromBottom);
        if (BabyMessage.mSystemMessageContent.Contains(data as JsonData))
        {
            BabyMessage.mSystemMessageContent.Remove(data as JsonData);
        }
    }

    void ToDaTiEvent(object data)
    {
        ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/BabyInfo/AnsWerActivity"),null, Transition.PushInFromRight);
        if (BabyMessage.mSystemMessageContent.Contains(data as JsonData))
        {
            BabyMessage.mSystemMessageContent.Remove(data as JsonData);
        }
    }
    void ToChanJianTongZhi(object data)
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/ChanJianShiJian"), null, Transition.PushInFromBottom);
        if (BabyMessage.mSystemMessageContent.Contains(data as JsonData))
        {
            BabyMessage.mSystemMessageContent.Remove(data as JsonData);
        }
    }

    void ToKnowledgeDetail(object data)
    {

        // Maps the message's "content" to "title" and keeps "url". For example, {content:"A",
        // url:"B"} becomes {title:"A", url:"B"} for the detail window.
        JsonData basedata = data as JsonData;
        JsonData detailData = new JsonData();
        detailData["title"] = basedata.optString("content");
        detailData["url"] = basedata.optString("url");
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail"), detailData, Transition.PushInFromBottom);
        if (BabyMessage.mSystemMessageContent.Contains(data as JsonData))
        {
            BabyMessage.mSystemMessageContent.Remove(data as JsonData);
        }
    }

    void ToXiTongTongZhi(object data)
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Messege/HistoricalMessegeActivity"), null, Transition.PushInFromBottom);
        if (BabyMessage.mSystemMessageContent.Contains(data as JsonData))
        {
            BabyMessage.mSystemMessageContent.Remove(data as JsonData);
        }

    }

    /// <summary>
    /// 获取宝宝信息
    /// </summary>
    void RequestGetDefaultBaby()
    {
        JsonData sendData = new JsonData();
        sendData["userid"] = MireDex.userInfo.getUid();
        sendData["token"] = MireDex.userInfo.getToken();
        mRequest.RequestUrlByPost("/webservice/getDefaultChild", sendData, "1");
    }

    /// <summary>
    /// Branches on the URL. getDefaultChild stores "child" in MireDex.SelectBaby and fills the name
    /// label when it is non-null. getBubbleNotice appends the notices and restarts the loop.
    /// getDevelopKnowledgeList opens the dialog or shows a toast.
    /// </summary>
    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/getDefaultChild".Equals(url))
        {
            //请求宝宝数据成功
            Debug.Log("默认宝宝数据：====" + data.ToJson());
            MireDex.SelectBaby = data["child"];
            if (MireDex.SelectBaby != null)
            {
                ShowDate();
            }
        }
        
        else if (url.Equals("/webservice/getBubbleNotice"))
        {
            Debug.Log("系统的聊天气泡：====" + data.ToJson());
            JsonData dataList = data["list"];
            if (dataList.Count > 0)
            {
                // Items are appended without checking for entries already in the list.
                for (int i = 0; i < dataList.Count; i++)
                {
                    BabyMessage.mSystemMessageContent.Add(dataList[i]);
                }
            }
            // Restarting means the newly added notices can be picked on the loop's immediate first
            // pass instead of waiting up to 10 seconds.
            StopBaByMessage();
            StopSystemMessage();
            if (mCheckSystemMessageCoroutine == null)
            {
                mCheckSystemMessageCoroutine = StartCoroutine(CheckSystemMessage());
            }
        }
        else if ("/webservice/getDevelopKnowledgeList".Equals(url))//知识文章
        {
            SelbenexUtil.Log(" =============================== " + data.ToJson());
            // Only the first list item is passed to the dialog. A null reply, a missing "list" key
            // or an empty list all lead to the toast.
            if (data!=null && data.Keys.Contains("list") && data["list"].Count > 0)
            {
                JsonData dataList1 = data["list"][0];
                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/BabyDevelop/DialogHugBabyDevelop"), dataList1, Transition.PushInFromBottom);
            }
            else
            {
                ViewManager.inst.ShowToast("未获取文章");
                return;
            }
        }
    }
    /// <summary>
    /// 9006 opens the login window once. A touchChild 1002 error is spoken once. Every other error
    /// is always spoken, and on its first occurrence 9000 opens login, while 9008 also sets isLogin
    /// to 0, which ends both bubble loops at their next check.
    /// </summary>
    public void OnRequestError(string url, string status, string msg)
    {
        if (status.StartsWith("9006")) // 会话过期
        {
            if (isFirstLoad == 0)
            {
                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Login/Login"), null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack);
                isFirstLoad = 2;
            }
        }
        else if (url.Equals("/webservice/touchChild")&& status== "1002")
        {
            if (!Is_Touched)
            {
                mBabyMessage.Say(msg, null, null);
                Is_Touched = true;
            }
        }
        else
        {
            if (isFirst == 0)
            {
                if ("9000".Equals(status))
                {
                    GameObject loginWindow = SelbenexUtil.Instantiate("UIPrefabs/Login/Login");
                    //跳转到登录界面
                    ViewManager.inst.ShowWindow(loginWindow, null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeOutBack);
                }
                else if ("9008".Equals(status))
                {
                    GameObject loginWindow = SelbenexUtil.Instantiate("UIPrefabs/Login/Login");
                    MireDex.isLogin = 0;
                    ViewManager.inst.ShowWindow(loginWindow, null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeOutBack);
                }
                isFirst = 1;
            }
            mBabyMessage.Say(msg, null, null);
        }

    }

    /// <summary>
    /// Left empty, as the receiver interface requires these callbacks.
    /// </summary>
    public void OnRequestStart(string url)
    {

    }
    public void OnRequestEnd(string url)
    {
    }
    #endregion

    #region ViewData
    /// <summary>
    /// 展示界面数据
    /// </summary>
    void ShowDate()
    {
        // Reads the nickname from the baby stored by the getDefaultChild reply.
        JsonData selectBaby = MireDex.SelectBaby;
        tv_baby_name.text = selectBaby.optString("nickname");
    }

    #endregion

    /// <summary>
    /// 检测气泡由宝宝的气泡换成系统气泡
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckSystemMessage()
    {
        // Runs while isLogin is 1. Each pass asks BabyMessage for a random system message, and the
        // 10-second wait at the end means the first pass happens immediately.
        while (MireDex.isLogin == 1)
        {
            JsonData mSystemData = mBabyMessage.mRandomSysTemMessageContent();
            if (mSystemData == null)
            {
                if (mCheckBaByMessageCoroutine == null)
                {
                    // The baby loop starts only if it is not already running.
                    mCheckBaByMessageCoroutine = StartCoroutine(CheckBaByMessage());
                    Debug.Log("=====养成界面--宝宝的聊天气泡   10s一次 =====");
                }
                // StopSystemMessage stops this same coroutine through its stored handle and nulls
                // the field, so StartSystemMessage or OnViewShown can start it again later.
                StopSystemMessage();
            }
            else
            {
                Debug.Log("=====养成界面--系统的聊天气泡   10s一次=========");
                string content = mSystemData.optString("content");
                // Types "1" to "5" each attach a click handler with the message as its argument.
                // Any other type shows no bubble that pass.
                if ("1".Equals(mSystemData.optString("type")))//签到
                {
                    UnityAction<object> action = ToClickSigninEvent;
                    mBabyMessage.Say(content, action, mSystemData);
                }
                else if ("2".Equals(mSystemData.optString("type")))//答题
                {
                    UnityAction<object> action = ToDaTiEvent;
                    mBabyMessage.Say(content, action, mSystemData);
                }
                else if ("3".Equals(mSystemData.optString("type")))//产检
                {
                    UnityAction<object> action = ToChanJianTongZhi;
                    mBabyMessage.Say(content, action, mSystemData);
                }
                else if ("4".Equals(mSystemData.optString("type")))//知识文章
                {
                    UnityAction<object> action = ToKnowledgeDetail;
                    mBabyMessage.Say(content, action, mSystemData);
                }
                else if ("5".Equals(mSystemData.optString("type")))//系统通知
                {
                    UnityAction<object> action = ToXiTongTongZhi;
                    mBabyMessage.Say(content, action, mSystemData);
                }
            }
            yield return new WaitForSeconds(10f);
        }
    }

    /// <summary>
    /// Only waits in 10-second steps while logged in. Its non-null handle marks the baby loop as
    /// running so CheckSystemMessage does not start another.
    /// </summary>
    IEnumerator CheckBaByMessage()
    {
        while (MireDex.isLogin == 1)
        {
            yield return new WaitForSeconds(10f);
        }
    }


    /// <summary>
    /// Each Stop helper does nothing when its handle is null. Otherwise it stops the coroutine and
    /// clears the handle.
    /// </summary>
    void StopRequestMessage()
    {
        if (mRequestMessageCoroutine != null)
        {
            StopCoroutine(mRequestMessageCoroutine);
            mRequestMessageCoroutine = null;
        }
    }
    void StopBaByMessage()
    {
        if (mCheckBaByMessageCoroutine != null)
        {
            StopCoroutine(mCheckBaByMessageCoroutine);
            mCheckBaByMessageCoroutine = null;
        }
    }
    void StopSystemMessage()
    {
        if (mCheckSystemMessageCoroutine != null)
        {
            StopCoroutine(mCheckSystemMessageCoroutine);
            mCheckSystemMessageCoroutine = null;
        }
    }

    public override void OnCoveredAnimation()
    {
        base.OnCoveredAnimation();

    }
    /// <summary>
    /// Calls mBaby.onShow when this view comes back to the front.
    /// </summary>
    public override void OnResumeAnimation()
    {
        base.OnResumeAnimation();
        mBaby.onShow();
    }
}
