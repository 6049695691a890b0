/*
 * Screen for the bedtime activity. Messages named BC_SCENCE_SLEEP_ANIMATION_START_OR_END drive a
 * staged sequence: each one sets sleepProgress to 0, 1 or 2, plays a clip and flies a prompt image
 * toward the baby. SleepDownMove items read sleepProgress and advance it as props are dropped on
 * the baby, and a value of 3 ends the sequence. Showing the view activates the LDBaby model, waits
 * for its transform to hide the bear and music player props, and requests the default child to
 * fill the name label. Hiding the view stops the bubble coroutines, the audio and the model.
 */
using System.Collections;
using DG.Tweening;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class SleepBabyDevelop : SelbenexView, ISelbenexHttpReciever
{
    /// <summary>
    /// Step direction for PlayAnimation: true counts currentTexture down, false counts it up.
    /// </summary>
    private bool ButStatus;
    /// <summary>
    /// Frame index stepped by PlayAnimation, which keeps it between -1 and 21.
    /// </summary>
    private int currentTexture;
    public Image iv_prompt_NipplePrompt;
    public Image iv_prompt_TeddyBear;
    public Image iv_prompt_MusicPlayer;
    public Image iv_prompt_bg;
    public Button btn_Nozzle, btn_Towel, btn_soap;
    public Button Btn_ChangGeBaBy;
    public Button btn_back;
    public Text tv_baby_name;
    public BabyMessage mBabyMessage;
    private float startPosY;
    private float endPosY;
    private SelbenexHttpRequest mRequest;
    [HideInInspector]
    public static bool isBuyPresent = false;
    public Transform Bear;
    public Transform MusicPlayer;
    /// <summary>
    /// Set from the login state in Start and flipped on each OnAnimationEnd.
    /// </summary>
    private bool mIsStatusPanelShowing = true;
    private Vector2 ValueBoxV2 = new Vector2(68, 44);
    [SerializeField]
    private LDBaby BabyCtrl;
    private int mDefaultBaby = 1;
    private Coroutine mRequestMessageCoroutine;
    private Coroutine mCheckBaByMessageCoroutine;
    private Coroutine mCheckSystemMessageCoroutine;
    /// <summary>
    /// Starts at -1, before any message arrives. A SleepDownMove item answers drags only while its
    /// label number equals this value.
    /// </summary>
    public int sleepProgress = -1;//0:动画进行到喂奶,1:动画进行到抚摸,2:动画进行到播放音乐,3:动画真正结束
    /// <summary>
    /// Stays 0 until the first error whose status begins with 9006 opens the login window, then
    /// becomes 2 so that window opens only once.
    /// </summary>
    private int isFirstLoad = 0;
    private int isFirst = 0;
    private bool Is_Touched = false;
    private GameObject promptGo;

    private Vector3 promptGoStart;
    void Awake()
    {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        btn_back.onClick.AddListener(mClickBackEvent);
        //监测
        Messenger.AddListener<JsonData>("BC_SCENCE_SLEEP_ANIMATION_START_OR_END", ReceiveAnimationState);
        // The model stays inactive until OnViewShown.
        BabyCtrl.gameObject.SetActive(false);
    }

    private void ReceiveAnimationState(JsonData data)
    {
        // After the last step, further messages are ignored entirely, their content included.
        if (this.sleepProgress == 3)
        {
            return;
        }

        // Every accepted message is spoken before the switch, even when its next value is not 2, 3
        // or 4.
        mBabyMessage.Say(data.optString("content"), null, string.Empty);
        // next maps to sleepProgress offset by two. A message with next 3 sets progress to 1,
        // plays the second clip and flies iv_prompt_TeddyBear.
        switch (data.optInt("next"))
        {
            case 2:
                this.sleepProgress = 0;
                BaByPlayMusic.Instance.Play("zhun_bei_shui_jiao_2");
                this.PromptAnimation(this.iv_prompt_NipplePrompt.gameObject);
                break;
            case 3:
                this.sleepProgress = 1;
                BaByPlayMusic.Instance.Play("yao_wan_ju_xiong");
                this.PromptAnimation(this.iv_prompt_TeddyBear.gameObject);
                break;
            case 4:
                this.sleepProgress = 2;
                BaByPlayMusic.Instance.Play("chang_yao_lan_qu");
                this.PromptAnimation(this.iv_prompt_MusicPlayer.gameObject);
                break;
        }

    }
    void OnDestroy()
    {
        Messenger.RemoveListener<JsonData>("BC_SCENCE_SLEEP_ANIMATION_START_OR_END", ReceiveAnimationState);
    }
    void Start()
    {
        RalraRix.ShowAlpahWindow();

        // Only an isLogin value of 1 counts as logged in.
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
        RalraRix.HideAlphaWindow();
        BabyCtrl.gameObject.SetActive(true);
        // A coroutine is used because the model's transform may not exist yet, so GetAnimator
        // polls for it.
        StartCoroutine(GetAnimator());
        RequestGetDefaultBaby();
    }

    IEnumerator GetAnimator()
    {

        while (BabyCtrl.babyTransform == null)
        {
            // Polls once per frame. If babyTransform never appears, the loop runs until the
            // coroutine is stopped or this object is disabled or destroyed.
            yield return new WaitForEndOfFrame();
        }
        // Find returns null for a missing child, and the SetActive calls below would then throw.
        // SleepDownMove also uses these two fields.
        MusicPlayer = BabyCtrl.babyTransform.Find("MusicPlayer");
        Bear = BabyCtrl.babyTransform.Find("Bear");
        MusicPlayer.gameObject.SetActive(false);
        Bear.gameObject.SetActive(false);

        BabyCtrl.SetModelIsShow(false, false);
        BabyCtrl.SetIsRotate(false);
    }


    public override void OnViewHidden()
    {
        StopRequestMessage();
        StopBaByMessage();
        StopSystemMessage();
        BaByPlayMusic.Instance.Stop();
        BabyCtrl.onHide();
        BabyCtrl.gameObject.SetActive(false);
    }
    #region 页面响应事件

    void OnClickClose()
    {
        ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom);
    }

    void mClickMessegeEvent()
    {
        if (RalraRix.JudgeLogin(false))
        {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Messege/HistoricalMessegeActivity"),
                                        null, Transition.PushInFromBottom);
        }
    }

    void mClickBackEvent()
    {
        BaByPlayMusic.Instance.Stop();
        BabyCtrl.onHide();
        BabyCtrl.gameObject.SetActive(false);
        ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom);

    }


    void OnAnimationEnd()
    {
        mIsStatusPanelShowing = !mIsStatusPanelShowing;
    }

    #endregion
    #region 聊天气泡点击回调
    void ToClickSigninEvent(object data)
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Signin/Sginin"), null, Transition.PushInFromBottom);
        // The clicked bubble's data is removed from the static BabyMessage.mSystemMessageContent,
        // the same collection OnRequestSuccess appends to. The handlers below repeat this pattern.
        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }

    }

    void ToDaTiEvent(object data)
    {
        ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/BabyInfo/AnsWerActivity"),
                                                                null, Transition.PushInFromRight, null, false);
        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }

    }
    void ToChanJianTongZhi(object data)
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/ChanJianShiJian"), null, Transition.PushInFromBottom);
        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }
    }

    void ToKnowledgeDetail(object data)
    {
        // data must be JsonData or the cast throws InvalidCastException. Its content and url
        // become the detail window's title and url.
        JsonData jsonData = (JsonData)data;
        JsonData paramete = new JsonData();
        paramete["title"] = jsonData.optString("content");
        paramete["url"] = jsonData.optString("url");
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail"), paramete, Transition.PushInFromBottom);
        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }
    }

    void ToXiTongTongZhi(object data)
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Messege/HistoricalMessegeActivity"), null, Transition.PushInFromBottom);
        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }
    }
    #endregion
    #region ISelbenexHttpReciever implementation 网络请求回调
    //获取默认宝宝
    void RequestGetDefaultBaby()
    {
        JsonData param = new JsonData();
        param["userid"] = MireDex.userInfo.getUid();
        param["token"] = MireDex.userInfo.getToken();
        mRequest.RequestUrlByPost("/webservice/getDefaultChild", param, "1");
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        // Responses are dispatched by an exact path match against the request URL.
        if ("/webservice/getDefaultChild".Equals(url))
        {
            Debug.Log("默认宝宝数据：====" + data.ToJson());
            MireDex.SelectBaby = data["child"];
            // ShowDate runs only when the response has a non-null child.
            if (MireDex.SelectBaby != null)
            {
                ShowDate();
            }
        }
        else if (url.Equals("/webservice/getBubbleNotice"))
        {
            Debug.Log("系统的聊天气泡：====" + data.ToJson());
            JsonData bubblelist = data["list"];
            // Every bubble is appended with no duplicate check, so a repeated response adds its
            // entries again.
            if (bubblelist.Count > 0)
            {
                for (int i = 0; i < bubblelist.Count; i++)
                {
                    BabyMessage.mSystemMessageContent.Add(bubblelist[i]);
                }
            }
            StopBaByMessage();
            StopSystemMessage();
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        // Only the first failure whose status begins with 9006 opens the login window; all other
        // errors are ignored.
        if (status.StartsWith("9006") && isFirstLoad == 0)
        {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Login/Login"), null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
            isFirstLoad = 2;
        }
    }

    public void OnRequestStart(string url)
    {

    }

    public void OnRequestEnd(string url)
    {

    }

    #endregion
    #region 显示数据
    void ShowDate()
    {
        JsonData babyData = MireDex.SelectBaby;
        tv_baby_name.text = babyData.optString("nickname");

    }

    #endregion

    #region Pisc
    IEnumerator PlayAnimation()
    {
        // 21 becomes 20 and -1 becomes 0, and the loop then steps once per 1/60 s while the index
        // is in 0..20. For example, from 21 with ButStatus true it counts 20 down to -1 in 21
        // steps. From -1 with ButStatus false it counts 0 up to 21 in 21 steps.
        if (currentTexture == 21)
        {
            currentTexture = 20;
        }
        else if (currentTexture == -1)
        {
            currentTexture = 0;
        }
        while (currentTexture >= 0 && currentTexture < 21)
        {
            if (ButStatus == true)
            {
                currentTexture--;
            }
            else
            {
                currentTexture++;
            }
            yield return new WaitForSeconds(1f / 60f);
        }
    }
    #endregion

    #region 内部逻辑
    /// <summary>
    /// 停止请求聊天气泡
    /// </summary>
    void StopRequestMessage()
    {
        // Clearing the handle lets the Stop methods be called repeatedly.
        if (mRequestMessageCoroutine != null)
        {
            StopCoroutine(mRequestMessageCoroutine);
            mRequestMessageCoroutine = null;
        }
    }
    /// <summary>
    /// 停止历史消息的气泡
    /// </summary>
    void StopBaByMessage()
    {
        if (mCheckBaByMessageCoroutine != null)
        {
            StopCoroutine(mCheckBaByMessageCoroutine);
            mCheckBaByMessageCoroutine = null;
        }
    }
    /// <summary>
    /// 停止系统消息的气泡
    /// </summary>
    void StopSystemMessage()
    {
        if (mCheckSystemMessageCoroutine != null)
        {
            StopCoroutine(mCheckSystemMessageCoroutine);
            mCheckSystemMessageCoroutine = null;
        }
    }

    public void PromptAnimation(GameObject go)
    {
        // Alpha 0.4 with raycastTarget on makes the background catch pointer input during the
        // tween. PromptFeedingBottleFinish turns both back off.
        this.iv_prompt_bg.color = new Color(this.iv_prompt_bg.color.r, this.iv_prompt_bg.color.g, this.iv_prompt_bg.color.b, 0.4f);
        this.iv_prompt_bg.raycastTarget = true;
        // Only one prompt is tracked. Each call overwrites promptGo and promptGoStart, and the
        // finish callback acts on whichever was stored last.
        this.promptGo = go;
        this.promptGo.SetActive(true);
        this.promptGoStart = go.transform.localPosition;
        // Moves the prompt over 1.5 seconds from its local position to the baby controller's local
        // position, then calls PromptFeedingBottleFinish.
        SelbenexTweener.BeginPosTween(go, go.transform.localPosition, this.BabyCtrl.transform.localPosition, this.PromptFeedingBottleFinish, 1.5f);
    }

    private void PromptFeedingBottleFinish()
    {
        this.promptGo.transform.localPosition = this.promptGoStart;
        this.promptGo.SetActive(false);
        this.iv_prompt_bg.color = new Color(this.iv_prompt_bg.color.r, this.iv_prompt_bg.color.g, this.iv_prompt_bg.color.b, 0f);
        this.iv_prompt_bg.raycastTarget = false;
    }

    public override void OnCoveredAnimation()
    {
        base.OnCoveredAnimation();
    }

    public override void OnResumeAnimation()
    {
        base.OnResumeAnimation();
        // Only the model instance is reactivated; BabyCtrl's GameObject, deactivated on hide, is
        // not.
        BabyCtrl.onShow();
    }
    #endregion
}
