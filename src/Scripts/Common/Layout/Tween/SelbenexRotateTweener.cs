/*
 * Rotates this object's local rotation about one axis between two angles in degrees, driven by the
 * base tweener's progress.
 */
using UnityEngine;

namespace Selbenex
{
	public class SelbenexRotateTweener : SelbenexTweener
	{
		private Vector3 axis;

		private float mBeginAngle;

		private float mTargetAngle;

		private Transform target;

		public void Init(Vector3 axis, float beginAngle, float targetAngle, float duration = 1f, bool isLoop = false,
            float delay = 0f, AnimationCurve curve=null)
		{
			Init();
			this.axis = axis;
			mBeginAngle = beginAngle;
			mTargetAngle = targetAngle;
			this.duration = duration;
			this.isLoop = isLoop;
			this.curve = curve;
			this.delay = delay;

			this.target = transform;
		}

		protected override void OnBegin()
		{
			target.localRotation = Quaternion.Euler(GetEuler(mBeginAngle));
		}


		protected override void OnUpdate(float progress)
		{
			// The angle is a clamped linear blend; e.g. 0 to 90 at progress 0.5 gives 45 degrees.
			target.localRotation = Quaternion.Euler(GetEuler(Mathf.Lerp(mBeginAngle, mTargetAngle, progress)));
		}

		protected override void OnEnd()
		{
			target.localRotation = Quaternion.Euler(GetEuler(mTargetAngle));
		}

		private Vector3 GetEuler(float angle)
		{
			// Only Vector3.up, Vector3.left and Vector3.forward map to an Euler component. Any
			// other axis, including right, down and back, yields zero rotation.
			if (axis == Vector3.up)
			{
				return new Vector3(0, angle, 0);
			}
			else if (axis == Vector3.left)
			{
				return new Vector3(angle, 0, 0);
			}
			else if (axis == Vector3.forward)
			{
				return new Vector3(0, 0, angle);
			}

			return Vector3.zero;
		}
	}

}
