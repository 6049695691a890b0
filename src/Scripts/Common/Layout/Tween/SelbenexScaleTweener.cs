/*
 * Scales this object's local scale from a begin vector to a target vector, shaping the blend with
 * an animation curve that defaults to Linear.
 */
using UnityEngine;

namespace Selbenex
{
	public class SelbenexScaleTweener : SelbenexTweener
	{
		private Vector3 mBeginScale;

		private Vector3 mTargetScale;

		private Transform target;

		public void Init(Vector3 beginScale, Vector3 targetScale, float duration = 1f, bool isLoop = false, float delay = 0f, AnimationCurve curve=null)
        {
            Init();
            this.mBeginScale = beginScale;
			this.mTargetScale = targetScale;
			this.duration = duration;
			this.isLoop = isLoop;
			this.curve = curve != null ? curve : SelbenexTweenCurves.TweenMethod.Linear;
			this.delay = delay;

			this.target = transform;
		}

		protected override void OnBegin()
		{
			this.target.localScale = mBeginScale;
		}


        protected override void OnUpdate(float progress) {
            // Every axis moves by the same curve value; e.g. begin (1,1,1), target (2,2,2) and
            // curve value 0.5 give (1.5,1.5,1.5).
            target.localScale = mBeginScale + curve.Evaluate(progress) * (mTargetScale - mBeginScale);
		}

		protected override void OnEnd()
		{
			this.target.localScale = mTargetScale;
		}

	}

}
