// Stand-in of UnityEngine's yield instructions, Coroutine, AsyncOperation and CustomYieldInstruction.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone => true;
        public virtual float progress => 1f;
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;
        public Object asset => loaded;
    }

    // A running coroutine: a stack of enumerators (nested IEnumerator yields) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal double resumeAt;
        internal float waited;      // game seconds asked of WaitForSeconds so far
        internal int yieldFrame;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner; this.routine = routine;
            stack.Push(routine);
        }

        internal void Stop() { finished = true; stack.Clear(); }

        internal bool AtEndOfFrame => !finished && waitFor is WaitForEndOfFrame;

        // Whether what it waits for is over (WaitForEndOfFrame is resumed in its own phase).
        internal bool Ready
        {
            get
            {
                if (finished || Time.frameCount <= yieldFrame) return false;
                switch (waitFor)
                {
                    case WaitForEndOfFrame _: return false;
                    case WaitForSeconds _: return Time.timeD >= resumeAt - 1e-6;
                    case Coroutine c: return c.finished;
                    case AsyncOperation op: return op.isDone;
                    case CustomYieldInstruction cy: return !cy.keepWaiting;
                    default: return true;
                }
            }
        }

        // The longest delay a window takes (Splash): a coroutine that has waited longer in all is a timer, not work under way.
        internal const float ShortDelay = 1.5f;

        // Counted in UnityHost.PendingWork: blocked on a short delay, a web request or a custom instruction.
        internal bool Pending
        {
            get
            {
                if (finished) return false;
                switch (waitFor)
                {
                    case WaitForSeconds _: return waited <= ShortDelay + 1e-4f;
                    case AsyncOperation op: return !op.isDone;
                    case CustomYieldInstruction cy: return cy.keepWaiting;
                    default: return false;
                }
            }
        }

        // Runs the coroutine up to its next yield.
        internal void Step()
        {
            waitFor = null;
            while (!finished && stack.Count > 0)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (finished) return;
                if (!moved) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator inner && !(y is CustomYieldInstruction)) { stack.Push(inner); continue; }
                waitFor = y;
                yieldFrame = Time.frameCount;
                if (y is WaitForSeconds ws) { resumeAt = Time.timeD + ws.seconds; waited += ws.seconds; }
                return;
            }
            finished = true;
        }
    }
}
