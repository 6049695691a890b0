/*
 * Runs a bathing screen for the baby model, in which the soap, nozzle and towel handlers are
 * called with a DownMove and each plays speech bubbles, sounds and tweens, then pulses the next
 * tool's button. On show it fetches the default baby over HTTP and starts a 10-second loop that
 * pops random system bubbles from the shared BabyMessage.mSystemMessageContent list; tapping one
 * opens a window and removes that item. First-run hint animations are shown while the cache key
 * KEY_STORAGE_IS_FIEST_START_XIZAO is empty, and that key is written only after the last nozzle
 * pulse. Awake must run before requests, and OnViewHidden stops the loops that OnViewShown
 * started.
 */
using Selbenex;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TakeAShowerBabyDevelop : SelbenexView,ISelbenexHttpReciever
{
	public Button btn_Nozzle;
	public Button btn_Towel;
	public Button btn_soap;
	public Button btn_back;

    /// <summary>
    /// Direction flag for PlayAnimation: false counts frames up, true counts down, and it flips at
    /// the end of each pass.
    /// </summary>
    private bool ButStatus = false;
    public Image iv_3D_bg;
    /// <summary>
    /// Frame index stepped by PlayAnimation, which keeps it inside 0..20 while looping.
    /// </summary>
    private int currentTexture = 0;

	public Image iv_paopao;
	public Image iv_water;
	public Image iv_water_bg;
    public Image iv_water_mengban;
	public Image iv_operation_progress;
    public Image iv_progress_bg;
    public Image iv_prompt_soap;
    public Image iv_prompt_nozzle;
    public Image iv_prompt_tower;
    public Image iv_prompt_bg;

    public Text tv_progress_number;
    public Text tv_baby_name;

    public BabyMessage mBabyMessage;
    private SelbenexHttpRequest mRequest;
    private Coroutine mRequestMessageCoroutine;//请求系统气泡列表的协程
    private Coroutine mCheckBaByMessageCoroutine;//宝宝聊天气泡的协程
    private Coroutine mCheckSystemMessageCoroutine;//系统聊天气泡的协程

    //养成界面区域
    [SerializeField]
    LDBaby BabyCtrl;
	/// <summary>
	/// Becomes 2 after the Login window is shown for a status starting with 9006, so later such
	/// errors open nothing more.
	/// </summary>
	private int isFirstLoad = 0;
	/// <summary>
	/// Becomes 1 after the first error that is not 9006 or touchChild, so the 9000/9008 Login
	/// window opens at most once per instance, while the message is still spoken every time.
	/// </summary>
	private int isFirst = 0;
    private Vector2 ValueBoxV2 = new Vector2(68, 44);
    [HideInInspector]
    public static bool isBuyPresent = false;//根据喂奶次数判断是否弹出商城购买分享赠品的页面
	private int mDefaultBaby = 1;//如果没有用户宝宝，默认的宝宝

	/// <summary>
	/// Set to 2 after the third nozzle pulse.
	/// </summary>
	public int xizaoProgress = 0;
	/// <summary>
	/// Lets the touchChild 1002 message be spoken only once.
	/// </summary>
	private bool Is_Touched = false;
	public GameObject animationGamobject;
	/// <summary>
	/// Last DownMove passed to a tool handler; NozzleAnimationFinish reads its animator after the
	/// tweens end, so a handler must have stored it first.
	/// </summary>
	private DownMove downMve;
    /// <summary>
    /// Counts finished nozzle pulses and goes back to 0 at 3, so the next nozzle use again plays
    /// three.
    /// </summary>
    private int nozzleAnimationNumber = 0;//洗澡的时候，播放几次水滴滴的动画

    private void Awake()
	{
		// The request component sits on this GameObject and reports back through this class's
		// ISelbenexHttpReciever methods.
		this.mRequest = base.gameObject.AddComponent<SelbenexHttpRequest>();
		this.mRequest.SetReciever(this);

        btn_back.onClick.AddListener(this.mClickBackEvent);
        // Paired with the removal in OnDestroy; keep both sides when renaming the message.
        Messenger.AddListener("StartSystemMessage", StartSystemMessage);
        // Kept hidden until OnViewShown turns it on.
        BabyCtrl.gameObject.SetActive(false);
    }

	private void OnDestroy()
	{
        Messenger.RemoveListener("StartSystemMessage", StartSystemMessage);
    }

	void Start() {
		RalraRix.ShowAlpahWindow();
		// An empty cache value means the first-run hints still apply.
		if (string.IsNullOrEmpty(RalraRix.GetCacheData("KEY_STORAGE_IS_FIEST_START_XIZAO")))
		{
			PromptSoapOrTower(iv_prompt_soap.gameObject);
		}
		// The soap button pulses first; SoapAnimation then pulses the nozzle and
		// NozzleAnimationFinish the towel.
		startAnimation(btn_soap.gameObject);
	}

	/// <summary>
	/// One pulse: shrink to 0.8 and back. The target is kept in animationGamobject for the second
	/// half, so a new call before the first half ends moves the grow-back onto the new object.
	/// </summary>
	public void startAnimation(GameObject go) {
		animationGamobject = go;
        SelbenexTweener.BeginScaleTween(go, Vector3.one, new Vector3(0.8f, 0.8f, 1f), this.startAnimationFinish);
	}

	private void startAnimationFinish() {
		SelbenexTweener.BeginScaleTween(animationGamobject, new Vector3(0.8f, 0.8f, 1), Vector3.one,null);
	}

    public override void OnViewShown(object data, object result)
    {
        RalraRix.HideAlphaWindow();
        BabyCtrl.gameObject.SetActive(true);
        // babyTransform can still be null right after activation, so the model settings wait for
        // it.
        StartCoroutine(GetAnimator());
        mBabyMessage.mLetGameObjectFalse();
        RequestGetDefaultBaby();
        mBabyMessage.Say("快给宝宝洗洗干净吧！");
        BaByPlayMusic.Instance.Play("zhun_bei_xi_zao",false);
        // Checking the handle stops a second loop from starting; the Stop helpers set it back to
        // null.
        if (mCheckSystemMessageCoroutine == null) {
            mCheckSystemMessageCoroutine = StartCoroutine(CheckSystemMessage());//检测系统聊天气泡的协程
        }
    }
	/// <summary>
	/// Polls once per frame until the baby transform exists, then hides the model and turns
	/// rotation off.
	/// </summary>
	IEnumerator GetAnimator(){
		while(BabyCtrl.babyTransform == null){
			yield return new WaitForEndOfFrame();
		}
		BabyCtrl.SetModelIsShow(false);
		BabyCtrl.SetIsRotate(false);
	}

	/// <summary>
	/// Stops every coroutine this view can start, so none keep ticking while the view is hidden.
	/// </summary>
	public override void OnViewHidden()
	{
		this.StopRequestMessage();
		this.StopBaByMessage();
		this.StopSystemMessage();
        BaByPlayMusic.Instance.Stop();
        BabyCtrl.onHide();
        this.BabyCtrl.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stopping both loops first means the restarted system loop is the only one running and it
    /// begins from a fresh 10-second cycle.
    /// </summary>
    private void StartSystemMessage() {
        StopBaByMessage();
        StopSystemMessage();
        if (mCheckSystemMessageCoroutine == null)
        {
            mCheckSystemMessageCoroutine = StartCoroutine(CheckSystemMessage());//检测系统聊天气泡的协程
        }
    }

	private void OnClickClose()
	{
		ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom, null, true);
	}

	/// <summary>
	/// 返回键监听
	/// </summary>
	private void mClickBackEvent()
	{
        BaByPlayMusic.Instance.Stop();
        BabyCtrl.onHide();
        this.BabyCtrl.gameObject.SetActive(false);
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom, null, true);
	}

	/// <summary>
	/// Called when the user taps a type 1 system bubble: opens a window, then removes that item
	/// from the shared list so the random pick cannot show it again.
	/// </summary>
	private void ToClickSigninEvent(object data) {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Signin/Sginin"), null, Transition.PushInFromBottom, null, true);
        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }
    }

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
	/// <summary>
	/// Builds a new JsonData, putting the bubble's content in as title and passing its url through.
	/// </summary>
	private void ToKnowledgeDetail(object data)
	{
        JsonData mJsonData = (JsonData)data;
        JsonData mData = new JsonData();
        mData["title"] = mJsonData.optString("content");
        mData["url"] = mJsonData.optString("url");
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail"), mData, Transition.PushInFromBottom, null, true);
        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }
    }
	private void ToXiTongTongZhi(object data)
	{
        ViewManager.inst.ShowWindow(Selbenex.SelbenexUtil.Instantiate("UIPrefabs/Messege/HistoricalMessegeActivity"), null, Transition.PushInFromBottom, null, true);
        if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
        {
            BabyMessage.mSystemMessageContent.Remove((JsonData)data);
        }
    }

    /// <summary>
    /// 请求是否有默认宝宝的数据
    /// </summary>
    void RequestGetDefaultBaby()
	{
		JsonData data = new JsonData();
		data["userid"] = MireDex.userInfo.getUid();
		data["token"] = MireDex.userInfo.getToken();
		this.mRequest.RequestUrlByPost("/webservice/getDefaultChild", data,"1");
	}

	/// <summary>
	/// Routes by the request path, since all requests of this view share this callback.
	/// </summary>
	public void OnRequestSuccess(string url, JsonData data)
	{
		if("/webservice/getDefaultChild".Equals(url))
		{
			Debug.Log("默认宝宝数据：====" + data.ToJson());
			// The child is stored globally; the name label is filled only when it is present.
			MireDex.SelectBaby = data["child"];
			if(MireDex.SelectBaby != null)
			{
				ShowDate();
			}
		}
		else if(url.Equals("/webservice/getBubbleNotice"))
		{
            Debug.Log("系统的聊天气泡：====" + data.ToJson());
            // Items are appended without a duplicate check, so a repeated response adds copies to
            // the shared list.
            JsonData data1 = data["list"];
            if (data1.Count > 0)
            {
                for (int i = 0; i < data1.Count; i++)
                {
                    BabyMessage.mSystemMessageContent.Add(data1[i]);
                }
            }
			// Restarts the system loop so the newly added items are picked up.
			this.StopBaByMessage();
			this.StopSystemMessage();
            if (mCheckSystemMessageCoroutine == null) {
                mCheckSystemMessageCoroutine = StartCoroutine(CheckSystemMessage());//检测系统聊天气泡的协程
            }
        }
    }

    public void OnRequestError(string url, String status, string msg)
    {
		// Checks run in order: a 9006 prefix first, then the touchChild 1002 case, then all other
		// errors, which are also spoken by the baby.
		if(status.StartsWith("9006")){
			if(isFirstLoad == 0)
			{
				ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Login/Login"), null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
				isFirstLoad = 2;
			}
		}else if(url.Equals("/webservice/touchChild") && status == "1002"){
			if(!Is_Touched){
				mBabyMessage.Say(msg);
				Is_Touched = true;
			}
		}else{
			if(isFirst == 0)
			{
				if("9000".Equals(status))
				{
					GameObject login = SelbenexUtil.Instantiate("UIPrefabs/Login/Login");
					ViewManager.inst.ShowWindow(login, null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeOutBack, false);
				}
				else if("9008".Equals(status))
				{
					GameObject login = SelbenexUtil.Instantiate("UIPrefabs/Login/Login");
					//顶号
					MireDex.isLogin=0;
					ViewManager.inst.ShowWindow(login, null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeOutBack, false);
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

	/// <summary>
	/// 显示数据
	/// </summary>
	private void ShowDate()
	{
        JsonData jsonData = MireDex.SelectBaby;
        tv_baby_name.text = jsonData.optString("nickname");
    }

    /// <summary>
    /// Each 10-second tick asks BabyMessage for a random system item. When none is left it starts
    /// the baby loop and ends itself through its stored handle. Types 1 to 5 each bind a tap
    /// handler to the bubble; any other type shows nothing that tick. The loop also ends when
    /// MireDex.isLogin is no longer 1.
    /// </summary>
    IEnumerator CheckSystemMessage() {
        while (MireDex.isLogin == 1)
        {
            JsonData mSystemData = mBabyMessage.mRandomSysTemMessageContent();
            if (mSystemData == null)
            {
                if (mCheckBaByMessageCoroutine == null)
                {
                    mCheckBaByMessageCoroutine = StartCoroutine(CheckBaByMessage());//检测宝宝聊天气泡的协程
                    Debug.Log("=====养成界面--宝宝的聊天气泡   10s一次 =====");
                }
                StopSystemMessage();
            }
            else
            {
                Debug.Log("=====养成界面--系统的聊天气泡   10s一次=========");
                string content = mSystemData.optString("content");
                if ("1".Equals(mSystemData.optString("type")))
                {
                    mBabyMessage.Say(content, ToClickSigninEvent,mSystemData);
                }
                else if ("2".Equals(mSystemData.optString("type")))
                {
                    mBabyMessage.Say(content, ToDaTiEvent,mSystemData);
                }
                else if ("3".Equals(mSystemData.optString("type")))
                {
                    mBabyMessage.Say(content, ToChanJianTongZhi,mSystemData);
                }
                else if ("4".Equals(mSystemData.optString("type")))
                {
                    mBabyMessage.Say(content, ToKnowledgeDetail,mSystemData);
                }
                else if ("5".Equals(mSystemData.optString("type")))
                {
                    mBabyMessage.Say(content, ToXiTongTongZhi, mSystemData);
                }
            }

            yield return new WaitForSeconds(10);
        }
    }
    /// <summary>
    /// Waits in 10-second steps while logged in; its handle being non-null keeps the system loop
    /// from starting another.
    /// </summary>
    IEnumerator CheckBaByMessage() {
        while (MireDex.isLogin == 1)
        {
			yield return new WaitForSeconds(10);
        }
    }

    /// <summary>
    /// Steps currentTexture by one about every 1/60 s until it leaves 0..20, then flips direction.
    /// Trace: from 0 going up it ends at 21; the next call maps 21 to 20 and counts down to -1; the
    /// call after maps -1 to 0 and counts up again.
    /// </summary>
    private IEnumerator PlayAnimation()
    {
        if (currentTexture == 21)//跳过20帧
        {
            currentTexture = 20;
        }
        else if (currentTexture == -1)
        {
            currentTexture = 0;
        }
        while (currentTexture >= 0 && currentTexture < 21)
        {
            if (ButStatus)
            {
                currentTexture--;
            }
            else
            {
                currentTexture++;
            }
            yield return new WaitForSeconds(0.0166666675f);
        }
        ButStatus = !ButStatus;
    }
    /// <summary>
    /// 停止请求的的协程
    /// </summary>
    private void StopRequestMessage()
    {
        if (mRequestMessageCoroutine != null)
        {
            StopCoroutine(mRequestMessageCoroutine);
            mRequestMessageCoroutine = null;
        }
    }
    /// <summary>
    /// 停止聊天气泡的协程
    /// </summary>
    private void StopBaByMessage()
    {
        if (mCheckBaByMessageCoroutine != null)
        {
            StopCoroutine(mCheckBaByMessageCoroutine);
            mCheckBaByMessageCoroutine = null;
        }
    }
    /// <summary>
    /// 停止
    /// </summary>
    private void StopSystemMessage()
    {
        if (mCheckSystemMessageCoroutine != null)
        {
            StopCoroutine(mCheckSystemMessageCoroutine);
            mCheckSystemMessageCoroutine = null;
        }
    }

	/// <summary>
	/// Fades the bubbles out and the water overlay in over 2 s, then starts the first scale pulse
	/// of the water.
	/// </summary>
	public void NozzleAnimation(DownMove downMve)
	{
		this.downMve = downMve;
		iv_water_bg.gameObject.SetActive(true);
		mBabyMessage.Say("哈哈哈");
		BaByPlayMusic.Instance.Play("peng_tou_peng_shui",false);
		SelbenexTweener.BeginAlphaTween(iv_paopao.gameObject, 1, 0, null, 2);
        SelbenexTweener.BeginAlphaTween(iv_water_mengban.gameObject, 0, 1, null, 2);
        SelbenexTweener.BeginScaleTween(iv_water.gameObject, Vector3.one, new Vector3(0.8f, 0.8f, 1f), this.NozzleAnimationFinish);
	}

	/// <summary>
	/// Runs three times. After the first and second, it shrinks the water again and
	/// NozzleAnimation() adds one more tween before calling back here, so five scale tweens play in
	/// total. On the third, it hides the water, pulses the towel, sets isXizao, shows the towel
	/// hint on first run and stores the cache key.
	/// </summary>
	void NozzleAnimationFinish()
	{
        nozzleAnimationNumber++;
        if (nozzleAnimationNumber >= 3) {
            nozzleAnimationNumber = 0;
            iv_water_bg.gameObject.SetActive(false);

            startAnimation(btn_Towel.gameObject);
            downMve.animator.SetBool("isXizao", true);
            if (string.IsNullOrEmpty(RalraRix.GetCacheData("KEY_STORAGE_IS_FIEST_START_XIZAO")))
            {
                PromptSoapOrTower(iv_prompt_tower.gameObject);
                RalraRix.StorageCacheData("KEY_STORAGE_IS_FIEST_START_XIZAO", "0");
            }
            xizaoProgress = 2;
        } else {
            SelbenexTweener.BeginScaleTween(iv_water.gameObject, Vector3.one, new Vector3(0.8f, 0.8f, 1f), this.NozzleAnimation);
        }
	}

    void NozzleAnimation() {
        SelbenexTweener.BeginScaleTween(iv_water.gameObject, Vector3.one, new Vector3(0.8f, 0.8f, 1f), this.NozzleAnimationFinish);
    }

	/// <summary>
	/// Sets isXizao back to false, puts the towel at the DownMove start position and fades the
	/// progress bar out.
	/// </summary>
	public void TowerAnimation(DownMove downMove)
	{
		this.downMve = downMove;
		downMve.animator.SetBool("isXizao", false);
		mBabyMessage.Say("宝宝洗干净了！要不要闻一下，香香的哦！");
		BaByPlayMusic.Instance.Play("xi_wan",false);
		this.btn_Towel.transform.localPosition = downMve.start;
		OperationProgressAnimation(false);
	}

	/// <summary>
	/// Puts the soap back at its start position and pulses the nozzle as the next tool, with its
	/// hint on first run.
	/// </summary>
	public void SoapAnimation(DownMove downMve)
	{
		this.downMve = downMve;
		downMve.animator.SetBool("isXizao", true);
		this.btn_soap.transform.localPosition = downMve.start;
		mBabyMessage.Say("我爱洗澡，皮肤好好，哦哦哦，嘴里吹个大大泡泡！");
        BaByPlayMusic.Instance.Play("tu_mo_xiang_zao",false);
		startAnimation(btn_Nozzle.gameObject);
		if (string.IsNullOrEmpty(RalraRix.GetCacheData("KEY_STORAGE_IS_FIEST_START_XIZAO")))
		{
			PromptNozzle(iv_prompt_nozzle.gameObject);
		}
		OperationProgressAnimation(false);
	}

	/// <summary>
	/// true activates the bar and fades it in over 0.4 s. false fades it out only when alpha is not
	/// already 0, so a hidden bar does not flash from full alpha.
	/// </summary>
	public void OperationProgressAnimation(bool status)
	{
		if (status)
		{
			if (!this.iv_progress_bg.gameObject.active)
			{
				this.iv_progress_bg.gameObject.SetActive(true);
			}
			SelbenexTweener.BeginAlphaTween(this.iv_progress_bg.gameObject, 0, 1, null, 0.4f);
		}
		else if (this.iv_progress_bg.color.a != 0)
		{
			SelbenexTweener.BeginAlphaTween(this.iv_progress_bg.gameObject, 1, 0, null, 0.4f);
		}
	}

	/// <summary>
	/// Rounds to the nearest percent for the label, capped at 100: 0.456 gives 45.6 + 0.5 = 46.1,
	/// so 46; 1.2 gives 120, so 100.
	/// </summary>
	public void SetProgress(float progress)
	{
		int num = (int)(progress * 100f + 0.5f);
		if (num > 100)
		{
			num = 100;
		}
		this.iv_operation_progress.fillAmount = progress;
		tv_progress_number.text = num.ToString();
	}


	/// <summary>
	/// Dims the screen to alpha 0.4 and blocks touches, then moves the hint to the baby over 0.6 s.
	/// Next it sweeps to 150 left of the baby, then from there to 100 right of it, and the last
	/// step restores everything. promptGo and promptGoStart are shared, so a second hint started
	/// before the first ends overwrites them.
	/// </summary>
	public void PromptSoapOrTower(GameObject go) {
		iv_prompt_bg.color = new Color(iv_prompt_bg.color.r, iv_prompt_bg.color.g, iv_prompt_bg.color.b, 0.4f);
		iv_prompt_bg.raycastTarget = true;
		promptGo = go;
		promptGo.SetActive(true);
		promptGoStart = go.transform.localPosition;
		SelbenexUtil.Log(go.transform.position + "=======   ====================" + BabyCtrl.transform.position);
		SelbenexTweener.BeginPosTween(go, go.transform.localPosition, BabyCtrl.transform.localPosition, PromptSoapOrTowerFinish, 0.6f);
	}

	private GameObject promptGo;
	private Vector3 promptGoStart;

	void PromptSoapOrTowerFinish(){
		Vector3 pos1 = BabyCtrl.transform.localPosition;
		Vector3 pos2 = BabyCtrl.transform.localPosition;
		pos2.x -= 150;
		SelbenexTweener.BeginPosTween(promptGo, pos1, pos2, PromptSoapOrTowerFinish1, 1);
	}

	void PromptSoapOrTowerFinish1()
	{
		Vector3 pos1 = BabyCtrl.transform.localPosition;
		Vector3 pos2 = BabyCtrl.transform.localPosition;
		pos1.x += 100;
		pos2.x -= 150;
		SelbenexTweener.BeginPosTween(promptGo, pos2, pos1, PromptSoapOrTowerFinish2, 1);
	}

	void PromptSoapOrTowerFinish2(){
		promptGo.transform.localPosition = promptGoStart;
		promptGo.SetActive(false);
		iv_prompt_bg.color = new Color(iv_prompt_bg.color.r, iv_prompt_bg.color.g, iv_prompt_bg.color.b, 0f);
		iv_prompt_bg.raycastTarget = false;
	}

	/// <summary>
	/// Same dim and block as the soap/towel hint, but with a single 1 s move to the baby before
	/// everything is restored.
	/// </summary>
	public void PromptNozzle(GameObject go) {
		iv_prompt_bg.color = new Color(iv_prompt_bg.color.r, iv_prompt_bg.color.g, iv_prompt_bg.color.b, 0.4f);
		iv_prompt_bg.raycastTarget = true;
		promptGo = go;
		promptGo.SetActive(true);
		promptGoStart = go.transform.localPosition;
		SelbenexTweener.BeginPosTween(go, go.transform.localPosition, BabyCtrl.transform.localPosition, PromptNozzlerFinish, 1);
	}


	void PromptNozzlerFinish(){
		promptGo.transform.localPosition = promptGoStart;
		promptGo.SetActive(false);
		iv_prompt_bg.color = new Color(iv_prompt_bg.color.r, iv_prompt_bg.color.g, iv_prompt_bg.color.b, 0f);
		iv_prompt_bg.raycastTarget = false;
	}

    public override void OnCoveredAnimation() {
        base.OnCoveredAnimation();
    }

    /// <summary>
    /// Shows the baby again when the view is uncovered, matching the onHide calls made on hide and
    /// back.
    /// </summary>
    public override void OnResumeAnimation() {
        base.OnResumeAnimation();
        BabyCtrl.onShow();
    }
}
