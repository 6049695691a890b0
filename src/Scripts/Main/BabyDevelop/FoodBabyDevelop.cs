/*
 * Runs a feeding screen for the selected baby. On start it posts a feed request, and
 * OnRequestSuccess routes each reply by its URL. A feed reply stores NextFoodTime; for the initial
 * "1" request, a time not yet reached sets the animator status to 2, while a time already passed
 * makes the baby say it is hungry, plays a sound and tweens a bottle prompt toward the baby. While
 * the view is shown, a ten-second loop takes queued system notices from BabyMessage and gives each
 * a click handler chosen by its type, and each handler opens a window and removes its notice from
 * the shared static list. Messenger listeners added in Awake are removed in OnDestroy.
 */
using DG.Tweening;
using Selbenex;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Screen = UnityEngine.Screen;

public class FoodBabyDevelop : SelbenexView, ISelbenexHttpReciever
{
	private bool ButStatus;
	/// <summary>
	/// Frame index that PlayAnimation steps within 0 to 20, and ButStatus picks the direction.
	/// </summary>
	private int currentTexture;
	public Image iv_3D_bg;
	public Image iv_prompt_FeedingBottle, iv_prompt_bg;
	public Button btn_FeedingBottle, btn_BreastMilk;
	public Button btn_back;
	public Text tv_baby_name;
	public BabyMessage mBabyMessage;
	private bool mIsStatusPanelShowing = true;
	private const float EXPAND_DURATION = .5f;
	private float startPosY, endPosY;

	private SelbenexHttpRequest mRequest;

	private Coroutine mRequestMessageCoroutine;
	private Coroutine mCheckBaByMessageCoroutine;
	private Coroutine mCheckSystemMessageCoroutine;
	[SerializeField] private LDBaby BabyCtrl;
	/// <summary>
	/// Next allowed feeding time, parsed from the feed reply's feed_time and compared with the
	/// KJTimeManager value of now, both here and in FoodDownMove.
	/// </summary>
	public long NextFoodTime;
	/// <summary>
	/// Holds the type last sent by InitData, and a feed reply is acted on only when it is "1", so
	/// the "2" request sent after a bottle feed only refreshes NextFoodTime.
	/// </summary>
	private string isSaveFoodTime = "1";
	private int mDefaultBaby = 1;

	[HideInInspector]
	public static bool isBuyPresent = false;
	private Animator animator;
	/// <summary>
	/// GetAnimator replaces this with the "naiping1" child of the baby model, and FoodDownMove and
	/// ReceiveAnimationState show and hide it.
	/// </summary>
	public Transform naiping;

	private void Awake()
	{
		// The request component is added to this object with this view as its receiver, so every
		// reply comes back through OnRequestSuccess or OnRequestError.
		mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
		mRequest.SetReciever(this);

		btn_back.onClick.AddListener(mClickBackEvent);
		btn_BreastMilk.onClick.AddListener(mClickBreastMilkEvent);

		Messenger.AddListener("StartSystemMessage", StartSystemMessage);
		Messenger.AddListener<JsonData>("BC_SCENCE_Food_ANIMATION_START_OR_END",
			ReceiveAnimationState);
		// The baby stays inactive until OnViewShown turns it on.
		BabyCtrl.gameObject.SetActive(false);
	}

	/*点击获取奶粉或母乳*/
	private void RequestData(string code)
	{
		JsonData jsonData = new JsonData();
		jsonData["token"] = MireDex.userInfo.getToken();
		jsonData["userid"] = MireDex.userInfo.getUid();
		jsonData["code"] = code;
		mRequest.RequestUrlByPost("/webservice/getDevelopKnowledgeList",
			jsonData, "1");
	}

	/// <summary>
	/// Broadcast handler: any non-empty content is spoken by the bubble, and next equal to 2 hides
	/// the bottle if it is visible.
	/// </summary>
	private void ReceiveAnimationState(JsonData data)
	{
		SelbenexUtil.Log("shou收到广播==== " + data.optString("content"));
		if (!String.IsNullOrEmpty(data.optString("content")))
		{
			SelbenexUtil.Log(data.optString("content"));
			mBabyMessage.Say(data.optString("content"));
		}
		if (data.optInt("next")==2)
		{
			if (naiping.gameObject.active )
			{
				naiping.gameObject.SetActive(false);
			}
		}
	}
	void OnDestroy()
	{
		Messenger.RemoveListener("StartSystemMessage", StartSystemMessage);
		Messenger.RemoveListener<JsonData>(
			"BC_SCENCE_Food_ANIMATION_START_OR_END", ReceiveAnimationState);
	}

	private void Start()
	{
		RalraRix.ShowAlpahWindow();
		// The flag is true only when isLogin is 1, and OnAnimationEnd flips it.
		mIsStatusPanelShowing = MireDex.isLogin == 1;

		InitData();
	}


