/*
 * Runs a diaper-change screen that is driven by integer step codes broadcast as "DiaperAnimation".
 * Each code is stored in mAnimatorStatus, makes the baby speak, and can start an optional hint
 * tween. Hints run only while isOpenPrompt is "1", a flag persisted through RalraRix. While a hint
 * runs, iv_prompt_bg is tinted and catches raycasts, and isPrompt makes taps do nothing. A tap
 * plays the Animator state named after the current step once, and AnimationNumber remembers which
 * step last played. The Animator and the two diaper transforms stay unset until the GetAnimator
 * coroutine sees babyTransform assigned.
 */
using Selbenex;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 尿布换造型开发模式
/// </summary>
public class HuanNiaoBuBabyDevelop : SelbenexView, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
	public Text tv_baby_name;
	// 返回按钮
	public Button btn_back;
	// 宝宝控制器
	public LDBaby BabyCtrl;

	public Image iv_prompt_shouzhi_scale;
	public Image iv_prompt_shouzhi;
	public Image iv_prompt_bg;

	public Image mLeavesImage;
	// 开启提示按钮
	public Button btn_prompt_open;
	// 护臀油图片
	public Image mProtectHipImage;
	// 酒精
	public Image mAlcoholImage;
	// 尿布
	public Image mDiaperImage;
	// 湿纸塔
	public Image mTowerImage;
	public Image iv_bottom_di;
	// 屁股
	public Image iv_bottom;
	public Image iv_bottom_di_bg;
	public Image iv_bottom_prompt;
	public Image iv_jiujing_di;
	public Image iv_jiujing_di_bg;
	public Image iv_navel;
	public Image iv_navel_prompt;
	public Image iv_mengban_clean_niaobu;
	public Sprite icon_yes_prompt;
	public Sprite icon_no_prompt;

	public GameObject mProgressGame;
	// 进度图片
	public Image iv_operation_progress;
	// 提示进度
	public Text tv_progress_number;
	// 宝宝信息
	public BabyMessage mBabyMessage;
	// 是否开启提示
	public string isOpenPrompt = "0";
	public string key_isOpenPrompt = "key_isOpenPrompt";


	// 动画
	private Animator animator;

	/// <summary>
	/// Besides the listed steps, the message handler also stores 41, 61, 62 and 91 here;
	/// OnPointerUp plays states only for values 0 through 7.
	/// </summary>
	[HideInInspector]
	/**0： 最初状态 2.大便1 3.大便2 4.盖上衣服 5. 示意摆放尿布位置 6.已摆放尿布 7.准备清理屁股（打湿纸巾）
	                    8.合脚 9.摆正尿布   10.示意摆放肚脐处 11.清理肚脐  12.穿上新尿布**/
	public int mAnimatorStatus;

	public Transform NiaoBu;
	public Transform NiaoBu1;

	//-1 ，没有播放过动画
	private int AnimationNumber = -1;
	/// <summary>
	/// Set to -1 in Awake and to 0 when step 7 begins the cleaning.
	/// </summary>
	public int Cleanprogress;

	[HideInInspector]
	public string status;

	/// <summary>
	/// True while a move or scale hint runs; PromptSoapOrTower does not set it, so taps still pass
	/// during the towel hint.
	/// </summary>
	public bool isPrompt;
	// 提示click
	private GameObject promptGo;

	/// <summary>
	/// Position the hinted object is put back to when its hint ends.
	/// </summary>
	private Vector3 promptGoStart;

	/// <summary>
	/// Recorded only when a press lands inside a 600-wide, 300-tall box just below the baby;
	/// OnPointerUp resets it to 0.
	/// </summary>
	private float startY;

	private void Awake()
	{
		Cleanprogress = -1;
		btn_back.onClick.AddListener(mClickBackEvent);
		btn_prompt_open.onClick.AddListener(mClickPromptOpenEvent);

		// Registered here and removed only in OnDestroy, so step messages keep arriving while the
		// view is hidden.
		Messenger.AddListener<int>("DiaperAnimation", DiaperAnimationAction);
	}

	void Start()
	{
		BabyCtrl.SetIsRotate(false);
		RalraRix.ShowAlpahWindow();

		StartCoroutine(GetAnimator());
		// If the key exists, the cached flag replaces the field's serialized value; otherwise that
		// value stays.
		if (PlayerPrefs.HasKey(key_isOpenPrompt)) {
			SelbenexUtil.Log ("key_isOpenPrompt =====================");
			isOpenPrompt = RalraRix.GetCacheData("key_isOpenPrompt");
		}else{
			SelbenexUtil.Log ("key_isOpenPrompt =================werwqerqwe====");
		}
		// Any value other than "1" shows the off icon.
		if ("1".Equals (isOpenPrompt)) {
			btn_prompt_open.GetComponent<Image>().sprite = icon_yes_prompt;
		} else {
			btn_prompt_open.GetComponent<Image>().sprite = icon_no_prompt;
		}
	}

	/// <summary>
	/// Waits one frame end at a time until the baby model exists, then caches its Animator and two
	/// child meshes by name.
	/// </summary>
	private IEnumerator GetAnimator()
	{
		while (BabyCtrl.babyTransform == null)
			yield return new WaitForEndOfFrame();
		animator = BabyCtrl.babyTransform.gameObject.GetComponent<Animator>();
		NiaoBu = BabyCtrl.babyTransform.Find("Diaper1");
		NiaoBu1 = BabyCtrl.babyTransform.Find("Diaper2_1_1:polySurface1");
	}

	/// <summary>
	/// Each showing restarts at step 0 and points the finger hint at the baby.
	/// </summary>
	public override void OnViewShown(object data,object result)
	{
		RalraRix.HideAlphaWindow();
		mBabyMessage.Say("宝宝屁屁不舒服，好像便便了0.0！");

		PromptAnimation(iv_prompt_shouzhi.gameObject);
		mAnimatorStatus = 0;
	}

	public override void OnViewHidden()
	{
		//关闭背景音乐
		BaByPlayMusic.Instance.Stop ();

		BabyCtrl.onHide();
		BabyCtrl.gameObject.SetActive(false);
		Debug.Log("被调用了Hidden");
	}

	/// <summary>
	/// Hides the baby itself before the window slides out.
	/// </summary>
	void mClickBackEvent()
	{
		BabyCtrl.onHide();
		BabyCtrl.gameObject.SetActive(false);
		ViewManager.inst.HideWindow(gameObject,null,Transition.PushOutToBottom);
	}

	/// <summary>
	/// Flips the flag and saves it at once; a hint already running finishes, and only later hints
	/// obey the new value.
	/// </summary>
	private void mClickPromptOpenEvent()
	{
		if ("1".Equals(isOpenPrompt)) {
			isOpenPrompt = "0";
			btn_prompt_open.GetComponent<Image>().sprite = icon_no_prompt;
		} else {
			isOpenPrompt = "1";
			btn_prompt_open.GetComponent<Image>().sprite = icon_yes_prompt;
		}
		RalraRix.StorageCacheData(key_isOpenPrompt, isOpenPrompt);
	}
		
	private void OnDestroy()
	{
		Messenger.RemoveListener<int>("DiaperAnimation", DiaperAnimationAction);
	}

	/// <summary>
	/// The code is stored before branching, so any value becomes the current step. Codes with no
	/// branch, such as 2 or 11, fall through to the finger pulse. For 3, the first speech comes at
	/// 0.5 s, then the second speech and the pulse at 2 s.
	/// </summary>
	private void DiaperAnimationAction(int data)
	{
		mAnimatorStatus = data;

		if (data == 3){
			StartCoroutine(RalraRix.DelayToInvokeDo(() => {
				mBabyMessage.Say("哦哦！宝宝便便了！好臭呀！");
			},0.5f));

			StartCoroutine(RalraRix.DelayToInvokeDo(() => {
				mBabyMessage.Say("快替宝宝把尿不湿换了吧，臭死了！");
				PromptAnimationScale(iv_prompt_shouzhi_scale.gameObject, true);
			},2));

		} else if(data == 4) {
			//盖上
			PromptAnimationScale(iv_prompt_shouzhi_scale.gameObject, true);
		} else if(data == 41) {
			SelbenexUtil.Log("data == 41============================");
			mBabyMessage.Say("看看看，好多粑粑，快给宝宝换了吧，呜呜呜！");
		} else if (data == 5) {
			SelbenexUtil.Log("data == 5============================");
			mBabyMessage.Say("将尿布两边粘粘对折好，免得刮伤宝宝哦！");
			PromptAnimationScale(iv_prompt_shouzhi_scale.gameObject, true);
		} else if (data == 6) {
			SelbenexUtil.Log("data == 6============================");
			PromptAnimationScale(iv_prompt_shouzhi_scale.gameObject, true);
		} else if (data == 7) {
			SelbenexUtil.Log("data == 7============================");

			mBabyMessage.Say("快用湿毛巾或者湿纸巾给本宝宝清理干净吧！");
			// Plays state "7" right away and records it in AnimationNumber, so the next tap does
			// not replay it.
			animator.CrossFade(mAnimatorStatus.ToString(), 0);
			animator.SetInteger("status", mAnimatorStatus);
			AnimationNumber = mAnimatorStatus;
			PromptSoapOrTower(mTowerImage.gameObject);
			Cleanprogress = 0;
		} else if (data == 8) {

		} else if (data == 9) {
			mBabyMessage.Say("好了，屁屁干净了好舒服，快为宝宝换上新的尿不湿吧");
			PromptAnimation(mDiaperImage.gameObject);
		} else if (data == 10) {
			mBabyMessage.Say("为了防止宝宝感染，在我的肚脐下滴一到两滴酒精哟");

			// Swaps the old diaper mesh for the new one before the alcohol hint.
			NiaoBu.gameObject.SetActive(false);
			NiaoBu1.gameObject.SetActive(true);

			MoveAlcohol();
		} else if (data == 62) {
			NiaoBu.gameObject.SetActive(false);
			iv_mengban_clean_niaobu.gameObject.SetActive(false);
		} else if(data == 61) {
			mBabyMessage.Say("尿布的前部分干净的，可以给宝宝做第一次的清除哦！");
			iv_mengban_clean_niaobu.gameObject.SetActive(true);
		} else if (data == 91) {
			NiaoBu.gameObject.SetActive (true);
		} else {
			PromptAnimationScale(iv_prompt_shouzhi_scale.gameObject, true);
		}
	}

	public void PromptAnimation(GameObject go)
	{
		// Every hint method returns here when hints are off, so the overlay and promptGo stay
		// untouched.
		if ("0".Equals (isOpenPrompt)) {
			return;
		}
		isPrompt = true;
		// Alpha 0.4 shows the dimmed overlay, and raycastTarget makes it swallow pointer input
		// until PromptFeedingBottleFinish clears both.
		iv_prompt_bg.color = new Color(iv_prompt_bg.color.r , iv_prompt_bg.color.g , iv_prompt_bg.color.b, 0.4f);
		iv_prompt_bg.raycastTarget = true;
		promptGo = go;
		promptGo.SetActive(true);
		promptGoStart = go.transform.localPosition;
		// A 1.5 s move to the baby's local position; PromptFeedingBottleFinish then puts the
		// object back and lifts the overlay.
		SelbenexTweener.BeginPosTween(go, go.transform.localPosition, BabyCtrl.transform.localPosition, PromptFeedingBottleFinish, 1.5f, false, 0, null);
	}

	private void PromptFeedingBottleFinish()
	{
		promptGo.transform.localPosition = promptGoStart;
		promptGo.SetActive(false);
		iv_prompt_bg.color = new Color(iv_prompt_bg.color.r , iv_prompt_bg.color.g, iv_prompt_bg.color.b, 0);
		iv_prompt_bg.raycastTarget = false;
		isPrompt = false;
	}

	/// <summary>
	/// Shrinks to 0.6 over 1 s, then grows back over 1 s through the two finish callbacks. The
	/// start position is recorded only when isOnlyScale is true. From PromptBottomOrNavelFinish it
	/// keeps the start saved by the move, so the object returns to where the move began.
	/// </summary>
	private void PromptAnimationScale(GameObject go, bool isOnlyScale = false)
	{
		if ("0".Equals (isOpenPrompt)) {
			return;
		}
		isPrompt = true;
		iv_prompt_bg.color = new Color(iv_prompt_bg.color.r , iv_prompt_bg.color.g , iv_prompt_bg.color.b, 0.4f);
		iv_prompt_bg.raycastTarget = true;
		promptGo = go;
		promptGo.SetActive(true);
		if (isOnlyScale) {
			promptGoStart = go.transform.localPosition;
		}
		SelbenexTweener.BeginScaleTween(go, Vector3.one,new Vector3(0.6f,0.6f,1), PromptScaleShouZhiFinish, 1f, false, 0, null);
	}

	private void PromptScaleShouZhiFinish()
	{
		SelbenexTweener.BeginScaleTween(promptGo, new Vector3(0.6f,0.6f,1),Vector3.one, PromptScaleShouZhiFinish1, 1, false, 0, null);
	}

	private void PromptScaleShouZhiFinish1()
	{
		promptGo.transform.localPosition = promptGoStart;
		promptGo.SetActive(false);
		iv_prompt_bg.color = new Color(iv_prompt_bg.color.r , iv_prompt_bg.color.g , iv_prompt_bg.color.b, 0);
		iv_prompt_bg.raycastTarget = false;
		isPrompt = false;
	}

	/// <summary>
	/// Three legs relative to the baby's local position: down 50 in 0.6 s, left 150 in 1 s, then
	/// right 250 in 1 s. With the baby at (0,0), the path is (0,-50), (-150,-50), (100,-50), then
	/// back to promptGoStart.
	/// </summary>
	public void PromptSoapOrTower(GameObject go)
	{
		if ("0".Equals (isOpenPrompt)) {
			return;
		}
		iv_prompt_bg.color = new Color(iv_prompt_bg.color.r , iv_prompt_bg.color.g , iv_prompt_bg.color.b, 0.4f);
		iv_prompt_bg.raycastTarget = true;
		promptGo = go;
		promptGo.SetActive(true);
		promptGoStart = go.transform.localPosition;
		Vector3 vector3 = BabyCtrl.transform.localPosition;
		vector3.y -= 50;
		SelbenexTweener.BeginPosTween(go, go.transform.localPosition, vector3, PromptSoapOrTowerFinish, 0.6f, false, 0, null);
	}

	private void PromptSoapOrTowerFinish()
	{
		Vector3 vector31 = BabyCtrl.transform.localPosition;
		vector31.y -= 50 ;
		Vector3 vector32 = BabyCtrl.transform.localPosition;
		vector32.x -= 150 ;
		vector32.y -= 50;
		SelbenexTweener.BeginPosTween(promptGo, vector31, vector32, PromptSoapOrTowerFinish1, 1, false, 0, null);
	}

	private void PromptSoapOrTowerFinish1()
	{
		Vector3 vector31 = BabyCtrl.transform.localPosition;
		Vector3 vector32 = BabyCtrl.transform.localPosition;
		vector31.x += 100;
		vector31.y -= 50;
		vector32.x -= 150;
		vector32.y -= 50;
		SelbenexTweener.BeginPosTween(promptGo, vector32, vector31, PromptSoapOrTowerFinish2, 1, false, 0, null);
	}

	private void PromptSoapOrTowerFinish2()
	{
		promptGo.transform.localPosition = promptGoStart;
		promptGo.SetActive(false);
		iv_prompt_bg.color = new Color(iv_prompt_bg.color.r , iv_prompt_bg.color.g , iv_prompt_bg.color.b, 0);
		iv_prompt_bg.raycastTarget = false;
	}

	/// <summary>
	/// Expects progress as a fraction. The label rounds and caps: 0.456 gives 45.6 + 0.5 = 46.1,
	/// shown as 46, while fillAmount gets the raw value. Each call starts its own 2 s timer that
	/// hides and clears the bar.
	/// </summary>
	public void SetProgress(float progress)
	{
		if (!mProgressGame.activeSelf) {
			mProgressGame.SetActive(true);
		}
		int progressInt = (int)(progress * 100 + 0.5f);
		if (progressInt > 100) {
			progressInt = 100;
		}
		iv_operation_progress.fillAmount = progress;
		tv_progress_number.text = progressInt.ToString();

		StartCoroutine(RalraRix.DelayToInvokeDo(() => {
			mProgressGame.SetActive(false);
			iv_operation_progress.fillAmount = 0;
			tv_progress_number.text = string.Empty;
		}, 2));
	}

	/// <summary>
	/// Shows the bottom target, then sends the oil bottle there; when it arrives, the scale pulse
	/// follows.
	/// </summary>
	public void MoveProtectHipImage()
	{
		iv_bottom.gameObject.SetActive(true);
		SelbenexTweener.BeginAlphaTween(iv_bottom_prompt.gameObject, 1, 0.4f, null, 0.5f, true, 0, null);
		mBabyMessage.Say("给宝宝滴两滴护臀油吧，左右臀部都要滴哦！");
		PromptBottomOrNavel(mProtectHipImage.gameObject, iv_bottom.gameObject);
	}

	public void MoveTowerImage()
	{
		// Clears the overlay directly, since the towel hint that follows does not touch isPrompt.
		iv_prompt_bg.color = new Color(iv_prompt_bg.color.r , iv_prompt_bg.color.g , iv_prompt_bg.color.b, 0);
		iv_prompt_bg.raycastTarget = false;
		iv_bottom.gameObject.SetActive(false);
		mBabyMessage.Say("护臀油滴好了，快给宝宝擦均匀吧！");
		PromptSoapOrTower(mTowerImage.gameObject);
	}

	public void PlayCloseTheFootAnimation()
	{
		// Only sets the parameter, with no CrossFade, so what plays depends on the Animator's
		// transitions.
		animator.SetInteger("status", 8);
	}

	public void PlayPackUpDiapreAnimation()
	{
		animator.SetInteger("status", 9);
	}

	public void PlayHappyAnimation()
	{
		iv_prompt_bg.color = new Color(iv_prompt_bg.color.r , iv_prompt_bg.color.g , iv_prompt_bg.color.b, 0);
		iv_prompt_bg.raycastTarget = false;
		iv_navel.gameObject.SetActive(false);
		mBabyMessage.Say("新尿布穿着好舒服啊！");
	}

	/// <summary>
	/// Moves go to targetGo's local position in 1 s; the finish callback chains the scale pulse,
	/// which ends the hint and clears isPrompt.
	/// </summary>
	public void PromptBottomOrNavel(GameObject go, GameObject targetGo)
	{
		if ("0".Equals (isOpenPrompt)) {
			return;
		}
		isPrompt = true;
		iv_prompt_bg.color = new Color(iv_prompt_bg.color.r , iv_prompt_bg.color.g , iv_prompt_bg.color.b, 0.4f);
		iv_prompt_bg.raycastTarget = true;
		promptGo = go;
		promptGo.SetActive(true);
		promptGoStart = go.transform.localPosition;
		SelbenexTweener.BeginPosTween(go, go.transform.localPosition, targetGo.transform.localPosition, PromptBottomOrNavelFinish, 1, false, 0, null);
	}

	private void PromptBottomOrNavelFinish()
	{
		PromptAnimationScale(promptGo);
	}

	public void MoveAlcohol()
	{
		iv_navel.gameObject.SetActive(true);
		SelbenexTweener.BeginAlphaTween(iv_bottom_prompt.gameObject, 1, 0.4f, null, 0.5f, true, 0, null);
		PromptBottomOrNavel(mAlcoholImage.gameObject, iv_navel.gameObject);
	}

	public void OnDrag(PointerEventData eventData)
	{
		
	}

	/// <summary>
	/// Compares the pointer's screen position with the baby's transform.position: within 300 on x,
	/// and between 300 below and the baby's y.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData)
	{
		if (eventData.position.y < BabyCtrl.transform.position.y) {
			if (eventData.position.y > BabyCtrl.transform.position.y - 300) {
				if (eventData.position.x < BabyCtrl.transform.position.x + 300) {
					if (eventData.position.x > BabyCtrl.transform.position.x - 300) {
						startY = eventData.position.y;
					}
				}
			}
		}
	}

	/// <summary>
	/// Ignored while a hint runs or when this step already played. Step 0 plays state "2"; steps
	/// 1–7 play the state named by the number; higher steps play nothing but are still recorded.
	/// For example, at step 5 a tap cross-fades to "5", and further taps do nothing until a new
	/// step arrives.
	/// </summary>
	public void OnPointerUp(PointerEventData eventData)
	{
		if (isPrompt) {
			return;
		}
		if (AnimationNumber == mAnimatorStatus) {
			return;
		}
		Debug.Log("PlayAnimation     " + mAnimatorStatus);
		float endY = eventData.position.y;

		if (endY > startY && endY - startY > 10) {

		}

		if (mAnimatorStatus == 0) {
			animator.CrossFade("2", 0);
			animator.SetInteger("status", 2);
		} else if (mAnimatorStatus > 0 && mAnimatorStatus < 8) {
			animator.CrossFade(mAnimatorStatus.ToString(), 0);
			animator.SetInteger("status", mAnimatorStatus);
		}
		startY = 0;
		AnimationNumber = mAnimatorStatus;
	}

	public override void OnCoveredAnimation(){
		base.OnCoveredAnimation ();
	}

	/// <summary>
	/// Shows the baby again when this view becomes uncovered.
	/// </summary>
	public override void OnResumeAnimation(){
		base.OnResumeAnimation ();
		BabyCtrl.onShow ();
	}
}
