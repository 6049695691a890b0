/*
 * Provides the shared timing engine for every tween component, plus static helpers that attach and
 * start tweens. Each tweener waits in a delaying state until its delay passes, then runs and turns
 * elapsed time into a progress value for the subclass's OnUpdate. At progress 1 it either finishes
 * with OnEnd and disables itself or restarts for a loop, and in both cases fires EndCallback.
 * Subclasses call the protected Init first, which sets the default Linear curve and resets state,
 * then overwrite their own fields. The Begin helpers reuse an existing component of the same type
 * on the target or add one.
 */
using UnityEngine;
using Selbenex.Tween;

namespace Selbenex
{
	/// <summary>
	/// The side from which the suffix in BeginAddValueTween slides toward the text.
	/// </summary>
	public enum TextTrans
	{
		LeftToCurrent,
		RightToCurrennt,
		TopToCurrent,//上到当前
		BottonToCurrent
	}
	public abstract class SelbenexTweener : SelbenexMonobehaviour
	{
		public float duration { get; set; }
		public float delay { get; set; }
		public bool isLoop { get; set; }
		/// <summary>
		/// Called at every completion, including each loop cycle; Cancel does not call it.
		/// </summary>
		public Callback EndCallback { get; set; }

		protected AnimationCurve curve;

		//内部变量
		private const int STATUS_DELAYING = 0;
		private const int STATUS_RUNNING = 1;
		/// <summary>
		/// Either STATUS_DELAYING or STATUS_RUNNING; Reset returns it to delaying.
		/// </summary>
		private int mStatus;
		/// <summary>
		/// Each instance has its own two timers: one measures the delay, the other measures run
		/// time after the delay.
		/// </summary>
		private SelbenexTimer mDelayTimer = SelbenexTimer.Create();
		private SelbenexTimer mUpdateTimer = SelbenexTimer.Create();
		//抽象几个动画的生命周期
		protected abstract void OnBegin();
		protected abstract void OnEnd();
		protected abstract void OnUpdate(float progress);

        protected void Init()
        {
            curve = SelbenexTweenCurves.TweenMethod.Linear;
            Reset();
        }

		/// <summary>
		/// 重置
		/// </summary>
		public void Reset()
		{
			// Re-enables the component and restarts the delay, so calling Init on a finished tween
			// plays it again.
			mStatus = STATUS_DELAYING;
			this.enabled = true;
			mDelayTimer.Reset();
		}

		/// <summary>
		/// 动画移动生成指令
		/// </summary>
		/// <param name="Target"></param>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="OnAnimationEnd"></param>
		/// <param name="duration"></param>
		/// <param name="isLoop"></param>
		/// <param name="delay"></param>
		/// <param name="curve"></param>
		public static void BeginPosTween(GameObject Target, Vector3 from, Vector3 to, Callback OnAnimationEnd, float duration = 1f, bool isLoop = false, float delay = 0f, AnimationCurve curve = null)
		{
            // An existing tweener of this type is reused, so a new position tween on the same
            // object overwrites any running one.
            SelbenexPosTweener posTween = Target.GetComponent<SelbenexPosTweener>();
            if (posTween == null)
            {
                posTween = Target.AddComponent<SelbenexPosTweener>();
            }
			curve = curve == null ? SelbenexTweenCurves.TweenMethod.Linear : curve;
			posTween.Init(from, to, duration, isLoop, delay, curve);
			// EndCallback is set after Init and always overwritten, including with null.
			posTween.EndCallback = OnAnimationEnd;
		}

		public static void BeginPosTween(GameObject Target, Vector3 from, Vector3 to, Callback OnAnimationEnd = null)
		{
			// A one-second tween with no loop, no delay and the Linear curve.
			BeginPosTween(Target,from,to,OnAnimationEnd,1f);
		}

