/*
 * Fades the alpha of every UI Graphic under this object between two values, keeping each color's
 * RGB. The Graphic list is taken once in Init, so graphics added later are not faded.
 */
using UnityEngine.UI;
using UnityEngine;

namespace Selbenex
{
	public class SelbenexAlphaTweener:SelbenexTweener
	{
		private float from;
		private float to;

		private Graphic[] targets;


		public void Init(float from, float to, float duration = 1f, bool isLoop = false, float delay = 0f, AnimationCurve curve=null)
		{
			Init();
			this.from = from;
			this.to = to;
			this.duration = duration;
			this.isLoop = isLoop;
			this.curve = curve;
			this.delay = delay;

			this.targets = GetComponentsInChildren<Graphic>();

		}

		protected override void OnBegin()
		{
			for (int i = 0; i < this.targets.Length; i++)
			{
				Color color = this.targets[i].color;
				color.a = this.from;
                targets[i].color = color;
			}
		}

		protected override void OnEnd()
		{
			for (int i = 0; i<this.targets.Length; i++)
			{
				Color color = this.targets[i].color;
				color.a = this.to;
                targets[i].color = color;
			}
		}

		protected override void OnUpdate(float progress)
		{
			for (int i = 0; i<this.targets.Length; i++)
			{
				Color color = this.targets[i].color;
				// Alpha follows Mathf.Lerp on the raw progress, which clamps it to 0..1; e.g. from
				// 1 to 0 at progress 0.25 gives 0.75.
				color.a = Mathf.Lerp(this.from, this.to, progress);
				this.targets[i].color = color;
			}
		}
	}

}