	/// <summary>
	/// Start sends the default "1", and FoodDownMove sends "2" after a bottle feed. The request
	/// carries the selected baby's id, so MireDex.SelectBaby must be set first.
	/// </summary>
	public void InitData(string type = "1")
	{
		isSaveFoodTime = type;
		JsonData jsonData = new JsonData();
		jsonData["token"] = MireDex.userInfo.getToken();
		jsonData["userid"] = MireDex.userInfo.getUid();
		jsonData["child_id"] = MireDex.SelectBaby.optString("id");
		jsonData["type"] = type;
		mRequest.RequestUrlByPost("/webservice/feedChild",
			jsonData, "1");
	}

	#region SelbenexView interface members

	public override void OnViewShown(object data, object result)
	{
		RalraRix.HideAlphaWindow();
		BabyCtrl.gameObject.SetActive(true);
		// The baby model may not exist yet, so GetAnimator waits for it instead of reading it
		// here.
		StartCoroutine(GetAnimator());
		// The null check stops a second system-message loop from starting while one already runs.
		if (mCheckSystemMessageCoroutine == null)
		{
			mCheckSystemMessageCoroutine =
				StartCoroutine(CheckSystemMessage());
		}
	}

	/// <summary>
	/// Checks once per frame until the baby model transform exists, then caches the bottle and the
	/// animator, turns off rotation and hides the bottle.
	/// </summary>
	private IEnumerator GetAnimator()
	{
		while (BabyCtrl.babyTransform==null)
		{
			yield return new WaitForEndOfFrame();
		}
		naiping = BabyCtrl.babyTransform.Find("naiping1");
		animator = BabyCtrl.babyTransform.gameObject.GetComponent<Animator>();
		BabyCtrl.SetIsRotate(false);
		naiping.gameObject.SetActive(false);
	}

	/// <summary>
	/// Stops all three loops, the music and the baby, so nothing keeps running while the view is
	/// hidden.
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
	#endregion

