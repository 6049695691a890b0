/*
 * Home view for the selected baby: shows its nickname, popularity and intimacy from the global
 * MireDex.SelectBaby, posts touch and like requests, and shows its speech bubbles. OnViewShown
 * stores the JsonData it is passed and calls ShowDate, and every server reply comes back through
 * OnRequestSuccess or OnRequestError, dispatched by URL. Bubble notices from getBubbleNotice are
 * appended to the static BabyMessage.mSystemMessageContent list. CheckSystemMessage then shows one
 * notice every 10 seconds while logged in, and hands over to the random baby-chatter loop when
 * none is returned. Tapping a notice runs a handler that opens a window and removes that notice
 * from the shared list; OnViewHidden stops all three coroutine handles.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using UnityEngine.UI;
using Selbenex;
using UnityEngine.Events;
public class LDSwitchBabyDevelop : Selbenex.SelbenexView, Selbenex.ISelbenexHttpReciever
{
    private bool ButStatus;
    private int currentTexture;
    public GameObject mDownGame;
    public Button mButtonShowWeeklyWheel;
    public Button btn_add_money;
    public Button Btn_ChangGeBaBy;
    public Button btn_back;
    public Image iv_food;
    public Image iv_Nursing;
    public Image iv_medical;
    public Image iv_play;
    public Image iv_clothing;
    public Text tv_baby_name;
    public Text IntimacyText;
    public Text PopularText;
    public Text FaceValueText;
    public Text PregnantDate;

    public LDBaby mBaby;

    public BabyMessage mBabyMessage;

    public WeeklyWheel mWeeklyWheel;

    /// <summary>
    /// Set from the login state in Start and flipped each time OnAnimationEnd runs.
    /// </summary>
    private bool isStatusPanelShowing = true;

    /// <summary>
    /// One duration shared by the wheel's expand and shrink animations and by the 180-degree button
    /// rotation, so both finish together.
    /// </summary>
    private const float EXPAND_DURATION = 0.5f;

    private SelbenexHttpRequest mRequest;

    /// <summary>
    /// These coroutine handles are null while not running; each Stop method stops its coroutine and
    /// resets the handle to null, so a later null check can start it again.
    /// </summary>
    private Coroutine mRequestMessageCoroutine;

    private Coroutine mCheckBaByMessageCoroutine;

    private Coroutine mCheckSystemMessageCoroutine;

    /// <summary>
    /// 是否买了宝宝礼物
    /// </summary>
    [HideInInspector]
    public static bool isBuyPresent = false;

    [SerializeField]
    LDBaby BabyCtrl;

    /// <summary>
    /// Starts at 0; the first error whose status starts with 9006 opens the login window and sets
    /// it to 2, so that window opens at most once for this instance.
    /// </summary>
    private int isFirstLoad=0;

    /// <summary>
    /// Set to 1 after the first general error, so the login redirect for status 9000 or 9008
    /// happens only once; the error message itself is still said every time.
    /// </summary>
    private int isFirst = 0;

    /// <summary>
    /// Makes the touch-limit reply (status 1002) speak its message only the first time it arrives.
    /// </summary>
    private bool Is_Touched=false;

    /// <summary>
    /// 当前要展示的宝宝数据
    /// </summary>
    private JsonData mData;

    void Awake()
    {
        // The request component is created in Awake, which Unity runs before Start for this
        // object.
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        btn_add_money.onClick.AddListener(mClickAddMoneyEvent);
        btn_back.onClick.AddListener(mClickBackEvent);
    }

   /// <summary>
   /// Base size (68 by 44) of a value box; ShowValueWithLeng resets each box to this size before
   /// widening it.
   /// </summary>
   private Vector2 ValueBoxV2 = new Vector2(68, 44);
	// Use this for initialization
	void Start () 
    {
        btn_back.onClick.AddListener(mClickBackEvent);
        mWeeklyWheel.gameObject.SetActive(false);

        // isLogin 1 means logged in; any other value starts with the status panel flag off.
        if (MireDex.isLogin == 1)
        {
            isStatusPanelShowing = true;
            
        }
        else
        {
            isStatusPanelShowing = false;
        }
    }

    /// <summary>
    /// Toggles between 1 and 0 in mClickChangBaBy. Both branches hide the wheel, but the button is
    /// re-shown only on the 0 to 1 step.
    /// </summary>
    private int mDefaultBaby = 1;

    public override void OnViewShown(object data, object result)
    {
        mWeeklyWheel.gameObject.SetActive(false);
        // The shown data must be JsonData; any other type throws InvalidCastException on this
        // cast.
        mData = (JsonData)data;
        ShowDate();
    }

    public override void OnViewHidden()
    {
        // Stopping the timers when hidden keeps the 10- and 60-second loops from saying bubbles on
        // a view that is not visible.
        StopRequestMessage();
        StopBaByMessage();
        StopSystemMessage();
    }

    
    private void mClickChangBaBy()
    {
        if (mDefaultBaby == 0)//表示是默认的宝宝不让关闭
        {
            mWeeklyWheel.gameObject.SetActive(false);
            mButtonShowWeeklyWheel.gameObject.SetActive(true);
            mDefaultBaby = 1;
        }
        else if (mDefaultBaby == 1)
        {
            mWeeklyWheel.gameObject.SetActive(false);
            mButtonShowWeeklyWheel.gameObject.SetActive(false);
            mDefaultBaby = 0;
        }
    }


    /// <summary>
    /// 商城
    /// </summary>
    private void mClickAddMoneyEvent()
    {
        if (RalraRix.JudgeLogin(false))
        {
            // Static fields on VirtualShop are set to scroll position 0 and buyer "Me" before the
            // shop window is instantiated.
            VirtualShop.mScrollTo = 0;
            VirtualShop.BuyFor = "Me";
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/VirtualShop/VirtualShop"), null, Transition.PushInFromBottom, null, true);
        }
    }
	/// <summary>
	/// 跳转到消息列表
	/// </summary>
    private void mClickMessegeEvent()
    {
        if (RalraRix.JudgeLogin(false))
        {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Messege/HistoricalMessegeActivity"), null, Transition.PushInFromBottom, null, true);
        }
    }


    /// <summary>
    /// Checks run in a fixed order: logged in, then a baby selected, then that baby has an id. The
    /// first failing check says a bubble whose tap opens login or add-baby, and only when all three
    /// pass is the touch request posted.
    /// </summary>
    private void TouchBabyEvent()
    {
        if (MireDex.isLogin == 0)
        {
            mBabyMessage.Say("各位宝爸宝妈，登录之后才可以抚摸您的宝宝哦~", ToLogin);
            return;
        }

        if (MireDex.SelectBaby == null)
        {
            mBabyMessage.Say("各位宝爸宝妈，创建宝宝后才可以抚摸您的宝宝哦~", mToAddBabyEvent);
            return;
        }

        if (string.IsNullOrEmpty(MireDex.SelectBaby.optString("id")))
        {
            mBabyMessage.Say("各位宝爸宝妈，异空间发生了错误，请重新登陆", ToLogin);
            return;
        }

        RequestTouchBaby();
    }

    /// <summary>
    /// 返回
    /// </summary>
    private void mClickBackEvent()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom, null, true, true);
    }

	/// <summary>
	/// 显示健康任务
	/// </summary>
    private void ShowHeathlyBox()
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Healthy/Healthy"), null, Transition.PushInFromBottom, null, true);
    }

    /// 普通签到
    private void ClickSigninEvent()
    {
        if (RalraRix.JudgeLogin(false))
        {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Signin/Sginin"), null, Transition.PushInFromBottom, null, true);
    }
    }
    /// 宝宝信息
    private void ClickBabyinfoEvent()
    {
        if (RalraRix.JudgeLogin(false))
        {
            if (MireDex.SelectBaby == null)
            {
                mBabyMessage.Say("各位宝爸宝妈，创建宝宝后才可以查看宝宝的信息哦~", mToAddBabyEvent);
            }
            else
            {
                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/BabyInfo/BabyInfo"), null, Transition.None, null, true);
            }
        }
    }

	/// 切换状态栏的动画时间
    private void OnAnimationEnd()
    {
        isStatusPanelShowing = !isStatusPanelShowing;
    }

	/// 去登陆
    private void ToLogin(object obj)
    {
        ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Login/Login"), null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
    }

	/// 去添加宝宝
    private void mToAddBabyEvent(object obj)
    {
        ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/AddBaby/AddBaby"), null, Transition.PushInFromTop, null, true);
    }

	/// 气泡中签到的点击事件
    private void ToClickSigninEvent(object data)
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Signin/Sginin"), null, Transition.PushInFromBottom, null, true);
        // Drops the tapped notice from the shared static list that getBubbleNotice results are
        // appended to; each bubble handler below ends with the same step.
        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }
    }

	/// 去答题
    private void ToDaTiEvent(object data)
    {
        ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/BabyInfo/AnsWerActivity"), null, Transition.PushInFromRight, null, false);

        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }
    }

    private void ToChanJianTongZhi(object data)
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/ChanJianShiJian"), null, Transition.PushInFromBottom, null, true);

        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }
    }

    private void ToKnowledgeDetail(object data)
    {
        JsonData knowData = (JsonData)data;

        // This local mData hides the field of the same name; the notice's content becomes the
        // detail window's title and its url becomes the page to open.
        JsonData mData = new JsonData();
        mData["title"] = knowData.optString("content");
        mData["url"] = knowData.optString("url");

        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail"), mData, Transition.PushInFromBottom, null, true);

        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }
    }

    private void ToXiTongTongZhi(object data)
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Messege/HistoricalMessegeActivity"), null, Transition.PushInFromBottom, null, true);

        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }
    }

	/// 展开我的周档
    private void ShowWeeklyWheel()
    {
        mWeeklyWheel.gameObject.SetActive(true);
        mWeeklyWheel.PlayExpandAnimation(EXPAND_DURATION);
        // The show handler is removed before the rotation starts and HideWeeklyWheel is added only
        // in the tween's end callback, so clicks during the 0-to-180 rotation do nothing.
        mButtonShowWeeklyWheel.onClick.RemoveListener(ShowWeeklyWheel);
        SelbenexTweener.BeginRotateTween(mButtonShowWeeklyWheel.gameObject, Vector3.forward, 0, 180, ChangeBtnShowWeeklyWheel1, EXPAND_DURATION, false, 0f, SelbenexTweenCurves.TweenMethod.easeOutBack);
    }

    private void ChangeBtnShowWeeklyWheel1()
    {
        mButtonShowWeeklyWheel.onClick.AddListener(HideWeeklyWheel);
    }

	/// 隐藏我的周档
    private void HideWeeklyWheel()
    {
        // Reverse of ShowWeeklyWheel: shrinks the wheel, rotates the button from 180 to 360, and
        // puts the show handler back when the rotation ends.
        mWeeklyWheel.PlayShrinkAnimation(EXPAND_DURATION);
        mButtonShowWeeklyWheel.onClick.RemoveListener(HideWeeklyWheel);
        SelbenexTweener.BeginRotateTween(mButtonShowWeeklyWheel.gameObject, Vector3.forward, 180, 360, ChangeBtnShowWeeklyWheel2, EXPAND_DURATION, false, 0f, SelbenexTweenCurves.TweenMethod.easeOutBack);
    }

    private void ChangeBtnShowWeeklyWheel2()
    {
        // The wheel is deactivated only here, after the shrink and rotation have finished.
        mWeeklyWheel.gameObject.SetActive(false);
        mButtonShowWeeklyWheel.onClick.AddListener(ShowWeeklyWheel);
    }

	/// 请求系统的聊天气泡
    private void RequestSystemMessage()
    {
        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();

        // due_date is sent only when the user has a non-empty one.
        if (!string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
        {
            data["due_date"] = MireDex.userInfo.getDue_date();
        }

        mRequest.RequestUrlByPost("/webservice/getBubbleNotice", data, "1");
    }

    private void RequestGetDefaultBaby()
    {
        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();

        mRequest.RequestUrlByPost("/webservice/getDefaultChild", data, "1");
    }

	/// 请求触摸宝宝
    private void RequestTouchBaby()
    {
        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        // Reads the id of the current SelectBaby; TouchBabyEvent has already checked that it is
        // present.
        data["child_id"] = MireDex.SelectBaby.optString("id");

        mRequest.RequestUrlByPost("/webservice/touchChild", data, "1");
    }

    private void RequestZanForBaby()
    {
        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        data["child_id"] = MireDex.SelectBaby.optString("id");

        mRequest.RequestUrlByPost("/webservice/addZanRecord", data, "1");
    }

    #region callback
    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/getBubbleNotice"))
        {
            Debug.Log("系统的聊天气泡：====" + data.ToJson());

            // Each notice in "list" is appended, so the shared list grows with every reply until
            // notices are removed by tapping them.
            JsonData listMessage = data["list"];
            if (listMessage.Count >0)
            {
                for (int i = 0; i < listMessage.Count; i++)
                {
                    BabyMessage.mSystemMessageContent.Add(listMessage[i]);
                }
            }


            // Both loops are stopped first so the null check below always passes and starts a new
            // system-message loop; every bubble reply therefore restarts the 10-second cycle.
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
            JsonData data1 = data["child"];
            // The gain shown in the tween, e.g. value "5" gives "+5", comes from the top level of
            // the reply, while the new total comes from its "child" object.
            string valueShow = "+" + data.optString("value");

            // A reply for a child other than the one selected now leaves the display and bubbles
            // unchanged.
            if(MireDex.SelectBaby.optString("id")==data1.optString("child_id"))
            { 

                string valueIntimacy = data1.optString("intimacy");
                SelbenexTweener.BeginAddValueTween(IntimacyText.gameObject, null, valueIntimacy, valueShow, IntimacyText.fontSize, 1, 0.7f, SelbenexTweenCurves.TweenMethod.easeInBack, TextTrans.RightToCurrennt);


               string RoleName=MireDex.SelectBaby.optString("role_name");

                // With period "1" and a child that is not the user's own, the thanks depends on
                // sex: 1 and 2 each get a line, any other value says nothing. Every other case
                // thanks the baby's role_name.
                if (MireDex.SelectBaby.optString("period") == "1")
                {
                    if ("0".Equals(MireDex.SelectBaby.optString("is_mychild")))
                    {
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
                        mBabyMessage.Say("谢谢" + RoleName + "抚摸我~ 宝宝好开心~");
                    }
                }
                else
                {
                    mBabyMessage.Say("嘻嘻~" + RoleName + "么么哒~");
                }

            }

        }
        else if (url.Equals("/webservice/addZanRecord"))
        {
            Debug.LogError("点赞的数据：====" + data.ToJson());

            JsonData data1 = data["child"];

            // The popularity total is read as an int and turned back into text; the box is resized
            // for its length before the "+value" tween runs on it.
            string ValuePop = data1.optInt("popularity").ToString();

            ShowValueWithLeng(PopularText, ValuePop);


            string valueShow = "+" + data.optString("value");
            SelbenexTweener.BeginAddValueTween(PopularText.gameObject, null, ValuePop, valueShow, PopularText.fontSize, 1, 0.7f,
              SelbenexTweenCurves.TweenMethod.easeInBack, TextTrans.RightToCurrennt);

            string RoleName = MireDex.SelectBaby.optString("role_name");
            if ("0".Equals(MireDex.SelectBaby.optString("is_mychild")))
            {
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
                mBabyMessage.Say("谢谢" + RoleName + "给我点赞~ 么么哒~");
            }
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        // Checked in order: a status starting with 9006 wins for any URL, then the touch limit
        // 1002, and every other error falls to the last branch.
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
            if (!Is_Touched)
            {
                mBabyMessage.Say(msg);
                Is_Touched = true;
            }
        }
        else
        {
            if (isFirst == 0)
            {
                if ("9000".Equals(status))
                {
                    GameObject go = SelbenexUtil.Instantiate("UIPrefabs/Login/Login");
                    ViewManager.inst.ShowWindow(go, null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeOutBack, false);
                }
                else if ("9008".Equals(status))
                {
                    GameObject go = SelbenexUtil.Instantiate("UIPrefabs/Login/Login");
                    // Besides opening login, 9008 sets isLogin to 0, which ends each bubble loop
                    // at its next while check.
                    MireDex.isLogin = 0;
                    ViewManager.inst.ShowWindow(go, null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeOutBack, false);
                }
                isFirst = 1;
            }


            // Said for every error in this branch, including after the one-time login redirect.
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

    #region 切换宝宝的数据展示

    private void ShowDate()
    {

        int type = mData.optInt("type");

        // The displayed values come from the global SelectBaby, not from the data passed to
        // OnViewShown.
        JsonData mData1 = MireDex.SelectBaby;

        tv_baby_name.text = mData1.optString("nickname");

        string BabPopularity = mData1.optString("popularity");

        ShowValueWithLeng(PopularText, BabPopularity);

        string BabIntimacy = mData1.optString("intimacy");

        ShowValueWithLeng(IntimacyText, BabIntimacy);


        if (isBuyPresent)
        {
            mBabyMessage.Say("谢谢" + MireDex.SelectBaby.optString("role_name") + "给我买的礼物~ 宝宝好开心~");
            isBuyPresent = false;
        }
    }


    /// <summary>
    /// Widens the parent box by 12 for each character after the first. Example: "123" has length 3,
    /// so StrNum becomes 2 and the box goes from 68 by 44 to 92 by 44; a one-character value keeps
    /// 68. The text's parent must be a RectTransform or the cast throws.
    /// </summary>
    private void ShowValueWithLeng(Text textforshow,string strfowshow)
    {
        textforshow.text = strfowshow;
        int StrNum = strfowshow.Length;
        RectTransform BabyBox = ((RectTransform)textforshow.transform.parent.transform);

        if (BabyBox.sizeDelta != ValueBoxV2)
        {
            BabyBox.sizeDelta = ValueBoxV2;
        }

        if (StrNum > 1)
        {
            StrNum--;
            BabyBox.sizeDelta = new Vector2(BabyBox.rect.width + StrNum * 12, BabyBox.rect.height);

        }
    }

	/// 请求系统的聊天气泡
    private IEnumerator StartRequestSystemMessage()
    {
        Debug.Log("=====请求系统的聊天气泡  60fs一次=====");

        // Posts a bubble request every 60 seconds and stops once isLogin is no longer 1.
        while (MireDex.isLogin == 1)
        {
            RequestSystemMessage();
            yield return new WaitForSeconds(60);
        }
    }

	/// 检查系统的聊天气泡   10s一次
    private IEnumerator CheckSystemMessage()
    {
        Debug.Log("=====系统的聊天气泡   10s一次=========");

        while (MireDex.isLogin == 1)
        {
            var mSystemData = mBabyMessage.mRandomSysTemMessageContent();

            // When no notice comes back, this loop stops its own handle and starts the
            // baby-chatter loop if it is not already running.
            if (null == mSystemData)
            {
                StopSystemMessage();

                if (mCheckBaByMessageCoroutine == null)
                {
                    mCheckBaByMessageCoroutine = StartCoroutine(CheckBaByMessage());
                }

            }
            else
            {
                string messgetitle = mSystemData.optString("content");

                // Types 1 to 5 each pick the window the bubble opens on tap; the notice is passed
                // as callback data so the handler can remove it. Any other type shows nothing this
                // round.
                if ("1".Equals(mSystemData.optString("type")))
                {
                    mBabyMessage.Say(messgetitle, ToClickSigninEvent, mSystemData);
                }
                else if ("2".Equals(mSystemData.optString("type")))
                {
                    mBabyMessage.Say(messgetitle, ToDaTiEvent, mSystemData);
                }
                else if ("3".Equals(mSystemData.optString("type")))
                {
                    mBabyMessage.Say(messgetitle, ToChanJianTongZhi, mSystemData);
                }
                else if ("4".Equals(mSystemData.optString("type")))
                {
                    mBabyMessage.Say(messgetitle, ToKnowledgeDetail, mSystemData);
                }
                else if ("5".Equals(mSystemData.optString("type")))
                {
                    mBabyMessage.Say(messgetitle, ToXiTongTongZhi, mSystemData);
                }
              

            }



            yield return new WaitForSeconds(10);
        }
    }
	/// 检查宝宝的聊天气泡   10s一次     
    private IEnumerator CheckBaByMessage()
    {
        Debug.Log("=====宝宝的聊天气泡   10s一次 =====");

        while (MireDex.isLogin == 1)
        {
            // Says one random baby line every 10 seconds while logged in; it runs only after
            // CheckSystemMessage finds no notice.
            mBabyMessage.Say(mBabyMessage.mRandomBaByMessageContent());

            yield return new WaitForSeconds(10);
        }
    }

	/// 停止请求系统的聊天气泡
    private void StopRequestMessage()
    {
        // When the coroutine is not running, the handle is null and nothing happens.
        if (mRequestMessageCoroutine != null)
        {
            StopCoroutine(mRequestMessageCoroutine);
            mRequestMessageCoroutine = null;
        }
    }

	/// 停止宝宝的聊天气泡
    private void StopBaByMessage()
    {
        if (mCheckBaByMessageCoroutine != null)
        {
            StopCoroutine(mCheckBaByMessageCoroutine);
            mCheckBaByMessageCoroutine = null;
        }
    }

	/// 停止系统的聊天气泡
    private void StopSystemMessage()
    {
        if (mCheckSystemMessageCoroutine != null)
        {
            StopCoroutine(mCheckSystemMessageCoroutine);
            mCheckSystemMessageCoroutine = null;
        }
    }

    #endregion
    /// <summary>
    /// Covering and resuming this view play no animation.
    /// </summary>
    public override void OnCoveredAnimation()
    {

    }

    public override void OnResumeAnimation()
    {

    }
}
