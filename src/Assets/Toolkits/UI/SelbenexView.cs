/*
 * Plays a show or hide tween on a view, or on a separate mask object, and reports when it ends.
 * While the tween runs, input through the current EventSystem is switched off. OnTransition and
 * OnMaskTransiton store the data, result and operation in fields, choose a duration from the curve
 * and start an alpha, scale or position tween whose callback is OnTransitionEnd. OnTransitionEnd
 * then broadcasts a message carrying the stored data or result, or deactivates the object for a
 * Cover operation, clears the fields and turns input back on. A second start call before
 * completion overwrites the stored fields.
 */
using UnityEngine;

namespace Selbenex
{
    public class SelbenexView : SelbenexViewBase
    {
        /// <summary>
        /// 保存当前参数
        /// </summary>
        private object mData;
        /// <summary>
        /// The data, result and operation are set when a transition starts and are read and then
        /// reset by OnTransitionEnd, so they only hold values while a tween is pending.
        /// </summary>
        private object mResult;
        private ViewOperation mOperation;

        /// <summary>
        /// A null or Linear curve gets the short duration and any other curve the long one. Popup
        /// always uses the short duration whatever the curve.
        /// </summary>
        const float TRANSTION_SHORT_DURATION = 0.2f;
        const float TRANSTION_LONG_DURATION = 0.4f;

