/*
 * Runs the baby-raising screen. Awake wires the buttons. When the view is shown, it shows the 3D
 * baby and the user's coin counts, then asks the server for the default child, whose nickname,
 * popularity and intimacy fill the header. Touch and like pass login and child checks, then post
 * through a SelbenexHttpRequest component; its replies come back to OnRequestSuccess or
 * OnRequestError, matched by URL path, and drive a short animator state, number tweens and
 * BabyMessage speech bubbles. Two 60-second bubble coroutines keep their handles in fields, so
 * they can be stopped before restarting and when the view hides.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

/// <summary>
/// 养成界面
/// </summary>
public class LDMainUIBabyDevelop : SelbenexView, ISelbenexHttpReciever
{
    private const float EXPAND_DURATION = 0.5f;

    /// <summary>
    /// False while the present, touch and like buttons are hidden, so the next PlayAnimation plays
    /// the frames forward and shows them. True plays them backward and hides them.
    /// </summary>
    private bool ButStatus = false;
    /// <summary>
    /// Frame index into textureArray. Between runs it rests at 21 after a forward run or -1 after a
    /// backward run, and PlayAnimation pulls it back into 0..20 before playing.
    /// </summary>
    private int currentTexture = 0;

    /// <summary>
    /// PlayAnimation reads indexes 0 to 20, so this needs at least 21 sprites.
    /// </summary>
    public Sprite[] textureArray;

    public Image mZhenImage;
    public Image iv_3D_bg;

    public Button mAddButton;
    public Button mPresentBut;
    public Button mDianZanBut;
    public Button mTouchBut;

    public GameObject mDownGame;

    public Button btn_home;
    public Button btn_hug;
    public Button btn_food;
    public Button btn_TakeAShower;
    public Button btn_sleep;
    public Button btn_Crying;
    public Button btn_Shift;
    public Button btn_huanniaobu;
    public Button btn_add_money;
    public Button btn_back;

    public Image iv_thumpup_bg;
    public Image iv_follow_bg;
    public Image iv_face_score_bg;

    public Text tv_general_money;
    public Text tv_crystal_money;
    public Text tv_baby_name;
    public Text IntimacyText;
    public Text PopularText;
    public Text FaceValueText;
    public Text PregnantDate;

    public BabyMessage mBabyMessage;

    private float startPosY;
    private float endPosY;

    private SelbenexHttpRequest mRequest;
    private Coroutine mRequestMessageCoroutine;
    private Coroutine mCheckBaByMessageCoroutine;
    private Coroutine mCheckSystemMessageCoroutine;

    [SerializeField]
    private LDBaby BabyCtrl;

    private int isFirstLoad = 0;//是否需要在是登录状态下自动弹出登录界面
    private int isFirst = 0;//是否需要弹提示语句

    private bool mIsStatusPanelShowing = true;
    /// <summary>
    /// Base size of a number's parent box. ShowValueWithLeng resets the box to this before widening
    /// it for longer numbers.
    /// </summary>
    private Vector2 ValueBoxV2 = new Vector2(68, 44);

    /// <summary>
    /// Set after the first "1002" error from touchChild, so later 1002 replies show no bubble for
    /// the rest of this instance's life.
    /// </summary>
    private bool Is_Touched;//是否可以触摸宝宝

    /// <summary>
    /// 是否购买礼物
    /// </summary>
    [HideInInspector]
    public static bool isBuyPresent = false;


    Animator animator;

    /// <summary>
    /// Last status sent to the animator. 1 is the resting value that Update restores;
    /// HappyAnimation sets 3 after touch or like and 2 for an unhappy bubble.
    /// </summary>
    int animatorStatus = 1;

    void Awake()
    {
        //请求
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);

        mAddButton.onClick.AddListener(OnClickAddButton);
        mPresentBut.onClick.AddListener(OnClickPresentBut);
        mDianZanBut.onClick.AddListener(OnClickDianZanBut);
        mTouchBut.onClick.AddListener(TouchBabyEvent);
        btn_add_money.onClick.AddListener(mClickAddMoneyEvent);
        btn_back.onClick.AddListener(mClickBackEvent);

        btn_hug.onClick.AddListener(mClickHugEvent);
        btn_food.onClick.AddListener(mClickFoodEvent);
        btn_TakeAShower.onClick.AddListener(mClickTakeAShowerEvent);
        btn_sleep.onClick.AddListener(mClickSleepEvent);
        btn_Crying.onClick.AddListener(mClickCryingEvent);
        btn_Shift.onClick.AddListener(mClickShiftEvent);
        btn_huanniaobu.onClick.AddListener(mClickHuanNiaoBuEvent);


        btn_home.onClick.AddListener(mClickHomeEvent);

        // The baby stays inactive until OnViewShown turns it on.
        BabyCtrl.gameObject.SetActive(false);

    }

    void Start()
    {
        // The alpha of 0 does not matter here; only the RGB values set the scene's ambient colour.
        RenderSettings.ambientLight = new Color(0.533f, 0.364f, 0.301f, 0f);
        RalraRix.ShowAlpahWindow();

        // Only isLogin == 1 counts as logged in; any other value leaves the status panel flag
        // false.
        if (MireDex.isLogin == 1)
        {
            mIsStatusPanelShowing = true;
        }
        else
        {
            mIsStatusPanelShowing = false;
        }

    }

    public override void OnViewShown(object data, object result)
    {
        // Activated before GetAnimator starts, because that coroutine polls BabyCtrl.babyTransform
        // and cannot get an Animator until it exists.
        BabyCtrl.gameObject.SetActive(true);

        StartCoroutine(GetAnimator());

        tv_crystal_money.text = MireDex.userInfo.getCrystal_money().ToString();
        tv_general_money.text = MireDex.userInfo.getGeneral_money().ToString();
        mBabyMessage.mLetGameObjectFalse();

        // The reply is handled in OnRequestSuccess, which stores the child in MireDex.SelectBaby
        // and fills the header through ShowDate.
        RequestGetDefaultBaby();
        BabyCtrl.onShow();
    }



    /// <summary>
    /// Waits one frame at a time until the baby's transform exists, then caches its Animator for
    /// HappyAnimation and Update. Bubbles need that Animator, so the system-bubble loop is started
    /// only after it is cached, and only if no loop is already running.
    /// </summary>
    IEnumerator GetAnimator()
    {
        while (BabyCtrl.babyTransform == null)
        {
            yield return new WaitForEndOfFrame();
        }

        animator = BabyCtrl.babyTransform.gameObject.GetComponent<Animator>();

        if (mCheckSystemMessageCoroutine == null)
        {
            mCheckSystemMessageCoroutine = StartCoroutine(CheckSystemMessage());
        }
    }

    /// <summary>
    /// Stops both bubble loops and then starts the system loop. Each Stop helper nulls its handle,
    /// so the null check that follows always passes.
    /// </summary>
    void StartSystemMessage()
    {
        StopBaByMessage();
        StopSystemMessage();

        if (mCheckSystemMessageCoroutine == null)
        {
            mCheckSystemMessageCoroutine = StartCoroutine(CheckSystemMessage());
        }

    }

    /// <summary>
    /// 点击X，回到首页
    /// </summary>
    void OnClickClose()
    {
    }

    void mClickHugEvent()
    {
        // Each care button follows this order: hide the baby through its controller, deactivate
        // it, then open the sub-window. OnViewShown is the place that activates it again.
        BabyCtrl.onHide();
        BabyCtrl.gameObject.SetActive(false);

        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/BabyDevelop/HugBabyDevelop"));

    }

    void mClickFoodEvent()
    {
        BabyCtrl.onHide();
        BabyCtrl.gameObject.SetActive(false);

        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/BabyDevelop/FoodBabyDevelop"));

    }

    void mClickTakeAShowerEvent()
    {
        BabyCtrl.onHide();
        BabyCtrl.gameObject.SetActive(false);
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/BabyDevelop/TakeAShowerBabyDevelop"));

    }

    void mClickCryingEvent()
    {
        BabyCtrl.onHide();
        BabyCtrl.gameObject.SetActive(false);
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/BabyDevelop/CryingBabyDevelop"));

    }

    void mClickShiftEvent()
    {
        BabyCtrl.onHide();
        BabyCtrl.gameObject.SetActive(false);
        // Opens the same HuanNiaoBu prefab as mClickHuanNiaoBuEvent.
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/BabyDevelop/HuanNiaoBuBabyDevelop"));

    }

    void mClickSleepEvent()
    {
        BabyCtrl.onHide();
        BabyCtrl.gameObject.SetActive(false);
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/BabyDevelop/SleepBabyDevelop"));

    }

    void mClickHuanNiaoBuEvent()
    {
        BabyCtrl.onHide();
        BabyCtrl.gameObject.SetActive(false);
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/BabyDevelop/HuanNiaoBuBabyDevelop"));

    }

    void SwitchPropShow(int type)
    {
    }

    /// <summary>
    /// 点击添加金币
    /// </summary>
    void mClickAddMoneyEvent()
    {
        if (RalraRix.JudgeLogin())
        {

            // The shop's static fields are set before its prefab is instantiated, so they are
            // already in place when it is created. Scroll target 0 is used here and 1 by the
            // present button.
            VirtualShop.mScrollTo = 0;
            VirtualShop.BuyFor = "Me";
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/VirtualShop/VirtualShop"));
        }
    }

    /// <summary>
    /// 点击商店按钮
    /// </summary>
    void OnClickPresentBut()
    {
        if (RalraRix.JudgeLogin())
        {
            VirtualShop.mScrollTo = 1;
            VirtualShop.BuyFor = "Me";
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/VirtualShop/VirtualShop"));
        }
    }

    void mClickMessegeEvent()
    {
        if (RalraRix.JudgeLogin())
        {

            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Messege/HistoricalMessegeActivity"));
        }
    }

    /// <summary>
    /// 触摸按钮
    /// </summary>
    void TouchBabyEvent()
    {
        // The checks run in order: not logged in, then no selected child, then a child with an
        // empty id. Each one shows a bubble whose callback opens the login or add-baby window.
        // Only a child with an id reaches the server request.
        if (MireDex.isLogin == 0)
        {
            mBabyMessage.Say("各位宝爸宝妈，登录之后才可以抚摸您的宝宝哦~", ToLogin);
        }
        else if (MireDex.SelectBaby == null)
        {
            mBabyMessage.Say("各位宝爸宝妈，创建宝宝后才可以抚摸您的宝宝哦~", mToAddBabyEvent);
        }
        else if (string.IsNullOrEmpty(MireDex.SelectBaby.optString("id")))
        {
            mBabyMessage.Say("各位宝爸宝妈，异空间发生了错误，请重新登陆", ToLogin);
        }
        else
        {
            RequestTouchBaby();
        }
    }

    void mClickBackEvent()
    {
        // Hides only this window. The bubble coroutines are stopped in OnViewHidden.
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom);
    }

    /// <summary>
    /// 点赞
    /// </summary>
    void OnClickDianZanBut()
    {
        // Uses the same three checks as TouchBabyEvent, then sends addZanRecord instead of
        // touchChild.
        if (MireDex.isLogin == 0)
        {
            mBabyMessage.Say("各位宝爸宝妈，登录之后才可以给您的宝宝点赞哦~", ToLogin);
        }
        else if (MireDex.SelectBaby == null)
        {
            mBabyMessage.Say("各位宝爸宝妈，创建宝宝后才可以给您的宝宝点赞哦~", mToAddBabyEvent);
        }
        else if (string.IsNullOrEmpty(MireDex.SelectBaby.optString("id")))
        {
            mBabyMessage.Say("各位宝爸宝妈，异空间发生了错误，请重新登陆", ToLogin);
        }
        else
        {

            RequestZanForBaby();

        }
    }

    void ShowHeathlyBox()
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Healthy/Healthy"));
    }

    void ClickSigninEvent()
    {
        if (RalraRix.JudgeLogin())
        {

            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Signin/Sginin"));
        }
    }

    void mClickPersonCenterEvent()
    {
        if (RalraRix.JudgeLogin())
        {

            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/PersonCenterActivity"));
        }
    }

    void mClickMyHomeEvent()
    {
        if (RalraRix.JudgeLogin())
        {

            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/MyHome/MyHomeActivity"));
        }
    }

    void mClickHomeEvent()
    {
        if (RalraRix.JudgeLogin())
        {

            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/MyHome/ManageMyHomeActivity"));
        }
    }

    void OnAnimationEnd()
    {
        // Flips the flag on each call, so each animation end switches between the two panel
        // states.
        mIsStatusPanelShowing = !mIsStatusPanelShowing;
    }


    void OnClickAddButton()
    {
        // Each click starts a new PlayAnimation run, which plays forward or backward depending on
        // ButStatus.
        StartCoroutine(PlayAnimation());
    }

    void ToLogin(object obj)
    {
        ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Login/Login"), null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
    }

    void mToAddBabyEvent(object obj)
    {
        ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/AddBaby/AddBaby"));
    }

    void ToClickSigninEvent(object data)
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Signin/Sginin"));
        // Removes the bubble's entry from the shared system-message list, so the notice is not
        // offered again once the user has acted on it. The other To*Event handlers below do the
        // same.
        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }

    }

    void ToDaTiEvent(object data)
    {
        ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/BabyInfo/AnsWerActivity"), null, Transition.PushInFromRight, null, false);
        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }
    }

    void ToChanJianTongZhi(object data)
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/ChanJianShiJian"));
        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }
    }

    void ToKnowledgeDetail(object data)
    {
        JsonData jobj = (JsonData)data;

        // The detail window gets a new object holding the notice's content as title plus its url,
        // not the raw notice.
        JsonData fenxiangdata = new JsonData();

        fenxiangdata["title"] = jobj.optString("content");
        fenxiangdata["url"] = jobj.optString("url");
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail"), fenxiangdata);
        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }
    }

    void ToXiTongTongZhi(object data)
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Messege/HistoricalMessegeActivity"));
        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }
    }

    void HappyAnimation(int status)
    {
        animatorStatus = status;
        // The value is written straight to the animator's "status" integer. Update later puts it
        // back to 1.
        animator.SetInteger("status", status);
    }

    /// <summary>
    /// 请求气泡弹出框
    /// </summary>
    void RequestSystemMessage()
    {
        JsonData jsonData = new JsonData();
        jsonData["userid"] = MireDex.userInfo.getUid();
        jsonData["token"] = MireDex.userInfo.getToken();
        // due_date is sent only when the user has one, so the request has no empty field.
        if (!string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
        {
            jsonData["due_date"] = MireDex.userInfo.getDue_date();
        }
        mRequest.RequestUrlByPost("/webservice/getBubbleNotice", jsonData, "1");
    }

    void RequestGetDefaultBaby()
    {
        JsonData jsonData = new JsonData();
        jsonData["userid"] = MireDex.userInfo.getUid();
        jsonData["token"] = MireDex.userInfo.getToken();
        mRequest.RequestUrlByPost("/webservice/getDefaultChild", jsonData, "1");
    }

    /// <summary>
    /// 请求触摸宝宝
    /// </summary>
    void RequestTouchBaby()
    {
        JsonData jsonData = new JsonData();
        jsonData["userid"] = MireDex.userInfo.getUid();
        jsonData["token"] = MireDex.userInfo.getToken();
        // The child is taken from MireDex.SelectBaby at send time. The reply is checked against
        // the selection when it arrives.
        jsonData["child_id"] = MireDex.SelectBaby.optString("id");

        mRequest.RequestUrlByPost("/webservice/touchChild", jsonData, "1");
    }

    /// <summary>
    /// 请求宝宝点赞
    /// </summary>
    void RequestZanForBaby()
    {
        JsonData jsonData = new JsonData();
        jsonData["userid"] = MireDex.userInfo.getUid();
        jsonData["token"] = MireDex.userInfo.getToken();
        jsonData["child_id"] = MireDex.SelectBaby.optString("id");

        mRequest.RequestUrlByPost("/webservice/addZanRecord", jsonData, "1");
    }

    void Update()
    {

        // Does nothing while at rest or before GetAnimator has cached the Animator. A
        // normalizedTime above 1.0 on layer 0 means the current state has played through once, and
        // then the status goes back to 1. For example, after a touch sets 3, the baby returns to 1
        // once that clip finishes.
        if (animatorStatus != 1 && animator != null)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f)
            {
                animator.SetInteger("status", 1);
                animatorStatus = 1;
            }
        }
    }



    #region 请求成功

    public void OnRequestSuccess(string url, JsonData data)
    {
        // Replies are matched on the exact URL path passed to RequestUrlByPost, so a changed path
        // must be changed in both places.
        if ("/webservice/getDefaultChild".Equals(url))
        {
            Debug.Log("默认宝宝数据：====" + data.ToJson());

            // Overwrites the global selected child with whatever the server returns, and the
            // header is refreshed only when that value is not null.
            MireDex.SelectBaby = data["child"];

            if (MireDex.SelectBaby != null)
            {
                ShowDate();
            }
        }
        else if (url.Equals("/webservice/getBubbleNotice"))
        {
            Debug.Log("系统的聊天气泡：====" + data.ToJson());

            // New notices are added to the shared list, not replacing it. Both loops are then
            // stopped and the system loop started fresh.
            JsonData array = data["list"];
            if (array.Count > 0)
            {
                for (int i = 0; i < array.Count; i++)
                {
                    BabyMessage.mSystemMessageContent.Add(array[i]);
                }
            }

            StopBaByMessage();
            StopSystemMessage();
            if (mCheckSystemMessageCoroutine == null)
            {
                mCheckSystemMessageCoroutine = StartCoroutine(CheckSystemMessage());
            }
        }
        else if (url.Equals("/webservice/touchChild"))
        {
            Debug.LogError("触摸宝宝的数据：====" + data.ToJson());
            HappyAnimation(3);
            JsonData child = data["child"];
            string IntimacyValue = "+" + data.optString("value");
            // If the reply's child_id is not the child now selected, the display and bubble are
            // skipped, though the happy animation above has already started.
            if (MireDex.SelectBaby.optString("id") == child.optString("child_id"))
            {

                string targetValue1 = child.optString("intimacy");
                // Tweens the intimacy text toward the new total and shows the "+value" gain, for
                // example target "15" with "+5".
                SelbenexTweener.BeginAddValueTween
                    (IntimacyText.gameObject, null, targetValue1, IntimacyValue, IntimacyText.fontSize,
                        1f, 0.7f, SelbenexTweenCurves.TweenMethod.easeInBack, TextTrans.RightToCurrennt);

                string role_nam = MireDex.SelectBaby.optString("role_name");
                // Bubble text: period "1" with is_mychild "0" uses the user's sex (1 or 2; any
                // other value shows nothing). Period "1" with another is_mychild thanks role_name.
                // Any other period uses the short "嘻嘻~" line.
                if (MireDex.SelectBaby.optString("period") == "1")
                {
                    if ("0".Equals(MireDex.SelectBaby.optString("is_mychild")))
                    {//创建人
                        if (MireDex.userInfo.getSex() == 1)
                        {
                            mBabyMessage.Say("谢谢叔叔抚摸我，么么哒~");
                        }
                        else if (MireDex.userInfo.getSex() == 2)
                        {
                            mBabyMessage.Say("谢谢阿姨抚摸我，么么哒~");
                        }
                    }
                    else
                    {
                        mBabyMessage.Say("谢谢" + role_nam + "抚摸我~ 宝宝好开心~");
                    }
                }
                else
                {
                    mBabyMessage.Say("嘻嘻~" + role_nam + "么么哒~");
                }



            }
        }
        else if (url.Equals("/webservice/addZanRecord"))
        {
            Debug.LogError("点赞的数据：====" + data.ToJson());
            HappyAnimation(3);
            JsonData child = data["child"];
            // Popularity is read as an int and turned back into a string, so a missing value shows
            // as the optInt default. The box width is adjusted before the tween.
            string PopularValue = child.optInt("popularity").ToString();
            ShowValueWithLeng(PopularText, PopularValue);
            string zanValue = "+" + data.optString("value");

            SelbenexTweener.BeginAddValueTween
                    (PopularText.gameObject, null, PopularValue, zanValue, PopularText.fontSize,
                        1f, 0.7f, SelbenexTweenCurves.TweenMethod.easeInBack, TextTrans.RightToCurrennt);

            string role_nam = MireDex.SelectBaby.optString("role_name");
            // Uses the same sex and role_name choice as the touch reply, but with no period check
            // and no child id check.
            if ("0".Equals(MireDex.SelectBaby.optString("is_mychild")))
            {//创建人
                if (MireDex.userInfo.getSex() == 1)
                {
                    mBabyMessage.Say("谢谢叔叔给我点赞，么么哒~");
                }
                else if (MireDex.userInfo.getSex() == 2)
                {
                    mBabyMessage.Say("谢谢阿姨给我点赞，么么哒~");
                }
            }
            else
            {
                mBabyMessage.Say("谢谢" + role_nam + "给我点赞~ 么么哒~");
            }
        }

    }

    #endregion

    #region 请求失败


    public void OnRequestError(string url, string status, string msg)
    {
        // Any status starting with "9006" opens the login window only while isFirstLoad is 0.
        // Setting it to 2 keeps it from opening again in this instance.
        if (status.StartsWith("9006"))
        {
            if (isFirstLoad == 0)
            {
                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Login/Login"), null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
                isFirstLoad = 2;
            }

        }
        else if (url.Equals("/webservice/touchChild") && status == "1002")
        {
            //触摸宝宝
            if (!Is_Touched)
            {
                mBabyMessage.Say(msg);
                Is_Touched = true;
            }
        }
        else
        {
            // Only the first general error can open login: 9000 opens it, and 9008 also marks the
            // user logged out, which ends both bubble loops at their next check. Later errors,
            // even 9008, only show the message, which is shown every time.
            if (isFirst == 0)
            {
                if ("9000".Equals(status))
                {
                    GameObject LoginGameObject = SelbenexUtil.Instantiate("UIPrefabs/Login/Login");

                    ViewManager.inst.ShowWindow(LoginGameObject, null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeOutBack, false);
                }
                else if ("9008".Equals(status))
                {
                    GameObject LoginGameObject = SelbenexUtil.Instantiate("UIPrefabs/Login/Login");
                    MireDex.isLogin = 0;
                    ViewManager.inst.ShowWindow(LoginGameObject, null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeOutBack, false);
                }

                isFirst = 1;
            }

            mBabyMessage.Say(msg);
        }
    }


    public void OnRequestStart(string url)
    {

    }

    public void OnRequestEnd(string url)
    {

    }


    #endregion

    /// <summary>
    /// Fills the header from MireDex.SelectBaby. The static isBuyPresent flag is used up here: one
    /// thank-you bubble, then it is reset to false.
    /// </summary>
    void ShowDate()
    {
        //显示宝宝界面
        JsonData dataObj = MireDex.SelectBaby;
        //显示头部栏
        tv_baby_name.text = dataObj.optString("nickname");//名字
        string valuePopularity = dataObj.optString("popularity");
        ShowValueWithLeng(PopularText, valuePopularity);
        string valueIntimacy = dataObj.optString("intimacy");
        ShowValueWithLeng(IntimacyText, valueIntimacy);
        if (isBuyPresent)
        {
            mBabyMessage.Say("谢谢" + MireDex.SelectBaby.optString("role_name") + "给我买的礼物~ 宝宝好开心~");
            isBuyPresent = false;
        }
    }

    /// <summary>
    /// Sets the text, resets the parent box to ValueBoxV2, then widens it by 12 units for each
    /// character after the first. For "345", two extra characters add 24 to the box's current rect
    /// width. A one-character value keeps the base size.
    /// </summary>
    void ShowValueWithLeng(Text textforshow, string strfowshow)
    {
        textforshow.text = strfowshow;
        int textframelength = strfowshow.Length;
        RectTransform trans = textforshow.transform.parent.transform as RectTransform;
        if (trans.sizeDelta != ValueBoxV2)
        {
            trans.sizeDelta = ValueBoxV2;
        }
        if (textframelength > 1)
        {
            textframelength--;
            trans.sizeDelta = new Vector2(trans.rect.width + textframelength * 12.0f, trans.rect.height);
        }
    }


    /// <summary>
    /// Runs every 60 seconds while isLogin is 1. The check happens before each pass, so after
    /// logout the loop ends at its next wake-up.
    /// </summary>
    IEnumerator CheckSystemMessage()
    {
        while (MireDex.isLogin == 1)
        {
            JsonData mSystemData = mBabyMessage.mRandomSysTemMessageContent();//读取弹出框数据
            mSystemData = null;
            // The handle is cleared before the null check, so each pass starts a new
            // CheckBaByMessage, and the system loop then stops itself through StopSystemMessage.
            mCheckBaByMessageCoroutine = null;
            if (mSystemData == null)
            {
                if (mCheckBaByMessageCoroutine == null)
                {
                    mCheckBaByMessageCoroutine = StartCoroutine(CheckBaByMessage());
                    Debug.Log("=====养成界面--宝宝的聊天气泡   10s一次 =====");
                }
                StopSystemMessage();
            }
            else
            {
                //系统气泡
                Debug.Log("=====养成界面--系统的聊天气泡   10s一次=========");
                string mSystemdataString = mSystemData.optString("content");
                // Notice types 1 to 5 each get their own tap handler: sign-in, quiz, prenatal
                // check, knowledge detail and system notice. Any other type shows no bubble.
                if ("1".Equals(mSystemData.optString("type")))
                {//签到数据
                    mBabyMessage.Say(mSystemdataString, ToClickSigninEvent, mSystemData);
                }
                else if ("2".Equals(mSystemData.optString("type")))
                {//答题
                    mBabyMessage.Say(mSystemdataString, ToDaTiEvent, mSystemData);
                }
                else if ("3".Equals(mSystemData.optString("type")))
                {//产检
                    mBabyMessage.Say(mSystemdataString, ToChanJianTongZhi, mSystemData);
                }
                else if ("4".Equals(mSystemData.optString("type")))
                {//知识库
                    mBabyMessage.Say(mSystemdataString, ToKnowledgeDetail, mSystemData);
                }
                else if ("5".Equals(mSystemData.optString("type")))
                {//系统通知
                    mBabyMessage.Say(mSystemdataString, ToXiTongTongZhi, mSystemData);
                }
            }

            yield return new WaitForSeconds(60f);
        }
    }

    //宝宝的聊天气泡
    IEnumerator CheckBaByMessage()
    {
        // Shows one baby bubble every 60 seconds while logged in. An entry whose isHappy is false
        // switches the animator to status 2 first.
        while (MireDex.isLogin == 1)
        {
            JsonData data = mBabyMessage.mGetBaByMessageContent();

            // Casting to bool needs isHappy to be a JSON boolean in the entry from
            // mGetBaByMessageContent.
            bool ishappy = (bool)data["isHappy"];
            if (!ishappy)
            {
                HappyAnimation(2);
            }


            mBabyMessage.Say(data.optString("content"));

            yield return new WaitForSeconds(60f);
        }
    }



    IEnumerator PlayAnimation()
    {
        // Pulls the index back into range: 21 becomes 20 to start a backward run, and -1 becomes 0
        // to start a forward run.
        if (currentTexture == 21)
        {
            currentTexture = 20;
        }
        else if (currentTexture == -1)
        {
            currentTexture = 0;
        }

        // Shows one sprite about every 1/60 s, so the 21 frames take about a third of a second. A
        // run ends when the index leaves 0..20 (21 forward, -1 backward), which is also the start
        // point for the next call.
        while (currentTexture >= 0 && currentTexture < 21)
        {
            mZhenImage.sprite = textureArray[currentTexture];
            if (ButStatus)
            {
                currentTexture--;
            }
            else
            {
                currentTexture++;
            }

            yield return new WaitForSeconds(0.0166666679f);
        }


        // ButStatus still holds this run's direction here: forward shows the three buttons and
        // backward hides them. It flips only after that.
        if (!ButStatus)
        {
            mPresentBut.gameObject.SetActive(true);
            mTouchBut.gameObject.SetActive(true);
            mDianZanBut.gameObject.SetActive(true);
        }
        else
        {
            mPresentBut.gameObject.SetActive(false);
            mTouchBut.gameObject.SetActive(false);
            mDianZanBut.gameObject.SetActive(false);
        }

        ButStatus = !ButStatus;

    }


    void StopRequestMessage()
    {
        // Each Stop helper nulls its handle after stopping, so the "== null" checks elsewhere can
        // start the coroutine again.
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
        // Hides the baby when another window covers this view.
        BabyCtrl.onHide();
    }

    public override void OnViewHidden()
    {
        // Stops all three coroutines when the view hides, so no bubble or request loop keeps
        // running behind other windows.
        if (mRequestMessageCoroutine != null)
        {
            StopCoroutine(mRequestMessageCoroutine);
            mRequestMessageCoroutine = null;
        }

        StopBaByMessage();
        StopSystemMessage();
    }

    public override void OnResumeAnimation()
    {
        base.OnResumeAnimation();
    }

}
