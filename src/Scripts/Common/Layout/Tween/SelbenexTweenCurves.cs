/*
 * Holds a shared set of animation curves, edited on a prefab, for the tweeners to use. On first
 * access, TweenMethod loads the prefab from Resources at "Selbenex/AnimationCurves" and returns
 * its component without instantiating it. The result is cached for later calls.
 */
using UnityEngine;

namespace Selbenex
{
	public class SelbenexTweenCurves:MonoBehaviour
	{
		private static SelbenexTweenCurves mTweenCurves;

		//线性
		public AnimationCurve Linear;
		//渐进
		public AnimationCurve easeInCubic;
		public AnimationCurve easeOutCubic;
		public AnimationCurve easeInOutCubic;
		//回弹
		public AnimationCurve easeInBack;
		public AnimationCurve easeOutBack;
		public AnimationCurve easeInOutBack;
		//弹簧
		public AnimationCurve easeInElastic;
		public AnimationCurve easeOutElastic;
		public AnimationCurve easeInOutElastic;
		//弹跳
		public AnimationCurve easeInBounce;
		public AnimationCurve easeOutBounce;
		public AnimationCurve easeInOutBounce;
		//减速
		public AnimationCurve decelerate;
		//加速
		public AnimationCurve accelerate;


		public static SelbenexTweenCurves TweenMethod
		{
			get
			{
				if (mTweenCurves == null)
				{
					mTweenCurves = Resources.Load<GameObject>("Selbenex/AnimationCurves").GetComponent<SelbenexTweenCurves>();
				}
				
				return mTweenCurves;
			}
		}

		void Awake()
		{
			// Keeps any scene instance of this object alive across scene loads.
			DontDestroyOnLoad(gameObject);
		}
	}
}