        /// <summary>
        /// The duration is picked before a null curve is replaced by Linear. For example, ac = null
        /// gives 0.2 seconds and then tweens with Linear, and an ease curve gives 0.4 seconds.
        /// </summary>
        public virtual void OnTransition(Transition transition, ViewOperation operation, AnimationCurve ac, object data = null, object result = null)
        {
            mData = data;
            mResult = result;
            mOperation = operation;
            float duration = TRANSTION_SHORT_DURATION;
            if (ac != null && ac != SelbenexTweenCurves.TweenMethod.Linear)
                duration = TRANSTION_LONG_DURATION;
            if (ac == null)
                ac = SelbenexTweenCurves.TweenMethod.Linear;
            //屏蔽输入
            ApplicationManager.inst.CurrentEventSystem.enabled = false;

            // Input stays disabled until OnTransitionEnd runs. The default case calls it at once,
            // so an unlisted transition still broadcasts and restores input.
            switch (transition)
            {
                case Transition.FadeIn:
                    SelbenexTweener.BeginAlphaTween(gameObject, 0, 1, OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.FadeOut:
                    SelbenexTweener.BeginAlphaTween(gameObject, 1, 0, OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.Popup:
                    SelbenexTweener.BeginScaleTween(gameObject, Vector3.zero, Vector3.one, OnTransitionEnd, TRANSTION_SHORT_DURATION, false, 0f, ac);
                    break;
                // Push transitions move between the origin and an offset of 750 units horizontally
                // or 1334 units vertically. "In" starts at the offset and "Out" ends there.
                case Transition.PushInFromRight:
                    SelbenexTweener.BeginPosTween(gameObject, new Vector3(750, 0, 0), new Vector3(0, 0, 0), OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.PushInFromLeft:
                    SelbenexTweener.BeginPosTween(gameObject, new Vector3(-750, 0, 0), new Vector3(0, 0, 0), OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.PushInFromTop:
                    SelbenexTweener.BeginPosTween(gameObject, new Vector3(0, 1334, 0), new Vector3(0, 0, 0), OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.PushInFromBottom:
                    SelbenexTweener.BeginPosTween(gameObject, new Vector3(0, -1334, 0), new Vector3(0, 0, 0), OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.PushOutToRight:
                    SelbenexTweener.BeginPosTween(gameObject, new Vector3(0, 0, 0), new Vector3(750, 0, 0), OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.PushOutToLeft:
                    SelbenexTweener.BeginPosTween(gameObject, new Vector3(0, 0, 0), new Vector3(-750, 0, 0), OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.PushOutToBottom:
                    SelbenexTweener.BeginPosTween(gameObject, new Vector3(0, 0, 0), new Vector3(0, -1334, 0), OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.PushOutToTop:
                    SelbenexTweener.BeginPosTween(gameObject, new Vector3(0, 0, 0), new Vector3(0, 1334, 0), OnTransitionEnd, duration, false, 0f, ac);
                    break;
                // The half fades run alpha between 0 and 0.5 rather than between 0 and 1.
                case Transition.FadeHalfIn:
                    SelbenexTweener.BeginAlphaTween(gameObject, 0, 0.5f, OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.FadeHalfOut:
                    SelbenexTweener.BeginAlphaTween(gameObject, 0.5f, 0, OnTransitionEnd, duration, false, 0f, ac);
                    break;
                default:
                    OnTransitionEnd();
                    break;
            }
        }

        /// <summary>
        /// Every tween started here calls this method, and so does the default branch, so it is the
        /// single place where input is turned back on.
        /// </summary>
        public void OnTransitionEnd()
        {
            // Show sends the stored data with "windowShown". Hide and OnlyHide send the stored
            // result with "windowHidden" and "windowOnlyHidden".
            if (mOperation == ViewOperation.Show)
                Messenger.Broadcast<SelbenexView, object>("windowShown", this, mData);
            else if (mOperation == ViewOperation.Hide)
                Messenger.Broadcast<SelbenexView, object>("windowHidden", this, mResult);
            else if (mOperation == ViewOperation.OnlyHide)
                Messenger.Broadcast<SelbenexView, object>("windowOnlyHidden", this, mResult);
            else if (mOperation == ViewOperation.Cover)
            {
                // 只有覆盖的视图进行隐藏,不发送消息.因为覆盖视图未必会恢复显示,所以原来显示的视图不应在这里回调,而是在覆盖视图发生消失才调
                if (gameObject.activeSelf)
                    gameObject.SetActive(false); // 隐藏
            }
            // The fields are cleared so the next transition does not reuse an old payload, and the
            // operation is set to None so a late extra call broadcasts nothing.
            mData = null;
            mResult = null;
            mOperation = ViewOperation.None;
            ApplicationManager.inst.CurrentEventSystem.enabled = true; //恢复输入
        }

        /// <summary>
        /// Tweens go instead of this view's object but use the same callback, so the broadcast on
        /// completion still names this view. The duration rule and input blocking are the same as
        /// in OnTransition.
        /// </summary>
        public virtual void OnMaskTransiton(GameObject go, Transition transition, ViewOperation operation, AnimationCurve ac, object data, object result = null)
        {
            mData = data;
            mResult = result;
            mOperation = operation;
            float duration = TRANSTION_SHORT_DURATION;
            if (ac != null && ac != SelbenexTweenCurves.TweenMethod.Linear)
                duration = TRANSTION_LONG_DURATION;
            if (ac == null)
                ac = SelbenexTweenCurves.TweenMethod.Linear;
            //屏蔽输入
            ApplicationManager.inst.CurrentEventSystem.enabled = false;

            // The cases and offsets match OnTransition, with Vector3.zero written for the origin.
            switch (transition)
            {
                case Transition.FadeIn:
                    SelbenexTweener.BeginAlphaTween(go, 0, 1, OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.FadeOut:
                    SelbenexTweener.BeginAlphaTween(go, 1, 0, OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.FadeHalfIn:
                    SelbenexTweener.BeginAlphaTween(go, 0, 0.5f, OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.FadeHalfOut:
                    SelbenexTweener.BeginAlphaTween(go, 0.5f, 0, OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.Popup:
                    SelbenexTweener.BeginScaleTween(go, Vector3.zero, Vector3.one, OnTransitionEnd, TRANSTION_SHORT_DURATION, false, 0f, ac);
                    break;
                case Transition.PushInFromRight:
                    SelbenexTweener.BeginPosTween(go, new Vector3(750, 0, 0), Vector3.zero, OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.PushInFromLeft:
                    SelbenexTweener.BeginPosTween(go, new Vector3(-750, 0, 0), Vector3.zero, OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.PushInFromTop:
                    SelbenexTweener.BeginPosTween(go, new Vector3(0, 1334, 0), Vector3.zero, OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.PushInFromBottom:
                    SelbenexTweener.BeginPosTween(go, new Vector3(0, -1334, 0), Vector3.zero, OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.PushOutToRight:
                    SelbenexTweener.BeginPosTween(go, Vector3.zero, new Vector3(750, 0, 0), OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.PushOutToLeft:
                    SelbenexTweener.BeginPosTween(go, Vector3.zero, new Vector3(-750, 0, 0), OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.PushOutToBottom:
                    SelbenexTweener.BeginPosTween(go, Vector3.zero, new Vector3(0, -1334, 0), OnTransitionEnd, duration, false, 0f, ac);
                    break;
                case Transition.PushOutToTop:
                    SelbenexTweener.BeginPosTween(go, Vector3.zero, new Vector3(0, 1334, 0), OnTransitionEnd, duration, false, 0f, ac);
                    break;
                default:
                    OnTransitionEnd();
                    break;
            }
        }

        /// <summary>
        /// This is an empty hook for subclasses, and nothing in this class calls it.
        /// </summary>
        public virtual void OnViewShown(object data, object result = null) { }

        public virtual void OnViewHidden() { }

        /// <summary>
        /// Only the operation is set here and no tween is started. The next OnTransitionEnd
        /// therefore deactivates the object instead of broadcasting, unless a start call replaces
        /// the operation first.
        /// </summary>
        public virtual void OnCoveredAnimation()
        {
            mOperation = ViewOperation.Cover;
        }

        /// <summary>
        /// This reactivates an object that the Cover path in OnTransitionEnd deactivated. If the
        /// object is already active, nothing changes.
        /// </summary>
        public virtual void OnResumeAnimation()
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
        }
    }
}
