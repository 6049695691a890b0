/*
 * Runs the crying-room screen: when shown, it turns on the baby model, picks one of two requests
 * (play or eat) at random, says it in the speech bubble, plays matching audio and records the
 * choice in type. Awake makes one HTTP request component and subscribes to the animation start/end
 * broadcast, whose handler shows or hides the pacifier, bottle and ball props and speaks lines.
 * Only in the play branch, 1.5 s later, it posts for the knowledge list; the success callback
 * queues the items in BabyMessage and starts PlayCryMessage, which shows a random article title
 * every 10 seconds that opens a detail window when tapped. Ball, naizui, naiping, type and status
 * are public so the drag handler CryingDownMove can read and toggle them, and they stay null until
 * GetAnimator has found the props.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using LitJson;
using Selbenex;

public class CryingBabyDevelop : SelbenexView, ISelbenexHttpReciever
{
    [HideInInspector]
    public static bool isBuyPresent = false;


    private bool ButStatus;
    private int currentTexture;
    public Button btn_Ball;
    public Button btn_NaiZui;
    public Button btn_NaiPing;
    public Button btn_back;
    public GameObject mBallGame;
    public GameObject mNaiZuiGame;
    public GameObject mNaiPingGame;
    public Image iv_prompt_bg;
    public Text tv_baby_name;
    public BabyMessage mBabyMessage;

    /// <summary>
    /// Created in Awake with this view as receiver, so every response lands in the OnRequest
    /// callbacks below.
    /// </summary>
    SelbenexHttpRequest mRequest;
    //随机播放撒娇信息
    private Coroutine mPlayCryMessageCoroutine;

    [SerializeField]
    LDBaby BabyCtrl;
    [HideInInspector]
    public Transform Ball;
    [HideInInspector]
    public Transform naiping;
    [HideInInspector]
    public Transform naizui;
    [HideInInspector]
    public int type = 1;  //type=1玩 type=2吃
    [HideInInspector]
    public int sleepProgress = -1;
    [HideInInspector]
    public string status;

    private string mCryMessage;
    /// <summary>
    /// Index 0 is the play request and index 1 the hunger request; OnViewShown maps them to type 1
    /// and type 2.
    /// </summary>
    private string[] msgArray = { "好无聊呀，陪宝宝玩耍一下吧~~好不好", "宝宝饿了啦！妈妈不爱我了！肚子好饿！呜呜~~" };
    /// <summary>
    /// Saved by PromptAnimation so PromptFeedingBottleFinish can put the prompt object back where
    /// it began.
    /// </summary>
    GameObject promptGo;
    Vector3 promptGoStart;

    void Awake()
    {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        // The model stays hidden until OnViewShown turns it on.
        BabyCtrl.gameObject.SetActive(false);
        // Paired with the removal in OnDestroy so broadcasts after destruction do not reach this
        // object.
        Messenger.AddListener<JsonData>("BC_Scene_Cry_Animation_Start_Or_End", ReceiveAnimationState);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener<JsonData>("BC_Scene_Cry_Animation_Start_Or_End", ReceiveAnimationState);
    }

    private void Start()
    {
        RalraRix.ShowAlpahWindow();
        btn_back.onClick.AddListener(mClickBackEvent);

        JsonData currentBaby = MireDex.SelectBaby;//获取当前绑定的宝宝信息
        tv_baby_name.text = currentBaby.optString("nickname");
    }


    public override void OnViewShown(object data, object result)
    {
        RalraRix.HideAlphaWindow();
        BabyCtrl.gameObject.SetActive(true);
        // Props can only be looked up once the model exists, so this waits in a coroutine.
        StartCoroutine(GetAnimator());
        System.Random i = new System.Random();
        // Next(0, 2) returns 0 or 1, so each message has an even chance.
        int a = i.Next(0, 2);
        mCryMessage = msgArray[a];
        mBabyMessage.gameObject.SetActive(true);
        mBabyMessage.Say(mCryMessage, null, string.Empty);
        if (msgArray[0].Equals(mCryMessage))
        {
            type = 1;
            status = "开心";
            // Only the play branch fetches articles, so in the hunger branch the message loop
            // never starts.
            StartCoroutine(RalraRix.DelayToInvokeDo(() =>
            {
                RequestSystemMessage();//请求宝宝是否有留言，如果有再播放宝宝留言，点击之后跳转指定界面
            }, 1.5f));
            BaByPlayMusic.Instance.Play("xiang_yao_wan_shua", false);
        }
        else if (msgArray[1].Equals(mCryMessage))
        {
            type = 2;
            BaByPlayMusic.Instance.Play("du_zi_e_l", false);
        }
    }

    public override void OnViewHidden()
    {
        // Same teardown as the back button, so leaving by either path stops audio and hides the
        // model.
        BaByPlayMusic.Instance.Stop();
        BabyCtrl.onHide();
        BabyCtrl.gameObject.SetActive(false);
        Debug.Log("调用了Hidden");
    }

    IEnumerator GetAnimator()
    {
        // Polls at the end of each frame until LDBaby has built babyTransform; the Find calls
        // below look only at its direct children.
        while (BabyCtrl.babyTransform == null)
        {
            yield return new WaitForEndOfFrame();
        }
        BabyCtrl.SetIsRotate(false);
        naizui = BabyCtrl.babyTransform.Find("naizui1");
        naiping = BabyCtrl.babyTransform.Find("naiping1");
        Ball = BabyCtrl.babyTransform.Find("PiQiu");
        naizui.gameObject.SetActive(false);
        naiping.gameObject.SetActive(false);
        Ball.gameObject.SetActive(false);
    }

    private void ReceiveAnimationState(JsonData data)
    {
        // The content string selects one branch; any other value changes nothing.
        string description = data.optString("content");
        if (description.Equals("奶嘴start"))
        {
            Ball.gameObject.SetActive(false);
            naizui.gameObject.SetActive(true);
            naiping.gameObject.SetActive(false);
            status = string.Empty;
            // The line spoken when the pacifier appears depends on whether the baby asked for
            // food.
            if (type == 2)
            {
                mBabyMessage.Say("终于有吃的了，饿坏宝宝了", null, string.Empty);
            }
            else
            {
                mBabyMessage.Say("爸爸妈妈真体贴~", null, string.Empty);
            }
        }
        else if (description.Equals("奶嘴end"))
        {
            Ball.gameObject.SetActive(false);
            naizui.gameObject.SetActive(false);
            naiping.gameObject.SetActive(false);
            status = string.Empty;
            // When the pacifier ends, only the hunger case speaks and plays the eating sound.
            if (type == 2)
            {
                mBabyMessage.Say("吃的好香呀，妈妈对宝宝真好！", null, string.Empty);
                BaByPlayMusic.Instance.Play("chi_bao_shi_wu", false);
            }
        }
        else if (description.Equals("奶瓶start"))
        {
            Ball.gameObject.SetActive(false);
            naizui.gameObject.SetActive(false);
            naiping.gameObject.SetActive(true);
            status = string.Empty;
        }
        else if (description.Equals("奶瓶end"))
        {
            //在这里播放宝宝的喝奶声音
            Ball.gameObject.SetActive(false);
            naizui.gameObject.SetActive(false);
            naiping.gameObject.SetActive(false);
            status = string.Empty;
            // Unlike the pacifier, the bottle ending speaks and plays the eating sound whatever
            // the type.
            mBabyMessage.Say("吃的好香呀，妈妈对宝宝真好！", null, string.Empty);
            BaByPlayMusic.Instance.Play("chi_bao_shi_wu", false);
        }
        else if (description.Equals("开心start"))//当宝宝进入开心状态的时候
        {
            // The ball is left as it is here; setting status makes the next ball drop show the
            // ball instead of animating.
            naizui.gameObject.SetActive(false);
            naiping.gameObject.SetActive(false);
            status = "开心";
        }
    }

    private void mClickBackEvent()//点击左上角退出的事件
    {
        BaByPlayMusic.Instance.Stop();
        BabyCtrl.onHide();
        BabyCtrl.gameObject.SetActive(false);
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom, null, true, true);
    }

    /// <summary>
    /// Passed to Say as the tap callback; it builds a title from the item's content and a url,
    /// opens the detail window, then drops the item from BabyMessage's static list so it is not
    /// offered again.
    /// </summary>
    private void ToKnowledgeDetail(object data)
    {
        JsonData mJson = (JsonData)data;
        JsonData param = new JsonData();
        param["title"] = mJson.optString("content");
        param["url"] = mJson.optString("url");
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail"), param, Transition.PushInFromBottom, null, true);
        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }
    }

    private void RequestSystemMessage()//请求消息
    {
        JsonData param = new JsonData();
        // The endpoint needs the logged-in user's id and token with the category code.
        param["userid"] = MireDex.userInfo.getUid();
        param["token"] = MireDex.userInfo.getToken();
        param["code"] = "D10";
        mRequest.RequestUrlByPost("/webservice/getDevelopKnowledgeList", param, "1");
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/getDevelopKnowledgeList"))
        {
            Debug.Log("请求宝宝哭闹的文章：====" + data.ToJson());
            // Items are appended, not replacing earlier ones; an empty list still reaches the loop
            // start below.
            JsonData mJsonData = data["list"];
            if (mJsonData.Count > 0)
            {
                for (int i = 0; i < mJsonData.Count; i++)
                {
                    mBabyMessage.mBabyCryMessageContent.Add(mJsonData[i]);
                }
            }

            // The guard keeps one loop alive across repeated responses.
            if (mPlayCryMessageCoroutine == null)
            {
                mPlayCryMessageCoroutine = StartCoroutine(PlayCryMessage());
            }
        }
    }

    /// <summary>
    /// Failures are ignored, so the message loop simply never starts.
    /// </summary>
    public void OnRequestError(string url, string status, string msg)
    {
    }

    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }

    IEnumerator PlayCryMessage()
    {

        // Runs while the login flag equals 1, one bubble every 10 seconds; when no article is
        // left, StopSystemMessage stops this coroutine and clears its handle.
        while (MireDex.isLogin == 1)
        {
            JsonData mSystemData = mBabyMessage.mRandomCrySysTemMessageContent();
            if (mSystemData == null)
            {
                StopSystemMessage();
            }
            else
            {
                string content = mSystemData.optString("title");
                mBabyMessage.Say(content, ToKnowledgeDetail, mSystemData);
            }
            yield return new WaitForSeconds(10);
        }
    }

    #region 引导动画
    /// <summary>
    /// Dims the background to alpha 0.4 and blocks clicks, then tweens the given object from its
    /// spot to the baby's local position over 1.5 s; the finish callback undoes all of this.
    /// </summary>
    public void PromptAnimation(GameObject go)
    {
        iv_prompt_bg.color = new Color(iv_prompt_bg.color.r, iv_prompt_bg.color.g, iv_prompt_bg.color.b, 0.4f);
        iv_prompt_bg.raycastTarget = true;
        promptGo = go;
        promptGo.SetActive(true);
        promptGoStart = go.transform.localPosition;
        SelbenexTweener.BeginPosTween(go, go.transform.localPosition, BabyCtrl.transform.localPosition, PromptFeedingBottleFinish, 1.5f, false, 0, null);
    }

    void PromptFeedingBottleFinish()
    {
        promptGo.transform.localPosition = promptGoStart;
        promptGo.SetActive(false);
        iv_prompt_bg.color = new Color(iv_prompt_bg.color.r, iv_prompt_bg.color.g, iv_prompt_bg.color.b, 0);
        iv_prompt_bg.raycastTarget = false;
    }
    #endregion

    /// <summary>
    /// Clearing the handle lets a later successful request start the loop again.
    /// </summary>
    private void StopSystemMessage()
    {
        if (mPlayCryMessageCoroutine != null)
        {
            StopCoroutine(mPlayCryMessageCoroutine);
            mPlayCryMessageCoroutine = null;
        }
    }

    public override void OnCoveredAnimation()
    {
        base.OnCoveredAnimation();
    }

    public override void OnResumeAnimation()
    {
        base.OnResumeAnimation();
        // When the view is uncovered, the model is shown again through LDBaby.
        BabyCtrl.onShow();
    }
}
