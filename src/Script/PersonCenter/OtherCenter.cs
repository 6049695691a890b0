/*
 * Runs a screen that shows another user's baby and lets the viewer like it, follow or unfollow it,
 * open the shop, or toggle a weekly panel. OnViewShown receives the baby's JSON record and stores
 * it in mData, then fills in the name, the pregnancy time or age, the balances, charm and
 * popularity. Like and follow clicks send POST requests through the SelbenexHttpRequest component
 * added in Awake. OnRequestSuccess routes each reply by its URL to update the labels, the follow
 * state and the baby's speech bubble. Every handler except back and the weekly toggle reads mData,
 * so OnViewShown must have set it before those buttons are used.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using Selbenex;

public class OtherCenter : SelbenexHttpRequestView
{
    /// <summary>
    /// 返回按钮
    /// </summary>
    public Button mBackBut;
    /// <summary>
    /// 充值按钮
    /// </summary>
    public Button mAddMoneyBut;
    /// <summary>
    /// 点赞按钮
    /// </summary>
    public Button mDianZanBut;
    /// <summary>
    /// 送礼按钮
    /// </summary>
    public Button mPresentBut;
    /// <summary>
    /// 宝宝关注按钮
    /// </summary>
    public Button btn_aboutBaby;
    /// <summary>
    /// 我的余额
    /// </summary>
    public Text tv_general_money;
    /// <summary>
    /// 我的钻石
    /// </summary>
    public Text tv_crystal_money;
    /// <summary>
    /// 宝宝昵称
    /// </summary>
    public Text tv_baby_name;
    /// <summary>
    /// 人气值
    /// </summary>
    public Text PopularText;
    /// <summary>
    /// 魅力值
    /// </summary>
    public Text FaceValueText;
    /// <summary>
    /// 充值怀孕时期
    /// </summary>
    public Text PregnantDate;
    /// <summary>
    /// 点赞动画的图片
    /// </summary>
    public Image mFavourImage;
    /// <summary>
    /// 展开一周变化的按钮
    /// </summary>
    public Button mButtonShowWeeklyWheel;
    /// <summary>
    /// 展开一周变化的列表
    /// </summary>
    public WeeklyWheel mWeeklyWheel;
    /// <summary>
    /// 小宝宝
    /// </summary>
    public LDBaby mBaby;
    /// <summary>
    /// 卡通聊天框
    /// </summary>
    public BabyMessage mBabyMessage;
    /// <summary>
    /// Created in Awake and registered with this view as receiver, so replies arrive at
    /// OnRequestSuccess and OnRequestError.
    /// </summary>
    private SelbenexHttpRequest mRequest;
    /// <summary>
    /// Seconds passed to the weekly panel's expand and shrink animations; the button rotations use
    /// their own 0.5f.
    /// </summary>
    private const float EXPAND_DURATION = 0.5f;
    /// <summary>
    /// Base size of the box behind each value label; ShowValueWithLeng resets to this before
    /// widening for longer values.
    /// </summary>
    private Vector2 ValueBoxV2 = new Vector2(68, 44f);

    /// <summary>
    /// json数据
    /// </summary>
    private LitJson.JsonData mData;
    /// <summary>
    ///关注状态
    /// </summary>
    private int is_attention;

    /// <summary>
    /// Static, so it outlives this view; OnViewShown reads it and clears it after one thank-you
    /// line.
    /// </summary>
    [HideInInspector]
    public static bool isBuyPresent = false;

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        // Added at runtime, so requests run on this view's GameObject.
        mRequest = gameObject.AddComponent < SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        mButtonShowWeeklyWheel.onClick.AddListener(ShowWeeklyWheel);          /// 显示一周宝宝变化的按钮添加监听
        btn_aboutBaby.onClick.AddListener(mClickAboutBabyEvent);                /// 关注按钮
        mBackBut.onClick.AddListener(OnClickBack);                              /// 返回主界面
        mAddMoneyBut.onClick.AddListener(OnClickAddMoneyBut);                   /// 充值按钮
        mDianZanBut.onClick.AddListener(OnClickDianZanBut);                     /// 点赞
        mPresentBut.onClick.AddListener(OnClickPresentBut);                     /// 礼物
        //monitor the innerBuy event and update ui
        Messenger.AddListener<LitJson.JsonData>("UpdateOtherCenterUI",UpdateUI);
    }

    /// <summary>
    /// 关注点击事件
    /// </summary>
    private void mClickAboutBabyEvent()
    {
        LitJson.JsonData obj = new LitJson.JsonData();
        obj["userid"] = MireDex.userInfo.getUid();
        obj["token"] = MireDex.userInfo.getToken();
        obj["child_id"] = mData.optString("id");
        // The flag picks the endpoint, and it only flips in OnRequestSuccess, so a second click
        // before the reply sends the same request again.
        if (is_attention == 1)
        {
            mRequest.RequestUrlByPost("/webservice/cancelAttentionChild", obj,"1");
        }
        else
        {
            mRequest.RequestUrlByPost("/webservice/attentionChild", obj,"1");
        }
    }

    private void OnDestroy()
    {
        // Pairs with the Messenger listener added in Awake, so the event no longer reaches this
        // view once it is destroyed.
        Messenger.RemoveListener<LitJson.JsonData>("UpdateOtherCenterUI",UpdateUI);
    }

    //update ui 
    void UpdateUI(LitJson.JsonData data)
    {
        Debug.LogError("==========UpdateOtherCenterUI===================");
        //update the crystal general money
        tv_crystal_money.text = MireDex.userInfo.getCrystal_money().ToString();
        // Balances come from the user info, not from the event payload, which supplies only
        // facevalue and popularity.
        tv_general_money.text = MireDex.userInfo.getGeneral_money().ToString();

        //update mei liliang 
        string FaceValue1 = data.optString("facevalue");
        ShowValueWithLeng(FaceValueText,FaceValue1);
        string popularity = data.optString("popularity");
        //update ren qi
        ShowValueWithLeng(PopularText,popularity);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Start()
    {
        // Sets the scene's ambient light colour once when this view starts.
        RenderSettings.ambientLight = new Color(0.533f, 0.364f, 0.301f, 0);
    }

    /// <summary>
    /// 当其他界面返回时，就会调用这个方法
    /// </summary>
    /// <param name="data"></param>
    /// <param name="result"></param>
    public override void OnViewShown(object data, object result)
    {

        // This gift thank-you is spoken on every show, and mLetGameObjectFalse is called on the
        // bubble right after.
        mBabyMessage.Say("谢谢叔叔给我买的礼物~ 宝宝好开心~");
        mBabyMessage.mLetGameObjectFalse();
        // With null data, mData and the labels keep what an earlier show set, and only the gift
        // check below runs.
        if (data != null)
        {
            
            // The shown data must be a JsonData, or the cast throws.
            mData = (JsonData)data;
            tv_baby_name.text = mData.optString("nickname");
            tv_crystal_money.text = MireDex.userInfo.getCrystal_money().ToString();
            tv_general_money.text = MireDex.userInfo.getGeneral_money().ToString();
            //是否是我的孩子 0 不是 1 是
            int is_mychild = mData.optInt("is_mychild");
            // Local copy of the follow flag, kept equal to mData["is_attention"] by the success
            // handlers.
            is_attention = mData.optInt("is_attention");
            // A flag of 1 labels the button "取消关注"; any other value labels it "关注".
            btn_aboutBaby.GetComponentInChildren<Text>().text = is_attention == 1 ? "取消关注" : "关注";
            //判断是什么时期 1 怀孕中 2 宝贝出生
            string period = mData.optString("period");

            //设置怀孕时间
            if (period == "1")
            {
                int week = mData.optInt("week");
                // For example, week 12 and day "3" give "12周+3天".
                PregnantDate.text = week+"周"+"+"+mData.optString("day")+"天";
            }
            else if(period == "2")
            {
                string year = mData.optString("year");
                string day = mData.optString("day");
                // Year "0" shows only days, so day "45" gives "45天"; year "2" gives "2岁45天". A
                // period other than "1" or "2" leaves the text unchanged.
                if (year=="0")
                {
                    PregnantDate.text = day + "天";
                }
                else
                {
                    PregnantDate.text = year +"岁"+ day + "天";
                }
                
            }

            
            
            //魅力值
            string FaceValue = mData.optString("facevalue");
            ShowValueWithLeng(FaceValueText, FaceValue);
            //人气值
            string popularity = mData.optString("popularity");
            ShowValueWithLeng(PopularText, popularity);
        }
        // Sex 1 gets the 叔叔 line and sex 2 the 阿姨 line; any other value says nothing, but the flag
        // is still cleared.
        if (isBuyPresent)
        {
            if (MireDex.userInfo.getSex() == 1)
            {
                mBabyMessage.Say("谢谢叔叔给我买的礼物~ 宝宝好开心~");
            }
            else if (MireDex.userInfo.getSex() == 2)
            {
                mBabyMessage.Say("谢谢阿姨给我买的礼物~ 宝宝好开心~");
            }

            isBuyPresent = false;
            
        }
    }
    /// <summary>
    ///点击显示不同的数值
    /// </summary>
    /// <param name="textforshow">Textforshow.</param>
    /// <param name="strfowshow">Strfowshow.</param>
    void ShowValueWithLeng(Text textforshow,string strfowshow)
    {
        textforshow.text = strfowshow;
        // Width grows by 12 for each character past the first: a 68-wide box holding "1234"
        // becomes 68+12*3 = 104. Empty or one-character values keep the base size.
        int length = strfowshow.Length;
        // The label's parent must carry a RectTransform; otherwise the cast gives null.
        RectTransform coninShow = textforshow.transform.parent.transform as RectTransform;
        if (coninShow.sizeDelta!=ValueBoxV2)
        {
            coninShow.sizeDelta = ValueBoxV2;
        }
        if (length>1)
        {
            length--;
            coninShow.sizeDelta = new Vector2(coninShow.rect.width+12*length,coninShow.rect.height);
        }
    }
    /// <summary>
    /// 当展开孕期表的按钮被按下 调整Button的方法
    /// </summary>
    private void ShowWeeklyWheel()
    {
        mWeeklyWheel.gameObject.SetActive(true);                                                           /// 设为活动
        mWeeklyWheel.PlayExpandAnimation(EXPAND_DURATION);                                                 /// 播放展开动画
        /// 调整按钮交互
        mButtonShowWeeklyWheel.onClick.RemoveListener(ShowWeeklyWheel);
        // The listener is removed first, so clicks during the half-second rotation do nothing. The
        // callback then attaches HideWeeklyWheel, so the button alternates between show and hide.
        SelbenexTweener.BeginRotateTween(mButtonShowWeeklyWheel.gameObject, Vector3.forward, 0f, 180f, ChangeBtnShowWeeklyWheel1, 0.5f);

    }
    /// <summary>
    /// 改变一周孕期表的按钮事件
    /// </summary>
    void ChangeBtnShowWeeklyWheel1()
    {
        // Runs when the 0 to 180 degree rotation ends.
        mButtonShowWeeklyWheel.onClick.AddListener(HideWeeklyWheel);
    }
    /// <summary>
    /// 当收缩孕期表的按钮被按下 调整Button的方法
    /// </summary>
    void HideWeeklyWheel()
    {
        mWeeklyWheel.PlayShrinkAnimation(EXPAND_DURATION);                                                 /// 播放收缩动画
        /// 调整按钮交互
        mButtonShowWeeklyWheel.onClick.RemoveListener(HideWeeklyWheel);
       
        // Turns from 180 to 360 degrees, completing the turn; ShowWeeklyWheel is reattached only
        // when this ends.
        SelbenexTweener.BeginRotateTween(mButtonShowWeeklyWheel.gameObject, Vector3.forward, 180f, 360f, ChangeBtnShowWeeklyWheel2, 0.5f);

    }
    /// <summary>
    /// 改变一周宝宝变化表的按钮事件
    /// </summary>
    void ChangeBtnShowWeeklyWheel2()
    {
        // The panel is deactivated only after the rotation, which lasts as long as the shrink
        // animation.
        mWeeklyWheel.gameObject.SetActive(false);                                                          /// 设为不活动
        mButtonShowWeeklyWheel.onClick.AddListener(ShowWeeklyWheel);
    }
    /// <summary>
    /// 返回上一页
    /// </summary>
    void OnClickBack()
    {
        // Closes this window with a push-out-to-bottom transition; nothing is passed back.
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom, null);
    }
    /// <summary>
    /// 点赞按钮被点击
    /// </summary>
    void OnClickDianZanBut()
    {
        // A missing or empty child id skips the request.
        if (string.IsNullOrEmpty(mData.optString("id")))
        {
            return;
        }
        LitJson.JsonData obj = new LitJson.JsonData();
        obj["userid"] = MireDex.userInfo.getUid();
        obj["token"] = MireDex.userInfo.getToken();
        obj["child_id"] = mData.optString("id");
        mRequest.RequestUrlByPost("/webservice/addZanRecord",obj,"1");
    }
    /// <summary>
    ///充value按钮被按下
    /// </summary>
    void OnClickAddMoneyBut()
    {
        // ShowWindow passes no data, so the buy target and child details reach the shop through
        // these static fields. Scroll position 0 is used here and 1 for presents.
        VirtualShop.BuyFor = "Other";
        VirtualShop.mScrollTo = 0;
        PresentAleart.is_mychild = mData.optString("is_mychild");
        PresentAleart.child_id = mData.optString("id");
        PresentAleart.childName = mData.optString("nickname");
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/VirtualShop/VirtualShop"), null, Transition.PushInFromBottom); 
    }
    /// <summary>
    /// 送礼button被按下
    /// </summary>
    void OnClickPresentBut()
    {
        VirtualShop.BuyFor = "Other";
        VirtualShop.mScrollTo = 1;
        PresentAleart.is_mychild = mData.optString("is_mychild");
        PresentAleart.child_id = mData.optString("id");
        PresentAleart.childName = mData.optString("nickname");
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/VirtualShop/VirtualShop"), null, Transition.PushInFromBottom);         
    }

    public override void OnRequestSuccess(string url, JsonData data)
    {
        // Replies are routed by comparing the request URL with each endpoint string.
        if (url.Equals("/webservice/addZanRecord"))
        {
            
            Debug.LogError("点赞的数据：===="+data.ToJson());

            // The reply must contain a "child" object holding the new popularity total and the
            // increase.
            JsonData child = data["child"];
            //点赞后的人气值
            string popularity = child.optInt("popularity").ToString();
            //增加的人气数
            string numberOfIncrease = "+" + child.optString("value");
            // The label shows the new total at once; then the like image scales from 1.5 down to
            // 1, and an add-value tween shows "+value" over the popularity text.
            ShowValueWithLeng(PopularText, popularity);
            SelbenexTweener.BeginScaleTween(mFavourImage.gameObject, Vector3.one * 1.5f, Vector3.one, null, 0.5f, false, 0f, SelbenexTweenCurves.TweenMethod.easeInBack);
            SelbenexTweener.BeginAddValueTween(PopularText.gameObject, null, popularity, numberOfIncrease, PopularText.fontSize, 1f, 0.7f, SelbenexTweenCurves.TweenMethod.easeInBack, TextTrans.RightToCurrennt);
            string role_name = child.optString("role_name");
            if (MireDex.userInfo.getSex() == 1)
            {
                mBabyMessage.Say("谢谢叔叔给我点赞，么么哒~");
            }
            else if(MireDex.userInfo.getSex() == 2)
            {
                mBabyMessage.Say("谢谢阿姨给我点赞，么么哒~");
            }

        }
        //取消关注
        else if ("/webservice/cancelAttentionChild".Equals(url))
        {
            if (MireDex.userInfo.getSex() == 1)
            {
                mBabyMessage.Say("呜呜呜，谢谢叔叔曾经对我的关注");
            }
            else if (MireDex.userInfo.getSex() == 2)
            {
                mBabyMessage.Say("呜呜呜，谢谢阿姨曾经对我的关注");
            }
            // Label, flag and mData are updated together, so the next click and a later re-show
            // agree on the state.
            btn_aboutBaby.GetComponentInChildren<Text>().text = "关注";
            is_attention = 0;
            mData["is_attention"] = is_attention;   
        }

        //关注
        else if ("/webservice/attentionChild".Equals(url))
        {
            if (MireDex.userInfo.getSex() == 1)
            {
                mBabyMessage.Say("谢谢叔叔关注我，么么哒~");
            }
            else if (MireDex.userInfo.getSex() == 2)
            {
                mBabyMessage.Say("谢谢阿姨关注我，么么哒~");
            }
            btn_aboutBaby.GetComponentInChildren<Text>().text = "取消关注";
            is_attention = 1;
            mData["is_attention"] = is_attention;   
        }
    }

    public override void OnRequestError(string url, string status, string msg)
    {
        // For any failed URL, the error message is spoken in the baby's bubble.
        mBabyMessage.Say(msg);
    }

	/// <summary>
	/// Request start and end, and the covered and resume animations, need no work on this screen.
	/// </summary>
	public override void OnRequestStart (string url)
	{}
	public override void OnRequestEnd (string url)
	{}
    public override void OnCoveredAnimation()
    {}
    public override void OnResumeAnimation()
    {}
}