	private void StartSystemMessage()
	{
		// The baby loop is stopped too, and the system loop is stopped before it is started so
		// that it restarts from a fresh pass.
		StopBaByMessage();
		StopSystemMessage();
		if (mCheckSystemMessageCoroutine == null)
		{
			mCheckSystemMessageCoroutine =
				StartCoroutine(CheckSystemMessage());
		}
	}
	private void OnClickClose()
	{
		ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom);
	}

	#region

	private void mClickBreastMilkEvent()
	{
		RequestData("D05");
	}


	#endregion

	#region SelbenexView void

	private void mClickMessegeEvent()
	{
		if (RalraRix.JudgeLogin(false))
		{
			ViewManager.inst.ShowWindow(
				SelbenexUtil.Instantiate("UIPrefabs/Messege/HistoricalMessegeActivity"));
		}
	}

	private void mClickBackEvent()
	{
		BaByPlayMusic.Instance.Stop();
		BabyCtrl.onHide();
		BabyCtrl.gameObject.SetActive(false);
		ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom);
	}

	private void OnAnimationEnd()
	{
		mIsStatusPanelShowing = !mIsStatusPanelShowing;
	}

	#region 系统点击空间

	/// <summary>
	/// Each To* handler is passed to BabyMessage.Say together with its notice, and removing the
	/// notice after opening the window keeps the loop from picking it again.
	/// </summary>
	private void ToClickSigninEvent(object data)
	{
		ViewManager.inst.ShowWindow(
			SelbenexUtil.Instantiate("UIPrefabs/Signin/Sginin"));
		if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
		{
			BabyMessage.mSystemMessageContent.Remove((JsonData)data);
		}
	}

	private void ToDaTiEvent(object data)
	{
		ViewManager.inst.ShowMaskWindow(
			SelbenexUtil.Instantiate("UIPrefabs/BabyInfo/AnsWerActivity"), null,
			Transition.PushInFromRight, null, false);
		if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
		{
			BabyMessage.mSystemMessageContent.Remove((JsonData)data);
		}
	}

	private void ToChanJianTongZhi(object data)
	{
		ViewManager.inst.ShowWindow(SelbenexUtil
			.Instantiate("UIPrefabs/HospitalTools/Pregnancy/ChanJianShiJian"));
		if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
		{
			BabyMessage.mSystemMessageContent.Remove((JsonData)data);
		}
	}

	private void ToKnowledgeDetail(object data)
	{
		JsonData dataArticle = (JsonData)data;
		JsonData jsonData = new JsonData();
		jsonData["title"] = dataArticle.optString("content");
		jsonData["url"] = dataArticle.optString("url");
		ViewManager.inst.ShowWindow(
			SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail"), jsonData);
		if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
		{
			BabyMessage.mSystemMessageContent.Remove((JsonData)data);
		}
	}

	private void ToXiTongTongZhi(object data)
	{
		ViewManager.inst.ShowWindow(
			SelbenexUtil.Instantiate("UIPrefabs/Messege/HistoricalMessegeActivity"));
		if (BabyMessage.mSystemMessageContent.Contains((JsonData)data))
		{
			BabyMessage.mSystemMessageContent.Remove((JsonData)data);
		}
	}

	#endregion	

	#endregion

	#region ISelbenexHttpReciever interface members 请求成功

	public void OnRequestSuccess(string url, JsonData data)
	{
		if ("/webservice/getDefaultChild".Equals(url))
		{
			Debug.Log("默认宝宝数据：====" + data.ToJson());
			MireDex.SelectBaby = data["child"];
			if (MireDex.SelectBaby!=null)
			{
				ShowDate();
			}
		}	else if ("/webservice/feedChild".Equals(url))
		{
			// Example: if feed_time is 1000 and now is 900, then newTime <= NextFoodTime and
			// status 2 is set, while at 1100 the hungry branch runs instead.
			long newTime = KJTimeManager.GetTimeFromDataTime(DateTime.Now);
			SelbenexUtil.Log(newTime + "==========" + data.ToJson());
			// long.Parse throws if feed_time is missing or not numeric, and the value is stored
			// before the type check so that a "2" reply still updates it.
			NextFoodTime = long.Parse(data.optString("feed_time"));
			if (!isSaveFoodTime.Equals("1"))
			{
				return;
			}
			if (newTime <= NextFoodTime)
			{
				StartCoroutine(ShowStatus2());
			}
			else
			{
				mBabyMessage.Say("呜~~~，好饿呀，肚子饿扁了怎么办？想吃东西呀！");
				BaByPlayMusic.Instance.Play("du_zi_e");
				PromptFeedingBottle(iv_prompt_FeedingBottle.gameObject);
			}
		}
		else if (url.Equals("/webservice/getBubbleNotice"))
		{
			Debug.Log("系统的聊天气泡：====" + data.ToJson());
			JsonData systemConfigArray = data["list"];
			if (systemConfigArray.Count > 0)
			{
				for (int i = 0; i < systemConfigArray.Count; i++)
				{
					// Every entry in the list is appended to the static queue that
					// CheckSystemMessage reads from.
					BabyMessage.mSystemMessageContent.Add(systemConfigArray[i]);
				}
			}
			// Restarting the loop lets the new notices be shown starting from its next pass.
			StopBaByMessage();
			StopSystemMessage();
			if (mCheckSystemMessageCoroutine == null)
			{
				mCheckSystemMessageCoroutine =
					StartCoroutine(CheckSystemMessage());
			}
		}
		else if ("/webservice/getDevelopKnowledgeList".Equals(url))
		{
			SelbenexUtil.Log(" =============================== " + data.ToJson());
			// Guards against a null reply, a missing list and an empty list, and only the first
			// entry is passed to the dialog.
			if (data != null && data.Keys.Contains("list") && data["list"].Count > 0)
			{
				JsonData jsonData = data["list"][0];
				ViewManager.inst.ShowWindow(
					SelbenexUtil.Instantiate("UIPrefabs/Main/BabyDevelop/DialogHugBabyDevelop"), jsonData);
			}
			else
			{
				ViewManager.inst.ShowToast("未获取文章");
				return;
			}
		}
	}

	/// <summary>
	/// A feed reply can arrive before GetAnimator has cached the animator, so this waits each frame
	/// on Unity's null check of the Animator.
	/// </summary>
	private IEnumerator ShowStatus2()
	{
		while (!animator)
		{
			yield return new WaitForEndOfFrame();
		}
		animator.SetInteger("status",2);
	}

	public void OnRequestError(string url, string status, string msg)
	{
		// The login window opens only while isFirstLoad is 0, and setting it to 2 stops later 9006
		// errors from opening it again.
		if (status.StartsWith("9006") && isFirstLoad == 0)
		{
			ViewManager.inst.ShowWindow(
				SelbenexUtil.Instantiate("UIPrefabs/Login/Login"), null,
				Transition.PushInFromTop,
				SelbenexTweenCurves.TweenMethod.easeInBack, false);
			isFirstLoad = 2;
		}
	}

	public void OnRequestStart(string url)
	{ }

	public void OnRequestEnd(string url)
	{ }

	#endregion

	private void ShowDate()
	{
		JsonData select = MireDex.SelectBaby;
		tv_baby_name.text = select.optString("nickname");
	}


	/// <summary>
	/// While logged in, each pass shows one system notice and then waits 10 seconds. Types 1 to 5
	/// each get their own click handler, and a notice of any other type is not spoken, but the loop
	/// keeps going.
	/// </summary>
	private IEnumerator CheckSystemMessage()
	{
		while (MireDex.isLogin == 1)
		{
			JsonData mSystemData =
				mBabyMessage.mRandomSysTemMessageContent();
			if (mSystemData == null)
			{
				if (mCheckBaByMessageCoroutine == null)
				{
					mCheckBaByMessageCoroutine =
						StartCoroutine(CheckBaByMessage());
					Debug.Log("=====养成界面--宝宝的聊天气泡   10s一次 =====");
				}
				// Stopping its own handle ends this coroutine here and clears the field, so
				// StartSystemMessage or a new notice reply can start it again.
				StopSystemMessage();
			}
			else
			{
				Debug.Log(
					"=====养成界面--系统的聊天气泡   10s一次=========" +
					mSystemData.ToJson());
				string content = mSystemData.optString("content");
				//1:签到提示 2:答题提示  3:产检提醒   4:文章提示 5:系统消息提示
				if ("1".Equals(mSystemData.optString("type")))
				{
					mBabyMessage.Say(content, ToClickSigninEvent, mSystemData);
				}
				else if ("2".Equals(mSystemData.optString("type")))
				{
					mBabyMessage.Say(content, ToDaTiEvent, mSystemData);
				}
				else if ("3".Equals(mSystemData.optString("type")))
				{
					mBabyMessage.Say(content, ToChanJianTongZhi, mSystemData);
				}
				else if ("4".Equals(mSystemData.optString("type")))
				{
					mBabyMessage.Say(content, ToKnowledgeDetail, mSystemData);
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
	/// 宝宝聊天气泡
	/// </summary>
	private IEnumerator CheckBaByMessage()
	{
		while (MireDex.isLogin == 1)
		{
			yield return new WaitForSeconds(10);
		}

	}

	#region 点击，动画属性

	/// <summary>
	/// Steps currentTexture by one every 1/60 second until it leaves 0 to 20. The edge values 21
	/// and -1 are first pulled back in so that a new pass can start, for example 21 with ButStatus
	/// false becomes 20, then 21, and stops after one step.
	/// </summary>
	private IEnumerator PlayAnimation()
	{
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
			if (ButStatus)
			{
				currentTexture--;
			}
			else
			{
				currentTexture++;
			}


			yield return new WaitForSeconds(1.0f / 60);
		}
	}

	#endregion

	/// <summary>
	/// Each Stop method stops its coroutine only if it is running and then nulls the handle, which
	/// lets the null checks elsewhere start it again.
	/// </summary>
	private void StopRequestMessage()
	{
		if (mRequestMessageCoroutine != null)
		{
			StopCoroutine(mRequestMessageCoroutine);
			mRequestMessageCoroutine = null;
		}
	}

	private void StopBaByMessage()
	{
		if (mCheckBaByMessageCoroutine != null)
		{
			StopCoroutine(mCheckBaByMessageCoroutine);
			mCheckBaByMessageCoroutine = null;
		}
	}

	private void StopSystemMessage()
	{
		if (mCheckSystemMessageCoroutine != null)
		{
			StopCoroutine(mCheckSystemMessageCoroutine);
			mCheckSystemMessageCoroutine = null;
		}
	}

	/// <summary>
	/// Dims the background to 0.4 alpha and makes it catch raycasts, then moves the prompt from its
	/// own spot to the baby's local position over 1.5 seconds.
	/// </summary>
	public void PromptFeedingBottle(GameObject go)
	{
		iv_prompt_bg.color = new Color(iv_prompt_bg.color.r,
			iv_prompt_bg.color.g, iv_prompt_bg.color.b, 0.4f);
		iv_prompt_bg.raycastTarget = true;
		this.promptGo = go;
		this.promptGo.SetActive(true);
		// The start position is saved so that the finish callback can put the prompt back and it
		// can play again from the same place.
		this.promptGoStart = go.transform.localPosition;
		SelbenexTweener.BeginPosTween(go, go.transform.localPosition,
			BabyCtrl.transform.localPosition, PromptFeedingBottleFinish,
			1.5f);
	}

	private Vector3 promptGoStart;

	private void PromptFeedingBottleFinish()
	{
		promptGo.transform.localPosition = promptGoStart;
		promptGo.SetActive(false);

		iv_prompt_bg.color = new Color(iv_prompt_bg.color.r,
			iv_prompt_bg.color.g, iv_prompt_bg.color.b, 0);
		iv_prompt_bg.raycastTarget = false;
	}

	private GameObject promptGo;
	/// <summary>
	/// Starts at 0 and is set to 2 after the first login window opens.
	/// </summary>
	private int isFirstLoad;
	private int isFirst;

	public override void OnCoveredAnimation()
	{
		base.OnCoveredAnimation();
	}

	public override void OnResumeAnimation()
	{
		base.OnResumeAnimation();
		// Shows the baby again when this view returns to the top.
		BabyCtrl.onShow();
	}
}
