/*
 * Shows a floating suffix next to a text label and then writes the final text into that label. It
 * runs on a clone of the label. OnBegin shows the suffix on the clone at double font size with a
 * centred pivot, and OnUpdate fades the clone's alpha. OnEnd writes the final text into the
 * original label, widens the label's parent if the text grew, and destroys the clone.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Selbenex
{
	public class SelbenexTextAlphaTweener : SelbenexTweener
	{
		private float from;
		private float to;
		private string strforend;//目标赋值的文字
		private string strforadd;//要增加的后缀的文字

		private Text targets;
		private Text Quondam;
		public void Init(GameObject quondam, string strend, string stradd, float from, float to, float duration = 1f, bool isLoop = false, float delay = 0f, AnimationCurve curve = null)
		{
			Init();
			this.from = from;
			this.to = to;
			this.duration = duration;
			this.isLoop = isLoop;
			// The curve argument is ignored; this tweener always uses Linear.
			this.curve = SelbenexTweenCurves.TweenMethod.Linear; ;
			this.delay = delay;
			this.strforend = strend;
			this.strforadd = stradd;
			this.Quondam = quondam.GetComponent<Text>();
			this.targets = gameObject.GetComponent<Text>();

		}

		protected override void OnBegin()
		{
			Color color = this.targets.color;
			color.a = this.from;
			this.targets.color = color;
			this.targets.text = strforadd;
			RectTransform tempTransform = this.targets.transform as RectTransform;
			tempTransform.pivot = new Vector2(0.5f,0.5f);
			this.targets.fontSize = this.targets.fontSize + this.targets.fontSize;
		}

		protected override void OnEnd()
		{
			Color color = this.targets.color;
			color.a = this.to;
			this.targets.color = color;
			if (strforend.Length > Quondam.text.Length)
			{
				int numExt = strforend.Length - Quondam.text.Length;
				Quondam.text = strforend;
				RectTransform tempTransform = Quondam.transform.parent.transform as RectTransform;
				if (numExt > 0)
				{
					Debug.Log("数值大于0了  要加大框");
					// Width grows by half the font size per extra character, using integer
					// division; e.g. "99" to "100" at font size 30 adds 1 * 30 / 2 = 15.
					tempTransform.sizeDelta = new Vector2(tempTransform.rect.width + numExt * Quondam.fontSize/2, tempTransform.rect.height);
				}
			}
			else
			{
				Quondam.text = strforend;
			}
			strforadd = null;
			strforend = null;
			targets = null;
			Quondam = null;
			Destroy(this.gameObject);
		}

		protected override void OnUpdate(float progress)
		{
			Color color = this.targets.color;
			color.a = Mathf.Lerp(this.from, this.to, progress);
			this.targets.color = color;
		}
	}
}