		/// <summary>
		/// 缩放生成指令
		/// </summary>
		/// <param name="Target"></param>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="OnAnimationEnd"></param>
		/// <param name="duration"></param>
		/// <param name="isLoop"></param>
		/// <param name="delay"></param>
		/// <param name="curve"></param>
		public static void BeginScaleTween(GameObject Target, Vector3 from, Vector3 to, Callback OnAnimationEnd, float duration = 1f, bool isLoop = false, float delay = 0f, AnimationCurve curve = null)
		{
			SelbenexScaleTweener scaleTween = Target.GetComponent<SelbenexScaleTweener>();
			if (scaleTween == null)
			{
				 scaleTween = Target.AddComponent<SelbenexScaleTweener>();
			}
            curve = curve == null ? SelbenexTweenCurves.TweenMethod.Linear : curve;
            scaleTween.Init(from, to, duration, isLoop, delay, curve);
			scaleTween.EndCallback = OnAnimationEnd;
		}

		/// <summary>
		/// 旋转生成指令
		/// </summary>
		/// <param name="Target"></param>
		/// <param name="axis"></param>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="OnAnimationEnd"></param>
		/// <param name="duration"></param>
		/// <param name="isLoop"></param>
		/// <param name="delay"></param>
		/// <param name="curve"></param>
		public static void BeginRotateTween(GameObject Target, Vector3 axis, float from, float to, Callback OnAnimationEnd, float duration = 1f, bool isLoop = false, float delay = 0f, AnimationCurve curve = null)
		{
			SelbenexRotateTweener rotateTweener = Target.GetComponent<SelbenexRotateTweener>();
			if (rotateTweener == null)
			{
				rotateTweener = Target.AddComponent<SelbenexRotateTweener>();
			}
            curve = curve == null ? SelbenexTweenCurves.TweenMethod.Linear : curve;
            rotateTweener.Init(axis, from, to, duration, isLoop, delay, curve);
			rotateTweener.EndCallback = OnAnimationEnd;
		}

		/// <summary>
		/// alpha动画生成指令(适用UGUI)
		/// </summary>
		/// <param name="Target"></param>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="OnAnimationEnd"></param>
		/// <param name="duration"></param>
		/// <param name="isLoop"></param>
		/// <param name="delay"></param>
		/// <param name="curve"></param>
		public static void BeginAlphaTween(GameObject Target, float from,float to,Callback OnAnimationEnd = null, float duration = 1f, bool isLoop = false, float delay = 0f, AnimationCurve curve = null)
		{
			SelbenexAlphaTweener alphaTween = Target.GetComponent<SelbenexAlphaTweener>();
			if (alphaTween == null)
			{
				alphaTween = Target.AddComponent<SelbenexAlphaTweener>();
			}
            curve = curve == null ? SelbenexTweenCurves.TweenMethod.Linear : curve;
            // The Graphic list is captured inside Init, so the target's child graphics must
            // already exist.
            alphaTween.Init(from, to, duration, isLoop, delay, curve);
			alphaTween.EndCallback = OnAnimationEnd;
		}

