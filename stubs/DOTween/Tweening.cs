// Stand-in of DOTween (DG.Tweening): a tween moves its target to the end value over the frames of its duration.
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart }

    public abstract class Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal bool killed;

        internal abstract void Apply(float t);
        internal abstract bool TargetAlive { get; }

        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - Mathf.Pow(1f - t, 3f);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * Mathf.Pow(1f - t, 3f);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: return 1f - Mathf.Pow(1f - t, 4f);
                case Ease.InOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * Mathf.Pow(1f - t, 4f);
                default: return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public abstract class Tweener : Tween { }

    sealed class MoveTweener : Tweener
    {
        readonly Transform target;
        readonly Vector3 end;
        readonly bool snapping;
        Vector3 start;

        public MoveTweener(Transform target, Vector3 end, bool snapping) { this.target = target; this.end = end; this.snapping = snapping; }

        internal override bool TargetAlive { get { return target != null; } }
        internal void Begin() { start = target.position; }

        internal override void Apply(float t)
        {
            if (target == null) return;
            Vector3 p = Vector3.Lerp(start, end, Evaluate(ease, t));
            if (snapping) p = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
            target.position = p;
        }
    }

    // Waits (as pending work of the frame loop) until the tween has run its duration; each poll puts the target where the time says.
    sealed class TweenWait : CustomYieldInstruction
    {
        readonly Tween tween;
        readonly float duration;
        float startTime = -1f;

        public TweenWait(Tween tween, float duration) { this.tween = tween; this.duration = duration; }

        public override bool keepWaiting
        {
            get
            {
                if (tween.killed || !tween.TargetAlive) return false;
                if (startTime < 0f) { startTime = Time.time; var m = tween as MoveTweener; if (m != null) m.Begin(); }
                float t = duration <= 0f ? 1f : Mathf.Clamp01((Time.time - startTime) / duration);
                tween.Apply(t);
                if (t >= 1f) tween.killed = true;
                return t < 1f;
            }
        }
    }

    sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner inst;

        internal static void Run(Tween tween, float duration)
        {
            if (inst == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                inst = go.AddComponent<TweenRunner>();
            }
            inst.StartCoroutine(Wait(new TweenWait(tween, duration)));
        }

        static IEnumerator Wait(TweenWait wait) { yield return wait; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            var t = new MoveTweener(target, endValue, snapping);
            TweenRunner.Run(t, duration);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }
}
