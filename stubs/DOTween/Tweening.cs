// Stand-in of DOTween (DG.Tweening): a tween moves its target to the end value over the frames of its duration.
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutQuart }

    // Moves its target, as a coroutine on a hidden runner (pending work of the frame loop), from where it is to the end value.
    public sealed class Tweener
    {
        internal Ease ease = Ease.Linear;
        readonly Transform target;
        readonly Vector3 end;
        readonly bool snapping;

        internal Tweener(Transform target, Vector3 end, bool snapping) { this.target = target; this.end = end; this.snapping = snapping; }

        float Evaluate(float t)
        {
            if (ease != Ease.InOutQuart) return t;
            return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * Mathf.Pow(1f - t, 4f);
        }

        internal IEnumerator Run(float duration)
        {
            Vector3 start = target.position;
            for (float time = 0f; target != null; time += Time.deltaTime)
            {
                float t = duration <= 0f ? 1f : Mathf.Clamp01(time / duration);
                Vector3 p = Vector3.Lerp(start, end, Evaluate(t));
                target.position = snapping ? new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z)) : p;
                if (t >= 1f) yield break;
                yield return new WaitForSeconds(0f);
            }
        }
    }

    sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner inst;

        internal static void Run(IEnumerator tween)
        {
            if (inst == null)
            {
                inst = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            inst.StartCoroutine(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Tweener t = new Tweener(target, endValue, snapping);
            TweenRunner.Run(t.Run(duration));
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener SetEase(this Tweener t, Ease ease)
        {
            t.ease = ease;
            return t;
        }
    }
}