		/// <summary>
		/// 赋值动画
		/// </summary>
		/// <param name="Target"></param>
		/// <param name="OnAnimationEnd"></param>
		/// <param name="strend"></param>目标赋值文本
		/// <param name="stradd"></param>后缀字符串
		/// <param name="fontsize"></param>字体大小 后缀出现的坐标需要此参数
		/// <param name="duration"></param>
		/// <param name="delay"></param>
		/// <param name="curve"></param>
		/// <param name="trans"></param>后缀出现的方向
		public static void BeginAddValueTween(GameObject Target,Callback OnAnimationEnd, string strend,string stradd,int fontsize,float duration = 1f, float delay = 0f, AnimationCurve curve = null, TextTrans trans = TextTrans.RightToCurrennt)
		{
			// The clone is created under the same parent at the same world position and carries
			// the animation. The original label is touched only when the clone's OnEnd writes the
			// final text.
			GameObject go = Instantiate(Target,Target.transform.position,Quaternion.identity, Target.transform.parent);

			SelbenexTextAlphaTweener textAlphaTween = go.AddComponent<SelbenexTextAlphaTweener>();
			curve = curve == null ? SelbenexTweenCurves.TweenMethod.Linear : curve;
			// The clone fades from alpha 1 to 0 once, after the given delay.
			textAlphaTween.Init(Target,strend,stradd,1,0, duration, false, delay, curve);

            RectTransform varTranform = Target.transform as RectTransform;
            Vector2 sizeDelta = varTranform.sizeDelta;

            float offsetYToText = fontsize * 0.5f;//竖直偏差

            // The horizontal offset grows with the suffix length; the vertical offset is half the
            // font size.
            float offsetXToText = fontsize * 0.5f * stradd.Length;//横向偏差
            Vector3 origin = Vector3.zero;
            Vector3 dest = Vector3.zero;
			if (trans == TextTrans.LeftToCurrent)
			{
                origin = new Vector3(Target.transform.localPosition.x - sizeDelta.x * 0.5f - offsetXToText * 1.7f, Target.transform.localPosition.y, 0);
                dest = new Vector3(Target.transform.localPosition.x - sizeDelta.x * 0.5f - offsetXToText * 0.7f, Target.transform.localPosition.y, 0);
			}
			else if (trans == TextTrans.RightToCurrennt)
			{
                // Example: font size 20 and suffix "+5" give offsetXToText 20. For a target at x 0
                // that is 100 wide, the clone slides from 50 + 34 = 84 to 50 + 14 = 64.
                origin = new Vector3(Target.transform.localPosition.x + sizeDelta.x * 0.5f + offsetXToText * 1.7f, Target.transform.localPosition.y, 0);
                dest = new Vector3(Target.transform.localPosition.x + sizeDelta.x * 0.5f + offsetXToText * 0.7f, Target.transform.localPosition.y, 0);
            }
			else if (trans == TextTrans.TopToCurrent)
			{
                origin = new Vector3(Target.transform.localPosition.x, Target.transform.localPosition.y + sizeDelta.y * 0.5f + offsetYToText * 1.7f, 0);
                dest = new Vector3(Target.transform.localPosition.x, Target.transform.localPosition.y + sizeDelta.y * 0.5f + offsetYToText * 0.7f, 0);
            }
			else if (trans == TextTrans.BottonToCurrent)
			{
                origin = new Vector3(Target.transform.localPosition.x, Target.transform.localPosition.y - sizeDelta.y * 0.5f - offsetYToText * 1.7f, 0);
                dest = new Vector3(Target.transform.localPosition.x, Target.transform.localPosition.y - sizeDelta.y * 0.5f - offsetYToText * 0.7f, 0);
            }
			// The move runs for duration + delay with no delay of its own, so it starts at once
			// and ends when the fade ends.
			BeginPosTween(go, origin, dest, null, duration + delay , false, delay:0, curve);
		}



		/// <summary>
		/// 取消动画
		/// </summary>
		public void Cancel()
		{
			// Jumps straight to the final value without firing EndCallback; for the text tweener,
			// OnEnd also destroys the clone.
			this.OnEnd();
            this.enabled = false;
		}

		void Start()
		{
			// Start runs once per component, so a reused component re-initialized by a Begin
			// helper does not re-run OnBegin; its first values come from OnUpdate after the delay.
			this.OnBegin();
		}

		// Update is called once per frame
		void Update()
		{
			switch (mStatus)
			{
				case STATUS_DELAYING:
					// Switches to running once mDelayTimer reports that the delay has passed.
					if (mDelayTimer.isTimeOut(this.delay))
					{
                        setStatuts(STATUS_RUNNING);
					}
					break;

				case STATUS_RUNNING:
                    // Progress is run time over duration and can exceed 1 on the last frame; e.g.
                    // 1.02 s into a 1 s tween gives 1.02. A zero duration jumps to 1 to avoid
                    // dividing by zero.
                    float progress = duration == 0f ? 1f : mUpdateTimer.time / duration;
                    this.OnUpdate(progress);
					if (progress >= 1f)
					{
						if (!this.isLoop)
						{
							// OnEnd runs after the overshooting OnUpdate, so the final value lands
							// exactly on the target.
							this.OnEnd();
							this.enabled = false;
						}
						else
						{
                            // A loop restarts the run timer without a new delay and reapplies the
                            // start value.
                            mUpdateTimer.Reset();
							this.OnBegin();
						}
                        if (EndCallback != null)
                        {
                            EndCallback();
                        }
					}
					break;
			}
		}

        private void setStatuts(int s)
        {
            mStatus = s;
            switch (mStatus)
            {
                case STATUS_RUNNING:
                    // Entering the running state resets the run timer, so progress starts from 0
                    // when the delay ends.
                    mUpdateTimer.Reset();
                    break;
            }
        }
	}
}
