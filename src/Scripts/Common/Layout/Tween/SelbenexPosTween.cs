/*
 * Moves this object's local position from StartPos to TargetPos, with the base class supplying
 * timing and calling OnBegin, OnUpdate and OnEnd.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Selbenex.Tween
{
	[RequireComponent(typeof(RectTransform))]
	public class SelbenexPosTweener : SelbenexTweener
	{
		private Transform rt;

		public Vector3 TargetPos;

		private Vector3 CurrentPos;

		public Vector3 StartPos;

		public void Init(Vector3 StartPos, Vector3 TargetPos, float duration = 1, bool isLoop = false, float delay = 0, AnimationCurve curve = null)
        {
            Init();
			this.TargetPos = TargetPos;
			this.StartPos = StartPos;
            this.duration = duration;
            this.isLoop = isLoop;
            this.delay = delay;
			this.curve = curve == null ? SelbenexTweenCurves.TweenMethod.Linear : curve;
			this.rt = this.transform;
        }

		protected override void OnBegin() {
			this.rt.localPosition = StartPos;
		}

		protected override void OnEnd()
		{

			this.rt.localPosition = TargetPos;
		}

        protected override void OnUpdate(float progress)
		{
            // The curve value is not clamped, so a curve that dips below 0 or rises above 1
            // carries the object past either end; OnEnd then snaps it to TargetPos.
            CurrentPos = StartPos + curve.Evaluate(progress) * (TargetPos - StartPos);
			rt.localPosition = CurrentPos;
		}
	}
}
